// Stand-in for the WebView2 browser runtime's environment (Microsoft.Web.WebView2.Core). There is no
// browser runtime here: the stand-in's blank control is what stands in for it, and its version is the answer.
using System;

namespace Microsoft.Web.WebView2.Core
{
    public static class CoreWebView2Environment
    {
        public static string GetAvailableBrowserVersionString()
        {
            return typeof(CoreWebView2Environment).Assembly.GetName().Version.ToString();
        }
    }

    public class WebView2RuntimeNotFoundException : Exception
    {
    }
}
