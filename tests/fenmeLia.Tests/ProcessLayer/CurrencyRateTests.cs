/*
 * Exercises ProcessHelper.GetCurrencyValue, which picks the source of a rate from
 * FirmSettings.CurrencySettings.CurrencyGetOption. "MB" takes the cloud rate, "ERP" takes the
 * ERP's own rate, and any other value gives 0. The constructor puts the cloud service's firm
 * settings into the static ProcessHelper.FirmSettings. Dispose restores the saved settings and
 * clears exchangesFromStart, since both are static and would otherwise carry into other tests.
 */
using System;
using System.Collections.Generic;
using fenmeLia.Process;
using welriDor.Common.Models;
using welriDor.Common.Services;
using Xunit;

namespace fenmeLia.Tests.ProcessLayer
{
    /// <summary>
    /// The exchange rate of a foreign-currency voucher: from the cloud (the central bank's rate) or
    /// from the ERP's own rates, as the firm's settings that AccountSummary loads say.
    /// </summary>
    [Collection("CloudService")]
    public class CurrencyRateTests : ProcessTest, IDisposable
    {
        private const int Usd = 1, Eur = 20, Tl = 0;  // the ERP's currency numbers (DORLEVEL..KUR.SIRA)
        private static readonly DateTime Day = new DateTime(2024, 3, 5);

        /// <summary>
        /// Holds the settings that were in place before the test, for Dispose to put back.
        /// </summary>
        private readonly FirmSettings _firmSettings = ProcessHelper.FirmSettings;

        public CurrencyRateTests()
        {
            // Waits on the asynchronous settings call through Result.
            ProcessHelper.FirmSettings = FintechEhoCloudService.GetAllSettings().Result.FirmSettings;
        }

        public new void Dispose()
        {
            ProcessHelper.exchangesFromStart = null;
            ProcessHelper.FirmSettings = _firmSettings;
            base.Dispose();
        }

        [Fact]
        public void The_rate_comes_from_the_cloud_or_from_the_erp_as_the_firm_settings_say_and_lira_is_one()
        {
            Assert.Equal("MB", ProcessHelper.FirmSettings.CurrencySettings.CurrencyGetOption);
            Assert.Equal(31.804, ProcessHelper.GetCurrencyValue(Day, Usd));

            ProcessHelper.FirmSettings.CurrencySettings.CurrencyGetOption = "ERP";
            Assert.Equal(31.2, ProcessHelper.GetCurrencyValue(Day, Usd));
            // Under "ERP", currency number 0 gives a rate of 1.
            Assert.Equal(1, ProcessHelper.GetCurrencyValue(Day, Tl));
        }

        [Fact]
        public void The_cloud_rate_is_taken_from_the_days_rates_loaded_at_start_when_there_and_is_one_when_the_sign_in_is_refused()
        {
            ProcessHelper.exchangesFromStart = new List<ExchangeRates> { new ExchangeRates { Currency = "USD", Date = Day, ExchangeRate = 30.12346m } };
            // The preloaded USD rate 30.12346 for that date is used even at 14:00 and comes back
            // rounded to 30.1235. EUR is not in the list, so its 34.5388 comes from the cloud.
            Assert.Equal(30.1235, ProcessHelper.GetCurrencyValue(Day.AddHours(14), Usd));
            Assert.Equal(34.5388, ProcessHelper.GetCurrencyValue(Day, Eur));

            var idmToken = FintechEhoCloudService.IdmToken;
            FintechEhoCloudService.IdmToken = "expired";
            try
            {
                // When the cloud refuses the token, the EUR rate falls back to 1 rather than
                // failing.
                Assert.Equal(1, ProcessHelper.GetCurrencyValue(Day, Eur));
            }
            finally
            {
                FintechEhoCloudService.IdmToken = idmToken;
            }
        }

        [Fact]
        public void An_unknown_rate_source_gives_no_rate()
        {
            ProcessHelper.FirmSettings.CurrencySettings.CurrencyGetOption = "XX";

            Assert.Equal(0, ProcessHelper.GetCurrencyValue(Day, Usd));
        }
    }
}
