using System;
using System.Collections.Generic;
using System.Linq;
using fenmeLia.Models;
using fenmeLia.Process;
using fenmeLia.Tests.ProcessLayer;
using fenmeLia.VeldaTia.Enums;
using Newtonsoft.Json;
using welriDor.Common.Models;
using welriDor.Common.Models.Enums;
using welriDor.Common.Services;
using Xunit;
using static fenmeLia.Tests.Vouchers.Vouchers;

namespace fenmeLia.Tests.Vouchers
{
    /// <summary>
    /// Each job as AccountSummary (SaveButton_Click, FisOlustur, AfterSave) and EhoScriptingObject
    /// (PosFisiOlustur, PosFisBilgisi) run it: the statement line becomes an ERP voucher through the
    /// NetOpenX stand-in, and its number is read back through the plug-in's link rows.
    /// </summary>
    [Collection("CloudService")]
    public class VoucherJobTests : ProcessTest
    {
        /// <summary>FisOlustur's duplicate check before a transfer: the count the user is asked about when above 1.</summary>
        internal static int Duplicates(DorlevelAccountSummaryData line, int transferType)
        {
            var dekontNo = string.IsNullOrEmpty(line.DekontNo) ? line.BankDekontNo : line.DekontNo;
            var date = line.Date.ToString("yyyy-MM-dd 00:00:00.000");
            var currency = ProcessHelper.GetDorlevelCurrencyNumber((int)(CurrencyType)Enum.Parse(typeof(CurrencyType), line.Currency));
            var amount = line.DebitOrCredit == "B" ? Convert.ToDouble(line.Amount.ToString().Remove(0, 1)) : line.Amount;
            if (line.Currency != "TL" && line.Currency != "TRY")
                amount = Math.Round(amount * line.CurrencyRate.Value, 4);
            var card = ProcessHelper.GetBnkHesSabitDetailFromBankCode(line.ErpBankCode);
            var own = ProcessHelper.GetErpFromBnkDebt(line.DebtorIban);
            var found = ProcessHelper.DorlevelGetTransferList(new List<DorlevelTransferModel>
            {
                new DorlevelTransferModel { Date = date, Amount = amount, Curr = card.DovizTipi },
                new DorlevelTransferModel { Date = date, Amount = amount, Curr = currency }
            }, transferType, dekontNo);
            return found.Count == 0 ? 0 : ProcessHelper.DorlevelCheckTransferList(date, amount, currency, card.DovizTipi, line.DebitOrCredit, line.ErpBankCode, own, transferType, dekontNo);
        }

        [Fact]
        public void A_bank_line_becomes_a_debit_credit_voucher_against_the_customer_and_reads_back_its_number()
        {
            var line = Line("Credit", 2500, TransactionVoucherType.Other, "2024-05-02", "TAHSILAT ORNEK GIDA");
            line.ErpCustomerCode = "120.01.001";
            line.CurrentReportCode = "RK1";

            Assert.Equal("", ProcessHelper.BankaBorcAlacakFisiOlustur(new List<DorlevelAccountSummaryData> { line }));
            var fiche = AfterSave(line);

            Assert.StartsWith("DK", fiche.ErpFicheNo);
            Assert.Equal(new[] { "B|BH-TL-01|2500|", "C|120.01.001|2500|RK1" },
                Rows("SELECT C_M, KOD, TUTAR, CRAPKOD FROM TBLDEKOTRA WHERE FISNO = @p0 ORDER BY SIRA_NO", fiche.ErpFicheNo));
            Assert.Equal(new[] { "BH-TL-01|B|2500|TAHSILAT ORNEK GIDA" },
                Rows("SELECT NETHESKODU, BA, TUTAR, ACIKLAMA FROM TBLBNKHESTRA WHERE YEDEK15 = @p0", line.UniqueId));
            Assert.Equal(new[] { "3|" }, Rows("SELECT VoucherType, ErpFicheNo FROM WELRIDOR_VOUCHERTYPE WHERE UniqueId = @p0", line.UniqueId));
        }

        [Fact]
        public void Grouped_bank_lines_become_one_voucher_whose_bank_lines_each_carry_their_line()
        {
            var fee = Line("Debit", -40, TransactionVoucherType.Other, "2024-05-03", "HESAP ISLETIM UCRETI");
            fee.AccountingCode = "780.01.001";
            var payment = Line("Debit", -900, TransactionVoucherType.Other, "2024-05-03", "HESAP ISLETIM UCRETI");
            payment.ErpCustomerCode = "320.01.001";

            Assert.Equal("", ProcessHelper.BankaBorcAlacakFisiOlustur(new List<DorlevelAccountSummaryData> { fee, payment }));
            var fiches = new[] { AfterSave(fee).ErpFicheNo, AfterSave(payment).ErpFicheNo };

            Assert.Equal(fiches[0], fiches[1]);
            Assert.Equal(new[] { "B|BH-TL-01|40", "M|780.01.001|40", "B|BH-TL-01|900", "C|320.01.001|900" },
                Rows("SELECT C_M, KOD, TUTAR FROM TBLDEKOTRA WHERE FISNO = @p0 ORDER BY SIRA_NO", fiches[0]));
            Assert.Equal(new[] { "40|" + fee.UniqueId, "900|" + payment.UniqueId },
                Rows("SELECT TUTAR, YEDEK15 FROM TBLBNKHESTRA WHERE BELGENO = @p0 ORDER BY TUTAR", fiches[0]));
        }

        [Fact]
        public void A_payment_to_a_customer_adds_the_receiver_account_to_the_card_and_becomes_a_customer_transfer()
        {
            var line = Line("Debit", -1250.5, TransactionVoucherType.HavaleEft, "2024-05-06", "KIRA ODEMESI MAYIS");
            line.ErpCustomerCode = "120.01.002";
            line.CustomerCodeManual = true;
            line.ReceiverBankCode = "00046";
            line.ReceiverBranchCode = "0321";
            line.ReceiverAccountNo = "66602999";
            line.ReceiverIban = "TR330004600000000066602999";
            line.DekontNo = "EFT-2024-0506";

            ProcessHelper.UpdateCustomerCard(line);
            Assert.Equal(0, Duplicates(line, 1));
            Assert.Equal("", ProcessHelper.HavaleEftVirmanFisiOlustur(line));
            var fiche = AfterSave(line);

            Assert.Equal(new[] { "1|120.01.002|0046|0321|66602999|H|0" },
                Rows("SELECT ISLETME_KODU, CARIKODU, BANKAKODU, SUBEKODU, BANKAHESNO, DEFAULTMU, YEDEK3 FROM TBLCABNKSABIT WHERE IBANNO = @p0", line.ReceiverIban));
            Assert.Equal(new[] { "0|A|120.01.002|1250.5|TR330004600000000066602999|0001|EFT-2024-0506|KIRA ODEMESI MAYIS" },
                Rows("SELECT ISLEMTIPI, BA, KARSIHESKOD, TUTAR, KARSIIBANNO, KARSIBANKAKODU, DEKONTNO, ACIKLAMA FROM TBLBNKLOGTRA WHERE REFERANSNO = @p0", fiche.ErpFicheNo));
            Assert.Equal(new[] { "BH-TL-01|A|1250.5" }, Rows("SELECT NETHESKODU, BA, TUTAR FROM TBLBNKHESTRA WHERE YEDEK15 = @p0", line.UniqueId));
            Assert.False(ProcessHelper.IsSpecialAccount(line.ErpCustomerCode));
        }

        [Fact]
        public void A_transfer_from_another_own_bank_moves_both_accounts_and_a_second_one_is_counted_as_a_duplicate()
        {
            var line = Line("Credit", 2750, TransactionVoucherType.HavaleEft, "2024-05-07", "IKINCI BANKADAN GELEN");
            line.ErpBankCode = "BH-TL-02";

            Assert.Equal(0, Duplicates(line, 1));
            Assert.Equal("", ProcessHelper.HavaleEftVirmanFisiOlustur(line));
            var fiche = AfterSave(line);

            Assert.Equal(new[] { "1|B|BH-TL-02" }, Rows("SELECT ISLEMTIPI, BA, KARSIHESKOD FROM TBLBNKLOGTRA WHERE REFERANSNO = @p0", fiche.ErpFicheNo));
            Assert.Equal(new[] { "BH-TL-01|B|2750", "BH-TL-02|A|2750" },
                Rows("SELECT NETHESKODU, BA, TUTAR FROM TBLBNKHESTRA WHERE YEDEK15 = @p0 ORDER BY NETHESKODU", line.UniqueId));
            Assert.Equal(2, Duplicates(line, 1));
        }

        [Fact]
        public void A_virman_to_an_own_account_chosen_by_hand_writes_the_receiver_iban_to_its_card_and_log()
        {
            var line = Line("Debit", -5000, TransactionVoucherType.Transfer, "2024-05-08", "KREDI HESABINA VIRMAN");
            line.ErpBankCode = "BH-TL-03";
            line.BankCodeManual = true;
            line.ReceiverIban = "TR120006200000000099990001";
            line.ReceiverAccountNo = "99990001";
            ProcessHelper.FirmSettings = FintechEhoCloudService.GetAllSettings().Result.FirmSettings;

            Assert.Equal(0, Duplicates(line, 2));
            Assert.Equal("", ProcessHelper.HavaleEftVirmanFisiOlustur(line));
            var fiche = AfterSave(line);
            Assert.False(ProcessHelper.FirmSettings.NotificationSettings.IsTransferFicheErpBankCodeUpdate);
            ProcessHelper.UpdateBankCard(line);
            ProcessHelper.UpdateDekoTraTableForIban(line.ReceiverIban, fiche.ErpFicheNo);

            Assert.Equal(new[] { "TR120006200000000099990001|99990001" }, Rows("SELECT IBANNO, BANKAHESNO FROM TBLBNKHESSABIT WHERE NETHESKODU = 'BH-TL-03'"));
            Assert.Equal(new[] { "2|A|BH-TL-03|TR120006200000000099990001" },
                Rows("SELECT ISLEMTIPI, BA, KARSIHESKOD, KARSIIBANNO FROM TBLBNKLOGTRA WHERE REFERANSNO = @p0", fiche.ErpFicheNo));
            Assert.Equal(new[] { "BH-TL-01|A", "BH-TL-03|B" }, Rows("SELECT NETHESKODU, BA FROM TBLBNKHESTRA WHERE YEDEK15 = @p0 ORDER BY NETHESKODU", line.UniqueId));
            Assert.Equal(2, Duplicates(line, 2));
        }

        [Fact]
        public void A_dollar_transfer_from_a_customer_keeps_the_dollars_beside_their_lira_value()
        {
            var line = Line("Credit", 100, TransactionVoucherType.HavaleEft, "2024-05-09", "INVOICE 2024-17");
            line.NetHesCode = "BH-USD-01";
            line.DebtorIban = "TR580001000000000012345679";
            line.Currency = line.OppositeCurr = "USD";
            line.OppositeCurrType = 1;
            line.CurrencyRate = 32.5;
            line.ErpCustomerCode = "120.02.001";

            Assert.Equal("", ProcessHelper.HavaleEftVirmanFisiOlustur(line));
            var fiche = AfterSave(line);

            Assert.Equal(new[] { "3250|1|100|1|100" },
                Rows("SELECT TUTAR, DOVIZTIPI, DOVIZTUTAR, KARSIDOVIZTIPI, KARSIDOVIZTUTAR FROM TBLBNKLOGTRA WHERE REFERANSNO = @p0", fiche.ErpFicheNo));
            Assert.Equal(new[] { "BH-USD-01|B|3250|1|100" },
                Rows("SELECT NETHESKODU, BA, TUTAR, DOVIZTIPI, DOVIZTUTAR FROM TBLBNKHESTRA WHERE YEDEK15 = @p0", line.UniqueId));
            Assert.Equal(new[] { "32.5" }, Rows("SELECT CurrencyRate FROM WELRIDOR_VOUCHERTYPE WHERE UniqueId = @p0", line.UniqueId));
        }

        [Fact]
        public void A_customer_cheque_and_note_are_settled_and_found_through_the_voucher_number_map()
        {
            var cheque = Line("Credit", 4200, TransactionVoucherType.Check, "2024-05-10", "CEK TAHSILI");
            cheque.ErpCheckBillNo = "MC0102";
            cheque.DekontSeriNo = "CS";
            var note = Line("Credit", 1800, TransactionVoucherType.Bill, "2024-05-10", "SENET TAHSILI");
            note.ErpCheckBillNo = "MS0102";
            note.DekontSeriNo = "CS";

            Assert.Equal("", ProcessHelper.CekSenetFisiOlustur(cheque));
            Assert.Equal("", ProcessHelper.CekSenetFisiOlustur(note));

            Assert.Equal("MC0102", AfterSave(cheque).ErpFicheNo);
            Assert.Equal("MS0102", AfterSave(note).ErpFicheNo);
            Assert.Equal(new[] { "MC0102|4|1", "MS0102|5|3" }, Rows("SELECT ErpUniqueId, VoucherType, VoucherTypeDetail FROM WELRIDOR_VOUCHERNUMBERMAP " +
                "WHERE BankMWUniqueId IN (@p0, @p1) ORDER BY ErpUniqueId", cheque.UniqueId, note.UniqueId));
            Assert.Equal(new[] { "CS|1|BH-TL-01|120.01.002|PRJ02|P02|R02|CEK TAHSILI|4200" },
                Rows("SELECT SERI_NO, CEKSENTIP, VIRMANHES_KOD, BORCCARI_KODU, DEKPROJEKODU, DEKPLASKODU, DEKREFKODU, DEKONTACIK, DEKTUTAR FROM TBLCEKSENDEK WHERE FISNO = 'MC0102'"));
            Assert.Equal(new[] { "T" }, Rows("SELECT SC_SONDUR FROM TBLMSEN WHERE SC_NO = 'MS0102'"));
            Assert.Equal("120.01.003", ProcessHelper.GetCheckBillDekontFromTable(note.UniqueId, 3).Single().BorcCariKodu);
        }

        [Fact]
        public void Cash_drawn_from_the_bank_into_the_cash_box_becomes_a_cash_voucher_numbered_in_its_texts()
        {
            var line = Line("Debit", -750, TransactionVoucherType.SafeDeposit, "2024-05-13", "ATM PARA CEKME");
            line.ErpSafeDepositCode = "KASA01";
            line.ErpBankCode = "BH-TL-01";
            line.TransactionSlipSettings = new SlipSettings { IsPassDescriptionFromBank = true };

            Assert.Equal("", ProcessHelper.KasaFisiOlustur(line));
            var fiche = AfterSave(line);

            Assert.Equal(new[] { "KASA01|G|B|BH-TL-01|750|BIRINCI BANKA TL VADESIZ .KODU:BH-TL-01" },
                Rows("SELECT KSMAS_KOD, IO, TIP, KOD, TUTAR, ACIKLAMA FROM TBLKASA WHERE FISNO = @p0", fiche.ErpFicheNo));
            Assert.Equal(new[] { "A|4|NAKİT ÇEKİLEN" }, Rows("SELECT BA, HARTURU, ACIKLAMA FROM TBLBNKHESTRA WHERE YEDEK15 = @p0", line.UniqueId));
            var saved = ProcessHelper.GetSavedSafeDepositColumnsById(line.UniqueId);
            Assert.Equal("KASA01", saved.KSMAS_KOD);
            Assert.Equal("BIRINCI BANKA TL VADESIZ .ÇEK.FNO:" + fiche.ErpFicheNo, saved.YevmiyeAciklama);
        }

        [Fact]
        public void Grouped_journal_lines_become_one_journal_voucher_whose_lines_carry_their_line()
        {
            var fee = Line("Debit", -120, TransactionVoucherType.PerDiem, "2024-05-14", "BANKA MASRAFI");
            fee.AccountingCode = "770.01.001";
            var interest = Line("Debit", -35.5, TransactionVoucherType.PerDiem, "2024-05-14", "BANKA MASRAFI");
            interest.AccountingCode = "780.01.001";

            Assert.Equal("", ProcessHelper.YevmiyeFisiOlustur(new List<DorlevelAccountSummaryData> { fee, interest }));
            var fiche = AfterSave(fee).ErpFicheNo;

            Assert.Equal(fiche, AfterSave(interest).ErpFicheNo);
            Assert.Equal(new[] { $"1|102.01.001|120|{fee.UniqueId}", $"2|770.01.001|120|{fee.UniqueId}", $"3|102.01.001|35.5|{interest.UniqueId}", $"4|780.01.001|35.5|{interest.UniqueId}" },
                Rows("SELECT SIRA, HES_KOD, TUTAR, GUID FROM TBLMUHFIS WHERE FISNO = @p0 ORDER BY SIRA", fiche));
            var saved = ProcessHelper.GetSavedPerDiemColumnsById(interest.UniqueId, interest.DebitOrCredit, interest.Date);
            Assert.Equal(("780.01.001", "102.01.001", 35.5), (saved.AccountingCode, saved.BankAccountingCode, saved.Total));
        }

        private static BankPosTransaction Pos(string merchant, string gross, string commission) => new BankPosTransaction
        {
            posTransactionId = Guid.NewGuid().ToString(),
            transactionDate = new DateTime(2024, 5, 15),
            historyOfValor = new DateTime(2024, 5, 16),
            grossAmount = gross,
            commissionAmount = commission,
            contributionAmount = "0",
            serviceCommissionAmount = "0",
            merchantNumber = merchant,
            posNumber = "POS1",
            ftpBank = "IKINCI BANKA",
            transmissionType = 2,
            erpBankCode = "BH-TL-02",
            erpBankCodeForPos = "BH-POS-01",
            accountingCode = "780.01.001",
            receiptSerialNo = "PS",
            currency = "TL"
        };

        /// <summary>EhoScriptingObject.PosFisiOlustur: the page's JSON, one voucher per merchant number when grouped.</summary>
        private static List<BankPosFisBilgisi> PosFisiOlustur(List<BankPosTransaction> transactions, bool isGroupByMerchantNumber)
        {
            var all = JsonConvert.DeserializeObject<List<BankPosTransaction>>(JsonConvert.SerializeObject(transactions));
            return isGroupByMerchantNumber
                ? all.GroupBy(g => g.merchantNumber).SelectMany(g => ProcessHelper.PosFisiOlustur(g.ToList())).ToList()
                : ProcessHelper.PosFisiOlustur(all);
        }

        [Fact]
        public void A_pos_settlement_becomes_one_voucher_or_one_per_merchant_and_its_fiche_info_reads_back()
        {
            var single = PosFisiOlustur(new List<BankPosTransaction> { Pos("M1", "1000,00", "20,00"), Pos("M1", "500,00", "10,00"), Pos("M2", "300,00", "6,00") }, false);
            var grouped = PosFisiOlustur(new List<BankPosTransaction> { Pos("M1", "1000,00", "20,00"), Pos("M2", "300,00", "6,00") }, true);

            Assert.All(single.Concat(grouped), f => Assert.Equal("", f.TransactionResult));
            Assert.Single(single.Select(f => f.ErpFicheNo).Distinct());
            Assert.Equal(2, grouped.Select(f => f.ErpFicheNo).Distinct().Count());
            Assert.Equal(new[] { "B|BH-POS-01|1500|IKINCI BANKA POS, M1", "B|BH-POS-01|300|IKINCI BANKA POS, M2", "B|BH-TL-02|1470|K.K. Tahsilat, M1",
                    "B|BH-TL-02|294|K.K. Tahsilat, M2", "M|780.01.001|30|Komisyon, M1", "M|780.01.001|6|Komisyon, M2" },
                Rows("SELECT C_M, KOD, TUTAR, ACIKLAMA1 FROM TBLDEKOTRA WHERE FISNO = @p0 ORDER BY SIRA_NO", single[0].ErpFicheNo));

            // EhoScriptingObject.PosFisBilgisi: the voucher of a POS line and its codes.
            var erpFicheNo = ProcessHelper.VoucherTypeTable.GetErpFicheNo(grouped[1].PosTransactionId);
            var detail = ProcessHelper.GetDekoTra(erpFicheNo);
            Assert.Equal(grouped[1].ErpFicheNo, erpFicheNo);
            Assert.Equal("BH-TL-02", detail.First(w => w.CM == "B" && w.ACIKLAMA1.Contains("K.K.")).Kod);
            Assert.Equal("BH-POS-01", detail.First(w => w.CM == "B" && !w.ACIKLAMA1.Contains("K.K.")).Kod);
            Assert.Equal(("780.01.001", "PS"), (detail.First(w => w.CM == "M").Kod, detail.First().SeriNo));
        }

        [Fact]
        public void A_cheque_line_in_another_currency_than_its_paper_is_refused_before_the_erp_is_touched()
        {
            var line = Line("Credit", 150, TransactionVoucherType.Check, "2024-05-17");
            line.Currency = "USD";
            line.ErpCheckBillNo = "MC0103";

            Assert.Equal("Çek / Senet 'e ait para birim ile işlem para birimi aynı olmalıdır. Çek-senet para birimi:TL işlem para birimi:USD",
                ProcessHelper.CekSenetFisiOlustur(line));
            Assert.Empty(Rows("SELECT FISNO FROM TBLCEKSENDEK WHERE SC_NO = 'MC0103'"));
        }
    }
}
