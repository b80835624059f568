using System;
using System.Globalization;
using System.Threading;
using Microsoft.Web.WebView2.WinForms;
using Newtonsoft.Json;
using welriDor.Common.Helper;
using welriDor.Common.Models;
using welriDor.Common.Models.Enums;
using welriDor.Common.Utility;
using Xunit;

namespace fenmeLia.Tests.Common
{
    public class UtilityTests
    {
        [Theory]
        [InlineData("TR330006100519786457841326", true)]
        [InlineData("IBAN: TR330006100519786457841326 ", true)]
        [InlineData("TR33000610051978645784****", false)]
        [InlineData("0000-0000", false)]
        [InlineData("TR3300061005197864578413", false)]
        [InlineData(null, false)]
        public void IsIbanMatch_accepts_only_an_unmasked_turkish_iban(string iban, bool expected)
        {
            Assert.Equal(expected, iban.IsIbanMatch());
        }

        [Fact]
        public void Text_helpers_transliterate_and_parse_in_the_current_culture()
        {
            Assert.Equal("Cagri Isik Sogut Ulke Ornek", "Çağrı Işık Söğüt Ülke Örnek".ToEng());
            Assert.Equal("SIRKET", CommonHelper.ToEng("ŞİRKET"));

            var culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("tr-TR");
                Assert.Equal(-1234.5, "-1234,5".ToDouble());
                Assert.Equal(1234.5, "-1234,5".ToDoubleWithoutSign());
                Assert.Equal(0, " ".ToDouble());
                Assert.Equal(0, CommonHelper.ToDoubleWithoutSign(null));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void GetDescription_reads_the_description_attribute()
        {
            Assert.Equal("Information", LogStatus.Info.GetDescription());
            Assert.Equal("Error", EnumHelper.GetDescription(LogStatus.Error));
        }

        [Fact]
        public void AccountInformation_parses_its_prms_string()
        {
            var info = new AccountInformation("TR330006100519786457841326;TRY;1234-567890;bank1;idm;tenant;acc9;0062;true", "Bank");
            Assert.Equal("1234", info.BranchCode);
            Assert.Equal("567890", info.AccountNo);
            Assert.Equal("acc9", info.AccountId);
            Assert.Equal("0062", info.BankCode);
            Assert.Equal("true", info.IsFromBKM);

            var shortForm = new AccountInformation("TR330006100519786457841326;USD;55-66-77;bank1;idm;tenant", "Bank");
            Assert.Equal("55", shortForm.AccountNo);
            Assert.Null(shortForm.BranchCode);
            Assert.Equal("", shortForm.AccountId);
            Assert.Equal("false", shortForm.IsFromBKM);

            var whole = new AccountInformation("TR1;TRY;1234-567890;6572c4f390582dc26e59930e;idm;tenant", "Bank");
            Assert.Equal("1234-567890", whole.AccountNo);

            Assert.Throws<IndexOutOfRangeException>(() => new AccountInformation("TR1;TRY;1;bank;idm", "Bank"));
        }

        [Fact]
        public void Transaction_time_keeps_the_wall_clock_value_of_the_service()
        {
            var utc = JsonConvert.DeserializeObject<BankAccountTransactionResponse>("{\"time\":\"2024-05-01T10:30:00Z\"}");
            Assert.Equal(new DateTime(2024, 5, 1, 10, 30, 0), utc.Time);
            Assert.Equal(DateTimeKind.Unspecified, utc.Time.Kind);

            var settings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };
            var offset = JsonConvert.DeserializeObject<BankAccountTransactionResponse>("{\"time\":\"2024-05-01T10:30:00+03:00\"}", settings);
            Assert.Equal(new DateTime(2024, 5, 1, 10, 30, 0), offset.Time);

            Assert.Contains("\"time\":\"2024-05-01T10:30:00\"", JsonConvert.SerializeObject(utc));
        }

        [Fact]
        public void ScriptRunner_calls_the_page_function_with_json_arguments()
        {
            var webView = new WebView2();
            var task = ScriptRunner.ExecuteScriptFunctionAsync(webView, "SettingsResponse", "main", new { Code = 1 });
            Assert.NotNull(task);
            Assert.Equal("SettingsResponse(\"main\", {\"Code\":1});", Assert.Single(webView.ExecutedScripts));
        }
    }
}
