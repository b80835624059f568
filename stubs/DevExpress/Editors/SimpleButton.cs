// Stand-in for the DevExpress.XtraEditors SimpleButton and LabelControl, built over the WinForms Button and
// Label: own code written from the callers.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    public class SimpleButton : Button
    {
        public SimpleButton()
        {
            ImageOptions.Changed = image => { Image = image; ImageAlign = ContentAlignment.MiddleLeft; TextImageRelation = TextImageRelation.ImageBeforeText; };
        }

        public ImageOptions ImageOptions { get; } = new ImageOptions();
    }

    public class LabelControl : Label
    {
        ToolTip toolTip;
        string toolTipText = "";

        public LabelControl()
        {
            Appearance.Changed += (s, e) =>
            {
                if (Appearance.Options.UseFont && Appearance.Font != null) Font = Appearance.Font;
                if (Appearance.Options.UseBackColor) BackColor = Appearance.BackColor;
                if (Appearance.Options.UseForeColor) ForeColor = Appearance.ForeColor;
            };
            ImageOptions.Changed = image => { Image = image; ImageAlign = ContentAlignment.MiddleLeft; };
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public ImageOptions ImageOptions { get; } = new ImageOptions();

        public string ToolTip
        {
            get => toolTipText;
            set { toolTipText = value ?? ""; (toolTip = toolTip ?? new ToolTip()).SetToolTip(this, toolTipText); }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) toolTip?.Dispose();
            base.Dispose(disposing);
        }
    }
}
