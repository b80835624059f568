using System.Windows.Forms;

namespace fenmeLia
{
    /// <summary>
    /// Shows the plug-in's notices to the user, one at a time.
    /// </summary>
    public class NotificationScreen
    {
        public static NotificationScreen Instance { get; } = new NotificationScreen();

        public DialogResult ShowScreen(string message, MessageBoxIcon icon, MessageBoxButtons buttons)
        {
            return MessageBox.Show(message, "Online Hesap Özeti Uygulaması", buttons, icon);
        }
    }
}
