/*
 * Declares user32 imports: ClientToScreen converts a window's client point to screen coordinates
 * in place through the in-out POINT, and SendMessage sends a message to a window with wParam
 * marshaled from a bool.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;
using System.Security.Permissions;
namespace DevExpress.XtraLayout.DesignTime {
	public class UnsafeNativeMethods {
		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern int ClientToScreen(HandleRef hWnd, [In, Out] NativeMethods.POINT pt);
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr SendMessage(IntPtr hwnd, int msg, bool wparam, int lparam);
	}
}
