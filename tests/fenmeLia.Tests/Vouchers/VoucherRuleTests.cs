/*
 * Posts bank statement lines through ProcessHelper's voucher builders (bank debit-credit,
 * transfer, cheque and note, cash, journal and POS) and checks the rows they leave in the ERP
 * tables. Each test builds lines with Line, sets the fields the case needs, calls a builder and
 * expects an empty string on success or an error text otherwise. It then reads rows back through
 * Rows, whose columns arrive joined by '|'. Dollars moves a lira line onto the dollar bank account
 * at a given rate. Two tests assign ProcessHelper.FirmSettings, which is static, so the value
 * stays for later tests.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using fenmeLia.Models;
using fenmeLia.Process;
using fenmeLia.Tests.ExternalTables;
using fenmeLia.Tests.ProcessLayer;
using welriDor.Common.Models;
using welriDor.Common.Models.Enums;
using welriDor.Common.Services;
using Xunit;
using static fenmeLia.Tests.Vouchers.Vouchers;

namespace fenmeLia.Tests.Vouchers
{
    /// <summary>The rules, branches and error paths the voucher jobs rest on.</summary>
    [Collection("CloudService")]
    public class VoucherRuleTests : ProcessTest
    {
        /// <summary>
        /// Invariant culture makes "31.5" parse the same whatever the thread's culture is; Single
        /// fails unless the query returns exactly one row.
        /// </summary>
        private static double Number(string sql, params object[] values) => double.Parse(Rows(sql, values).Single(), CultureInfo.InvariantCulture);

        /// <summary>
        /// Changes the given line in place and returns it: bank account, debtor IBAN, accounting
        /// code, both currencies and counter currency type 1 move to dollars. A null rate is kept
        /// so the missing-rate path can be reached.
        /// </summary>
        private static DorlevelAccountSummaryData Dollars(DorlevelAccountSummaryData line, double? rate)
        {
            line.NetHesCode = "BH-USD-01";
            line.DebtorIban = "TR580001000000000012345679";
            line.ErpBankAccountingCode = "102.01.002";
            line.Currency = line.OppositeCurr = "USD";
            line.OppositeCurrType = 1;
            line.CurrencyRate = rate;
            return line;
        }

        [Fact]
        public void Bank_debit_credit_counter_account_and_number_a_bank_code_wins_and_a_short_statement_number_becomes_the_voucher_number()
        {
            // Both a bank code and a customer code are set, so the rows show which one the voucher
            // uses.
            var line = Line("Credit", 610, TransactionVoucherType.Other, "2024-05-20", "HESAPLAR ARASI");
            line.ErpBankCode = "BH-TL-02";
            line.ErpCustomerCode = "120.01.001";
            // Seventeen characters long; this statement number becomes the voucher's FISNO, as the
            // query by DekontNo shows.
            line.DekontNo = "BNK-DOC-777777777";
            var longNumber = Line("Credit", 611, TransactionVoucherType.Other, "2024-05-20", "UZUN NUMARALI");
            longNumber.AccountingCode = "770.01.001";
            // Eighteen characters long; this one is not kept, and the voucher gets a number
            // starting with DK instead.
            longNumber.DekontNo = "BNK-DOC-1234567890";

            // An empty answer means the builder posted the voucher without error.
            Assert.Equal("", ProcessHelper.BankaBorcAlacakFisiOlustur(new List<DorlevelAccountSummaryData> { line }));
            Assert.Equal("", ProcessHelper.BankaBorcAlacakFisiOlustur(new List<DorlevelAccountSummaryData> { longNumber }));

            // Both sides are bank rows (B), one of them for the ERP bank code, so the customer
            // code is not used on this voucher.
            Assert.Equal(new[] { "B|BH-TL-01", "B|BH-TL-02" }, Rows("SELECT C_M, KOD FROM TBLDEKOTRA WHERE FISNO = @p0 ORDER BY SIRA_NO", line.DekontNo));
            // Bank movements are found through YEDEK15, which holds the line's UniqueId; the
            // statement account takes side B and the counter bank side A.
            Assert.Equal(new[] { "BH-TL-01|B", "BH-TL-02|A" }, Rows("SELECT NETHESKODU, BA FROM TBLBNKHESTRA WHERE YEDEK15 = @p0 ORDER BY NETHESKODU", line.UniqueId));
            // Distinct then Single checks that all rows of the long-number voucher share one
            // FISNO.
            Assert.StartsWith("DK", Rows("SELECT FISNO FROM TBLDEKOTRA WHERE ACIKLAMA1 = @p0", longNumber.Description).Distinct().Single());
        }

        [Fact]
        public void A_foreign_currency_bank_voucher_keeps_the_amount_as_currency_and_fails_without_a_rate()
        {
            // At rate 32, 200 dollars are worth 200 × 32 = 6400 lira.
            var line = Dollars(Line("Credit", 200, TransactionVoucherType.Other, "2024-05-21", "USD FAIZ"), 32);
            line.AccountingCode = "780.01.001";
            var noRate = Dollars(Line("Credit", 201, TransactionVoucherType.Other, "2024-05-21", "KURSUZ SATIR"), null);
            noRate.AccountingCode = "780.01.001";

            Assert.Equal("", ProcessHelper.BankaBorcAlacakFisiOlustur(new List<DorlevelAccountSummaryData> { line }));
            // With a null rate the builder answers with an error text instead of posting.
            Assert.NotEqual("", ProcessHelper.BankaBorcAlacakFisiOlustur(new List<DorlevelAccountSummaryData> { noRate }));

            // Both sides carry currency type 1 and 200 in currency beside 6400 in lira.
            Assert.Equal(new[] { "B|1|200|6400", "M|1|200|6400" }, Rows("SELECT C_M, DOVTIP, DOVTUT, TUTAR FROM TBLDEKOTRA WHERE ACIKLAMA1 = @p0 ORDER BY SIRA_NO", line.Description));
            // Nothing was written for the line without a rate.
            Assert.Empty(Rows("SELECT FISNO FROM TBLDEKOTRA WHERE ACIKLAMA1 = @p0", noRate.Description));
        }

        [Fact]
        public void A_line_without_a_description_or_a_counter_currency_is_posted_all_the_same()
        {
            // No description at all; ACIKLAMA1 then comes back empty on both rows.
            var bank = Line("Credit", 530, TransactionVoucherType.Other, "2024-05-25", null);
            bank.AccountingCode = "780.01.001";
            bank.DekontNo = "D30";
            var noCounterCurrency = Line("Credit", 540, TransactionVoucherType.Other, "2024-05-25", "KARSI DOVIZI BOS");
            noCounterCurrency.ErpCustomerCode = "120.01.001";
            // An empty counter currency is still posted, with currency type 0.
            noCounterCurrency.OppositeCurr = "";
            noCounterCurrency.DekontNo = "D38";
            // A debit of -550 is stored as 550, without its sign.
            var transfer = Line("Debit", -550, TransactionVoucherType.HavaleEft, "2024-05-25", null);
            transfer.ErpCustomerCode = "120.01.003";
            transfer.DekontNo = "D34";
            var note = Line("Credit", 1800, TransactionVoucherType.Bill, "2024-05-25", null);
            note.ErpCheckBillNo = "MS0102";
            var cash = Line("Debit", -95, TransactionVoucherType.SafeDeposit, "2024-05-25", null);
            cash.ErpSafeDepositCode = "KASA01";
            cash.ErpBankCode = "BH-TL-01";

            Assert.Equal("", ProcessHelper.BankaBorcAlacakFisiOlustur(new List<DorlevelAccountSummaryData> { bank }));
            Assert.Equal("", ProcessHelper.BankaBorcAlacakFisiOlustur(new List<DorlevelAccountSummaryData> { noCounterCurrency }));
            Assert.Equal("", ProcessHelper.HavaleEftVirmanFisiOlustur(transfer));
            Assert.Equal("", ProcessHelper.CekSenetFisiOlustur(note));
            Assert.Equal("", ProcessHelper.KasaFisiOlustur(cash));

            // A null description becomes an empty text, and the amount is unchanged.
            Assert.Equal(new[] { "B|530|", "M|530|" }, Rows("SELECT C_M, TUTAR, ACIKLAMA1 FROM TBLDEKOTRA WHERE FISNO = @p0 ORDER BY SIRA_NO", bank.DekontNo));
            // The customer side appears as a C row beside the bank's B row.
            Assert.Equal(new[] { "B|0|540", "C|0|540" }, Rows("SELECT C_M, DOVTIP, TUTAR FROM TBLDEKOTRA WHERE FISNO = @p0 ORDER BY SIRA_NO", noCounterCurrency.DekontNo));
            Assert.Equal(new[] { "120.01.003|550|" }, Rows("SELECT KARSIHESKOD, TUTAR, ACIKLAMA FROM TBLBNKLOGTRA WHERE DEKONTNO = @p0", transfer.DekontNo));
            // The note row is stored with type 3 and the full 1800.
            Assert.Equal(new[] { "3|1800|" }, Rows("SELECT CEKSENTIP, DEKTUTAR, DEKONTACIK FROM TBLCEKSENDEK WHERE SC_NO = @p0", note.ErpCheckBillNo));
            // The cash voucher's bank movement lands on the given ERP bank code with 95 and no
            // text.
            Assert.Equal(new[] { "BH-TL-01|95|" }, Rows("SELECT NETHESKODU, TUTAR, ACIKLAMA FROM TBLBNKHESTRA WHERE YEDEK15 = @p0", cash.UniqueId));
        }

        [Fact]
        public void A_transfer_check_counts_a_row_that_matches_by_amount_and_by_document_number_once()
        {
            var posted = Line("Credit", 520, TransactionVoucherType.HavaleEft, "2024-05-24", "IKINCI BANKADAN");
            posted.ErpBankCode = "BH-TL-02";
            posted.DekontNo = "D31";
            // Posts the transfer first so the check below has rows to find.
            Assert.Equal("", ProcessHelper.HavaleEftVirmanFisiOlustur(posted));

            // The transfer left rows on both accounts; each matches on amount and on D31 but adds
            // one, giving 2 rather than 4.
            Assert.Equal(2, ProcessHelper.DorlevelCheckTransferList("2024-05-24 00:00:00.000", 520, 0, 0, "A", "BH-TL-02", "BH-TL-01", 1, "D31"));
            // The same amount and number from the POS account: only the own account's row matches.
            Assert.Equal(1, ProcessHelper.DorlevelCheckTransferList("2024-05-24 00:00:00.000", 520, 0, 0, "A", "BH-POS-01", "BH-TL-01", 1, "D31"));
        }

        [Fact]
        public void A_credit_card_line_names_its_card_and_with_bank_descriptions_passed_the_voucher_text_is_its_number()
        {
            var line = Line("Debit", -75, TransactionVoucherType.CreditCard, "2024-05-22", "KART EKSTRE ODEMESI");
            line.ErpCreditCardNo = "KK01";
            line.AccountingCode = "770.01.001";
            // With bank descriptions passed on, the voucher text is built from the voucher's own
            // series and number.
            line.TransactionSlipSettings = new SlipSettings { IsPassDescriptionFromBank = true };

            Assert.Equal("", ProcessHelper.BankaBorcAlacakFisiOlustur(new List<DorlevelAccountSummaryData> { line }));

            // The voucher row is reached through the bank movement's ENTEGREFKEY, and Split('|')
            // takes its four columns apart.
            var row = Rows("SELECT SERI_NO, DEKONT_NO, ACIKLAMA1, ACIKLAMA2 FROM TBLDEKOTRA WHERE ENTEGREFKEY IN (SELECT ENTEGREFKEY FROM TBLBNKHESTRA WHERE YEDEK15 = @p0)", line.UniqueId).Single().Split('|');
            // ACIKLAMA1 is series and number joined by '/'.
            Assert.Equal(row[0] + "/" + row[1], row[2]);
            // ACIKLAMA2 names the card by its code and title.
            Assert.Equal("KK01 SIRKET KREDI KARTI", row[3]);
            // A card voucher's number is read back through the bank log.
            Assert.Equal(row[0] + row[1], ProcessHelper.GetFicheNoByUniqueIdNew(line.UniqueId, TransactionVoucherType.CreditCard, TransactionVoucherType.CreditCard,
                line.DebitOrCredit, line.Date, line.NetHesCode).ErpFicheNo);
        }

        [Fact]
        public void Transfer_texts_made_from_the_cards_tell_eft_from_havale_by_the_banks_name_the_counter_account_and_stop_at_50()
        {
            // Its ERP bank code differs from the statement account, which yields an EFT text.
            var eft = Line("Debit", -310, TransactionVoucherType.HavaleEft, "2024-05-23");
            eft.ErpBankCode = "BH-TL-02";
            var havale = Line("Debit", -320, TransactionVoucherType.HavaleEft, "2024-05-23");
            // Its own account and counter account are both set, and its text comes out as HAVALE.
            havale.NetHesCode = "BH-TL-02";
            havale.DebtorIban = "TR760006200000000098765432";
            havale.ErpBankCode = "BH-TL-03";
            // A customer counter account also yields HAVALE, and its text names the customer.
            var customer = Line("Debit", -330, TransactionVoucherType.HavaleEft, "2024-05-23");
            customer.ErpCustomerCode = "120.01.003";
            var lines = new[] { eft, havale, customer };
            for (int i = 0; i < lines.Length; i++)
            {
                // D50, D51 and D52 appear in the texts and fix the order of the query.
                lines[i].DekontNo = "D5" + i;
                lines[i].TransactionSlipSettings = new SlipSettings { IsPassDescriptionFromBank = true };
                Assert.Equal("", ProcessHelper.HavaleEftVirmanFisiOlustur(lines[i]));
            }

            // ACIKLAMA is type, number, "NOLU DEKONT" and the counter account's name, cut at 50
            // characters. "HAVALE D51 NOLU DEKONT IKINCI BANKA TL KREDI HESAB" is exactly 50.
            // KARSIACIKLAMA names the own bank account.
            Assert.Equal(new[] { "EFT D50 NOLU DEKONT IKINCI BANKA TL VADESIZ|EFT BIRINCI BANKA TL VADESIZ",
                    "HAVALE D51 NOLU DEKONT IKINCI BANKA TL KREDI HESAB|HAVALE IKINCI BANKA TL VADESIZ",
                    "HAVALE D52 NOLU DEKONT AHMET YILMAZ|HAVALE BIRINCI BANKA TL VADESIZ" },
                Rows("SELECT ACIKLAMA, KARSIACIKLAMA FROM TBLBNKLOGTRA WHERE DEKONTNO IN (@p0, @p1, @p2) ORDER BY DEKONTNO", "D50", "D51", "D52"));
        }

        [Fact]
        public void A_lira_transfer_from_a_foreign_currency_customer_is_valued_in_its_currency_at_the_central_bank_rate()
        {
            // A lira amount from a customer whose counter currency is dollars.
            var line = Line("Credit", 3180.4, TransactionVoucherType.HavaleEft, "2024-03-05", "GLOBAL TRADE TL ODEME");
            line.ErpCustomerCode = "120.02.001";
            line.OppositeCurr = "USD";
            line.OppositeCurrType = 1;
            // The firm settings come from the cloud service and are set on the static
            // ProcessHelper, where they stay for later tests.
            ProcessHelper.FirmSettings = FintechEhoCloudService.GetAllSettings().Result.FirmSettings;

            Assert.Equal("", ProcessHelper.HavaleEftVirmanFisiOlustur(line));

            // 100 dollars to six decimals means the rate used for that date turns 3180.4 lira into
            // 100, that is 31.804.
            Assert.Equal(100, Number("SELECT DOVIZTUTAR FROM TBLBNKLOGTRA WHERE ACIKLAMA = @p0", line.Description), 6);
        }

        [Fact]
        public void Card_updates_after_a_transfer_skip_an_account_already_on_the_card_a_masked_iban_and_a_card_in_another_currency()
        {
            // The receiver account is already on this customer's card, so the update adds no
            // second row.
            var known = Line("Debit", -10, TransactionVoucherType.HavaleEft, "2024-05-27");
            known.ErpCustomerCode = "320.01.001";
            known.ReceiverBankCode = "0067";
            known.ReceiverBranchCode = "0790";
            known.ReceiverAccountNo = "88804005";
            known.ReceiverIban = "TR870004600000000044405005";
            var masked = Line("Debit", -11, TransactionVoucherType.HavaleEft, "2024-05-27");
            masked.ErpCustomerCode = "120.01.001";
            // An IBAN with masked digits is not written to a card.
            masked.ReceiverIban = "TR55000670000000005550****";
            // The target bank card is in dollars, so its own IBAN is kept.
            var otherCurrency = Line("Debit", -12, TransactionVoucherType.Transfer, "2024-05-27");
            otherCurrency.ErpBankCode = "BH-USD-01";
            otherCurrency.ReceiverIban = "TR580001000000000099999999";

            ProcessHelper.UpdateCustomerCard(known);
            ProcessHelper.UpdateCustomerCard(masked);
            ProcessHelper.UpdateBankCard(otherCurrency);
            // The masked IBAN does not replace the transfer's counter IBAN either.
            ProcessHelper.UpdateDekoTraTableForIban(masked.ReceiverIban, "HV0000000000001");

            Assert.Single(Rows("SELECT CARIKODU FROM TBLCABNKSABIT WHERE IBANNO = @p0", known.ReceiverIban));
            Assert.Empty(Rows("SELECT CARIKODU FROM TBLCABNKSABIT WHERE IBANNO = @p0", masked.ReceiverIban));
            Assert.Equal(new[] { "TR580001000000000012345679" }, Rows("SELECT IBANNO FROM TBLBNKHESSABIT WHERE NETHESKODU = @p0", otherCurrency.ErpBankCode));
            Assert.Equal(new[] { "TR500006700000000088804004" }, Rows("SELECT KARSIIBANNO FROM TBLBNKLOGTRA WHERE REFERANSNO = @p0", "HV0000000000001"));
            // Only asserts that ProcessHelper treats this customer code as a special account.
            Assert.True(ProcessHelper.IsSpecialAccount("320.01.001"));
        }

        [Fact]
        public void Cash_paid_into_the_bank_in_dollars_leaves_the_box_with_its_own_numbers_and_a_bank_account_the_erp_lacks_fails()
        {
            // 100 dollars at 32.5 are worth 100 × 32.5 = 3250 lira.
            var line = Dollars(Line("Credit", 100, TransactionVoucherType.SafeDeposit, "2024-05-29", "USD YATIRILAN"), 32.5);
            line.ErpSafeDepositCode = "KASA02";
            line.ErpBankCode = "BH-USD-01";
            // The journal text for the cash voucher, read back from TBLMUHFIS below.
            line.YevmiyeAciklama = "USD KASADAN BANKAYA";
            line.TransactionSlipSettings = new SlipSettings();
            var unknown = Line("Credit", 90, TransactionVoucherType.SafeDeposit, "2024-05-29", "HESAPSIZ");
            unknown.ErpSafeDepositCode = "KASA01";
            // A bank code the ERP has no account for, so the builder must answer with an error.
            unknown.NetHesCode = unknown.ErpBankCode = "BH-XX-00";
            unknown.TransactionSlipSettings = new SlipSettings { IsPassDescriptionFromBank = true };

            Assert.Equal("", ProcessHelper.KasaFisiOlustur(line));
            Assert.NotEqual("", ProcessHelper.KasaFisiOlustur(unknown));

            // The cash voucher's own number, which the bank movement must carry as its BELGENO.
            var fisNo = Rows("SELECT FISNO FROM TBLKASA WHERE ACIKLAMA = @p0", line.Description).Single();
            // The bank side keeps 3250 lira with currency type 1 and 100 dollars.
            Assert.Equal(new[] { $"B|{fisNo}|3250|1|100" }, Rows("SELECT BA, BELGENO, TUTAR, DOVIZTIPI, DOVIZTUTAR FROM TBLBNKHESTRA WHERE YEDEK15 = @p0", line.UniqueId));
            // The cash leaves the box as an outgoing C row of 3250, and its journal carries the
            // given text.
            Assert.Equal(new[] { "C|3250|USD KASADAN BANKAYA" }, Rows("SELECT IO, kasa.TUTAR, muhfis.ACIKLAMA FROM TBLKASA kasa JOIN TBLMUHFIS muhfis ON muhfis.ENTEGREFKEY = kasa.ENTEGREFKEY WHERE kasa.FISNO = @p0 AND IO = @p1", fisNo, "C"));
            // No cash row was written for the unknown bank account.
            Assert.Empty(Rows("SELECT FISNO FROM TBLKASA WHERE KOD = @p0", unknown.ErpBankCode));
        }

        [Fact]
        public void A_journal_of_lines_with_different_texts_takes_the_bank_and_type_and_a_foreign_line_its_currency_amounts_without_sign()
        {
            // Three dollar lines at 32 whose texts differ, posted as one journal; only this one
            // sets a general explanation.
            var interest = Dollars(Line("Credit", 10, TransactionVoucherType.PerDiem, "2024-05-30", "FAIZ"), 32);
            interest.AccountingCode = "642.01.001";
            interest.GeneralExplanation = "FAIZ GELIRI";
            var other = Dollars(Line("Credit", 20, TransactionVoucherType.PerDiem, "2024-05-30", "DIGER"), 32);
            other.AccountingCode = "649.01.001";
            var fee = Dollars(Line("Debit", -5, TransactionVoucherType.PerDiem, "2024-05-30", "MASRAF"), 32);
            fee.AccountingCode = "780.01.001";
            // Another user's journal line, saved while this one is being saved.
            Db.Scalar("INSERT INTO TBLMUHFIS (FISNO, SIRA, AY_KODU, TARIH, HES_KOD, BA, TUTAR, KAYITTARIHI) VALUES ('Y0000000000012', 9, 5, @p0, '770.01.001', '2', 1, @p1)",
                new DateTime(2024, 5, 30), DateTime.Now.AddMinutes(1));

            // All three lines are passed in one call, so they form one journal.
            Assert.Equal("", ProcessHelper.YevmiyeFisiOlustur(new List<DorlevelAccountSummaryData> { interest, other, fee }));

            // Selects every row of the journal that holds the interest line's GUID, in SIRA order.
            var rows = "SELECT HES_KOD, DOVIZTIP, DOVIZTUT, TUTAR, ACIKLAMA, ACIKLAMA2, GUID FROM TBLMUHFIS WHERE FISNO IN (SELECT FISNO FROM TBLMUHFIS WHERE GUID = @p0) ORDER BY SIRA";
            // Each line gives a bank row and an account row, valued at 10 × 32 = 320, 20 × 32 =
            // 640 and 5 × 32 = 160, with the fee's minus sign dropped. Because the texts differ,
            // ACIKLAMA names the bank and voucher type, and ACIKLAMA2 takes the general
            // explanation where one is set.
            Assert.Equal(new[] { "102.01.002|1|10|320|BIRINCI BANKA / Yevmiye Fişi|FAIZ GELIRI|" + interest.UniqueId, "642.01.001|1|10|320|BIRINCI BANKA / Yevmiye Fişi|FAIZ GELIRI|" + interest.UniqueId,
                    "102.01.002|1|20|640|BIRINCI BANKA / Yevmiye Fişi|BIRINCI BANKA / Yevmiye Fişi|" + other.UniqueId, "649.01.001|1|20|640|BIRINCI BANKA / Yevmiye Fişi|BIRINCI BANKA / Yevmiye Fişi|" + other.UniqueId,
                    "102.01.002|1|5|160|BIRINCI BANKA / Yevmiye Fişi|BIRINCI BANKA / Yevmiye Fişi|" + fee.UniqueId, "780.01.001|1|5|160|BIRINCI BANKA / Yevmiye Fişi|BIRINCI BANKA / Yevmiye Fişi|" + fee.UniqueId },
                Rows(rows, interest.UniqueId));
        }

        [Fact]
        public void An_own_cheque_paid_from_the_bank_is_settled_on_the_bank_account_and_linked_as_a_closed_cheque()
        {
            // A debit of 4000 paying out an own cheque from the bank.
            var line = Line("Debit", -4000, TransactionVoucherType.Check, "2024-05-31", "CEK ODEMESI");
            line.ErpCheckBillNo = "BC0102";
            line.DekontSeriNo = "CS";

            Assert.Equal("", ProcessHelper.CekSenetFisiOlustur(line));

            // The cheque movement is found by FISNO equal to the cheque number, with type 2, the
            // bank code and the given-to customer.
            Assert.Equal(new[] { "2|BH-TL-01|320.01.001" }, Rows("SELECT CEKSENTIP, BANKAKODU, SC_VERILENK FROM TBLCEKSENDEK WHERE FISNO = @p0", line.ErpCheckBillNo));
            // The voucher number map links the statement line with detail 2.
            Assert.Equal(new[] { "2" }, Rows("SELECT VoucherTypeDetail FROM WELRIDOR_VOUCHERNUMBERMAP WHERE BankMWUniqueId = @p0", line.UniqueId));
        }

        [Fact]
        public void A_dollar_pos_refund_is_valued_at_the_central_bank_rate_on_the_other_sides_and_a_customer_pos_line_names_the_customer()
        {
            ProcessHelper.FirmSettings = FintechEhoCloudService.GetAllSettings().Result.FirmSettings;
            // A dollar refund of -100 with no commission, sent with transmission type 2 between
            // the POS and dollar accounts.
            var refund = new BankPosTransaction
            {
                posTransactionId = Guid.NewGuid().ToString(), transactionDate = new DateTime(2024, 3, 4), historyOfValor = new DateTime(2024, 3, 4),
                grossAmount = "-100", commissionAmount = "0", merchantNumber = "M7", transmissionType = 2, erpBankCode = "BH-USD-01",
                erpBankCodeForPos = "BH-POS-01", receiptSerialNo = "PU", currency = "USD"
            };
            // A lira sale of 250 with a commission of 5, sent with transmission type 1 to a
            // customer.
            var customer = new BankPosTransaction
            {
                posTransactionId = Guid.NewGuid().ToString(), transactionDate = new DateTime(2024, 5, 31), historyOfValor = new DateTime(2024, 6, 1),
                grossAmount = "250", commissionAmount = "5", merchantNumber = "M8", transmissionType = 1, erpBankCode = "BH-TL-02",
                erpCustomerCode = "120.01.001", accountingCode = "780.01.001", receiptSerialNo = "PC", currency = "TL"
            };

            // PosFisiOlustur answers one result per transaction; Single takes the only one.
            var refundFiche = ProcessHelper.PosFisiOlustur(new List<BankPosTransaction> { refund }).Single().ErpFicheNo;
            var customerFiche = ProcessHelper.PosFisiOlustur(new List<BankPosTransaction> { customer }).Single().ErpFicheNo;

            // Both sides hold 100 dollars valued at 3115.34 lira, so the rate for that date is
            // 31.1534.
            Assert.Equal(new[] { "BH-POS-01|B|3115.34|1|100", "BH-USD-01|A|3115.34|1|100" },
                Rows("SELECT NETHESKODU, BA, TUTAR, DOVIZTIPI, DOVIZTUTAR FROM TBLBNKHESTRA WHERE BELGENO = @p0 ORDER BY NETHESKODU", refundFiche));
            // The first row of the customer voucher is the customer's C row, whose text is the
            // customer's title followed by the merchant number.
            Assert.Equal("C|120.01.001|ORNEK GIDA SANAYI A.S., M8", Rows("SELECT C_M, KOD, ACIKLAMA1 FROM TBLDEKOTRA WHERE FISNO = @p0 ORDER BY SIRA_NO", customerFiche)[0]);
        }

        [Fact]
        public void A_dollar_transfer_from_a_customer_keeps_the_dollars_beside_their_lira_value()
        {
            // 100 dollars at 32.5 are worth 3250 lira.
            var line = Dollars(Line("Credit", 100, TransactionVoucherType.HavaleEft, "2024-05-09", "INVOICE 2024-17"), 32.5);
            line.ErpCustomerCode = "120.02.001";

            Assert.Equal("", ProcessHelper.HavaleEftVirmanFisiOlustur(line));

            // The transfer keeps 3250 lira and 100 dollars with currency type 1, and the same type
            // and 100 on the counter side.
            Assert.Equal(new[] { "3250|1|100|1|100" }, Rows("SELECT TUTAR, DOVIZTIPI, DOVIZTUTAR, KARSIDOVIZTIPI, KARSIDOVIZTUTAR FROM TBLBNKLOGTRA " +
                "WHERE ENTEGREFKEY IN (SELECT ENTEGREFKEY FROM TBLBNKHESTRA WHERE YEDEK15 = @p0)", line.UniqueId));
            // The bank movement for the dollar account goes on side B with the same amounts.
            Assert.Equal(new[] { "BH-USD-01|B|3250|1|100" },
                Rows("SELECT NETHESKODU, BA, TUTAR, DOVIZTIPI, DOVIZTUTAR FROM TBLBNKHESTRA WHERE YEDEK15 = @p0", line.UniqueId));
        }

        [Fact]
        public void A_cheque_line_in_another_currency_than_its_paper_is_refused_before_the_erp_is_touched()
        {
            // A dollar line against a cheque whose currency is lira.
            var line = Line("Credit", 150, TransactionVoucherType.Check, "2024-05-17");
            line.Currency = "USD";
            line.ErpCheckBillNo = "MC0103";

            // The exact error text names both currencies.
            Assert.Equal("Çek / Senet 'e ait para birim ile işlem para birimi aynı olmalıdır. Çek-senet para birimi:TL işlem para birimi:USD",
                ProcessHelper.CekSenetFisiOlustur(line));
            // No cheque row exists, so the refusal came before anything was written.
            Assert.Empty(Rows("SELECT FISNO FROM TBLCEKSENDEK WHERE SC_NO = @p0", line.ErpCheckBillNo));
        }
    }
}
