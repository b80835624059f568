using System.IO;
using System.Reflection;
using System.Windows.Forms;
using fenmeLia.Process;
using fenmeLia.Scripts;
using fenmeLia.Settings;
using Microsoft.Web.WebView2.WinForms;
using NAF.Plugin.UI;
using Newtonsoft.Json.Linq;
using welriDor.Common;
using welriDor.Common.ExternalTables;
using welriDor.Common.Models;
using welriDor.Common.Services;

namespace fenmeLia
{
    /// <summary>
    /// The plug-in's main form, which the host opens as its widget: the dashboard page in a WebView2,
    /// with the script objects the page calls. Making it sets going what the plug-in's jobs share:
    /// ProcessHelper's settings, logs, tables and ERP card caches, and the cloud service's address and
    /// logs. The plug-in's own settings (fenmeLia.settings.json beside the plug-in) give the cloud
    /// service and the dashboard page addresses.
    /// </summary>
    public partial class Dashboard : LogoBaseForm
    {
        public bool hasOpened;
        public FirmSettings _firmSettings;
        private readonly Logic _logic = new Logic();
        private readonly WebView2 webView2 = new WebView2 { Dock = DockStyle.Fill };
        private readonly string _dashboardAddress;

        public Dashboard()
        {
            var settings = JObject.Parse(File.ReadAllText(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "fenmeLia.settings.json")));
            _dashboardAddress = (string)settings["DashboardAddress"];

            SetProcessHelper();
            FintechEhoCloudService.ConnectionApi = (string)settings["CloudServiceAddress"];
            FintechEhoCloudService.Logger = ProcessHelper.Log;
            FintechEhoCloudDbsService.Logger = ProcessHelper.Log;

            Text = AppInit.PluginInfo?.PluginName;
            ClientSize = new System.Drawing.Size(1280, 720);
            Controls.Add(webView2);
            InitializeWebView();
        }

        /// <summary>
        /// ProcessHelper's settings (read from the host), logs, the plug-in's tables and the caches
        /// of ERP cards.
        /// </summary>
        internal static void SetProcessHelper()
        {
            ProcessHelper.AppSettings = AppSettings.Instance;
            ProcessHelper.Log = new Log(ProcessHelper.AppSettings.LogLevel);
            ProcessHelper.PosLogger = new PosLog(ProcessHelper.AppSettings.LogLevel);
            ProcessHelper.VoucherTypeTable = VoucherType.Instance(ProcessHelper.AppSettings.DbInfo.Connection, ProcessHelper.Log, ProcessHelper.PosLogger);
            ProcessHelper.EhoSettingsTable = EhoSettings.Instance(ProcessHelper.AppSettings.DbInfo.Connection, ProcessHelper.Log);
            EHOKUR.Instance(ProcessHelper.AppSettings.DbInfo.Connection, ProcessHelper.Log);
            VoucherNumberMap.Instance(ProcessHelper.AppSettings.DbInfo.Connection, ProcessHelper.Log);
            ProcessHelper.SetBnkHesSabits();
            ProcessHelper.SetCariSabits();
            ProcessHelper.SetCheckBills();
        }

        /// <summary>
        /// The page reaches the script objects as chrome.webview.hostObjects.EhoScriptingObject,
        /// .DbsScript and .PaymentScript.
        /// </summary>
        private async void InitializeWebView()
        {
            await webView2.EnsureCoreWebView2Async();
            webView2.CoreWebView2.AddHostObjectToScript(nameof(EhoScriptingObject), new EhoScriptingObject(_logic, webView2, this));
            webView2.CoreWebView2.AddHostObjectToScript(nameof(DbsScript), new DbsScript(_logic, webView2, this));
            webView2.CoreWebView2.AddHostObjectToScript(nameof(PaymentScript), new PaymentScript(_logic, webView2, this));
            NavigateToDashboard();
        }

        public void NavigateToDashboard()
        {
            webView2.CoreWebView2.Navigate(_dashboardAddress);
        }

        public void ClearAppBrowserCache()
        {
            _ = webView2.CoreWebView2.CallDevToolsProtocolMethodAsync("Network.clearBrowserCache", "{}");
        }
    }
}
