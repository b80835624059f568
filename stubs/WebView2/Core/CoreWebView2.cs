// Stand-in for the WebView2 browser core (Microsoft.Web.WebView2.Core.CoreWebView2) behind the blank
// control: it keeps the host objects given to the page, the addresses it is sent to and the DevTools
// calls made, and runs no page.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2
    {
        /// <summary>The objects the page reaches as chrome.webview.hostObjects.NAME, by name.</summary>
        public Dictionary<string, object> HostObjects { get; } = new Dictionary<string, object>();

        /// <summary>Every address navigated to, in order.</summary>
        public List<string> NavigatedAddresses { get; } = new List<string>();

        /// <summary>Every DevTools protocol method called, in order.</summary>
        public List<string> DevToolsCalls { get; } = new List<string>();

        public void AddHostObjectToScript(string name, object rawObject)
        {
            HostObjects[name] = rawObject;
        }

        public void Navigate(string uri)
        {
            NavigatedAddresses.Add(uri);
        }

        public Task<string> CallDevToolsProtocolMethodAsync(string methodName, string parametersAsJson)
        {
            DevToolsCalls.Add(methodName);
            return Task.FromResult("{}");
        }
    }
}
