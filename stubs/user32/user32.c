/* Stand-in for the Windows window calls the plug-in imports from user32.dll (SetParent,
   SetWindowLong, GetWindowLong, SetWindowPos). Built with gcc into libuser32.so beside the
   assemblies, where Mono resolves "user32.dll" to it. There are no Windows windows to re-parent
   or restyle here: each call does nothing and answers 0. */
#include <stdint.h>

void *SetParent(void *child, void *newParent) { return 0; }

int32_t SetWindowLong(void *window, int32_t index, intptr_t newLong) { return 0; }

uint32_t GetWindowLong(void *window, int32_t index) { return 0; }

void *SetWindowPos(void *window, int32_t insertAfter, int32_t x, int32_t y, int32_t cx, int32_t cy, int32_t flags) { return 0; }
