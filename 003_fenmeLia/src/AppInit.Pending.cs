// Holds, until AppInit.cs joins the build (it needs the Dashboard and ProcessHelper), the window
// calls of AppInit that AppHelper.ShowNewForm uses, as AppInit.cs declares them. Delete this file
// when AppInit.cs is listed in fenmeLia.csproj: all its lines stand there.
using System;
using System.Runtime.InteropServices;

namespace fenmeLia
{
    public class AppInit
    {
        [DllImport("user32.dll", EntryPoint = "SetWindowLong", SetLastError = true)]
        public static extern int SetWindowLong(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        [DllImport("user32.dll", EntryPoint = "GetWindowLong", SetLastError = true)]
        public static extern uint GetWindowLong(IntPtr hWnd, int nIndex);

        public const int GWL_HWNDPARENT = -8;
        public const int GWL_EXSTYLE = -20;

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        public static extern int SetWindowLong(IntPtr hWnd, int nIndex, UInt32 dwNewLong);
    }
}
