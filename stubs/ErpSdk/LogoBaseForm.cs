// Stand-in for the ERP host SDK's base form (NAF.Plugin.UI.LogoBaseForm): a plain Form holding the
// host's theme colours and maximize rectangle, which it applies as its maximized bounds.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace NAF.Plugin.UI
{
    public class LogoBaseForm : Form
    {
        public static string DefaultThemeColor;
        public static string DefaultPassiveThemeColor;
        public static int FormMaxHeight;
        public static int FormMaxWidth;
        public static int FormTopPosition;
        public static int FormLeftPosition;

        public IntPtr MainERPFormHandleId { get; set; }

        public string FormCaption
        {
            get { return Text; }
            set { Text = value; }
        }

        protected override void OnLoad(EventArgs e)
        {
            if (FormMaxWidth > 0 && FormMaxHeight > 0)
                MaximizedBounds = new Rectangle(FormLeftPosition, FormTopPosition, FormMaxWidth, FormMaxHeight);
            base.OnLoad(e);
        }
    }
}
