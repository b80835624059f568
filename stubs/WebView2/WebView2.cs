// Stand-in for the WebView2 browser control (Microsoft.Web.WebView2.WinForms). The real control
// needs a Windows browser runtime; this one is a blank control that keeps what it is given and
// runs no page.
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Microsoft.Web.WebView2.WinForms
{
    public class WebView2 : Control
    {
        /// <summary>Every script handed to the control, in order.</summary>
        public List<string> ExecutedScripts { get; } = new List<string>();

        public Task<string> ExecuteScriptAsync(string script)
        {
            ExecutedScripts.Add(script);
            return Task.FromResult("null");
        }
    }
}
