/*
 * Exercises ProcessHelper's reads of vouchers already in the ERP, keyed by a bank transaction id.
 * The checks cover finding a line's voucher number by voucher type, side, date and bank account
 * code, and opening the ERP form for it through the host. They also cover reading a voucher's bank
 * log line, receipt lines, cheque or note, cash box and journal details. The fixture supplies the
 * LogoPluginHost whose recorded requests show what was sent to open a form. Cheque cases first add
 * a VoucherNumberMap row under a fresh Guid that links the id to a seeded cheque voucher.
 */
using System;
using System.Linq;
using fenmeLia.Models;
using fenmeLia.Process;
using fenmeLia.VeldaTia.Enums;
using LPlugin;
using fenmeLia.Tests.ExternalTables;
using NetOpenX50;
using welriDor.Common.ExternalTables;
using welriDor.Common.Models.Enums;
using Xunit;

namespace fenmeLia.Tests.ProcessLayer
{
    /// <summary>
    /// What AccountSummary shows of the vouchers already in the ERP for a statement line
    /// (BindDataToTable, SetCheckBillColumns, GetCurrencyValuesFromRow), over erp-schema.sql's seed
    /// vouchers, whose bank transaction ids are in TBLBNKHESTRA.YEDEK15 and TBLMUHFIS.GUID.
    /// </summary>
    [Collection("CloudService")]
    public class ErpVoucherReadTests : ProcessTest
    {
        private readonly LogoPluginHost _host;

        public ErpVoucherReadTests(ProcessFixture fixture)
        {
            // Taking the host from ProcessFixture lets the tests see the requests that
            // ProcessHelper sends through it.
            _host = fixture.Host;
        }

        [Fact]
        public void The_transfer_voucher_of_a_line_is_found_by_its_transaction_id()
        {
            // The bank account code is matched by IBAN or account number and currency, and its
            // NetHesCode then narrows the voucher search.
            var netHes = ProcessHelper.GetMatchedNetHesCodeByIbanOrAccountNo("TR850001000000000012345678", "12345678", "TL");
            var fiche = ProcessHelper.GetFicheNoByUniqueIdNew("tx-eft-0001", TransactionVoucherType.HavaleEft, TransactionVoucherType.HavaleEft, "Debit", new DateTime(2024, 3, 5), netHes.NetHesCode);

            Assert.Equal("HV0000000000001", fiche.ErpFicheNo);
            Assert.Equal("EFT YILDIZ LOJISTIK", fiche.GeneralExplanation);
        }

        [Fact]
        public void The_voucher_is_looked_for_where_its_type_keeps_it()
        {
            // The transfer id is not found with today's date on BH-TL-02. The receipt id is found
            // under Other with today's date on BH-TL-01.
            Assert.Null(ProcessHelper.GetFicheNoByUniqueIdNew("tx-eft-0001", TransactionVoucherType.HavaleEft, TransactionVoucherType.HavaleEft, "Debit", DateTime.Today, "BH-TL-02").ErpFicheNo);
            Assert.Equal("DK1", ProcessHelper.GetFicheNoByUniqueIdNew("tx-dek-0001", TransactionVoucherType.Other, TransactionVoucherType.Other, "Credit", DateTime.Today, "BH-TL-01").ErpFicheNo);
            // The journal is found on its day even at 15:30, but not on the next day with no
            // account code.
            var journal = ProcessHelper.GetFicheNoByUniqueIdNew("tx-jrn-0001", TransactionVoucherType.PerDiem, TransactionVoucherType.PerDiem, "Debit", new DateTime(2024, 3, 7, 15, 30, 0), "BH-TL-01");
            Assert.Equal("Y0000000000001", journal.ErpFicheNo);
            Assert.Equal("MASRAF MART", journal.GeneralExplanation);
            Assert.Null(ProcessHelper.GetFicheNoByUniqueIdNew("tx-jrn-0001", TransactionVoucherType.PerDiem, TransactionVoucherType.PerDiem, "Debit", new DateTime(2024, 3, 8), null).ErpFicheNo);
        }

        [Fact]
        public void A_cheque_line_finds_its_voucher_through_the_voucher_number_map_and_a_saved_type_wins()
        {
            var id = Guid.NewGuid().ToString();
            VoucherNumberMap.Instance(Db.Connection, Db.Log).InsertTable(new VoucherNumberMapModel { BankMWUniqueId = id, ErpUniqueId = "CS0000000000002", VoucherType = 4, VoucherTypeDetail = 2 });

            // With only the map row, the Credit side finds nothing and the Debit side finds the
            // cheque voucher.
            Assert.Null(ProcessHelper.GetFicheNoByUniqueIdNew(id, TransactionVoucherType.Check, TransactionVoucherType.Check, "Credit", DateTime.Today, null).ErpFicheNo);
            Assert.Equal("CS0000000000002", ProcessHelper.GetFicheNoByUniqueIdNew(id, TransactionVoucherType.Check, TransactionVoucherType.Check, "Debit", DateTime.Today, null).ErpFicheNo);

            // Once the id is saved as type Check in the VoucherType table, a lookup passed
            // HavaleEft still finds the cheque voucher, so the saved type wins over the one
            // passed.
            ProcessHelper.VoucherTypeTable.InsertTable(id, (int)TransactionVoucherType.Check, 1, false, 0, "");
            Assert.Equal("CS0000000000002", ProcessHelper.GetFicheNoByUniqueIdNew(id, TransactionVoucherType.HavaleEft, TransactionVoucherType.HavaleEft, "Debit", DateTime.Today, null).ErpFicheNo);
        }

        [Fact]
        public void A_pos_voucher_opens_on_its_first_receipt_and_one_without_receipt_lines_opens_without_a_record()
        {
            // A Pos voucher numbered DK1 opens form 11 with content ["DK","1"], while a Papara
            // voucher opens the same form with an empty array.
            ProcessHelper.OpenErpSlip(new DorlevelAccountSummaryData { VoucherType = (int)ErpVoucherType.Pos, ErpFicheNoNew = "DK1" }, false);
            // The host keeps every request, so Last picks the one this call just sent.
            var withReceipt = _host.Requests.Last();
            ProcessHelper.OpenErpSlip(new DorlevelAccountSummaryData { VoucherType = (int)ErpVoucherType.Papara, ErpFicheNoNew = "HV0000000000001" }, false);
            var withoutReceipt = _host.Requests.Last();

            Assert.Equal(new[] { "openForm", "11", "[\"DK\",\"1\"]" }, new[] { "actType", "formId", "content" }.Select(k => (string)withReceipt[k]));
            Assert.Equal(new[] { "openForm", "11", "[]" }, new[] { "actType", "formId", "content" }.Select(k => (string)withoutReceipt[k]));
        }

        [Fact]
        public void The_transfers_bank_log_line_is_read_by_its_voucher_number()
        {
            var log = ProcessHelper.GetBankaLogTra("HV0000000000001");

            Assert.Equal(0, log.IslemTipi);
            Assert.Equal("320.01.001", log.KarsiHesKod);
            Assert.Equal(1500, log.Tutar);
            Assert.Equal("1001", log.DekontNo);
            Assert.Equal("EFT 1001 NOLU DEKONT", log.YevAciklama);
            Assert.Equal("RK2", log.CariRaporKodu2);
            // A null voucher number gives an object with null fields instead of throwing.
            Assert.Null(ProcessHelper.GetBankaLogTra(null).KarsiHesKod);
        }

        [Fact]
        public void The_receipts_lines_and_card_note_are_read_by_its_voucher_number()
        {
            var lines = ProcessHelper.GetDekoTra("DK1");

            // DK1 has one bank line (B) and one customer line (C); they are sorted so the
            // comparison does not depend on read order.
            Assert.Equal(new[] { "B:BH-TL-01", "C:120.01.001" }, lines.Select(l => l.CM + ":" + l.Kod).OrderBy(s => s));
            var customerLine = lines.Single(l => l.CM == "C");
            Assert.Equal("RK1", customerLine.CariRaporKodu);
            Assert.Equal(2500, customerLine.TUTAR);
            // The card note is returned only for DK1's own transaction id; another id gives an
            // empty string.
            Assert.Equal("KART 1234", ProcessHelper.GetCreditCardAck("DK1", "tx-dek-0001"));
            Assert.Equal("", ProcessHelper.GetCreditCardAck("DK1", "tx-eft-0001"));
            Assert.Empty(ProcessHelper.GetDekoTra("HV0000000000001"));
        }

        [Fact]
        public void A_cheque_or_note_is_read_from_its_table_and_from_its_vouchers_lines()
        {
            var id = Guid.NewGuid().ToString();
            VoucherNumberMap.Instance(Db.Connection, Db.Log).InsertTable(new VoucherNumberMapModel { BankMWUniqueId = id, ErpUniqueId = "CS0000000000001", VoucherType = 4, VoucherTypeDetail = 1 });

            var cheque = ProcessHelper.GetCheckBillFromTable(TCekSenType.csMCEK, "MC0001");
            // The line is found through the map row added above, which has detail 1; asking with 2
            // gives no lines.
            var line = Assert.Single(ProcessHelper.GetCheckBillDekontFromTable(id, 1));

            Assert.Equal("A123456", cheque.SeriNo);
            Assert.Equal(new DateTime(2024, 6, 30), cheque.DueDate);
            Assert.Equal("MC0001", line.CheckBillNo);
            Assert.Equal("120.01.001", line.BorcCariKodu);
            Assert.Equal("BH-TL-01", line.BankaKodu);
            Assert.Equal(5000, line.DEKTUTAR);
            Assert.Empty(ProcessHelper.GetCheckBillDekontFromTable(id, 2));
            // A customer cheque can be found by its serial number alone when no number is given.
            Assert.Equal("BC0001", ProcessHelper.GetCheckBillFromTable(TCekSenType.csBCEK, null, "B654321").CheckBillNo);
            // Asking for a cheque with neither a number nor a serial number throws.
            Assert.ThrowsAny<Exception>(() => ProcessHelper.GetCheckBillFromTable(TCekSenType.csMCEK));
        }

        [Fact]
        public void A_cash_box_voucher_is_read_with_its_cash_box_and_currency()
        {
            var saved = ProcessHelper.GetSavedSafeDepositColumnsById("tx-kasa-0001");

            Assert.Equal("KASA01", saved.KSMAS_KOD);
            Assert.Equal("BH-TL-02", saved.KOD);
            Assert.Equal("BANKADAN KASAYA", saved.GenelAciklama);
            Assert.Equal("KASAYA CEKILEN", saved.BankaCariAciklama);
            Assert.Equal("KASAYA CEKILEN", saved.YevmiyeAciklama);
            // Cash box currency types: KASA01 gives 0, KASA02 gives 1, and an unknown box gives
            // -1.
            Assert.Equal(0, ProcessHelper.GetSafeDepositCurrencyType(saved.KSMAS_KOD));
            Assert.Equal(1, ProcessHelper.GetSafeDepositCurrencyType("KASA02"));
            Assert.Equal(-1, ProcessHelper.GetSafeDepositCurrencyType("KASA99"));
        }

        [Fact]
        public void A_journal_voucher_gives_the_counter_and_bank_accounting_codes_by_the_lines_side()
        {
            // A "Debit" line puts the 770 expense code first and the 102 bank code second, while
            // "A" swaps the two; a 09:00 time on the same day still matches.
            var debit = ProcessHelper.GetSavedPerDiemColumnsById("tx-jrn-0001", "Debit", new DateTime(2024, 3, 7, 9, 0, 0));
            var credit = ProcessHelper.GetSavedPerDiemColumnsById("tx-jrn-0001", "A", new DateTime(2024, 3, 7));

            Assert.Equal("770.01.001", debit.AccountingCode);
            Assert.Equal("102.01.001", debit.BankAccountingCode);
            Assert.Equal("PRJ01", debit.ProjectCode);
            Assert.Equal("R01", debit.RefCode);
            Assert.Equal("102.01.001", credit.AccountingCode);
            Assert.Equal("770.01.001", credit.BankAccountingCode);
        }
    }
}
