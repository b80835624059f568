/*
 * Reads outgoing TL bank payments for a set of bank codes and a date range from the Dorlevel
 * database into PayableFicheModel records, and writes IBAN and account-number corrections back to
 * bank account cards and bank log rows. Each method builds its own Kernel, opens a company with
 * the trusted key and the settings in AppSettings, creates a NetRS reader, runs its SQL, and
 * releases these COM objects in a finally block, so no connection is shared between calls.
 * Failures are logged and swallowed: SelectPaymentFiches returns null and the two update methods
 * just return. EscapeSqlValue is applied to every string value placed into the update statements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using welriDor.Common;
using welriDor.Common.Models;
using welriDor.Common.Models.Enums;
using welriDor.Common.Utility;
using fenmeLia.VeldaTia;
using fenmeLia.Models;
using NetOpenX50;

namespace fenmeLia.Process
{
    public partial class ProcessHelper
    {
        /// <summary>
        /// Returns one model per row of a three-part UNION query, or null if anything fails,
        /// including one unparsable amount in a single row; an empty list means the query ran and
        /// matched nothing, so callers must tell null and empty apart.
        /// </summary>
        internal static List<PayableFicheModel> SelectPaymentFiches(DateTime startDate, DateTime endDate, string bankCode)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "SelectPaymentFiches");
            List<PayableFicheModel> payableFicheModels = new List<PayableFicheModel>();
            Kernel dorlevelKernel = new Kernel();
            Sirket dorlevelSirket = null;
            NetRS dorlevelReader = null;
            int parsedBankCode;
            // Keeps only entries that parse as integers once spaces and the quotes PaymentScript
            // puts around them are trimmed, so non-numeric codes are dropped: " '12', x,64"
            // becomes "12,64". If nothing survives, the list is empty and the IN () clause makes
            // the query fail, which lands in the catch and returns null rather than an empty list.
            string bankCodeList = string.Join(",", (bankCode ?? string.Empty).Split(',').Select(code => code.Trim(' ', '\'')).Where(code => int.TryParse(code, out parsedBankCode)));
            // Part 1 (TYPE 1, ISLEMTIPI 0) takes payments to current accounts and joins CASABIT
            // for the recipient name; parts 2 (ISLEMTIPI 1) and 3 (ISLEMTIPI 2 or 12) take
            // transfers between bank accounts and return an empty name. Each part keeps only
            // HESAPTIPI 0 accounts, TL rows (DOVIZTIPI 0) with DURUM 1, outgoing entries (BA 'A',
            // or 'B' when TERSKAYIT is 'E'), the listed bank codes, and dates between the date
            // parts of startDate and endDate, both inclusive. INNER JOINs drop rows without a
            // TCMBANASABIT bank or CASABIT account match, and UNION removes identical rows.
            string command =
                "SELECT 1 AS TYPE, ISLEMTIPI, REFERANSNO,\r\n " +
                "L.BNKOPTARIH ISLEM_TARIHI, L.EFFEKTIFTARIH EFEKTIF_TARIHI, \r\n " +
                "L.NETHESKODU KAYNAK_BANKAKODU, S.TCMBBANKAKODU KAYNAK_TCMBBANKAKODU, S.TCMBSUBEKODU KAYNAK_TCMBSUBEKODU, S.BANKAHESNO KAYNAK_HESAPNO,  S.IBANNO KAYNAK_IBANNO, S.TCMBBANKAADI KAYNAK_TCMBBANKAADI, \r\n " +
                "L.KARSIHESKOD HEDEF_BANKAKODU, --Bu tip hareketlerde cari koduna karşılık gelmektedir\r\n " +
                "L.KARSIBANKAKODU HEDEF_TCMBBANKAKODU, L.KARSISUBEKODU HEDEF_TCMBSUBEKODU, L.KARSIBANKAHESNO HEDEF_HESAPNO, L.KARSIIBANNO HEDEF_IBANNO, \r\n " +
                "L.DOVIZTIPI,(CASE WHEN L.DOVIZTIPI= 0 THEN 'TL' ELSE K1.ISIM END) DOVIZ_ISMI, L.DOVIZTUTAR, L.TUTAR, \r\n " +
                "(CASE WHEN L.KARSIDOVIZTIPI = 0 THEN 'TL' ELSE K2.ISIM END) KARSIDOVIZ_ISMI,L.KARSIDOVIZTIPI, L.KARSIDOVIZTUTAR, --Karşı hesabın döviz tipi kaynak hesaptan farklı ise bu alana bakmak gerekecektir\r\n " +
                "L.ACIKLAMA, L.PROJEKODU, L.PLASIYERKODU, L.MUHREFKOD, \r\n " +
                "S.ACIKLAMA KAYNAK_HESAP_ACIKLAMA, C.CARI_ISIM ALICI_UNVAN, TC.BANKAADI \r\n " +
                "FROM BNKHESTRA H \r\n " +
                "INNER JOIN BNKHESSABITOTR S ON S.NETHESKODU=H.NETHESKODU \r\n " +
                "INNER JOIN BNKLOGTRA L ON L.ENTEGREFKEY=H.ENTEGREFKEY AND L.NETHESKODU=H.NETHESKODU \r\n " +
                "LEFT OUTER JOIN DORLEVEL..KUR K1 ON L.DOVIZTIPI = K1.SIRA \r\n " +
                "LEFT OUTER JOIN DORLEVEL..KUR K2 ON L.KARSIDOVIZTIPI = K2.SIRA \r\n " +
                "INNER JOIN CASABIT C ON L.KARSIHESKOD=C.CARI_KOD \r\n " +
                "INNER JOIN TCMBANASABIT TC ON L.KARSIBANKAKODU=TC.BANKAKODU \r\n " +
               "WHERE (S.HESAPTIPI=0) --OR S.HESAPTIPI=14 OR S.HESAPTIPI=1 OR S.HESAPTIPI=7\r\n " +
                "AND ISLEMTIPI=0 AND ((TERSKAYIT<>'E' AND L.BA='A' ) OR ( TERSKAYIT='E' AND L.BA='B' )) AND HARTURU=2 \r\n " +
                "--AND L.NETHESKODU='VDSZ1'                                                         --Para çıkışının olduğu Dorlevel Banka Kodu\r\n " +
                 $"AND CAST(S.TCMBBANKAKODU AS INT) IN ({bankCodeList})\r\n " +
                "                                                --YapıKredi için eklenen kısıt\r\n" +
                $"AND L.BNKOPTARIH >= '{startDate.Date:yyyy-MM-dd}' AND L.BNKOPTARIH <= '{endDate.Date:yyyy-MM-dd}'                               --Tarih aralığı için eklenen kısıt\r\n " +
                "AND L.DOVIZTIPI=0\r\n " +
                "AND L.DURUM = 1\r\n " +
                "UNION \r\n " +
                "--Vadesiz Banka Hesaplarından Diğer Banka Hesaplarına Yapılan Çıkışlar (Banka Hesapları Arası Havale EFT Kaydı)\r\n " +
                "SELECT 2 AS TYPE, ISLEMTIPI, REFERANSNO,\r\n " +
                "L.BNKOPTARIH ISLEM_TARIHI, L.EFFEKTIFTARIH EFEKTIF_TARIHI,\r\n " +
                "L.NETHESKODU KAYNAK_BANKAKODU, S.TCMBBANKAKODU KAYNAK_TCMBBANKAKODU, S.TCMBSUBEKODU KAYNAK_TCMBSUBEKODU, S.BANKAHESNO KAYNAK_HESAPNO,  S.IBANNO KAYNAK_IBANNO,  S.TCMBBANKAADI KAYNAK_TCMBBANKAADI,\r\n " +
                "L.KARSIHESKOD HEDEF_BANKAKODU, --Bu tip hareketlerde banka koduna karşılık gelmektedir\r\n " +
                "L.KARSIBANKAKODU HEDEF_TCMBBANKAKODU, L.KARSISUBEKODU HEDEF_TCMBSUBEKODU, L.KARSIBANKAHESNO HEDEF_HESAPNO, L.KARSIIBANNO HEDEF_IBANNO,\r\n " +
                "L.DOVIZTIPI,(CASE WHEN L.DOVIZTIPI= 0 THEN 'TL' ELSE K1.ISIM END) DOVIZ_ISMI, L.DOVIZTUTAR, L.TUTAR,\r\n " +
                "(CASE WHEN L.KARSIDOVIZTIPI = 0 THEN 'TL' ELSE K2.ISIM END) KARSIDOVIZ_ISMI,\r\n " +
                "L.KARSIDOVIZTIPI, L.KARSIDOVIZTUTAR, --Karşı hesabın döviz tipi kaynak hesaptan farklı ise bu alana bakmak gerekecektir\r\n " +
                "L.ACIKLAMA, L.PROJEKODU, L.PLASIYERKODU, L.MUHREFKOD,\r\n " +
                "S.ACIKLAMA KAYNAK_HESAP_ACIKLAMA, '' ALICI_UNVAN, TC.BANKAADI \r\n " +
                "FROM BNKLOGTRA L \r\n " +
                "INNER JOIN BNKHESSABITOTR S ON S.NETHESKODU=L.NETHESKODU \r\n " +
                "INNER JOIN TCMBANASABIT TC ON L.KARSIBANKAKODU=TC.BANKAKODU \r\n " +
                "LEFT OUTER JOIN DORLEVEL..KUR K1 ON L.DOVIZTIPI = K1.SIRA \r\n " +
                "LEFT OUTER JOIN DORLEVEL..KUR K2 ON L.KARSIDOVIZTIPI = K2.SIRA \r\n " +
                "WHERE  ((L.SUBE_KODU = 0) \r\n " +
                "AND (ISLEMTIPI=1) \r\n " +
                "AND (S.HESAPTIPI=0) \r\n " +
                "AND ((TERSKAYIT<>'E' AND BA='A' ) OR ( TERSKAYIT='E' AND BA='B' ))) \r\n " +
                "--AND L.NETHESKODU='VDSZ1'                                                         --Para çıkışının olduğu Dorlevel Banka Kodu\r\n " +
                $"AND CAST(S.TCMBBANKAKODU AS INT) IN ({bankCodeList})\r\n " +
                "                                                --YapıKredi için eklenen kısıt\r\n" +
                $"AND L.BNKOPTARIH >= '{startDate.Date:yyyy-MM-dd}' AND L.BNKOPTARIH <= '{endDate.Date:yyyy-MM-dd}'                               --Tarih aralığı için eklenen kısıt\r\n " +
                "AND L.DOVIZTIPI=0                                                                --TL kayıtların gelmesi için eklenen kısıt\r\n " +
                "AND L.DURUM = 1\r\n " +
                "UNION \r\n " +
                "--Vadesiz Banka Hesaplarından Aynı Bankanın Diğer Hesaplarına Yapılan Çıkışlar (Banka Hesapları Arası Virman)\r\n " +
                "SELECT 3 AS TYPE, ISLEMTIPI, REFERANSNO,\r\n " +
                "L.BNKOPTARIH ISLEM_TARIHI, L.EFFEKTIFTARIH EFEKTIF_TARIHI,\r\n " +
                "L.NETHESKODU KAYNAK_BANKAKODU, S.TCMBBANKAKODU KAYNAK_TCMBBANKAKODU, S.TCMBSUBEKODU KAYNAK_TCMBSUBEKODU, S.BANKAHESNO KAYNAK_HESAPNO,  S.IBANNO KAYNAK_IBANNO, S.TCMBBANKAADI KAYNAK_TCMBBANKAADI,\r\n " +
                "L.KARSIHESKOD HEDEF_BANKAKODU, --Bu tip hareketlerde banka koduna karşılık gelmektedir\r\n " +
                "L.KARSIBANKAKODU HEDEF_TCMBBANKAKODU, L.KARSISUBEKODU HEDEF_TCMBSUBEKODU, L.KARSIBANKAHESNO HEDEF_HESAPNO, L.KARSIIBANNO HEDEF_IBANNO,\r\n " +
                "L.DOVIZTIPI,(CASE WHEN L.DOVIZTIPI= 0 THEN 'TL' ELSE K1.ISIM END) DOVIZ_ISMI, L.DOVIZTUTAR, L.TUTAR,(CASE WHEN L.KARSIDOVIZTIPI = 0 THEN 'TL' ELSE K2.ISIM END) KARSIDOVIZ_ISMI,\r\n " +
                "L.KARSIDOVIZTIPI, L.KARSIDOVIZTUTAR, --Karşı hesabın döviz tipi kaynak hesaptan farklı ise bu alana bakmak gerekecektir\r\n " +
                "L.ACIKLAMA, L.PROJEKODU, L.PLASIYERKODU, L.MUHREFKOD,\r\n " +
                "S.ACIKLAMA KAYNAK_HESAP_ACIKLAMA, '' ALICI_UNVAN, TC.BANKAADI \r\n " +
                "FROM BNKLOGTRA L \r\n " +
                "INNER JOIN BNKHESSABITOTR S ON S.NETHESKODU=L.NETHESKODU \r\n " +
                "INNER JOIN TCMBANASABIT TC ON L.KARSIBANKAKODU=TC.BANKAKODU \r\n " +
                "LEFT OUTER JOIN DORLEVEL..KUR K1 ON L.DOVIZTIPI = K1.SIRA \r\n " +
                "LEFT OUTER JOIN DORLEVEL..KUR K2 ON L.KARSIDOVIZTIPI = K2.SIRA \r\n " +
                "WHERE  ((L.SUBE_KODU = 0) \r\n " +
                "AND (ISLEMTIPI=2 OR ISLEMTIPI=12 ) \r\n " +
                "AND (S.HESAPTIPI=0) \r\n " +
                "AND ((TERSKAYIT<>'E' AND BA='A' ) OR ( TERSKAYIT='E' AND BA='B' ))) \r\n " +
                "--AND L.NETHESKODU='VDSZ1'                                                         --Para çıkışının olduğu Dorlevel Banka Kodu\r\n " +
                $"AND CAST(S.TCMBBANKAKODU AS INT) IN ({bankCodeList})\r\n " +
                "                                                --YapıKredi için eklenen kısıt\r\n" +
                $"AND L.BNKOPTARIH >= '{startDate.Date:yyyy-MM-dd}' AND L.BNKOPTARIH <= '{endDate.Date:yyyy-MM-dd}'                              --Tarih aralığı için eklenen kısıt\r\n " +
                "AND L.DOVIZTIPI=0\r\n " +
                "AND L.DURUM = 1";

            try
            {
                // The trusted key is assigned to the kernel before the company and reader are
                // created from it; the same connect sequence is repeated in each method here.
                string upKey = AppHelper.Instance().GetDorlevelTrustedUpkey();
                dorlevelKernel.HashCode = upKey;

                dorlevelSirket = dorlevelKernel.yeniSirketWithToken(TVTTipi.vtMSSQL, AppSettings.DbInfo.DatabaseName, AppSettings.DbInfo.Username, AppSettings.DbInfo.Password, AppSettings.FirmInfo.Username, "", AppSettings.FirmInfo.SSOToken, AppSettings.FirmInfo.Branch, true);
                dorlevelReader = dorlevelKernel.yeniNetRS(dorlevelSirket);

                // Ac runs the SELECT; if EOF is already true afterwards, the loop is skipped and
                // an empty list is returned.
                dorlevelReader.Ac(command);

                while (!dorlevelReader.EOF)
                {
                    // ISLEMTIPI 0 and 1 map to "Havale/EFT", and 2 and 12 to "Virman". TYPE 1 rows
                    // take the current account name as receiver title; TYPE 2 and 3 rows use the
                    // firm's own title from settings. Only Havale/EFT rows pass the target IBAN
                    // through GetIbanNoListForPayment, joining its result with commas; Virman rows
                    // keep HEDEF_IBANNO unchanged. Currency is fixed to TL because the query
                    // admits only DOVIZTIPI 0. Amount is parsed from TUTAR's text by
                    // Convert.ToDecimal under the current culture, and a failure there aborts the
                    // whole read.
                    payableFicheModels.Add(new PayableFicheModel
                    {
                        Bank = dorlevelReader.FieldByName("KAYNAK_TCMBBANKAADI").AsString,
                        BankCode = dorlevelReader.FieldByName("KAYNAK_TCMBBANKAKODU").AsString,
                        TransactionType = (dorlevelReader.FieldByName("ISLEMTIPI").AsString == "1" || dorlevelReader.FieldByName("ISLEMTIPI").AsString == "0") ? "Havale/EFT" : "Virman",
                        SenderIban = dorlevelReader.FieldByName("KAYNAK_IBANNO").AsString,
                        BankAccountName = dorlevelReader.FieldByName("KAYNAK_HESAP_ACIKLAMA").AsString,
                        ReceiverTitle = (dorlevelReader.FieldByName("TYPE").AsString) == "1" ? (dorlevelReader.FieldByName("ALICI_UNVAN").AsString) : (AppSettings.FirmInfo.Title),
                        ReceiverBankCode = dorlevelReader.FieldByName("BANKAADI").AsString,
                        ReceiverIban = (dorlevelReader.FieldByName("ISLEMTIPI").AsString == "1" || dorlevelReader.FieldByName("ISLEMTIPI").AsString == "0") ? String.Join(",", GetIbanNoListForPayment(dorlevelReader.FieldByName("HEDEF_IBANNO").AsString, dorlevelReader.FieldByName("ISLEMTIPI").AsString)) : (dorlevelReader.FieldByName("HEDEF_IBANNO").AsString),
                        Amount = Convert.ToDecimal(dorlevelReader.FieldByName("TUTAR").AsString),
                        Currency = "TL",
                        Description = (dorlevelReader.FieldByName("ACIKLAMA").AsString),
                        FicheNo = dorlevelReader.FieldByName("REFERANSNO").AsString,
                        FicheDate = dorlevelReader.FieldByName("ISLEM_TARIHI").AsString,
                        FicheType = Convert.ToInt32(dorlevelReader.FieldByName("TYPE").AsString),

                    });
                    // SonrakiK advances to the next row; without it EOF never turns true and the
                    // loop does not end.
                    dorlevelReader.SonrakiK();
                }
                return payableFicheModels;
            }
            catch (Exception exception)
            {
                // Rows already collected are discarded here, because the method returns null
                // rather than the partial list.
                Log.Write($"Exception: {exception.Message} - {exception.StackTrace}", LogStatus.Error, "SelectPaymentFiches");
                return null;
            }
            finally
            {
                // Objects are released in reverse order of creation: reader, then company, then
                // the library is freed and the kernel released last. The kernel is created before
                // the try, so its checks always pass; reader and company can still be null if
                // connecting failed.
                if (dorlevelReader != null)
                {
                    Marshal.ReleaseComObject(dorlevelReader);
                }
                if (dorlevelSirket != null)
                {
                    Marshal.ReleaseComObject(dorlevelSirket);
                }
                if (dorlevelKernel != null)
                {
                    dorlevelKernel.FreeDorlevelLibrary();
                }
                if (dorlevelKernel != null)
                {
                    Marshal.ReleaseComObject(dorlevelKernel);
                }
            }
        }
        /// <summary>
        /// Writes the IBAN and/or account number from an account summary onto the bank account card
        /// whose NETHESKODU equals ErpBankCode, but only when the card's currency matches the
        /// summary's. Errors are logged and not rethrown, and nothing is returned, so the caller
        /// cannot tell whether a row changed.
        /// </summary>
        internal static void UpdateBankCard(DorlevelAccountSummaryData accountSummaryItem)
        {
            Log.Write("Method çağrıldı", LogStatus.Info, "UpdateBankCard");

            Kernel dorlevelKernel = new Kernel();
            Sirket dorlevelSirket = null;
            NetRS dorlevelReader = null;
            try
            {
                string upKey = AppHelper.Instance().GetDorlevelTrustedUpkey();
                dorlevelKernel.HashCode = upKey;

                dorlevelSirket = dorlevelKernel.yeniSirketWithToken(
                    TVTTipi.vtMSSQL, AppSettings.DbInfo.DatabaseName, AppSettings.DbInfo.Username,
                    AppSettings.DbInfo.Password, AppSettings.FirmInfo.Username, "",
                    AppSettings.FirmInfo.SSOToken, AppSettings.FirmInfo.Branch, true);
                dorlevelReader = dorlevelKernel.yeniNetRS(dorlevelSirket);

                // Currency must name a CurrencyType member, or Enum.Parse throws and the update is
                // skipped after logging. A value of 0 is kept as Dorlevel currency 0; any other
                // value is mapped to the Dorlevel currency number.
                var dovizTipi = (int)Enum.Parse(typeof(VeldaTia.Enums.CurrencyType), accountSummaryItem.Currency);
                var command = string.Empty;
                int currencyInt = 0;
                if (dovizTipi != 0)
                {
                    currencyInt = Convert.ToInt32(GetDorlevelCurrencyNumber(dovizTipi));
                }
                // Card details are looked up by ErpBankCode; the currency comparison below is the
                // only gate before any update.
                BnkHesSabitDetail bnkHesSabitDetail = GetBnkHesSabitDetailFromBankCode(accountSummaryItem.ErpBankCode);
                // A mismatch, such as a card with DovizTipi 0 against a summary currency that maps
                // to a nonzero Dorlevel number, leaves the card untouched and writes no log entry.
                if (bnkHesSabitDetail.DovizTipi == currencyInt)
                {
                    // The branches pick the widest valid update. A valid IBAN (IsIbanMatch on the
                    // trimmed value) plus an account number that is non-empty and not all zeros
                    // updates both columns; otherwise a valid IBAN alone updates IBANNO, and a
                    // usable account number alone updates BANKAHESNO. For example, a valid IBAN
                    // with account number "0000" takes the second branch and only IBANNO changes.
                    if (!string.IsNullOrEmpty(accountSummaryItem.ReceiverIban) &&
                         CommonHelper.IsIbanMatch(accountSummaryItem.ReceiverIban.Trim()) && !string.IsNullOrEmpty(accountSummaryItem.ReceiverAccountNo) && !CommonHelper.IsAllCharactersZero(accountSummaryItem.ReceiverAccountNo))
                    {
                        command = string.Format("UPDATE TBLBNKHESSABIT SET IBANNO='{0}',BANKAHESNO='{1}' WHERE NETHESKODU='{2}'",
                            EscapeSqlValue(accountSummaryItem.ReceiverIban.Trim()), EscapeSqlValue(accountSummaryItem.ReceiverAccountNo.Trim()), EscapeSqlValue(accountSummaryItem.ErpBankCode));
                    }
                    else if (!string.IsNullOrEmpty(accountSummaryItem.ReceiverIban) && CommonHelper.IsIbanMatch(accountSummaryItem.ReceiverIban.Trim()))
                    {
                        command = string.Format("UPDATE TBLBNKHESSABIT SET IBANNO='{0}' WHERE NETHESKODU='{1}'",
                            EscapeSqlValue(accountSummaryItem.ReceiverIban.Trim()), EscapeSqlValue(accountSummaryItem.ErpBankCode));
                    }
                    else if (!string.IsNullOrEmpty(accountSummaryItem.ReceiverAccountNo) && !CommonHelper.IsAllCharactersZero(accountSummaryItem.ReceiverAccountNo))
                    {
                        command = string.Format("UPDATE TBLBNKHESSABIT SET BANKAHESNO='{0}' WHERE NETHESKODU='{1}'",
                            EscapeSqlValue(accountSummaryItem.ReceiverAccountNo.Trim()), EscapeSqlValue(accountSummaryItem.ErpBankCode));
                    }
                    // When neither value is usable the command stays empty and no statement is
                    // sent.
                    if (!string.IsNullOrEmpty(command))
                    {
                        dorlevelReader.Calistir(command);
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Write($"Exception: {exception.Message} - {exception.StackTrace}", LogStatus.Error, "UpdateBankCard");
            }
            finally
            {
                if (dorlevelReader != null)
                {
                    Marshal.ReleaseComObject(dorlevelReader);
                }
                if (dorlevelSirket != null)
                {
                    Marshal.ReleaseComObject(dorlevelSirket);
                }
                if (dorlevelKernel != null)
                {
                    dorlevelKernel.FreeDorlevelLibrary();
                }
                if (dorlevelKernel != null)
                {
                    Marshal.ReleaseComObject(dorlevelKernel);
                }
            }
        }
        /// <summary>
        /// Overwrites the counter IBAN on the bank log rows whose REFERANSNO equals ficheNo, so
        /// later reads of those rows see the new IBAN. Failures are logged and swallowed.
        /// </summary>
        internal static void UpdateDekoTraTableForIban(string newIban, string ficheNo)
        {
            Log.Write("Method çağrıldı", LogStatus.Info, "UpdateDekoTraTableForIban");

            //new sube havalelerinde iban a gözükmediği için dekonun iban ını değiştirip ona göre serviste okutuyoruz
            if (string.IsNullOrEmpty(newIban) || !CommonHelper.IsIbanMatch(newIban.Trim())) return;
            // The Kernel is created only after the IBAN check passes, so an empty or invalid IBAN
            // returns without loading or releasing the library.
            Kernel dorlevelKernel = new Kernel();
            Sirket dorlevelSirket = null;
            NetRS dorlevelReader = null;
            try
            {
                string upKey = AppHelper.Instance().GetDorlevelTrustedUpkey();
                dorlevelKernel.HashCode = upKey;

                dorlevelSirket = dorlevelKernel.yeniSirketWithToken(TVTTipi.vtMSSQL, AppSettings.DbInfo.DatabaseName,
                    AppSettings.DbInfo.Username, AppSettings.DbInfo.Password,
                    AppSettings.FirmInfo.Username, "", AppSettings.FirmInfo.SSOToken, AppSettings.FirmInfo.Branch, true);
                dorlevelReader = dorlevelKernel.yeniNetRS(dorlevelSirket);
                // The IBAN is trimmed and both values are escaped; the WHERE matches on REFERANSNO
                // alone, so every row sharing that reference receives the same IBAN.
                string command = $"UPDATE TBLBNKLOGTRA SET KARSIIBANNO ='{EscapeSqlValue(newIban.Trim())}' WHERE REFERANSNO='{EscapeSqlValue(ficheNo)}'";
                dorlevelReader.Calistir(command);
            }
            catch (Exception exception)
            {
                Log.Write($"Exception: {exception.Message} - {exception.StackTrace}", LogStatus.Error, "UpdateDekoTraTableForIban");
            }
            finally
            {

                // Release order matches the other methods: reader, company, library, kernel.
                if (dorlevelReader != null)
                {
                    Marshal.ReleaseComObject(dorlevelReader);
                }
                if (dorlevelSirket != null)
                {
                    Marshal.ReleaseComObject(dorlevelSirket);
                }
                if (dorlevelKernel != null)
                {
                    dorlevelKernel.FreeDorlevelLibrary();
                }
                if (dorlevelKernel != null)
                {
                    Marshal.ReleaseComObject(dorlevelKernel);
                }
            }
        }
        /// <summary>
        /// Doubles each single quote so a value stays inside its quoted SQL literal: ab'c becomes
        /// ab''c. A null input returns null, which string.Format and string interpolation insert as
        /// empty text.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value?.Replace("'", "''");
        }
    }
}
