/*
 * Declares a mutable x,y point class that UnsafeNativeMethods.ClientToScreen takes as an in-out
 * argument; compiler warnings for missing XML documentation are turned off.
 */
#pragma warning disable 1591
using System.Drawing.Design;
using System.Runtime.Versioning;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using Microsoft.Win32;
using System.ComponentModel.Design;

namespace DevExpress.XtraLayout.DesignTime {
	public class NativeMethods {
		public NativeMethods() {
		}
		public class POINT {
			public int x;
			public int y;
			public POINT(int x, int y) {
				this.x = x;
				this.y = y;
			}
			public POINT() {
			}
		}
	}
}
