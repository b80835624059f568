using System.Drawing;
using System.Windows.Forms;

namespace fenmeLia
{
    /// <summary>
    /// The splash that SplashScreenManager shows while the account summary reads or saves.
    /// </summary>
    public class WaitingForm : Form
    {
        public WaitingForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(240, 60);
            Controls.Add(new Label { Text = "Lütfen bekleyiniz...", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
        }
    }
}
