/*
 * Exercises the common string helpers and ScriptRunner: IBAN matching, transliteration of Turkish
 * letters to ASCII, number parsing that follows the culture, and the script text built to call a
 * page function.
 */
using System.Globalization;
using System.Threading;
using Microsoft.Web.WebView2.WinForms;
using welriDor.Common.Helper;
using welriDor.Common.Utility;
using Xunit;

namespace fenmeLia.Tests.Common
{
    public class UtilityTests
    {
        /// <summary>
        /// Only the full 26-character unmasked form passes; a 24-character one, one with trailing
        /// stars and a digits-and-dash string are all rejected.
        /// </summary>
        [Theory]
        [InlineData("TR330006100519786457841326", true)]
        [InlineData("0000-0000", false)]
        [InlineData("TR3300061005197864578413", false)]
        [InlineData("TR330006100519786457841326**", false)]
        public void IsIbanMatch_accepts_only_an_unmasked_turkish_iban(string iban, bool expected)
        {
            Assert.Equal(expected, iban.IsIbanMatch());
        }

        [Fact]
        public void Text_helpers_transliterate_and_parse_in_the_current_culture()
        {
            Assert.Equal("Cagri Isik Sogut Ulke Ornek", "Çağrı Işık Söğüt Ülke Örnek".ToEng());
            Assert.Equal("SIRKET", CommonHelper.ToEng("ŞİRKET"));

            // The thread culture is switched to tr-TR, where the comma is the decimal separator,
            // and restored in finally so later tests on this thread parse as before.
            var culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("tr-TR");
                // "-1234,5" gives -1234.5, the WithoutSign variant drops the minus, and blank or
                // null input gives 0.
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
        public void ScriptRunner_calls_the_page_function_with_json_arguments()
        {
            var webView = new WebView2();
            // The first argument is written as a JSON string and the object as JSON, giving one
            // script line that ends in a semicolon; the control only records the script and
            // completes its task at once.
            var task = ScriptRunner.ExecuteScriptFunctionAsync(webView, "SettingsResponse", "main", new { Code = 1 });
            Assert.NotNull(task);
            Assert.Equal("SettingsResponse(\"main\", {\"Code\":1});", Assert.Single(webView.ExecutedScripts));
        }
    }
}
