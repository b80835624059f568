/*
 * Exercises AppHelper, the single per-process object that relays plug-in requests to the host.
 * Each test resets and loads it with a LogoPluginHost built from host-settings.json, or from an
 * edited copy of that file. It then calls one method and checks both the returned answer and the
 * JObject requests the host recorded in host.Requests. The event and action tests instead check
 * delivery to OnEventRaised subscribers and the static rectangle values on LogoBaseForm.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using fenmeLia.VeldaTia;
using fenmeLia.VeldaTia.Enums;
using fenmeLia.VeldaTia.Models;
using LPlugin;
using NAF.Plugin.UI;
using Newtonsoft.Json.Linq;
using Xunit;

namespace fenmeLia.Tests.Plugin
{
    /// <summary>
    /// AppHelper is one per process: tests that load it share this collection, so none runs beside another.
    /// </summary>
    [Collection("AppHelper")]
    public class AppHelperTests
    {
        /// <summary>
        /// Used as the program id when loading and as the key of this plug-in's entry in the host
        /// settings; requests that carry a progId are expected to echo it.
        /// </summary>
        private const string ProgId = "fenmeLia.AppInit";

        /// <summary>The host stand-in over the shipped settings file, changed by edit where given.</summary>
        private static LogoPluginHost Host(Action<JObject> edit = null)
        {
            // With no edit, the host reads its default settings. With an edit, the shipped file is
            // parsed, changed and written to a new temp file, so the shipped file stays unchanged
            // for other tests.
            if (edit == null) return new LogoPluginHost();
            var settings = JObject.Parse(File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(LogoPluginHost).Assembly.Location), "host-settings.json")));
            edit(settings);
            var file = Path.GetTempFileName();
            File.WriteAllText(file, settings.ToString());
            return new LogoPluginHost(file);
        }

        /// <summary>A fresh AppHelper loaded as AppInit.SetHost loads it.</summary>
        private static AppHelper Load(LogoPluginHost host, RestServiceType serviceType = RestServiceType.LogoObjectsRestService)
        {
            // Instance() always returns the same object, so Reset must run before Load, or state
            // from an earlier test's load would remain.
            AppHelper.Instance().Reset();
            AppHelper.Instance().Load(host, ProgId, serviceType);
            return AppHelper.Instance();
        }

        private static void SetLogLevel(JObject settings, string value)
        {
            // Walks settings, then ProgId, then "1", then settings to the entry named
            // LogLevelWidgetSettingName and overwrites its value; First throws if no entry has
            // that name.
            settings["settings"][ProgId]["1"]["settings"].First(s => (string)s["name"] == AppHelper.LogLevelWidgetSettingName)["value"] = value;
        }

        [Fact]
        public void GetConnectionConfig_reads_the_hosts_database_connection()
        {
            var connection = Load(Host()).GetConnectionConfig();

            Assert.Equal("localhost", connection.servername);
            Assert.Equal("erptest", connection.dbname);
            Assert.Equal("welridor", connection.username);
        }

        [Fact]
        public void GetSettingsLogLevel_reads_the_widgets_log_level_and_is_off_when_it_is_unreadable_or_missing()
        {
            // A value of "4" gives Info. A non-numeric value and an empty settings array both give
            // Off rather than throwing.
            Assert.Equal(LogLevel.Info, Load(Host(s => SetLogLevel(s, "4"))).GetSettingsLogLevel());
            Assert.Equal(LogLevel.Off, Load(Host(s => SetLogLevel(s, "yüksek"))).GetSettingsLogLevel());
            Assert.Equal(LogLevel.Off, Load(Host(s => s["settings"][ProgId]["1"]["settings"] = new JArray())).GetSettingsLogLevel());
        }

        [Fact]
        public void Host_calls_before_Load_answer_empty_and_a_lookup_throws()
        {
            // With no Load after Reset, the simple queries answer null or an empty string, but
            // OpenLookUp throws NullReferenceException.
            AppHelper.Instance().Reset();
            var app = AppHelper.Instance();

            Assert.Null(app.GetUserConfig());
            Assert.Equal(string.Empty, app.GetDorlevelTrustedUpkey());
            Assert.Equal(string.Empty, app.OpenForm("1"));
            Assert.Null(app.UploadFileDialog());
            Assert.Throws<NullReferenceException>(() => app.OpenLookUp(new DorlevelNetLookUp()));
        }

        [Fact]
        public void OpenLookUp_sends_the_lookup_and_returns_the_hosts_pick()
        {
            var host = Host();
            var lookUp = new DorlevelNetLookUp { ViewName = "CARIANA", WhereClause = "CARI_KOD LIKE '120.02%'", ReturnIndex = 1 };
            lookUp.LookUpFields.Add(new DorlevelLookUpFields { FieldName = "CARI_KOD", FieldCaption = "Kod" });

            // The host's answer carries the picked code in result_Data; the lookup itself travels
            // as a JSON string under NetLookUp.
            var answer = JObject.Parse(Load(host).OpenLookUp(lookUp));

            Assert.Equal("120.02.001", (string)answer["result_Data"]);
            var request = Assert.Single(host.Requests);
            Assert.Equal("openLookUp", (string)request["actType"]);
            var sent = JObject.Parse((string)request["NetLookUp"]);
            Assert.Equal("CARIANA", (string)sent["ViewName"]);
            Assert.Equal("CARI_KOD", (string)sent["LookUpFields"][0]["FieldName"]);
        }

        [Fact]
        public void OpenForm_and_OpenDorlevelForm_ask_the_host_for_an_erp_form()
        {
            var host = Host();
            var app = Load(host);

            app.OpenForm("16", AppHelper.ModeTypes.view, "4");
            app.OpenDorlevelForm(11, 2, new List<string> { "A", "000000000000001" }, AppHelper.ModeTypes.edit);

            // OpenForm sends its form id, reference id and mode as strings with no content.
            // OpenDorlevelForm sends its two numbers as formId and refId, and its list as a JSON
            // array in content.
            Assert.Equal(new[] { "openForm", "16", "4", "view", null }, Fields(host.Requests[0], "actType", "formId", "refId", "mode", "content"));
            Assert.Equal(new[] { "openForm", "11", "2", "edit", "[\"A\",\"000000000000001\"]" }, Fields(host.Requests[1], "actType", "formId", "refId", "mode", "content"));
        }

        [Fact]
        public void OpenUrlByProduct_asks_the_host_to_show_the_page()
        {
            var host = Host();

            Load(host).OpenUrlByProduct("http://localhost/sayfa");

            Assert.Equal(new[] { "showURL", "http://localhost/sayfa", ProgId }, Fields(Assert.Single(host.Requests), "actType", "url", "progId"));
        }

        [Fact]
        public void RestCall_relays_a_rest_request_through_the_host_as_text_and_typed()
        {
            var host = Host();
            var app = Load(host);

            var text = app.RestCall(AppHelper.RestMethod.GET, "/ARPs", "");
            // The untyped call returns raw JSON text and the typed one a parsed result. Without
            // firmNo the request carries firmId "0", and the loaded LogoObjectsRestService
            // supplies restApiVer "v1".
            var typed = app.RestCall<List<JObject>>(AppHelper.RestMethod.GET, "/ARPs", "", firmNo: "1");

            Assert.Equal("120.001", (string)JObject.Parse(text)["result"][0]["CODE"]);
            Assert.True(typed.HasSucceeded());
            Assert.Equal("Demo Cari", (string)typed.result[0]["TITLE"]);
            Assert.Equal(new[] { "restApi", "GET", "/ARPs", "v1", "0", ProgId }, Fields(host.Requests[0], "actType", "restMethod", "urlParam", "restApiVer", "firmId", "progId"));
            Assert.Equal("1", (string)host.Requests[1]["firmId"]);
        }

        [Fact]
        public void RestCall_needs_a_rest_version_and_prefers_the_one_passed()
        {
            var host = Host();
            var app = Load(host);

            // A version passed as "v3" is sent as given; the host's answer to this request reports
            // failure.
            Assert.False(app.RestCall<JToken>(AppHelper.RestMethod.POST, "/Orders", "{}", "v3").HasSucceeded());
            Assert.Equal("v3", (string)host.Requests[0]["restApiVer"]);

            // With no stored version and none passed, both overloads return empty or null without
            // sending anything, which is why only the first request is recorded.
            app._restServiceVersion = null;
            Assert.Equal(string.Empty, app.RestCall(AppHelper.RestMethod.GET, "/ARPs", ""));
            Assert.Null(app.RestCall<JToken>(AppHelper.RestMethod.GET, "/ARPs", ""));
            Assert.Single(host.Requests);
        }

        [Fact]
        public void ExecuteReport_asks_the_host_to_run_a_report()
        {
            var host = Host();

            var result = Load(host).ExecuteReport(@"C:\Raporlar\ozet.rpt", "sifre", "DEMO", "duzenle");

            Assert.True(result.HasSucceeded());
            Assert.Equal(new[] { "loadDynamicReport", @"C:\Raporlar\ozet.rpt", "sifre", "DEMO", "duzenle" }, Fields(Assert.Single(host.Requests), "actType", "path", "password", "author", "editPassword"));
        }

        [Fact]
        public void File_dialogs_ask_the_host_to_upload_download_and_show_a_pdf()
        {
            var host = Host();
            var app = Load(host);

            Assert.True(app.UploadFileDialog().HasSucceeded());
            // The download and PDF dialogs answer with the same path they were given.
            Assert.Equal("/tmp/ekstre.xlsx", app.DownloadFileDialog("/tmp/ekstre.xlsx").path);
            Assert.Equal("/tmp/dekont.pdf", app.ShowPdfFileDialog("/tmp/dekont.pdf").path);

            Assert.Equal(new[] { "uploadFile", "downloadFile", "showPDFFile" }, host.Requests.Select(r => (string)r["actType"]));
        }

        [Fact]
        public void ProcessEvent_raises_OnEventRaised_and_keeps_subscriber_errors_from_the_host()
        {
            var app = Load(Host());
            var raised = new List<EventRequest>();
            app.OnEventRaised += raised.Add;
            // The second subscriber throws. ProcessEvent still returns, and the first subscriber
            // has received the same request object exactly once.
            app.OnEventRaised += e => throw new InvalidOperationException();
            var request = new EventRequest { formName = "CariKart", eventType = 1, formId = 16 };

            app.ProcessEvent(request);

            Assert.Same(request, Assert.Single(raised));
        }

        [Fact]
        public void ProcessExecuteAction_hands_the_maximize_rectangle_to_LogoBaseForm()
        {
            var app = Load(Host());

            // Action type 7 copies width, height, left and top into the four static LogoBaseForm
            // values.
            app.ProcessExecuteAction(JObject.Parse("{\"type\":7,\"width\":1200,\"height\":700,\"left\":10,\"top\":20}"));

            Assert.Equal(new[] { 1200, 700, 10, 20 }, new[] { LogoBaseForm.FormMaxWidth, LogoBaseForm.FormMaxHeight, LogoBaseForm.FormLeftPosition, LogoBaseForm.FormTopPosition });
        }

        [Fact]
        public void ProcessExecuteAction_ignores_other_actions_and_an_empty_rectangle()
        {
            var app = Load(Host());
            // A known rectangle is set first, so the next three calls can be shown to leave it
            // untouched.
            app.ProcessExecuteAction(JObject.Parse("{\"type\":7,\"width\":800,\"height\":600,\"left\":1,\"top\":2}"));

            // Type 1, a type 7 with zero width and height, and a payload with no type are all
            // ignored; the rectangle stays 800 by 600 at 1, 2.
            app.ProcessExecuteAction(JObject.Parse("{\"type\":1,\"width\":50,\"height\":50,\"left\":0,\"top\":0}"));
            app.ProcessExecuteAction(JObject.Parse("{\"type\":7,\"width\":0,\"height\":0,\"left\":5,\"top\":5}"));
            app.ProcessExecuteAction(JObject.Parse("{\"width\":50}"));

            Assert.Equal(new[] { 800, 600, 1, 2 }, new[] { LogoBaseForm.FormMaxWidth, LogoBaseForm.FormMaxHeight, LogoBaseForm.FormLeftPosition, LogoBaseForm.FormTopPosition });
        }

        [Fact]
        public void GetRestServiceVersion_gives_each_service_its_rest_version()
        {
            // Loading with NetOpenXRestService stores "v2", while GetRestServiceVersion still maps
            // LogoObjectsRestService to "v1" whatever was loaded.
            var app = Load(Host(), RestServiceType.NetOpenXRestService);

            Assert.Equal("v2", app._restServiceVersion);
            Assert.Equal("v1", app.GetRestServiceVersion(RestServiceType.LogoObjectsRestService));
        }

        /// <summary>
        /// Reads the named fields of a recorded request as strings in the given order, with null
        /// for a missing field, so one array comparison checks them all.
        /// </summary>
        private static string[] Fields(JObject request, params string[] names)
        {
            return names.Select(n => (string)request[n]).ToArray();
        }
    }
}
