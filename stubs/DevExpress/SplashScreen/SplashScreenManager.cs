// Stand-in for DevExpress.XtraSplashScreen.SplashScreenManager: own code written from the callers. ShowForm
// creates the given form type and shows it over its parent; CloseForm closes it.
using System;
using System.Windows.Forms;

namespace DevExpress.XtraSplashScreen
{
    public static class SplashScreenManager
    {
        static Form splash;

        /// <summary>
        /// useFadeIn and useFadeOut are ignored in this stub, unlike DevExpress, which fades the
        /// splash form in when it opens and out when it closes if they are true.
        /// </summary>
        public static void ShowForm(Form parentForm, Type splashFormType, bool useFadeIn, bool useFadeOut, bool throwExceptionIfAlreadyOpened)
        {
            if (splash != null && !splash.IsDisposed)
            {
                if (throwExceptionIfAlreadyOpened) throw new InvalidOperationException("The splash form has already been opened.");
                return;
            }
            splash = (Form)Activator.CreateInstance(splashFormType);
            splash.StartPosition = parentForm != null && parentForm.Visible ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
            splash.ShowInTaskbar = false;
            splash.Show();
            splash.Refresh();
        }

        public static void CloseForm(bool throwExceptionIfAlreadyClosed)
        {
            var form = splash;
            splash = null;
            if (form == null || form.IsDisposed)
            {
                if (throwExceptionIfAlreadyClosed) throw new InvalidOperationException("The splash form has already been closed.");
                return;
            }
            if (form.InvokeRequired) form.Invoke((Action)form.Close); else form.Close();
        }
    }
}
