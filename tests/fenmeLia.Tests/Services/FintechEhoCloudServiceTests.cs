/*
 * Drives FintechEhoCloudService's static calls against the shared local cloud service. The sign-in
 * calls answer null on success and keep AccessToken and IdmToken in static properties that later
 * calls read. Tests that change ConnectionApi or IdmToken restore them in a finally, because every
 * class of the collection reads the same statics. The failure tests show each method's own way of
 * reporting a refused token, a service error or an unreachable address: an error text, an empty
 * result, null, or, for the rate call on a service error, an exception.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using welriDor.Common.Models;
using welriDor.Common.Services;
using Xunit;

namespace fenmeLia.Tests.Services
{
    [Collection("CloudService")]
    public class FintechEhoCloudServiceTests
    {
        private readonly CloudServiceFixture _cloud;

        public FintechEhoCloudServiceTests(CloudServiceFixture cloud)
        {
            _cloud = cloud;
        }

        [Fact]
        public async Task GetAccessToken_stores_the_token_it_gets()
        {
            // The token is read before the call so the test can show it was replaced, not merely
            // present.
            var before = FintechEhoCloudService.AccessToken;

            Assert.Null(await FintechEhoCloudService.GetAccessToken());
            Assert.NotEmpty(FintechEhoCloudService.AccessToken);
            Assert.NotEqual(before, FintechEhoCloudService.AccessToken);
        }

        [Fact]
        public async Task UserMatch_stores_the_idm_token_and_the_new_access_token()
        {
            var idmBefore = FintechEhoCloudService.IdmToken;
            var accessBefore = FintechEhoCloudService.AccessToken;

            // With FirmVKN set, a successful sign-in also leaves the firm's slip settings readable
            // through GetAllSettings.
            Assert.Null(await FintechEhoCloudService.UserMatch(new AuthUserModel { UserName = "muhasebe", Password = "gizli", FirmVKN = "1234567890" }));
            Assert.NotEqual(idmBefore, FintechEhoCloudService.IdmToken);
            Assert.NotEqual(accessBefore, FintechEhoCloudService.AccessToken);
            Assert.NotEmpty((await FintechEhoCloudService.GetAllSettings()).FirmSettings.SlipSettings);
        }

        [Fact]
        public async Task GetBankAccountTransactions_returns_the_account_lines_of_the_date_range()
        {
            var response = await FintechEhoCloudService.GetBankAccountTransactions(new BankAccountTransactionRequest
            {
                AccountId = "acc-ak-try",
                BankId = "bnk-akdeniz",
                StartDate = "2024-03-04",
                EndDate = "2024-03-05",
            });

            Assert.Null(response.ErrorMessage);
            Assert.True(response.IsLimitedCustomer);
            // Both lines of the two-day range come back, the later one first.
            Assert.Equal(new[] { "trx-2", "trx-1" }, response.Transactions.Select(t => t.Id));
            var late = response.Transactions[0];
            // 23:30 on the end date is still inside the range, so the end date counts as a whole
            // day. The time comes back with Kind Unspecified, neither converted to local time nor
            // marked UTC.
            Assert.Equal(new DateTime(2024, 3, 5, 23, 30, 0), late.Time);
            Assert.Equal(DateTimeKind.Unspecified, late.Time.Kind);
            // The amount keeps its sign, and this document number is the one the PDF tests ask
            // for.
            Assert.Equal(-2500, late.Amount);
            Assert.Equal("DK2024030512", late.DocumentNumber);
        }

        [Fact]
        public void GetExchanges_returns_the_rates_of_the_whole_days()
        {
            // GetExchanges is synchronous. From 17:30 on one day to 09:00 the next, both dates are
            // covered whole, and four rates come back, among them an EUR rate on the first day and
            // a USD rate on the second.
            var rates = FintechEhoCloudService.GetExchanges(new DateTime(2024, 3, 4, 17, 30, 0), new DateTime(2024, 3, 5, 9, 0, 0));

            Assert.Equal(4, rates.Count);
            Assert.Contains(rates, r => r.Currency == "EUR" && r.Date == new DateTime(2024, 3, 4) && r.ExchangeRate == 33.7961m);
            Assert.Contains(rates, r => r.Currency == "USD" && r.Date == new DateTime(2024, 3, 5) && r.BuyOrSell == "A");
        }

        [Fact]
        public async Task GetAllSettings_reads_every_section_of_the_firm_settings()
        {
            var settings = await FintechEhoCloudService.GetAllSettings();

            Assert.Null(settings.ErrorMessage);
            Assert.True(settings.FirmSettings.NotificationSettings.IsTransactionNotificationEnable);
            Assert.Equal(new int?[] { 1, 2 }, settings.FirmSettings.SlipSettings.Take(2).Select(s => s.DetailOrGeneral));
            Assert.Equal("Virman", settings.FirmSettings.BankProcTypes.Single(p => p.ProcessTypeId == 11).ProcessTypeName);
            Assert.Equal(4, settings.FirmSettings.CurrencySettings.CurrencyDecimal);
        }

        [Fact]
        public async Task GetTransactionDocumentPdf_returns_the_receipt_bytes()
        {
            var pdf = await FintechEhoCloudService.GetTransactionDocumentPdf(new TransactionDocumentPdfRequest
            {
                AccountId = "acc-ak-try",
                BankId = "bnk-akdeniz",
                DocumentNumber = "DK2024030512",
            });

            Assert.Null(pdf.ErrorMessage);
            // ByteData holds exactly one element, a byte array that starts with the PDF file
            // signature.
            Assert.StartsWith("%PDF-", Encoding.ASCII.GetString(Assert.Single(pdf.Response.ByteData)));
        }

        [Fact]
        public async Task GetGeneralAppSettings_reads_the_app_switch()
        {
            Assert.True((await FintechEhoCloudService.GetGeneralAppSettings()).CacheEmailForIdmLogin);
        }

        [Fact]
        public async Task An_unknown_idm_token_answers_IdmError_without_throwing()
        {
            var token = FintechEhoCloudService.IdmToken;
            try
            {
                FintechEhoCloudService.IdmToken = "expired";

                // With a refused token this call yields "IdmError" and an empty, not null, list.
                // The synchronous rate call and the PDF call report the same text instead of
                // throwing.
                var transactions = await FintechEhoCloudService.GetBankAccountTransactions(new BankAccountTransactionRequest { IsAllTime = true });
                Assert.Equal("IdmError", transactions.ErrorMessage);
                Assert.Empty(transactions.Transactions);
                Assert.Equal("IdmError", FintechEhoCloudService.GetExchangeRateFromTCMB("USD", new DateTime(2024, 3, 5)).ErrorMessage);
                Assert.Equal("IdmError", (await FintechEhoCloudService.GetTransactionDocumentPdf(new TransactionDocumentPdfRequest { AccountId = "acc-ak-try", BankId = "bnk-akdeniz", DocumentNumber = "DK2024030512" })).ErrorMessage);
            }
            finally
            {
                FintechEhoCloudService.IdmToken = token;
            }
        }

        [Fact]
        public async Task Service_errors_other_than_401_are_reported_per_method()
        {
            // Unlike the 401 case, a service error on the rate call throws a plain Exception,
            // since Assert.Throws needs that exact type. The PDF call instead puts the service's
            // message in ErrorMessage and leaves ByteData null.
            var rate = Assert.Throws<Exception>(() => FintechEhoCloudService.GetExchangeRateFromTCMB("USD", new DateTime(2024, 2, 1)));
            Assert.StartsWith("Tcmb servisinde hata:", rate.Message);

            var pdf = await FintechEhoCloudService.GetTransactionDocumentPdf(new TransactionDocumentPdfRequest { AccountId = "acc-ak-try", BankId = "bnk-akdeniz", DocumentNumber = "YOK" });
            Assert.Contains("Belge bulunamadı", pdf.ErrorMessage);
            Assert.Null(pdf.Response.ByteData);
        }

        [Fact]
        public async Task An_unreachable_service_gives_messages_and_empty_results_without_throwing()
        {
            // At an unreachable address each method fails its own way: GetAccessToken returns a
            // message string, transactions come back as an empty list, GetExchanges returns null,
            // and the settings result has no ErrorMessage at all.
            FintechEhoCloudService.ConnectionApi = "http://127.0.0.1:9";
            try
            {
                Assert.Equal("Web servislerine erişilemedi. Lütfen daha sonra tekrar deneyiniz.", await FintechEhoCloudService.GetAccessToken());
                Assert.Empty((await FintechEhoCloudService.GetBankAccountTransactions(new BankAccountTransactionRequest())).Transactions);
                Assert.Null(FintechEhoCloudService.GetExchanges(DateTime.Today, DateTime.Today));
                Assert.Null((await FintechEhoCloudService.GetAllSettings()).ErrorMessage);
            }
            finally
            {
                FintechEhoCloudService.ConnectionApi = _cloud.Address;
            }
        }
    }
}
