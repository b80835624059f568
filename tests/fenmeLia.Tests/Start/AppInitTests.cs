/*
 * Calls the plug-in's entry points as the host would. GetWidgets must list exactly one widget,
 * with tag 1 and two settings. GetConfig answers an app-rights request with an empty string yet
 * still loads the user's configuration. OnEvent and ExecuteAction answer "{}" even to unparsable
 * input, and ShowWidget's reply must carry the Dashboard's handle.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace fenmeLia.Tests.Start
{
    /// <summary>
    /// AppInit as the host calls it: the widget's registration, its config and rights, events and
    /// actions, and ShowWidget opening the Dashboard.
    /// </summary>
    [Collection("CloudService")]
    public class AppInitTests : PageTest
    {

        public AppInitTests(Widget widget) : base(widget)
        {
        }

        [Fact]
        public void The_host_registers_one_widget_with_its_settings()
        {
            var plugin = _widget.Plugin;
            var widget = Assert.Single(JArray.Parse(plugin.GetWidgets()));

            Assert.Equal(1, (int)widget["tag"]);
            // The second setting's name spells out its own scale from 5 down to 0, and its default
            // value is "0".
            Assert.Equal(new[] { "Firma", "Log Seviyesi (verbose-5/info-4/warn-3/error-2/fatal-1/kapalı-0)" }, widget["settings"].Select(s => (string)s["name"]));
            Assert.Equal("0", (string)widget["settings"][1]["value"]);
        }

        [Fact]
        public void GetConfig_reads_the_users_config_and_answers_no_app_rights()
        {
            Assert.Equal("", _widget.Plugin.GetConfig("{\"type\":\"apprights\"}"));
            Assert.Equal("DEMO", (string)AppInit.ConfigurationInfo["Username"]);
        }

        [Fact]
        public void OnEvent_and_ExecuteAction_answer_the_fixed_reply_even_to_an_unreadable_request()
        {
            Assert.Equal("{}", _widget.Plugin.OnEvent("{\"type\":1,\"data\":\"x\"}"));
            Assert.Equal("{}", _widget.Plugin.OnEvent("not json"));
            Assert.Equal("{}", _widget.Plugin.ExecuteAction("not json"));
        }

        [Fact]
        public void ShowWidget_opens_the_Dashboard_on_its_page_with_the_script_objects_and_answers_its_handle()
        {
            var dashboard = _widget.Dashboard;

            // The handle travels as a string inside the JSON reply, hence the ToString on the
            // expected side.
            Assert.Equal(dashboard.Handle.ToString(), (string)JObject.Parse(_widget.Shown)["pluginHandle"]);
            Assert.True(_widget.Reply(() => dashboard.Visible));
            Assert.Equal(_widget.MainWindow.Handle, dashboard.MainERPFormHandleId);
            Assert.Equal(_widget.PageAddress, _widget.WebView.CoreWebView2.NavigatedAddresses.Last());
            // The keys are compared sorted, so the order in which the objects were registered does
            // not matter.
            Assert.Equal(new[] { "DbsScript", "EhoScriptingObject", "PaymentScript" }, _widget.WebView.CoreWebView2.HostObjects.Keys.OrderBy(k => k));
        }
    }
}
