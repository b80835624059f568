/*
 * Calls EhoScriptingObject, the host object the dashboard page talks to, and checks what each call
 * causes: scripts run in the page, dialogs, forms, host requests and rows written to the ERP
 * database. Page answers are read as the scripts executed since a count taken before the call, and
 * host requests as the latest ones recorded, so each test sees only what its own calls caused.
 * Tests close the forms they open, and after CloseWindow a new Dashboard is shown for the tests
 * that follow.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using fenmeLia.Process;
using fenmeLia.Tests.ExternalTables;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using welriDor.Common.ExternalTables;
using welriDor.Common.Models;
using welriDor.Common.Services;
using Xunit;

namespace fenmeLia.Tests.Start
{
    /// <summary>
    /// The dashboard page's calls to EhoScriptingObject, through the object the Dashboard registered
    /// with its WebView2 after ShowWidget made it; replies the plug-in sends back run as scripts in the page.
    /// </summary>
    [Collection("CloudService")]
    public class EhoScriptingObjectTests : PageTest
    {
        /// <summary>
        /// The account has nine semicolon-separated fields, and its IBAN and account number match
        /// an ERP bank account.
        /// </summary>
        private const string KnownAccount = "TR850001000000000012345678;TRY;0001-12345678;bnk-birinci;idm;tenant-1;acc-bir-tl;0001;false";
        /// <summary>
        /// It has the same fields as KnownAccount except the IBAN and the account number, which
        /// match no ERP bank account.
        /// </summary>
        private const string UnknownAccount = "TR960001000000000011112222;TRY;0001-99999999;bnk-birinci;idm;tenant-1;acc-bir-tl;0001;false";
        private readonly dynamic _eho;

        public EhoScriptingObjectTests(Widget widget) : base(widget)
        {
            _eho = widget.Script("EhoScriptingObject");
        }

        private static IEnumerable<Form> Open<T>() => Application.OpenForms.OfType<T>().Cast<Form>();

        [Fact]
        public void OpenAccountSummary_opens_the_statement_on_the_dashboard_for_an_erp_account_and_a_notice_for_another()
        {
            // This first call passes no account list; it only raises the notice and opens no
            // statement.
            var notice = _widget.PageAnsweringDialogs(() => _eho.OpenAccountSummary(UnknownAccount, "BIRINCI BANKA"));
            Assert.Empty(_widget.Reply(() => Open<AccountSummary>().ToList()));

            // The third argument is a JSON array of [account, bank name] pairs, here holding just
            // the known account.
            var opened = _widget.PageAnsweringDialogs(() => _eho.OpenAccountSummary(KnownAccount, "BIRINCI BANKA", JsonConvert.SerializeObject(new[] { new[] { KnownAccount, "BIRINCI BANKA" } })));

            Assert.StartsWith("Seçmiş olduğunuz hesaba ait IBAN veya Hesap Numarası tanımı ERP banka hesapları arasında bulunamamıştır.", Assert.Single(notice));
            Assert.Contains("kontör", Assert.Single(opened));
            Assert.Same(_widget.Dashboard, _widget.Reply(() => Assert.Single(Open<AccountSummary>()).Owner));
            // Closing the statement keeps Open<AccountSummary>().Single() true for the next test
            // that opens one.
            _widget.Page(() => Open<AccountSummary>().Single().Close());
        }

        [Fact]
        public void OpenAccountSummary_of_Logic_without_a_dashboard_opens_the_statement_on_the_plugins_dashboard()
        {
            // A Logic made here has no dashboard of its own, yet the statement's Owner is still
            // the plug-in's Dashboard.
            var opened = _widget.PageAnsweringDialogs(() => new Logic().OpenAccountSummary(KnownAccount, "BIRINCI BANKA", JsonConvert.SerializeObject(new[] { new[] { KnownAccount, "BIRINCI BANKA" } })));

            Assert.Contains("kontör", Assert.Single(opened));
            Assert.Same(_widget.Dashboard, _widget.Reply(() => Assert.Single(Open<AccountSummary>()).Owner));
            _widget.Page(() => Open<AccountSummary>().Single().Close());
        }

        [Fact]
        public void NotificationHasOpened_marks_the_dashboard()
        {
            _widget.Page(() => _eho.NotificationHasOpened());

            Assert.True(_widget.Dashboard.hasOpened);
        }

        [Fact]
        public void OpenDorlevelWindow_answers_the_page_with_the_pick_of_each_window()
        {
            // There is one name per pick window. Order matters, because the expected answers and
            // host requests below are matched to these names by position.
            var windows = new[] { "ReceiptSerialNo", "AccountingCode", "AccountingReferenceCode", "PlasiyerCode", "ProjectCode", "CreditCardNo",
                "SafeDepositCard", "ErpCustomerCode", "ErpCustomerCardDetails", "ErpBankCode", "ErpBankCardDetails", "ErpBankCodeForPos" };
            var count = _widget.WebView.ExecutedScripts.Count;

            foreach (var window in windows) _widget.Page(() => _eho.OpenDorlevelWindow(window));

            // Each window answers with a SettingsResponse script carrying its name and the pick as
            // JSON. The two card-details windows answer with the card info ProcessHelper builds
            // for the picked code, not the bare code.
            Assert.Equal(new[] { "DK", "102.01.001", "R01", "P01", "PRJ01", "KK01", "KASA01", "120.01.001", ProcessHelper.GetErpCustomerCardInfo("120.01.001"),
                    "BH-TL-01", ProcessHelper.GetErpBankCardInfo("BH-TL-01"), "BH-POS-01" }.Select((pick, i) => $"SettingsResponse(\"{windows[i]}\", {JsonConvert.SerializeObject(pick)});"),
                _widget.ScriptsSince(count));
            // The last twelve host requests are NetLookUp calls, one per window. Both customer
            // windows look up CARIANA, and all three bank windows look up BNKHESSABITOTRALL.
            Assert.Equal(new[] { "DEKSERI", "MUPLAN", "MUHAREF", "CARIPLASIYER", "PROJE", "KRTMAS", "KASAMAS", "CARIANA", "CARIANA", "BNKHESSABITOTRALL", "BNKHESSABITOTRALL", "BNKHESSABITOTRALL" },
                _widget.Host.Requests.Skip(_widget.Host.Requests.Count - windows.Length).Select(r => (string)JObject.Parse((string)r["NetLookUp"])["ViewName"]));
        }

        [Fact]
        public void SetIdmToken_takes_the_firms_settings_from_the_cloud()
        {
            // Passing the signed-in token makes the dashboard load the firm settings.
            // CurrencyDecimal 4 matches what GetAllSettings reads in the service tests.
            _widget.Page(() => _eho.SetIdmToken(FintechEhoCloudService.IdmToken));

            Assert.Equal("MB", _widget.Dashboard._firmSettings.CurrencySettings.CurrencyGetOption);
            Assert.Equal(4, _widget.Dashboard._firmSettings.CurrencySettings.CurrencyDecimal);
        }

        [Fact]
        public void SetIdmMail_keeps_the_sign_in_mail_for_the_branch_and_firm()
        {
            _widget.Page(() => _eho.SetIdmMail("muhasebe@demo.example"));

            Assert.Equal("muhasebe@demo.example", Db.Scalar("SELECT SettingValue FROM EHOSETTINGS WHERE SettingKey = 'IdmLoginMail0-1'"));
        }

        /// <summary>
        /// Each call makes a new transaction id, and amounts are strings with a comma as decimal
        /// separator. Every transaction uses BH-TL-02 as bank code and BH-POS-01 as POS bank code.
        /// </summary>
        private static BankPosTransaction Pos(string merchant, string gross, string commission) => new BankPosTransaction
        {
            posTransactionId = Guid.NewGuid().ToString(), transactionDate = new DateTime(2024, 5, 15), historyOfValor = new DateTime(2024, 5, 16),
            grossAmount = gross, commissionAmount = commission, contributionAmount = "0", serviceCommissionAmount = "0", merchantNumber = merchant,
            posNumber = "POS1", ftpBank = "IKINCI BANKA", transmissionType = 2, erpBankCode = "BH-TL-02", erpBankCodeForPos = "BH-POS-01",
            accountingCode = "780.01.001", receiptSerialNo = "PS", currency = "TL"
        };

        [Fact]
        public void PosFisiOlustur_makes_one_voucher_per_merchant_when_grouped_and_PosFisBilgisi_reads_it_back()
        {
            var transactions = JsonConvert.SerializeObject(new[] { Pos("M1", "1000,00", "20,00"), Pos("M2", "300,00", "6,00") });

            // With grouping on, two merchants give two vouchers, and vouchers[1] is the entry of
            // the second transaction.
            var vouchers = JsonConvert.DeserializeObject<List<BankPosFisBilgisi>>(_widget.Reply(() => (string)_eho.PosFisiOlustur(transactions, true)));
            var info = JsonConvert.DeserializeObject<BankPosFisBilgisi>(_widget.Reply(() => (string)_eho.PosFisBilgisi(vouchers[1].PosTransactionId)));

            Assert.Equal(2, vouchers.Select(v => v.ErpFicheNo).Distinct().Count());
            Assert.Equal(vouchers[1].ErpFicheNo, info.ErpFicheNo);
            // PosFisBilgisi finds the voucher by transaction id and gives back the codes it was
            // made with.
            Assert.Equal(new[] { "BH-TL-02", "BH-POS-01", "780.01.001", "PS" }, new[] { info.ErpBankCode, info.ErpBankCodeForPos, info.AccountingCode, info.ReceiptSerialNo });
            // An unknown transaction id gives an entry with no voucher number rather than an
            // error.
            Assert.Null(JsonConvert.DeserializeObject<BankPosFisBilgisi>(_widget.Reply(() => (string)_eho.PosFisBilgisi("no-such-transaction"))).ErpFicheNo);
        }

        [Fact]
        public void PosFisiOlustur_tags_each_bank_line_with_a_transaction_of_its_own_merchant()
        {
            // Two transactions of M4 and one of M5 are written ungrouped into a single voucher.
            var transactions = new[] { Pos("M4", "100,00", "2,00"), Pos("M4", "50,00", "1,00"), Pos("M5", "80,00", "1,60") };
            var ids = transactions.Select(t => t.posTransactionId).ToArray();

            var fiche = JsonConvert.DeserializeObject<List<BankPosFisBilgisi>>(_widget.Reply(() => (string)_eho.PosFisiOlustur(JsonConvert.SerializeObject(transactions), false)))[0].ErpFicheNo;

            // There are four lines: one per account code per merchant, not per transaction.
            // YEDEK15 pairs the account code with the id of the merchant's first transaction,
            // ids[0] for M4 and ids[2] for M5, and ids[1] tags nothing.
            Assert.Equal(new[] { $"BH-POS-01|{ids[0]}", $"BH-POS-01|{ids[2]}", $"BH-TL-02|{ids[0]}", $"BH-TL-02|{ids[2]}" },
                Vouchers.Vouchers.Rows("SELECT NETHESKODU, YEDEK15 FROM TBLBNKHESTRA WHERE BELGENO = @p0 ORDER BY NETHESKODU, ACIKLAMA", fiche));
        }

        [Fact]
        public void GetErpBankCodeDescription_gives_the_bank_accounts_name()
        {
            Assert.Equal("IKINCI BANKA TL VADESIZ", _widget.Reply(() => (string)_eho.GetErpBankCodeDescription("BH-TL-02")));
        }

        [Fact]
        public void OpenPosSlip_opens_the_erps_voucher_form_by_serial_and_number()
        {
            // This is a one-transaction voucher whose serial and number GetDekoTra then reads back
            // from the ERP.
            var voucher = JsonConvert.DeserializeObject<List<BankPosFisBilgisi>>(_widget.Reply(() => (string)_eho.PosFisiOlustur(JsonConvert.SerializeObject(new[] { Pos("M3", "200,00", "4,00") }), false)))[0];
            var detail = ProcessHelper.GetDekoTra(voucher.ErpFicheNo).First();

            _widget.Page(() => _eho.OpenPosSlip(voucher.ErpFicheNo, true));
            var edit = _widget.Host.Requests.Last();
            _widget.Page(() => _eho.OpenPosSlip(voucher.ErpFicheNo));
            var view = _widget.Host.Requests.Last();

            // Passing true asks for the voucher form in edit mode, with content [serial, number];
            // without it the mode is "new".
            Assert.Equal("openForm", (string)edit["actType"]);
            Assert.Equal(JsonConvert.SerializeObject(new[] { detail.SeriNo, detail.DekontNo.ToString() }), (string)edit["content"]);
            Assert.Equal(new[] { "11", "2", "edit", "new" }, new[] { (string)edit["formId"], (string)edit["refId"], (string)edit["mode"], (string)view["mode"] });
        }

        [Fact]
        public void GetTransferCountList_counts_the_transfers_that_have_a_voucher()
        {
            // Of the three ids, the test expects tx-eft-0001 and tx-jrn-0001 to have vouchers and
            // tx-none not to.
            var transfers = JsonConvert.SerializeObject(new[] { "tx-eft-0001", "tx-jrn-0001", "tx-none" }.Select(id => new TransferReportModel { id = id }));

            Assert.Equal(2, _widget.Reply(() => (int)_eho.GetTransferCountList(transfers)));
        }

        [Fact]
        public void SaveRuleDefinitionFromExcelSheet_checks_the_sheets_rows_and_reports_an_unreadable_sheet()
        {
            // Nine column headers go in columns B to J, from 'B' + i.
            var headers = JsonConvert.SerializeObject(new[] { "Cari Hesap Kodu", "Banka Hesap Kodu", "Dekont Seri Numarası", "Kredi Kartı Numarası", "Kasa Kartı",
                "Muhasebe Referans Kodu", "ERP Muhasebe Kodu", "Plasiyer Kodu", "Proje Kodu" }.Select((name, i) => new ExcelColumnHeader { Row = ((char)('B' + i)).ToString(), Value = name }));
            // The rule's only ERP code is the customer 120.01.002; every other code field is an
            // empty string.
            var rules = JsonConvert.SerializeObject(new[] { new SlipSettings { TransactionVoucherType = 1, BankCode = "0010", BankAccountCode = "0", DebitOrCredit = "A", CurrencyType = "TL", DetailOrGeneral = 1,
                ErpCustomerCode = "120.01.002", ErpBankCode = "", ReceiptSerialNo = "", CreditCardNo = "", SafeDepositCard = "", AccountingReferenceCode = "", AccountingCode = "", PlasiyerCode = "", ProjectCode = "" } });

            var checkedRows = JArray.Parse(_widget.Reply(() => (string)_eho.SaveRuleDefinitionFromExcelSheet(headers, rules, "idm", "tenant-1", "[[]]")));
            // Unparsable rules still give an array, whose one entry carries an ErrorMessage
            // instead of throwing.
            var unreadable = JArray.Parse(_widget.Reply(() => (string)_eho.SaveRuleDefinitionFromExcelSheet(headers, "not json", "idm", "tenant-1", "[[]]")));

            Assert.Equal("Basarili", (string)checkedRows.Single()["SuccessMessage"]);
            Assert.Equal("120.01.002", (string)checkedRows.Single()["RuleDefinitions"][0]["ErpCustomerCode"]);
            Assert.NotEmpty((string)unreadable.Single()["ErrorMessage"]);
        }

        [Fact]
        public void OpenErpBankCodeAndName_and_OpenErpCustomerCodeAndName_answer_the_page_with_the_picked_code_and_name()
        {
            var count = _widget.WebView.ExecutedScripts.Count;

            _widget.Page(() => _eho.OpenErpBankCodeAndName());
            _widget.Page(() => _eho.OpenErpCustomerCodeAndName());

            // The pick is serialized twice: the inner call makes its JSON, and the outer call
            // turns that into a string literal, so the page function receives text to parse.
            Assert.Equal(new[]
            {
                $"OpenBankCodeAndNameResponse({JsonConvert.SerializeObject(JsonConvert.SerializeObject(ProcessHelper.GetErpBankCodeFromDb("BH-TL-01")))});",
                $"OpenCustomerCodeAndNameResponse({JsonConvert.SerializeObject(JsonConvert.SerializeObject(ProcessHelper.GetErpCustomerCodeFromDb("120.01.001")))});"
            }, _widget.ScriptsSince(count));
            Assert.Contains("BH-TL-01", _widget.ScriptsSince(count)[0]);
        }

        [Fact]
        public void ControlIbanAndAccountNoForAccountDefinition_matches_each_account_in_order()
        {
            // The three accounts are a full IBAN with no account number, an IBAN fragment with
            // account number 12345679 in USD, and an IBAN known to no ERP account.
            var accounts = JsonConvert.SerializeObject(new[]
            {
                new IbanAccountNoControlModel { Iban = "TR760006200000000098765432", AccountNo = "", Currency = "TL" },
                new IbanAccountNoControlModel { Iban = "TR76 0006", AccountNo = "12345679", Currency = "USD" },
                new IbanAccountNoControlModel { Iban = "TR960001000000000011112222", AccountNo = "", Currency = "TL" }
            });

            var codes = JsonConvert.DeserializeObject<List<ErpBankCode>>(_widget.Reply(() => (string)_eho.ControlIbanAndAccountNoForAccountDefinition(accounts)));

            // One code comes back per account, in the same order. The fragment still finds
            // BH-USD-01, and the unknown account gives an empty code instead of dropping out,
            // which keeps positions aligned.
            Assert.Equal(new[] { "BH-TL-02", "BH-USD-01", "" }, codes.Select(c => c.code));
        }

        [Fact]
        public void RefreshDashboard_loads_the_page_again()
        {
            var navigations = _widget.WebView.CoreWebView2.NavigatedAddresses.Count;

            _widget.Page(() => _eho.RefreshDashboard());

            // Exactly one navigation happens, back to the dashboard page's address.
            Assert.Equal(new[] { _widget.PageAddress }, _widget.WebView.CoreWebView2.NavigatedAddresses.Skip(navigations));
        }

        [Fact]
        public void CloseWindow_closes_the_dashboard()
        {
            var dashboard = _widget.Dashboard;

            _widget.Page(() => _eho.CloseWindow());

            // CloseWindow disposes the Dashboard. ShowWidget then makes a new one, so the
            // following tests get a live Dashboard.
            Assert.True(dashboard.IsDisposed);
            _widget.Page(() => _widget.ShowWidget());
            Assert.NotSame(dashboard, _widget.Dashboard);
        }

        [Fact]
        public void ClearBrowserCahce_clears_the_browsers_cache()
        {
            _widget.Page(() => _eho.ClearBrowserCahce());

            // Network.clearBrowserCache is a Chrome DevTools Protocol method, so the cache is
            // cleared through a DevTools call.
            Assert.Equal("Network.clearBrowserCache", _widget.WebView.CoreWebView2.DevToolsCalls.Last());
        }

        [Fact]
        public void OpenWebBrowser_hands_only_web_addresses_to_the_shell()
        {
            // These two addresses are not web addresses. The calls return without reaching the
            // shell, so no exception surfaces.
            _widget.Page(() => _eho.OpenWebBrowser("file:///etc/passwd"));
            _widget.Page(() => _eho.OpenWebBrowser("javascript:alert(1)"));

            // This machine has no browser: the shell's refusal shows the address reached it.
            Assert.IsType<Win32Exception>(Record.Exception(() => _widget.Page(() => _eho.OpenWebBrowser("https://portal.example/"))).GetBaseException());
        }
    }
}
