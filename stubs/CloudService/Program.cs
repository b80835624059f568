// Stand-in for the cloud banking REST service that welriDor.Common's FintechEhoCloudService and
// FintechEhoCloudDbsService call. A small HTTP server on 127.0.0.1 that answers each endpoint they use
// from a JSON data file of made-up data, filtering as the request asks.
// Sign-in (/Auth/...) is a plain stand-in: any client gets a token. Where the client sends the IdmToken
// header, a token not handed out by UserMatch answers 401. The credit balance is billing: every
// customer answers limited (unpaid).
// Start: mono CloudService.exe <port> <data.json>
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CloudServiceStandIn
{
    internal static class Program
    {
        private const StringComparison IgnoreCase = StringComparison.OrdinalIgnoreCase;
        private static JToken data;
        private static readonly HashSet<string> IdmTokens = new HashSet<string>();

        private static void Main(string[] args)
        {
            data = Parse(File.ReadAllText(args[1]));
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            listener.Start();
            Console.WriteLine("Cloud service stand-in on http://127.0.0.1:" + args[0]);
            while (true)
            {
                var context = listener.GetContext();
                var status = 200;
                JToken answer;
                try { answer = Answer(context.Request, ref status); }
                catch (Exception ex) { status = 500; answer = Message(ex.Message); }
                var bytes = Encoding.UTF8.GetBytes(answer.ToString(Formatting.None));
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private static JToken Answer(HttpListenerRequest request, ref int status)
        {
            var text = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            var body = text.Trim().Length == 0 ? new JObject() : Parse(text);
            var route = request.HttpMethod + " " + request.Url.AbsolutePath;
            switch (route)
            {
                case "POST /Auth/GetAccessToken":
                    return new JObject { ["accessToken"] = NewToken(), ["tokenType"] = "Bearer", ["expiresIn"] = 3600 };
                case "POST /Auth/UserMatch":
                    var user = (JObject)body;
                    user.Properties().Where(p => p.Name.Equals("Password", IgnoreCase)).ToList().ForEach(p => p.Remove());
                    var idmToken = NewToken();
                    IdmTokens.Add(idmToken);
                    Set(user, "IdmToken", idmToken);
                    Set(user, "AccessToken", NewToken());
                    Set(user, "TenantId", "tenant-1");
                    return user;
                case "GET /Settings/GetGeneralAppSettings":
                    return data["generalAppSettings"];
            }

            if (!IdmTokens.Contains(request.Headers["IdmToken"] ?? ""))
            {
                status = 401;
                return Message("IdmToken geçersiz veya süresi dolmuş.");
            }

            var dbs = data["dbs"];
            switch (route)
            {
                case "POST /Bank/GetBankAccountTransactionsV2":
                    return new JObject { ["isLimitedCustomer"] = true, ["bankAccountTransactions"] = new JArray(Transactions(body)) };
                case "POST /Currency/GetExchangeRates":
                    var from = request.QueryString["dtStart"];
                    var to = request.QueryString["dtEnd"];
                    return new JArray(data["exchangeRates"].Where(r => Within(Day(r["date"]), from, to)));
                case "POST /Currency/GetExchangeRate":
                    // The rate of the day asked for, or of the last day before it that has one.
                    var currency = Str(body, "currency");
                    var day = Day(Get(body, "date"));
                    var rate = data["exchangeRates"]
                        .Where(r => Same(r["currency"], currency) && Same(r["buyOrSell"], Str(body, "buyOrSales")) && Within(Day(r["date"]), null, day))
                        .OrderBy(r => Day(r["date"])).LastOrDefault();
                    if (rate != null)
                        return ((decimal)rate["exchangeRate"]).ToString(CultureInfo.InvariantCulture);
                    status = 404;
                    return Message(currency + " için " + day + " tarihinde kur bulunamadı.");
                case "GET /Settings/GetAllSettings":
                    return data["firmSettings"];
                case "POST /Bank/GetPdfDocument":
                    var document = data["documents"].FirstOrDefault(d => new[] { "accountId", "bankId", "documentNumber" }.All(k => (string)d[k] == Str(body, k)));
                    if (document != null)
                        return new JObject { ["byteData"] = document["byteData"] };
                    status = 404;
                    return Message("Belge bulunamadı.");
                case "POST /dbs/GetLastLimitsFromDb":
                    // The latest limit record of each customer and bank.
                    var limits = dbs["limits"].GroupBy(l => (string)l["customerId"] + "|" + (string)l["bankId"])
                        .Select(g => g.OrderBy(l => (string)l["limitDate"]).Last());
                    return new JObject { ["limitList"] = new JArray(limits) };
                case "POST /dbs/GetInvoiceList":
                    var customerId = Str(body, "customerId");
                    return Invoices(i => Ints(body, "invoiceListType").Contains((int)i["invoiceListType"])
                        && (!Given(customerId) || (string)i["customerId"] == customerId));
                case "POST /dbs/GetInvoiceListRawData":
                    return Invoices(i => Ints(body, "invoiceStates").Contains(int.Parse((string)i["invoiceStatus"])));
                case "GET /dbs/GetAllCustomerDbsBankList":
                    return dbs["customerBanks"];
                case "POST /dbs/GetCustomerList":
                    // The client sends Skip 1, Take 1 and reads the answer as the whole customer list.
                    return new JObject { ["data"] = dbs["customers"], ["totalCount"] = dbs["customers"].Count() };
            }

            status = 404;
            return Message("Bilinmeyen adres: " + route);
        }

        private static IEnumerable<JToken> Transactions(JToken request)
        {
            IEnumerable<JToken> rows = data["transactions"];
            var accountId = Str(request, "accountId");
            var bankId = Str(request, "bankId");
            var banks = Get(request, "bankAccountIdList") as JArray;
            if (Given(accountId))
                rows = rows.Where(t => (string)t["accountId"] == accountId);
            else if (banks != null && banks.Count > 0)
                rows = rows.Where(t => banks.Any(b => Str(b, "bankId") == (string)t["integrationDefinitionId"]
                    && (!(Get(b, "accounts") is JArray accounts) || accounts.Count == 0 || accounts.Any(a => (string)a == (string)t["accountId"]))));
            else if (Given(bankId))
                rows = rows.Where(t => (string)t["integrationDefinitionId"] == bankId);

            if (Get(request, "isAllTime")?.Value<bool>() != true)
                rows = rows.Where(t => Within(Day(t["time"]), Str(request, "startDate"), Str(request, "endDate")));
            var description = Str(request, "descriptionFilter");
            if (!string.IsNullOrEmpty(description))
                rows = rows.Where(t => ((string)t["description"] ?? "").IndexOf(description, IgnoreCase) >= 0);
            var type = Str(request, "typeFilter");
            if (!string.IsNullOrEmpty(type))
                rows = rows.Where(t => Same(t["type"], type));

            var sortField = Str(request, "sortField");
            if (!string.IsNullOrEmpty(sortField))
            {
                Func<JToken, JValue> key = t => Get(t, sortField) as JValue ?? JValue.CreateNull();
                rows = Str(request, "sortDirection") == "1" ? rows.OrderByDescending(key) : rows.OrderBy(key);
            }
            var take = (int?)Get(request, "take") ?? 0;
            return take > 0 ? rows.Skip((((int?)Get(request, "page") ?? 1) - 1) * take).Take(take) : rows;
        }

        private static JObject Invoices(Func<JToken, bool> filter) =>
            new JObject { ["invoiceList"] = new JArray(data["dbs"]["invoices"].Where(filter)) };

        // Dates stay the strings they were sent as, so a time keeps its own wall-clock day.
        private static JToken Parse(string json) =>
            JToken.ReadFrom(new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None });

        // Request keys are matched without regard to case: anonymous bodies come in PascalCase, models in camelCase.
        private static JToken Get(JToken json, string key) => ((JObject)json).GetValue(key, IgnoreCase);

        private static string Str(JToken json, string key) => (string)Get(json, key);

        private static List<int> Ints(JToken json, string key) =>
            (Get(json, key) as JArray)?.Select(x => (int)x).ToList() ?? new List<int>();

        private static void Set(JObject json, string key, string value)
        {
            var property = json.Properties().FirstOrDefault(p => p.Name.Equals(key, IgnoreCase));
            if (property != null) property.Value = value;
            else json[key] = value;
        }

        private static bool Given(string id) => !string.IsNullOrEmpty(id) && id != "0";

        private static bool Same(JToken value, string text) => string.Equals((string)value, text, IgnoreCase);

        private static string Day(JToken value) => ((string)value)?.Substring(0, 10);

        private static bool Within(string day, string from, string to) =>
            (from == null || string.CompareOrdinal(day, Day(from)) >= 0) && (to == null || string.CompareOrdinal(day, Day(to)) <= 0);

        private static string NewToken() => Guid.NewGuid().ToString("N");

        private static JObject Message(string text) => new JObject { ["message"] = text };
    }
}
