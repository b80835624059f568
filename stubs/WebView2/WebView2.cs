// Stand-in for the WebView2 browser control (Microsoft.Web.WebView2.WinForms). The real control
// needs a Windows browser runtime; this one is a blank control that keeps what it is given and
// runs no page.
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;

namespace Microsoft.Web.WebView2.WinForms
{
    public class WebView2 : Control
    {
        /// <summary>Every script handed to the control, in order.</summary>
        public List<string> ExecutedScripts { get; } = new List<string>();

        /// <summary>The browser core, there once EnsureCoreWebView2Async has run.</summary>
        public CoreWebView2 CoreWebView2 { get; private set; }

        public Task EnsureCoreWebView2Async()
        {
            CoreWebView2 = CoreWebView2 ?? new CoreWebView2();
            return Task.CompletedTask;
        }

        public Task<string> ExecuteScriptAsync(string script)
        {
            ExecutedScripts.Add(script);
            return Task.FromResult("null");
        }
    }
}
