using System.Threading.Tasks;
using Microsoft.Web.WebView2.WinForms;
using Newtonsoft.Json;

namespace welriDor.Common.Helper
{
    public class ScriptRunner
    {

        /// <summary>
        /// Each argument is JSON-serialized, so strings come out quoted and escaped. The script's
        /// task is handed back; callers that do not await it drop its result and any error.
        /// </summary>
        public static Task<string> ExecuteScriptFunctionAsync(WebView2 webView2, string functionName, params object[] parameters)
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
            return webView2.ExecuteScriptAsync(script);
        }
    }
}
