using Microsoft.Web.WebView2.WinForms;
using Newtonsoft.Json;

namespace welriDor.Common.Helper
{
    public class ScriptRunner
    {

        /// <summary>
        /// Each argument is JSON-serialized, so strings come out quoted and escaped. The call is
        /// not awaited, so the script's result and any error are dropped.
        /// </summary>
        public static void ExecuteScriptFunctionAsync(WebView2 webView2, string functionName, params object[] parameters)
        {
            string script = functionName + "(";
            for (int i = 0; i < parameters.Length; i++)
            {
                script += JsonConvert.SerializeObject(parameters[i]);
                // Puts a comma between arguments but not after the last one; with no arguments
                // this gives "name();".
                if (i < parameters.Length - 1) { script += ", "; }
            }
            script += ");";
            webView2.ExecuteScriptAsync(script);
        }
    }
}
