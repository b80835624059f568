// Stand-in for the ERP host SDK's message box (NAF.Plugin.UI.InfoMessage), over MessageBox.
using System.Diagnostics;
using System.Windows.Forms;

namespace NAF.Plugin.UI
{
    public static class InfoMessage
    {
        public static DialogResult Show(string message)
        {
            return MessageBox.Show(message);
        }

        public static DialogResult Show(string message, MessageBoxButtons buttons)
        {
            return MessageBox.Show(message, string.Empty, buttons);
        }

        /// <summary>Shows the message; OK opens the address (caption names what it does).</summary>
        public static DialogResult ShowMessageWithHyperlinkButton(string message, string url, string caption)
        {
            var result = MessageBox.Show(message, caption, MessageBoxButtons.OKCancel);
            if (result == DialogResult.OK) Process.Start(url);
            return result;
        }
    }
}
