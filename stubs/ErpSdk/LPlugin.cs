// Stand-in for the ERP host's plug-in interop (LPlugin): the plug-in contract the host loads
// (ILogoPlugin), the host calls a plug-in makes (ILogoPluginHost) and the host's side of them
// (LogoPluginHost). The host answers GetConfig from a plain JSON settings file and keeps every
// ExecuteAction request; it is no ERP: lookups answer with no selection, licence info is refused.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LPlugin
{
    public interface ILogoPlugin
    {
        string OnEvent(string request);
        string ExecuteAction(string request);
        string GetApiKey(string request);
        string GetConfig(string request);
        string GetDescription();
        string GetExtension(string request);
        int GetVersion();
        string GetWidgets();
        void SetHost(LogoPluginHost host);
        string ShowWidget(string request);
    }

    public interface ILogoPluginHost
    {
        string GetConfig(string request);
        string ExecuteAction(string request);
    }

    public class LogoPluginHost : ILogoPluginHost
    {
        private readonly JObject _settings;

        /// <summary>Every ExecuteAction request, in order.</summary>
        public List<JObject> Requests { get; } = new List<JObject>();

        public LogoPluginHost(string settingsFile = null)
        {
            settingsFile = settingsFile ?? Path.Combine(Path.GetDirectoryName(typeof(LogoPluginHost).Assembly.Location), "host-settings.json");
            _settings = JObject.Parse(File.ReadAllText(settingsFile));
        }

        /// <summary>
        /// Answers the section named by the request's type, narrowed to the plug-in its progid names
        /// and the widget its tag names; what the file does not hold gets an empty answer.
        /// </summary>
        public string GetConfig(string request)
        {
            var req = JObject.Parse(request);
            var type = (string)req["type"];
            if (type == "licenseinfo") return Result(1, "Lisans bilgisi verilmedi");
            var section = _settings[type ?? ""];
            if (req["progid"]?.Type == JTokenType.String) section = section?[(string)req["progid"]];
            if (((int?)req["tag"] ?? 0) != 0) section = section?[(string)req["tag"]];
            return section?.ToString(Formatting.None) ?? string.Empty;
        }

        /// <summary>
        /// Keeps the request and answers it: a lookup with no selection, a REST call from the
        /// settings file's restApi section ("METHOD url"), every other action as done.
        /// </summary>
        public string ExecuteAction(string request)
        {
            var req = JObject.Parse(request);
            Requests.Add(req);
            switch ((string)req["actType"])
            {
                case "openLookUp":
                    return new JObject { ["result_Data"] = "" }.ToString(Formatting.None);
                case "restApi":
                    var data = _settings["restApi"]?[$"{req["restMethod"]} {req["urlParam"]}"];
                    return data == null ? Result(404, "Bulunamadı") : Result(0, "OK", data);
                default:
                    return Result(0, "OK", null, (string)req["path"]);
            }
        }

        private static string Result(int code, string message, JToken result = null, string path = null)
        {
            return new JObject { ["result_code"] = code, ["result_message"] = message, ["result"] = result, ["path"] = path }.ToString(Formatting.None);
        }
    }
}
