using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using fenmeLia.Process;
using fenmeLia.Tests.Screens;
using fenmeLia.VeldaTia;
using LPlugin;
using Microsoft.Web.WebView2.WinForms;
using NAF.Plugin.LogoPlugins.Helpers;
using Newtonsoft.Json.Linq;
using welriDor.Common.Services;
using Xunit;

namespace fenmeLia.Tests.Start
{
    /// <summary>
    /// The plug-in started as the host starts it (stubs/ErpHost does the same), on a UI thread of its
    /// own: the host's main window, AppInit created, SetHost with the host stand-in, GetWidgets, and
    /// ShowWidget with the main window as parent. The plug-in's settings beside it point at the cloud
    /// stand-in its collection started. The page's calls run on that thread, as WebView2 runs them.
    /// </summary>
    public sealed class Widget : IDisposable
    {
        public static readonly string SettingsFile = Path.Combine(Path.GetDirectoryName(typeof(AppInit).Assembly.Location), "fenmeLia.settings.json");
        private readonly string _shippedSettings = File.ReadAllText(SettingsFile);
        private readonly Thread _ui;

        public LogoPluginHost Host { get; } = new LogoPluginHost();
        public AppInit Plugin { get; private set; }
        public Form MainWindow { get; private set; }
        public string PageAddress { get; } = FintechEhoCloudService.ConnectionApi + "/dashboard";

        /// <summary>ShowWidget's answer to the host.</summary>
        public string Shown { get; private set; }

        public Dashboard Dashboard => ProcessHelper.Dashboard;
        public WebView2 WebView => Dashboard.Controls.OfType<WebView2>().Single();
        public dynamic Script(string name) => WebView.CoreWebView2.HostObjects[name];

        public Widget()
        {
            File.WriteAllText(SettingsFile, new JObject { ["CloudServiceAddress"] = FintechEhoCloudService.ConnectionApi, ["DashboardAddress"] = PageAddress }.ToString());
            Exception failure = null;
            var ready = new ManualResetEventSlim();
            _ui = new Thread(() =>
            {
                AppHelper.Instance().Reset();
                Plugin = new AppInit();
                Plugin.SetHost(Host);
                Plugin.GetWidgets();
                MainWindow = new Form { Text = "ERP" };
                MainWindow.Shown += (sender, e) =>
                {
                    try { ShowWidget(); }
                    catch (Exception ex) { failure = ex; }
                    finally { ready.Set(); }
                };
                Application.Run(MainWindow);
            });
            _ui.SetApartmentState(ApartmentState.STA);
            _ui.Start();
            Assert.True(ready.Wait(TimeSpan.FromMinutes(1)));
            if (failure != null) throw failure;
        }

        /// <summary>The host shows the plug-in's widget with its main window as parent.</summary>
        public void ShowWidget()
        {
            Shown = Plugin.ShowWidget(new JObject { [PluginHelper.GetRequestParentTag()] = MainWindow.Handle.ToInt64(), ["tag"] = 1 }.ToString());
        }

        public void Page(Action call) => MainWindow.Invoke(call);

        public T Reply<T>(Func<T> call) => (T)MainWindow.Invoke(call);

        /// <summary>A page call that opens dialogs, answered as a user does (Screens.Dialogs): their texts.</summary>
        public List<string> PageAnsweringDialogs(Action call) => Reply(() =>
        {
            using (var dialogs = new Dialogs())
            {
                dialogs.Start();
                call();
                return dialogs.Texts;
            }
        });

        /// <summary>The scripts the plug-in ran in the page since the given count.</summary>
        public List<string> ScriptsSince(int count) => WebView.ExecutedScripts.Skip(count).ToList();

        public void Dispose()
        {
            Page(() =>
            {
                foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f != MainWindow).ToList()) form.Close();
                MainWindow.Close();
            });
            _ui.Join();
            File.WriteAllText(SettingsFile, _shippedSettings);
        }
    }

    /// <summary>
    /// A test of the page's calls: the test thread runs in Turkish culture, as ShowWidget sets it on
    /// the UI thread, since the culture goes along with each call handed to the UI thread.
    /// </summary>
    [Collection("CloudService")]
    public abstract class PageTest : IClassFixture<Widget>, IDisposable
    {
        private readonly CultureInfo _culture = Thread.CurrentThread.CurrentCulture;
        protected readonly Widget _widget;

        protected PageTest(Widget widget)
        {
            _widget = widget;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("tr-TR");
        }

        public virtual void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = _culture;
        }
    }
}
