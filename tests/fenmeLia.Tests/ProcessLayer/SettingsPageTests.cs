/*
 * Tests what the settings pages get from the ERP. GetRuleDefinitionsCheckFromExcelSheetDorlevel
 * turns Excel rows into rule requests or into error responses for each cell; other tests cover the
 * card lookups behind an account definition and the count of transfers already tied to a voucher.
 * Check sends rows under the fixed header list with an IDM token and tenant id, and with one empty
 * message array per row unless messages are given. Row fixes bank 0010, side A, currency TL and
 * detail flag 1, and sets only the fields a case needs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using fenmeLia.Models;
using fenmeLia.Process;
using fenmeLia.Tests.ExternalTables;
using welriDor.Common.ExternalTables;
using welriDor.Common.Models;
using Xunit;

namespace fenmeLia.Tests.ProcessLayer
{
    /// <summary>
    /// What the settings pages ask of the ERP through EhoScriptingObject: rule definitions read from
    /// an Excel sheet checked against the ERP's cards, the bank and customer cards of an account
    /// definition, and the count of transfers that already have a voucher.
    /// </summary>
    [Collection("CloudService")]
    public class SettingsPageTests : ProcessTest
    {
        /// <summary>
        /// Headers get consecutive column letters starting at B: Cari Hesap Kodu is B, Banka Hesap
        /// Kodu C, Dekont Seri Numarası D, and so on up to Proje Kodu at J; error messages name
        /// these letters.
        /// </summary>
        private static readonly List<ExcelColumnHeader> Columns = new[]
        {
            "Cari Hesap Kodu", "Banka Hesap Kodu", "Dekont Seri Numarası", "Kredi Kartı Numarası", "Kasa Kartı",
            "Muhasebe Referans Kodu", "ERP Muhasebe Kodu", "Plasiyer Kodu", "Proje Kodu"
        }.Select((name, i) => new ExcelColumnHeader { Row = ((char)('B' + i)).ToString(), Value = name }).ToList();

        private static SlipSettings Row(int voucherType, string customer = "", string bank = "", string serial = "", string card = "",
            string cashBox = "", string reference = "", string accounting = "", string plasiyer = "", string project = "") => new SlipSettings
        {
            TransactionVoucherType = voucherType, BankCode = "0010", BankAccountCode = "0", DebitOrCredit = "A", CurrencyType = "TL",
            DetailOrGeneral = 1, ErpCustomerCode = customer, ErpBankCode = bank, ReceiptSerialNo = serial, CreditCardNo = card,
            SafeDepositCard = cashBox, AccountingReferenceCode = reference, AccountingCode = accounting, PlasiyerCode = plasiyer, ProjectCode = project
        };

        /// <summary>
        /// When no messages are given, each row gets an empty array, which lets it through; a
        /// non-empty array holds the row back, as a later test shows.
        /// </summary>
        private static List<RuleDefinitionsResponseDorlevel> Check(List<string[]> requiredFieldMessages, params SlipSettings[] rows) =>
            ProcessHelper.GetRuleDefinitionsCheckFromExcelSheetDorlevel(Columns, rows.ToList(), "idm", "tenant-1", requiredFieldMessages ?? rows.Select(r => new string[0]).ToList());

        [Fact]
        public void A_sheet_row_becomes_a_rule_request_with_the_erps_codes()
        {
            // Lowercase codes come back in the ERP's uppercase form, and the token and tenant pass
            // through to the rule.
            var response = Assert.Single(Check(null, Row(1, "120.01.002", "bh-tl-01", reference: "r01", plasiyer: "p02", project: "prj01")));

            Assert.Equal("Basarili", response.SuccessMessage);
            var rule = Assert.Single(response.RuleDefinitions);
            Assert.Equal(new[] { "120.01.002", "BH-TL-01", "R01", "P02", "PRJ01", "idm", "tenant-1" },
                new[] { rule.ErpCustomerCode, rule.ErpBankCode, rule.AccountingReferenceCode, rule.PlasiyerCode, rule.ProjectCode, rule.IdmToken, rule.TenantId });
            // The first sheet row has RowKey 2, which is row index 0 plus 2, the same offset the
            // Satır numbers in error messages use.
            Assert.Equal(2, rule.RowKey);
        }

        [Fact]
        public void Unknown_codes_and_fields_the_voucher_type_does_not_take_are_reported_by_row_and_column()
        {
            // Each error is its own response, so the second row's two faults give two entries. Its
            // customer code, accepted in row 1, is rejected at column B with a hint to check the
            // voucher type, and the unknown BH-TL-09 is reported at column C. The third row's
            // unknown 102 is reported at H, the ERP Muhasebe Kodu column.
            var responses = Check(null, Row(1, "120.01.002"), Row(2, "120.01.002", "BH-TL-09"), Row(10, accounting: "102"));

            Assert.Equal("Basarili", responses[0].SuccessMessage);
            Assert.Equal(new[]
            {
                "(Satır: 3, Kolon: B) @ Parametre değeri geçersizdir. Fiş türünü kontrol ediniz.",
                "(Satır: 3, Kolon: C) @ Banka Hesap kodu bulunamadı.",
                "(Satır: 4, Kolon: H) @ ERP muhasebe kodu bulunamadı.",
            }, responses.Skip(1).Select(r => r.ErrorMessage));
            Assert.All(responses.Skip(1), r => Assert.Equal("Hatali", r.SuccessMessage));
        }

        [Fact]
        public void Receipt_series_card_and_cash_box_rows_are_checked_against_their_cards()
        {
            // Receipt serial and card codes are uppercased like the others, and the cash-box card
            // is accepted for its row. The type 4 row, which has no receipt serial, gets the
            // required-field error at column D, sheet row 4.
            var responses = Check(null, Row(6, "120.01.001", "BH-TL-01", "dk", "kk01", accounting: "780.01.001"), Row(8, cashBox: "KASA02"), Row(4));

            Assert.Equal(new[] { "DK", "KK01", "780.01.001" }, new[] { responses[0].RuleDefinitions[0].ReceiptSerialNo, responses[0].RuleDefinitions[0].CreditCardNo, responses[0].RuleDefinitions[0].AccountingCode });
            Assert.Equal("KASA02", responses[1].RuleDefinitions[0].SafeDepositCard);
            Assert.Equal("(Satır: 4, Kolon: D) @ Dekont seri no zorunludur. Fiş türünü kontrol ediniz.", responses[2].ErrorMessage);
        }

        [Fact]
        public void A_row_with_a_required_field_message_is_not_sent_and_a_wrong_voucher_type_stops_its_checks()
        {
            // Both rows carry a message, so neither is checked or sent and nothing comes back. The
            // second row's unknown customer 999 is not reported because its voucher-type message
            // stops its checks.
            var responses = Check(new List<string[]> { new[] { "Açıklama zorunludur" }, new[] { "Fiş Türü bilgisi geçersizdir" } },
                Row(1, "120.01.002"), Row(1, "999"));

            Assert.Empty(responses);
        }

        [Fact]
        public void The_bank_and_customer_cards_of_an_account_definition_are_read()
        {
            // Card info comes back as a JSON string; a code with no card found gives an empty
            // string, not null.
            Assert.Equal("{\"IbanNo\":\"TR580001000000000012345679\",\"Code\":\"BNK01\",\"CurrencyType\":\"USD\"}", ProcessHelper.GetErpBankCardInfo("BH-USD-01"));
            Assert.Equal("{\"IbanNo\":\"TR730006200000000077703003\",\"Name\":\"AHMET YILMAZ\"}", ProcessHelper.GetErpCustomerCardInfo("120.01.003"));
            Assert.Equal("", ProcessHelper.GetErpBankCardInfo("BH-XX"));
            Assert.Equal("", ProcessHelper.GetErpCustomerCardInfo("120.02.001"));
        }

        [Fact]
        public void A_customer_card_lists_each_of_its_bank_accounts()
        {
            // The customer has two bank accounts. IBANs and account numbers are sorted before
            // comparing because their order is not asserted; the currency list needs no sort since
            // both entries are TL.
            var customer = ProcessHelper.GetErpCustomerCodeFromDb("320.01.001");

            Assert.Equal(new[] { "TR500006700000000088804004", "TR870004600000000044405005" }, customer.Iban.OrderBy(i => i));
            Assert.Equal(new[] { "88804004", "88804005" }, customer.AccountNo.OrderBy(a => a));
            Assert.Equal(new[] { "TL", "TL" }, customer.Currency);
        }

        [Fact]
        public void The_bank_account_of_an_account_definition_is_matched_with_its_name()
        {
            // The first call has an IBAN and no account number. The second has a truncated IBAN,
            // so BH-USD-01 is found through account number 12345679 in USD.
            var byIban = ProcessHelper.GetMatchedBankCodeAndNameByIbanOrAccountNumber("TR760006200000000098765432", "", "TL");
            var byAccountNo = ProcessHelper.GetMatchedBankCodeAndNameByIbanOrAccountNumber("TR76 0006", "12345679", "USD");

            Assert.Equal("BH-TL-02", byIban.code);
            Assert.Equal("IKINCI BANKA TL VADESIZ", byIban.title);
            Assert.Equal("BH-USD-01", byAccountNo.code);
            // An IBAN with no matching account gives an empty code rather than null.
            Assert.Equal("", ProcessHelper.GetMatchedBankCodeAndNameByIbanOrAccountNumber("TR960001000000000011112222", "", "TL").code);
        }

        [Fact]
        public void Transfers_with_a_bank_journal_or_cheque_voucher_are_counted()
        {
            // A new GUID names a cheque transfer; a voucher map entry and a bank row carrying the
            // id in YEDEK15 are inserted for it.
            var chequeTransfer = Guid.NewGuid().ToString();
            VoucherNumberMap.Instance(Db.Connection, Db.Log).InsertTable(new VoucherNumberMapModel { BankMWUniqueId = chequeTransfer, ErpUniqueId = "CS0000000000002", VoucherType = 5, VoucherTypeDetail = 4 });
            Db.Scalar("INSERT INTO TBLBNKHESTRA (ENTEGREFKEY, NETHESKODU, BELGENO, YEDEK15) VALUES ('PB000010', 'BH-TL-01', 'PB0000000000010', @p0)", chequeTransfer);

            // Of the four ids, tx-eft-0001, tx-jrn-0001 and the cheque transfer have a voucher and
            // tx-none does not, which gives 3.
            var count = ProcessHelper.GetTransferReportFicheStatus(new[] { "tx-eft-0001", "tx-jrn-0001", chequeTransfer, "tx-none" }
                .Select(id => new TransferReportModel { id = id }).ToList());

            Assert.Equal(3, count);
        }
    }
}
