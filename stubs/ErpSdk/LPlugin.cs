// Stand-in for the ERP host's plug-in interop (LPlugin): the plug-in contract the host loads
// (ILogoPlugin), the host calls a plug-in makes (ILogoPluginHost) and the host's side of them
// (LogoPluginHost). The host answers GetConfig from a plain JSON settings file and keeps every
// ExecuteAction request; it is no ERP: a lookup answers the first row of its view in the company database
// (the database of the settings' connection, through the SQL Server stand-in), licence info is refused.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SqlServerStandIn;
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
                    return new JObject { ["result_Data"] = LookUp(JObject.Parse((string)req["NetLookUp"])) }.ToString(Formatting.None);
                case "restApi":
                    var data = _settings["restApi"]?[$"{req["restMethod"]} {req["urlParam"]}"];
                    return data == null ? Result(404, "Bulunamadı") : Result(0, "OK", data);
                default:
                    return Result(0, "OK", null, (string)req["path"]);
            }
        }

        /// <summary>
        /// The lookup window over the company database: the user is taken to pick its first row, and
        /// the field at ReturnIndex (counted from 1) of that row is the answer; no row answers empty.
        /// </summary>
        private string LookUp(JObject lookUp)
        {
            var connection = _settings["connection"];
            var fields = lookUp["LookUpFields"].Select(f => (string)f["FieldName"]).ToList();
            var where = string.IsNullOrWhiteSpace((string)lookUp["WhereClause"]) ? "" : " WHERE " + lookUp["WhereClause"];
            using (var conn = new SqlConnection($"Server={connection["servername"]};Database={connection["dbname"]};User Id={connection["username"]};Password={connection["password"]}"))
            {
                conn.Open();
                using (var command = new SqlCommand($"SELECT TOP 1 {string.Join(", ", fields)} FROM {lookUp["ViewName"]}{where}", conn))
                using (var reader = command.ExecuteReader())
                    return reader.Read() ? reader[fields[(int)lookUp["ReturnIndex"] - 1]].ToString() : string.Empty;
            }
        }

        private static string Result(int code, string message, JToken result = null, string path = null)
        {
            return new JObject { ["result_code"] = code, ["result_message"] = message, ["result"] = result, ["path"] = path }.ToString(Formatting.None);
        }
    }
}
