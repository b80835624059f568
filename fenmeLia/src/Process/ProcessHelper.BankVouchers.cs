/*
 * Turns bank account summary items into vouchers through the NetOpenX50 COM library, then stamps
 * the database rows those vouchers produce. BankaBorcAlacakFisiOlustur posts a list of items as
 * one Dekomas document with a bank line and a counter line per item. It then rewrites FISNO and
 * writes each item's UniqueId into YEDEK15 of the rows it finds by ENTEGREFKEY.
 * HavaleEftVirmanFisiOlustur posts one item as a transfer document, with descriptions built by
 * GetDescWithLogicForHavaleVirman, and ends with the same YEDEK15 stamp. Both set the Kernel
 * HashCode before creating the Sirket, turn a caught exception into the returned message (empty on
 * success), and release their COM objects in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using welriDor.Common;
using fenmeLia.VeldaTia;
using fenmeLia.Settings;
using welriDor.Common.Models.Enums;
using welriDor.Common.Utility;
using System.Data.SqlClient;
using System.Data;

namespace fenmeLia.Process
{
    public partial class ProcessHelper
    {
        /// <summary>
        /// The list must hold at least one item. The logging line runs before the try, so an empty
        /// list makes FirstOrDefault return null and the NullReferenceException reaches the caller
        /// instead of becoming the returned message. The series number, DekontNo and the voucher
        /// type in the log all come from the first item.
        /// </summary>
        internal static string BankaBorcAlacakFisiOlustur(List<Models.DorlevelAccountSummaryData> accountSummaryItems)
        {
            Log.Write("Method çağrıldı.");
            string result = string.Empty;
            Log.Write("Banka:" + accountSummaryItems.FirstOrDefault().AccountBankName + " - Hesap:" + accountSummaryItems.FirstOrDefault().AccountNumber + " - Tarih:" + accountSummaryItems.FirstOrDefault().Date.ToString() + " - Toplam Tutar:" + accountSummaryItems.Sum(s => s.Amount).ToString() + " - Fiş Türü:" + EnumHelper.GetDescription((TransactionVoucherType)accountSummaryItems.FirstOrDefault().VoucherType));

            //kernel nesnesi oluşturma
            var kernel = new NetOpenX50.Kernel();
            NetOpenX50.Sirket netopenSirket = null;
            NetOpenX50.Dekont dekont = null;
            NetOpenX50.Dekomas dekomas = null;
            NetOpenX50.NetRS netRS = null;
            try
            {
                // The token goes into kernel.HashCode before yeniSirketWithToken is called. The
                // Sirket, the NetRS and the Dekomas are all created from that kernel.
                var hashCodeTokenResponse = AppHelper.Instance().GetDorlevelTrustedUpkey();

                //Dorlevel NetOpenX50 kütüphanesi hash code kontrolü.
                kernel.HashCode = hashCodeTokenResponse;

                netopenSirket = kernel.yeniSirketWithToken(NetOpenX50.TVTTipi.vtMSSQL, AppSettings.DbInfo.DatabaseName, AppSettings.DbInfo.Username, AppSettings.DbInfo.Password, AppSettings.FirmInfo.Username, "", AppSettings.FirmInfo.SSOToken, AppSettings.FirmInfo.Branch, true);
                netRS = kernel.yeniNetRS(netopenSirket);

                // The defaults describe a TL line: currency type 0 and rate 1. The rate is
                // overwritten by each foreign-currency item and kept for later items, but the
                // counter line reads it only when its currency equals the item's own foreign
                // currency, which was set in that same pass.
                int dovizTipiFirst = 0;
                double currencyValueFirst = 1;

                dekomas = kernel.yeniDekomas(netopenSirket);
                // Every line of the document shares the one number taken here, using the first
                // item's DekontSeriNo.
                dekomas.YeniNumaraAl(accountSummaryItems.FirstOrDefault().DekontSeriNo);
                string genelAciklama = string.Empty;

                if (accountSummaryItems.Any(a => !string.IsNullOrEmpty(a.Description)) && accountSummaryItems.GroupBy(g => g.Description).Count() == 1)
                {
                    genelAciklama = accountSummaryItems.FirstOrDefault().Description;
                }
                
                if (accountSummaryItems.FirstOrDefault().TransactionSlipSettings != null && accountSummaryItems.FirstOrDefault().TransactionSlipSettings.IsPassDescriptionFromBank)
                {
                    genelAciklama = string.Empty;
                }
                foreach (var accountSummaryItem in accountSummaryItems)
                {
                    var aciklama = genelAciklama;
                    // For each item, a non-empty GeneralExplanation wins; otherwise Description is
                    // used, with null becoming an empty string. The result is cut to 50 characters
                    // when it is written to Aciklama1.
                    if (!string.IsNullOrEmpty(accountSummaryItem.GeneralExplanation))
                    {
                        aciklama = accountSummaryItem.GeneralExplanation;
                    }
                    else
                    {
                        aciklama = accountSummaryItem.Description ?? string.Empty;
                    }
                    string aciklama2 = "";
                    // Only credit-card items get a second description: the card number, a space,
                    // then the ACIKLAMA from TBLKRTMAS, cut to 50 characters. For example, card
                    // "KK01" with description "ABC" gives "KK01 ABC". An unknown card gives "KK01
                    // ".
                    if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.CreditCard)
                    {
                        aciklama2 = GetCreditCardAck(accountSummaryItem.ErpCreditCardNo);
                        aciklama2 = accountSummaryItem.ErpCreditCardNo + " " + aciklama2;
                        if (aciklama2.Length > 50) aciklama2 = aciklama2.Substring(0, 50);
                    }

                    // The line object left over from the previous item is released before
                    // KalemEkle hands out a new one. Each item adds exactly two lines in this
                    // order: the bank line, then the counter line.
                    if (dekont != null) Marshal.ReleaseComObject(dekont);
                    dekont =dekomas.KalemEkle(NetOpenX50.TDekontTip.dekBanka);

                    dekont.Kod = accountSummaryItem.NetHesCode;

                    dekont.C_M = "B";

                    // The bank line takes the opposite side of the item. An item marked "A" gives
                    // a bank line on "B", and any other value gives "A". The counter line below
                    // keeps the item's own value, so each pair sits on both sides.
                    dekont.B_A = accountSummaryItem.DebitOrCredit == "A" ? "B" : "A";

                    dekont.ValorGun = 0;

                    dekont.ValorTrh = accountSummaryItem.Date.Date;

                    // The amount is stored as a positive number. Its sign is carried only through
                    // B_A.
                    dekont.Tutar = accountSummaryItem.Amount < 0 ? accountSummaryItem.Amount * -1 : accountSummaryItem.Amount;

                    dekont.Tarih = accountSummaryItem.Date.Date;
                    dekont.Plasiyer = accountSummaryItem.PlasiyerCode;
                    dekont.Proje_Kodu = accountSummaryItem.ProjectCode;
                    dekont.Referans = accountSummaryItem.MuhRefCode;
                    dekont.Aciklama1 = aciklama.Length > 50 ? aciklama.Substring(0, 50) : aciklama;
                    dekont.Aciklama2 = aciklama2;
                    dekont.Belge_Tipi = "Banka";
                    // For a currency other than TL or TRY, DOVTUT keeps the foreign amount and
                    // Tutar becomes the TL value. For example, 100 USD at rate 30 gives DOVTUT 100
                    // and Tutar 3000. An unknown or null currency code makes Enum.Parse throw, and
                    // an empty CurrencyRate makes Value throw. Either exception ends the whole
                    // document in the catch.
                    if (accountSummaryItem.Currency != "TL" && accountSummaryItem.Currency != "TRY")
                    {
                        dovizTipiFirst = GetDorlevelCurrencyNumber((int)Enum.Parse(typeof(VeldaTia.Enums.CurrencyType), accountSummaryItem.Currency));

                        dekont.DOVTIP = dovizTipiFirst;
                        currencyValueFirst = accountSummaryItem.CurrencyRate.Value;
                        dekont.DOVTUT = dekont.Tutar;
                        dekont.Tutar = dekont.Tutar * currencyValueFirst;
                        dekont.DovTL = "D";
                    }

                    else
                    {
                        dekont.DovTL = "T";
                    }

                    // The amount is captured after conversion, so the counter line always receives
                    // the TL figure of the bank line.
                    var tutar = dekont.Tutar;

                    // By default the counter line is an accounting line on AccountingCode. An ERP
                    // bank code takes precedence over an ERP customer code, and each choice sets
                    // the line kind and its C_M letter together.
                    var karsiDekontTipi = NetOpenX50.TDekontTip.dekMuhasebe;
                    var karsiKod = accountSummaryItem.AccountingCode;
                    var karsiCM = "M";

                    if (!string.IsNullOrEmpty(accountSummaryItem.ErpBankCode))
                    {
                        karsiDekontTipi = NetOpenX50.TDekontTip.dekBanka;
                        karsiKod = accountSummaryItem.ErpBankCode;
                        karsiCM = "B";
                    }
                    else if (!string.IsNullOrEmpty(accountSummaryItem.ErpCustomerCode))
                    {
                        karsiDekontTipi = NetOpenX50.TDekontTip.dekCari;
                        karsiKod = accountSummaryItem.ErpCustomerCode;
                        karsiCM = "C";
                    }

                    Marshal.ReleaseComObject(dekont);
                    dekont = dekomas.KalemEkle(karsiDekontTipi);

                    dekont.Kod = karsiKod;

                    dekont.C_M = karsiCM;

                    dekont.B_A = accountSummaryItem.DebitOrCredit;

                    dekont.ValorGun = 0;

                    dekont.ValorTrh = accountSummaryItem.Date.Date;
                    dekont.Tutar = tutar;
                    dekont.Tarih = accountSummaryItem.Date.Date;
                    dekont.Plasiyer = accountSummaryItem.PlasiyerCode;
                    dekont.Proje_Kodu = accountSummaryItem.ProjectCode;
                    dekont.Referans = accountSummaryItem.MuhRefCode;
                    dekont.Aciklama1 = aciklama.Length > 50 ? aciklama.Substring(0, 50) : aciklama;
                    dekont.Aciklama2 = aciklama2;
                    dekont.Belge_Tipi = "Banka";
                    // Report codes are written only when the counter line is a customer line.
                    if (karsiCM == "C")
                    {
                        dekont.CRapKod = accountSummaryItem.CurrentReportCode;
                        dekont.Rapor_Kodu2 = accountSummaryItem.CurrentReportCode2;
                    }

                    // The counter line is foreign only when OppositeCurr is set and is not TL or
                    // TRY. When it matches the item's currency, dividing by the same rate restores
                    // the original amount: 3000 / 30 = 100. Otherwise the TL amount is divided by
                    // OppositeCurrAmount: 3000 / 32 = 93.75. In that case OppositeCurrAmount must
                    // have a value or Value throws.
                    if (accountSummaryItem.OppositeCurr != "TL" && accountSummaryItem.OppositeCurr != "TRY" && !string.IsNullOrEmpty(accountSummaryItem.OppositeCurr))
                    {
                        dekont.DovTL = "D";
                        dekont.DOVTIP = accountSummaryItem.OppositeCurrType;

                        if (accountSummaryItem.Currency == accountSummaryItem.OppositeCurr)
                        {
                            dekont.DOVTUT = tutar / currencyValueFirst;
                        }
                        else
                        {
                            dekont.DOVTUT = tutar / accountSummaryItem.OppositeCurrAmount.Value;
                        }
                    }
                    else
                    {
                        dekont.DovTL = "T";
                    }

                }

                // Tamamla saves the document. The last line object still supplies the Seri_No and
                // Dekont_No used by the updates below. If anything fails after this call, the
                // document stays saved but the method still returns the error message.
                dekomas.Tamamla();
                Log.Write("Fiş Oluştur:Başarılı");
                Log.Write("seri:" + dekont.Seri_No + " dekontNo:" + dekont.Dekont_No);
                var query = string.Empty;
                var queryForNumber = string.Empty;
                // A first-item DekontNo of 1 to 17 characters becomes FISNO for this document.
                // Otherwise FISNO is Seri_No followed directly by Dekont_No. The follow-up query
                // reads ENTEGREFKEY only from the bank-type lines (C_M 'B').
                if (!string.IsNullOrEmpty(accountSummaryItems?.FirstOrDefault()?.DekontNo) && accountSummaryItems?.FirstOrDefault()?.DekontNo.Length <= 17)
                {
                    query = "UPDATE TBLDEKOTRA SET FISNO ='" + EscapeSqlValue(accountSummaryItems?.FirstOrDefault()?.DekontNo) + "' WHERE SERI_NO='" + dekont.Seri_No + "' AND DEKONT_NO='" + dekont.Dekont_No + "'";
                    queryForNumber = "SELECT ENTEGREFKEY FROM TBLDEKOTRA WHERE FISNO ='" + EscapeSqlValue(accountSummaryItems?.FirstOrDefault()?.DekontNo) + "' AND C_M = 'B' AND SERI_NO='" + dekont.Seri_No + "' AND DEKONT_NO='" + dekont.Dekont_No + "'";
                }
                else
                {
                    query = "UPDATE TBLDEKOTRA SET FISNO ='" + dekont.Seri_No + dekont.Dekont_No + "' WHERE SERI_NO='" + dekont.Seri_No + "' AND DEKONT_NO='" + dekont.Dekont_No + "'";
                    queryForNumber = "SELECT ENTEGREFKEY FROM TBLDEKOTRA WHERE FISNO ='" + dekont.Seri_No + dekont.Dekont_No + "' AND C_M = 'B' ";
                }
                netRS.Calistir(query);

                netRS.Ac(queryForNumber);

                List<string> entegRefNumbers = new List<string>();
                // All matching keys are read into a list before any update runs, and the pairing
                // with items below follows the order in which the rows are returned.
                while (!netRS.EOF)
                {
                    entegRefNumbers.Add(netRS.FieldByName("ENTEGREFKEY").AsString);
                    netRS.SonrakiK();
                }
                var index = 0;
                var positionIndex = 1;

                // A line whose counter-entry is a bank entry (it has an ERP bank code) has two
                // rows, and the item index advances every second row. Any other line has one row,
                // and the index advances on it. For 3 items and 6 rows, rows 1–2 map to item 1,
                // rows 3–4 to item 2, and rows 5–6 to item 3.
                var hasTwoRowsPerItem = accountSummaryItems.Count * 2 == entegRefNumbers.Count;

                foreach (var entegRef in entegRefNumbers)
                {

                    // Skip(index) followed by FirstOrDefault picks the item at the current index.
                    // Once the index passes the last item, it yields null.
                    var sqlQuery = "UPDATE TBLBNKHESTRA SET YEDEK15 ='" + EscapeSqlValue(accountSummaryItems.Skip(index)?.FirstOrDefault()?.UniqueId) + "' WHERE ENTEGREFKEY='" + entegRef + "'";
                    
                    netRS.Calistir(sqlQuery);

                    // When the rows are not exactly twice the item count, each item decides for
                    // itself. An item with an ERP bank code takes two rows, and any other item
                    // takes one. For example, items [bank, customer] with 3 rows: row 1 moves
                    // positionIndex to 2, row 2 moves to item 2, and row 3 advances past it.
                    if (hasTwoRowsPerItem || !string.IsNullOrEmpty(accountSummaryItems.Skip(index)?.FirstOrDefault()?.ErpBankCode))
                    {
                        if (positionIndex == 2)
                        {
                            index++;
                            positionIndex = 1;
                        }
                        else
                            positionIndex++;
                    }
                    else
                    {
                        index++;
                    }
                }

                // Each item with no GeneralExplanation and IsPassDescriptionFromBank set rewrites
                // ACIKLAMA1 on every line of the document to series, slash, number, for example
                // "A/12". Several such items repeat the same update.
                foreach (var accountSummaryItem in accountSummaryItems)
                {
                    if (string.IsNullOrEmpty(accountSummaryItem.GeneralExplanation) && accountSummaryItem.TransactionSlipSettings != null && accountSummaryItem.TransactionSlipSettings.IsPassDescriptionFromBank)
                    {
                        var queryUpdateAciklama = "UPDATE TBLDEKOTRA SET  ACIKLAMA1 =CONCAT(SERI_NO,'/', DEKONT_NO)  WHERE SERI_NO ='" + dekont.Seri_No + "' AND DEKONT_NO=" + dekont.Dekont_No + "";
                        netRS.Calistir(queryUpdateAciklama);
                    }
                }
                

            }
            catch (Exception ex)
            {
                // On failure the exception text is returned. A caller detects success by an empty
                // string.
                Log.Write("Fiş Oluştur:Başarısız");
                Log.Write("Exception: " + ex.Message + " - " + ex.StackTrace, LogStatus.Error);
                result = ex.Message;
            }
            finally
            {
                // Objects are released from the innermost outwards: line, document, recordset,
                // company. FreeDorlevelLibrary runs on the kernel before the kernel itself is
                // released.
                if (dekont != null)
                    Marshal.ReleaseComObject(dekont);
                if (dekomas != null)
                    Marshal.ReleaseComObject(dekomas);
                if (netRS != null)
                    Marshal.ReleaseComObject(netRS);
                if (netopenSirket != null)
                    Marshal.ReleaseComObject(netopenSirket);
                if (kernel != null)
                    kernel.FreeDorlevelLibrary();
                if (kernel != null)
                    Marshal.ReleaseComObject(kernel);
            }
            return result;
        }

        /// <summary>
        /// Posts one item as a single transfer document and returns an empty string on success or
        /// the exception message on failure. The logging line runs outside the try.
        /// </summary>
        public static string HavaleEftVirmanFisiOlustur(Models.DorlevelAccountSummaryData accountSummaryItem)
        {
            Log.Write("Method çağrıldı.");
            string result = string.Empty;
            Log.Write("Banka:" + accountSummaryItem.AccountBankName + " - Hesap:" + accountSummaryItem.AccountNumber + " - Tarih:" + accountSummaryItem.Date.ToString() + " - Tutar:" + accountSummaryItem.StringAmount + " - Fiş Türü:" + EnumHelper.GetDescription((TransactionVoucherType)accountSummaryItem.VoucherType));

            //kernel nesnesi oluşturma
            var kernel = new NetOpenX50.Kernel();
            NetOpenX50.Sirket netopenSirket = null;
            NetOpenX50.BankaHavaleEftVirman bankaHavaleEftVirman = null;
            NetOpenX50.BankaLogTra BankaLogTra = null;
            NetOpenX50.NetRS dbSorgu = null;
            
            try
            {
                string karsiHesKod = accountSummaryItem.ErpCustomerCode;
                // The default is a customer transfer to ErpCustomerCode. Transfer becomes a
                // virement to ErpBankCode. HavaleEft with a bank code becomes a bank transfer.
                var BankaHavaleEftTip = NetOpenX50.TBankaHavaleEftTip.tbCariHvl;

                if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.Transfer)
                {
                    BankaHavaleEftTip = NetOpenX50.TBankaHavaleEftTip.tbVirman;
                    karsiHesKod = accountSummaryItem.ErpBankCode;
                }

                if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.HavaleEft && !string.IsNullOrEmpty(accountSummaryItem.ErpBankCode))
                {
                    BankaHavaleEftTip = NetOpenX50.TBankaHavaleEftTip.tbBankaHvl;
                    karsiHesKod = accountSummaryItem.ErpBankCode;
                }

                // cB is 1 when DebitOrCredit is "B" and 0 for any other value. It is passed as the
                // direction when the transfer object is created.
                int cB = 0;
                if (accountSummaryItem.DebitOrCredit == "B")
                {
                    cB = 1;
                }

                string aciklama = string.Empty;
                string cariAciklama = string.Empty;
                string yAciklama = string.Empty;

                // Each of the three descriptions is chosen the same way. Its own field wins when
                // non-empty; otherwise Description is used, and that is replaced by generated text
                // when IsPassDescriptionFromBank is set. Only the customer-bank text asks
                // GetDescWithLogicForHavaleVirman for the short form, which is the prefix plus the
                // source bank description.
                if (string.IsNullOrEmpty(accountSummaryItem.GeneralExplanation))
                {
                    aciklama = accountSummaryItem.Description ?? string.Empty;
                    if (accountSummaryItem.TransactionSlipSettings != null && accountSummaryItem.TransactionSlipSettings.IsPassDescriptionFromBank)
                    {
                        aciklama = GetDescWithLogicForHavaleVirman(accountSummaryItem, BankaHavaleEftTip, karsiHesKod, false);
                    }

                }
                else
                    aciklama = accountSummaryItem.GeneralExplanation;

                if (string.IsNullOrEmpty(accountSummaryItem.YevmiyeAciklama))
                {
                    yAciklama = accountSummaryItem.Description ?? string.Empty;
                    if (accountSummaryItem.TransactionSlipSettings != null && accountSummaryItem.TransactionSlipSettings.IsPassDescriptionFromBank)
                    {
                        yAciklama = GetDescWithLogicForHavaleVirman(accountSummaryItem, BankaHavaleEftTip, karsiHesKod, false);
                    }

                }
                else
                    yAciklama = accountSummaryItem.YevmiyeAciklama;

                if (string.IsNullOrEmpty(accountSummaryItem.CariBankaAciklama))
                {
                    cariAciklama = accountSummaryItem.Description ?? string.Empty;
                    if (accountSummaryItem.TransactionSlipSettings != null && accountSummaryItem.TransactionSlipSettings.IsPassDescriptionFromBank)
                    {
                        cariAciklama = GetDescWithLogicForHavaleVirman(accountSummaryItem, BankaHavaleEftTip, karsiHesKod, true);
                    }

                }
                else
                    cariAciklama = accountSummaryItem.CariBankaAciklama;

                //Dorlevel NetOpenX50 kütüphanesi hash code kontrolü.
                var hashCodeTokenResponse = AppHelper.Instance().GetDorlevelTrustedUpkey();

                kernel.HashCode = hashCodeTokenResponse;
                netopenSirket = kernel.yeniSirketWithToken(NetOpenX50.TVTTipi.vtMSSQL, AppSettings.DbInfo.DatabaseName, AppSettings.DbInfo.Username, AppSettings.DbInfo.Password, AppSettings.FirmInfo.Username, "", AppSettings.FirmInfo.SSOToken, AppSettings.FirmInfo.Branch, true);
                dbSorgu = kernel.yeniNetRS(netopenSirket);
                // The transfer type, direction and source bank account are fixed when the object
                // is created. The record from EvrakYeni is filled in and then saved by
                // EvrakKaydet.
                bankaHavaleEftVirman = kernel.yeniBankaHavaleEftVirman(netopenSirket, BankaHavaleEftTip, cB, accountSummaryItem.NetHesCode);

                string shortAciklama = aciklama.Length > 50 ? aciklama.Substring(0, 50) : aciklama;
                string shortYevAciklama = yAciklama.Length > 50 ? yAciklama.Substring(0, 50) : yAciklama;
                string shortKarsiAciklama = cariAciklama.Length > 50 ? cariAciklama.Substring(0, 50) : cariAciklama;

                BankaLogTra = bankaHavaleEftVirman.EvrakYeni();

                BankaLogTra.EffektifTarih = accountSummaryItem.Date.Date;
                BankaLogTra.BnkOpTarih = accountSummaryItem.Date.Date;
                BankaLogTra.NetHesKodu = accountSummaryItem.NetHesCode;
                BankaLogTra.KarsiHesKod = karsiHesKod;
                // As in the list method, the amount is stored as a positive number.
                BankaLogTra.Tutar = accountSummaryItem.Amount < 0 ? accountSummaryItem.Amount * -1 : accountSummaryItem.Amount;
                BankaLogTra.YevAciklama = shortYevAciklama;
                BankaLogTra.Aciklama = shortAciklama;
                BankaLogTra.KarsiAciklama = shortKarsiAciklama;
                BankaLogTra.ProjeKodu = accountSummaryItem.ProjectCode;
                BankaLogTra.MuhRefKod = accountSummaryItem.MuhRefCode;
                BankaLogTra.PlasiyerKodu = accountSummaryItem.PlasiyerCode;
                BankaLogTra.DekontNo = accountSummaryItem.DekontNo;
                BankaLogTra.Yedek1 = accountSummaryItem.CurrentReportCode2;

                // An IBAN is copied only when it is non-empty and IsIbanMatch accepts it.
                // Otherwise the counter IBAN is left unset.
                if (!string.IsNullOrEmpty(accountSummaryItem.ReceiverIban) && accountSummaryItem.ReceiverIban.IsIbanMatch())
                {
                    BankaLogTra.KarsiIbanNo = accountSummaryItem.ReceiverIban;
                }

                // A customer transfer marked "B" gets fixed counter branch, bank and account
                // numbers.
                if(accountSummaryItem.DebitOrCredit == "B" && BankaHavaleEftTip == NetOpenX50.TBankaHavaleEftTip.tbCariHvl)
                {
                    BankaLogTra.KarsiSubeKodu = "00001";
                    BankaLogTra.KarsiBankaKodu = "0001";
                    BankaLogTra.KarsiBankaHesNo = "000001";
                }

                // For a foreign currency, DovizTutar keeps the foreign amount, and Tutar is
                // converted only when a rate exists; without a rate it keeps the foreign figure.
                // For example, 100 USD at rate 30 gives DovizTutar 100, Tutar 3000 and
                // KarsiDovizTutar 3000, until the final step below may overwrite it.
                if ((accountSummaryItem.Currency != "TL" && accountSummaryItem.Currency != "TRY"))
                {
                    BankaLogTra.DovizTutar = BankaLogTra.Tutar;
                    if (accountSummaryItem.CurrencyRate.HasValue)
                        BankaLogTra.Tutar = BankaLogTra.Tutar * accountSummaryItem.CurrencyRate.Value;

                    BankaLogTra.DovizTipi = GetDorlevelCurrencyNumber((int)Enum.Parse(typeof(VeldaTia.Enums.CurrencyType), accountSummaryItem.Currency));
                    BankaLogTra.KarsiDovizTipi = accountSummaryItem.OppositeCurrType; //bankalogtan alandır
                    BankaLogTra.KarsiDovizTutar = BankaLogTra.Tutar;
                }

                // A TL customer transfer to a customer marked DovizliMi "E" also gets a foreign
                // amount. The customer's own currency type is used unless it is 0, in which case a
                // foreign OppositeCurr is used. For example, 3000 TL with a rate of 30 on the
                // item's date gives DovizTutar 100.
                if ((accountSummaryItem.Currency == "TL" || accountSummaryItem.Currency == "TRY") && BankaHavaleEftTip == NetOpenX50.TBankaHavaleEftTip.tbCariHvl)
                {
                    if (!string.IsNullOrEmpty(accountSummaryItem.ErpCustomerCode))
                    {
                        var cariSet = GetCariSabitDetailByCariCode(accountSummaryItem.ErpCustomerCode);

                        if (cariSet.DovizliMi == "E" && (cariSet.DovizTipi != 0 || ((accountSummaryItem.OppositeCurr != "TL" && accountSummaryItem.OppositeCurr != "TRY") && !string.IsNullOrEmpty(accountSummaryItem.OppositeCurr))))
                        {
                            var currencyType = cariSet.DovizTipi == 0 && accountSummaryItem.OppositeCurr != "TL" && accountSummaryItem.OppositeCurr != "TRY" && !string.IsNullOrEmpty(accountSummaryItem.OppositeCurr) ? GetDorlevelCurrencyNumber((int)Enum.Parse(typeof(VeldaTia.Enums.CurrencyType), accountSummaryItem.OppositeCurr)) : cariSet.DovizTipi;
                            BankaLogTra.DovizTutar = Math.Abs(accountSummaryItem.Amount) / GetCurrencyValue(accountSummaryItem.Date, currencyType);
                            BankaLogTra.KarsiDovizTipi = accountSummaryItem.OppositeCurrType; //bankalogtan alandır
                            BankaLogTra.KarsiDovizTutar = BankaLogTra.Tutar;
                        }
                    }
                }

                // This last step overrides the earlier counter amounts. When both currencies
                // match, the counter takes DovizTutar. When they differ and OppositeCurrAmount is
                // present, the counter takes Tutar divided by it, for example 3000 / 32 = 93.75,
                // along with OppositeCurrType.
                if (accountSummaryItem.Currency == accountSummaryItem.OppositeCurr)
                    BankaLogTra.KarsiDovizTutar = BankaLogTra.DovizTutar;
                else if (accountSummaryItem.Currency != accountSummaryItem.OppositeCurr && accountSummaryItem.OppositeCurrAmount.HasValue)
                {
                    BankaLogTra.KarsiDovizTutar = BankaLogTra.Tutar / accountSummaryItem.OppositeCurrAmount.Value;
                    BankaLogTra.KarsiDovizTipi = accountSummaryItem.OppositeCurrType;
                }
                    

                bankaHavaleEftVirman.EvrakKaydet();
                Log.Write("Fiş Oluştur:Başarılı");

                // The update runs after EvrakKaydet, so Entegrefkey identifies the saved row that
                // receives the item's UniqueId.
                string sqlKomut = "UPDATE TBLBNKHESTRA SET YEDEK15 ='" + EscapeSqlValue(accountSummaryItem.UniqueId) + "' WHERE ENTEGREFKEY='" + BankaLogTra.Entegrefkey + "'";
                dbSorgu.Calistir(sqlKomut);
            }
            catch (Exception ex)
            {
                Log.Write("Fiş Oluştur:Başarısız");
                Log.Write("Exception: " + ex.Message + " - " + ex.StackTrace, LogStatus.Error);
                result = ex.Message;
                
            }
            finally
            {
                if (BankaLogTra != null)
                    Marshal.ReleaseComObject(BankaLogTra);
                if (bankaHavaleEftVirman != null)
                    Marshal.ReleaseComObject(bankaHavaleEftVirman);
                if (dbSorgu != null)
                    Marshal.ReleaseComObject(dbSorgu);
                if (netopenSirket != null)
                    Marshal.ReleaseComObject(netopenSirket);
                if (kernel != null)
                    kernel.FreeDorlevelLibrary();
                if (kernel != null)
                    Marshal.ReleaseComObject(kernel);
            }

            return result;
        }

        /// <summary>
        /// Builds a generated description. The prefix is "EFT " for a bank transfer between
        /// accounts whose TcmbBankaKodu differ, "HAVALE " for other bank transfers and for customer
        /// transfers, and "VIRMAN " otherwise. The long form adds the DekontNo clause (except for
        /// virement) and the counterpart name. The short form adds the source bank description.
        /// bankaFirst is dereferenced, so a NetHesCode with no match throws and the caller returns
        /// that message.
        /// </summary>
        private static string GetDescWithLogicForHavaleVirman(Models.DorlevelAccountSummaryData accountSummaryItem, NetOpenX50.TBankaHavaleEftTip islemTipi, string karsiHesKod, bool cariBanka)
        {
            Log.Write("Method çağrıldı.");
            string aciklama = string.Empty;
            string yAciklama = string.Empty;
           
            var bankaFirst = BnkHesSabits.FirstOrDefault(a => a.NetHesKodu == accountSummaryItem.NetHesCode);
            var bankaSecond = BnkHesSabits.FirstOrDefault(a => a.NetHesKodu == karsiHesKod);

            if (islemTipi == NetOpenX50.TBankaHavaleEftTip.tbBankaHvl)
                aciklama = bankaSecond != null && bankaSecond.TcmbBankaKodu != bankaFirst.TcmbBankaKodu ? "EFT " : "HAVALE ";
            else if (islemTipi == NetOpenX50.TBankaHavaleEftTip.tbCariHvl)
                aciklama = "HAVALE ";
            else
                aciklama = "VIRMAN ";

            yAciklama = aciklama;

            // For example, a customer transfer with DekontNo "123", customer name "X" and source
            // bank "Y" gives the long form "HAVALE 123 NOLU DEKONT X" and the short form "HAVALE
            // Y".
            if (islemTipi != NetOpenX50.TBankaHavaleEftTip.tbVirman && !string.IsNullOrEmpty(accountSummaryItem.DekontNo))
            {
                aciklama = aciklama + accountSummaryItem.DekontNo + " NOLU DEKONT ";
            }

            // A counterpart not found in the lookup lists adds nothing, so the text ends after the
            // prefix or the DekontNo clause.
            if (islemTipi == NetOpenX50.TBankaHavaleEftTip.tbCariHvl)
                aciklama = aciklama + CariSabits.FirstOrDefault(f => f.CariKod == karsiHesKod)?.CariIsim;
            else
                aciklama = aciklama + BnkHesSabits.FirstOrDefault(a => a.NetHesKodu == karsiHesKod)?.Aciklama;



            yAciklama += bankaFirst.Aciklama;

            return cariBanka ? yAciklama : aciklama;
        }

        /// <summary>
        /// Looks up the card's ACIKLAMA by KRTKODU with a parameterized query on a new connection
        /// per call. A null card number is sent as an empty string, and no matching row yields an
        /// empty string. Only the first row is read.
        /// </summary>
        public static string GetCreditCardAck(string cardno)
        {
            Log.Write("Method çağrıldı.");
            string ackQ = "select ACIKLAMA from TBLKRTMAS where KRTKODU = @cardno";
            string ack = "";
            using (var dbConn = new SqlConnection(AppSettings.DbInfo.Connection))
            {
                if (dbConn.State != ConnectionState.Open)
                    dbConn.Open();

                using (SqlCommand cmd = new SqlCommand(ackQ, dbConn))
                {
                    cmd.Parameters.AddWithValue("@cardno", cardno ?? string.Empty);
                    SqlDataReader reader = cmd.ExecuteReader();
                    if (reader.Read())
                    {
                        ack = reader["ACIKLAMA"].ToString();
                       
                    }
                }
            }
            return ack;
        }
    }
}
