/*
 * Turns batches of bank POS transactions into ERP vouchers and looks up related ERP records.
 * PosFisiOlustur opens a company session through the NetOpenX50 kernel and allocates a voucher
 * number. It then adds lines in three passes: gross amounts, net bank amounts and charges. It
 * completes the voucher, writes the combined fiche number back, tags the bank rows with
 * transaction ids and releases every COM handle in finally. The other methods are lookups that
 * each open their own SqlConnection on AppSettings.DbInfo.Connection. Pass 1 also reads the
 * BnkHesSabits and CariSabits lists shared by this partial class.
 */
using welriDor.Common;
using welriDor.Common.ExternalTables;
using welriDor.Common.Models;
using welriDor.Common.Models.Enums;
using welriDor.Common.Utility;
using fenmeLia.VeldaTia;
using fenmeLia.VeldaTia.Enums;
using fenmeLia.Models;
using fenmeLia.Settings;
using NetOpenX50;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace fenmeLia.Process
{
    public partial class ProcessHelper
    {
        /// <summary>
        /// Gets the fiche number stored for uniqueId from VoucherTypeTable, then checks that
        /// TBLBNKHESTRA has a row with that BELGENO. ErpFicheNo is set on the returned object only
        /// when both lookups succeed. An empty number, no matching row or an exception (which is
        /// logged) all return an object with ErpFicheNo left unset.
        /// </summary>
        public static BankPosFisBilgisi PosFisBilgisi(string uniqueId)
        {
            Log.Write("Method çağrıldı.", LogStatus.Success, "PosFisBilgisi");
            BankPosFisBilgisi bankBillInfo = new BankPosFisBilgisi();
            var erpFicheNo = VoucherTypeTable.GetErpFicheNo(uniqueId);
            if (!string.IsNullOrEmpty(erpFicheNo))
            {
                // Only existence matters here. ExecuteScalar returns the first column of the first
                // row, or null when no row exists.
                var query = "SELECT TOP 1 * FROM TBLBNKHESTRA WITH(NOLOCK) WHERE BELGENO=@erpFicheNo";
                try
                {
                    using (SqlConnection connection = new SqlConnection(AppSettings.DbInfo.Connection))
                    {
                        if (connection.State != System.Data.ConnectionState.Open) connection.Open();
                        using (SqlCommand command = new SqlCommand(query, connection))
                        {
                            command.Parameters.AddWithValue("erpFicheNo", erpFicheNo);
                            var result = command.ExecuteScalar();
                            if (result != null)
                            {
                                bankBillInfo.ErpFicheNo = erpFicheNo;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    PosLogger.Write($"Exception: {ex.Message} - {ex.StackTrace}", LogStatus.Error, "PosFisBilgisi");
                }
            }
            return bankBillInfo;
        }

        /// <summary>
        /// Builds one voucher for the whole batch and returns one result per input transaction, all
        /// sharing the same fiche number and error text. The list must hold at least one
        /// transaction, because fields of its first element are read directly.
        /// </summary>
        internal static List<BankPosFisBilgisi> PosFisiOlustur(List<BankPosTransaction> bankPosTransactions)
        {
            Log.Write("Method çağrıldı.", LogStatus.Success, "PosFisiOlustur");
            List<BankPosFisBilgisi> posFisleri = new List<BankPosFisBilgisi>();
            // posFormError stays empty on success. erpFicheNumber stays empty until the voucher
            // has been completed. Both decide below whether results are recorded.
            string posFormError = string.Empty;
            string erpFicheNumber = string.Empty;
            PosLogger.Write($"Banka:{bankPosTransactions.FirstOrDefault().ftpBank } - Pos Numarası:{bankPosTransactions.FirstOrDefault().posNumber} - Tarih:{bankPosTransactions.FirstOrDefault().transactionDate.ToString()} - Toplam Tutar:{bankPosTransactions.Sum(s => s.grossAmount.ToDoubleWithoutSign()).ToString()} - Fiş Türü:Pos Fişi", LogStatus.Success, "PosFisiOlustur");
            // Declared outside the try so that finally can release whichever COM objects were
            // actually created.
            Kernel kernel = new Kernel();
            Sirket sirket = null;
            Dekont dekont = null;
            Dekomas dekomas = null;
            NetRS netRS = null;

            try
            {
                // The hash code is set on the kernel before the company session is opened with the
                // SSO token. The NetRS and Dekomas objects both depend on that session.
                var hashCode = AppHelper.Instance().GetDorlevelTrustedUpkey();
                kernel.HashCode = hashCode;

                sirket = kernel.yeniSirketWithToken(TVTTipi.vtMSSQL, AppSettings.DbInfo.DatabaseName, AppSettings.DbInfo.Username, AppSettings.DbInfo.Password, AppSettings.FirmInfo.Username, "", AppSettings.FirmInfo.SSOToken, AppSettings.FirmInfo.Branch, true);

                netRS = kernel.yeniNetRS(sirket);
                dekomas = kernel.yeniDekomas(sirket);
                // The number series comes from the first transaction only, so every line of the
                // batch is posted under that series.
                dekomas.YeniNumaraAl(bankPosTransactions.FirstOrDefault().receiptSerialNo);

                // These values are reused by all three passes and are overwritten for each
                // foreign-currency line.
                int currencyNumber = 0;
                double currencyValue = 1;
                // Collects the posTransactionId of each bank-type line in the order it is added.
                // Further down, they are matched by position to ENTEGREFKEY rows.
                List<string> bankLineTransactionIds = new List<string>();

                //Mgs Tutarı biriktirilip kapatılıyor
                var grossAmountKeyValues = bankPosTransactions.Where(w => w.grossAmount.ToDouble() != 0).GroupBy(g => new { g.merchantNumber, g.currency }).Select(s => new { s.Key.merchantNumber, Datas = s.ToList() }).ToList();
                // Pass 1 uses transactions with non-zero gross, grouped by merchant and currency,
                // and adds one line per group for the summed gross. For example, grosses 100 and
                // -30 for one merchant in TRY give a single line with Tutar 70 on side A. The
                // first transaction of the group decides the line type: transmissionType 2 gives a
                // bank line on erpBankCodeForPos, and anything else gives a customer line on
                // erpCustomerCode.
                foreach (var grossAmounts in grossAmountKeyValues)
                {
                    var totalGrossAmount = grossAmounts.Datas.Sum(s => s.grossAmount.ToDouble());
                    var bankPosTransaction = grossAmounts.Datas.FirstOrDefault();
                    // A group can still net to zero, for example +50 and -50, and then it gets no
                    // line.
                    if (totalGrossAmount != 0)
                    {
                        dekont = dekomas.KalemEkle(bankPosTransaction.transmissionType == 2 ? TDekontTip.dekBanka : 0);
                        // Only bank-type lines record an id, which keeps the id list in step with
                        // the bank rows read back later.
                        if (bankPosTransaction.transmissionType == 2) bankLineTransactionIds.Add(bankPosTransaction.posTransactionId);
                        dekont.Kod = bankPosTransaction.transmissionType == 2 ? bankPosTransaction.erpBankCodeForPos : bankPosTransaction.erpCustomerCode;
                        dekont.C_M = bankPosTransaction.transmissionType == 2 ? "B" : "C";
                        // A positive total goes on side A and a negative one on side B. Passes 2
                        // and 3 use the opposite sides, so the voucher balances.
                        dekont.B_A = totalGrossAmount > 0 ? "A" : "B";
                        dekont.ValorGun = 0;
                        // If the group has more than one transaction and their historyOfValor
                        // values differ, the first transaction's date is used; otherwise its
                        // historyOfValor date is used. Values with the same day but different
                        // times still count as different, because grouping uses the full DateTime.
                        dekont.ValorTrh = grossAmounts.Datas.Count > 1 ? grossAmounts.Datas.GroupBy(g => g.historyOfValor).Count() > 1 ? bankPosTransaction.transactionDate.Date : bankPosTransaction.historyOfValor.Date : bankPosTransaction.historyOfValor.Date;
                        // Tutar is always stored as a positive amount, and the sign is carried
                        // only by B_A.
                        dekont.Tutar = totalGrossAmount < 0 ? -1 * totalGrossAmount : totalGrossAmount;
                        dekont.Tarih = bankPosTransaction.transactionDate.Date;
                        dekont.Plasiyer = bankPosTransaction.plasiyerCode;
                        dekont.Proje_Kodu = bankPosTransaction.projectCode;
                        dekont.Referans = bankPosTransaction.accountingReferenceCode;
                        // For bank lines, the description is the bank account description followed
                        // by the merchant number. When no account matches, the ?. yields null and
                        // the text becomes just ", " plus the merchant number. Customer lines use
                        // the customer name instead.
                        dekont.Aciklama1 = bankPosTransaction.transmissionType == 2 ? BnkHesSabits.FirstOrDefault(f => f.NetHesKodu == bankPosTransaction.erpBankCodeForPos)?.Aciklama + ", " + bankPosTransaction.merchantNumber : CariSabits.FirstOrDefault(f => f.CariKod == bankPosTransaction.erpCustomerCode).CariIsim + ", " + bankPosTransaction.merchantNumber;
                        // Any currency other than TL or TRY counts as foreign. The string must be
                        // a CurrencyType name, otherwise Enum.Parse throws and the whole voucher
                        // fails into the catch block.
                        if (bankPosTransaction.currency != "TL" && bankPosTransaction.currency != "TRY")
                        {
                            currencyNumber = GetDorlevelCurrencyNumber((int)Enum.Parse(typeof(CurrencyType), bankPosTransaction.currency));

                            dekont.DOVTIP = currencyNumber;
                            // DOVTUT keeps the foreign amount, and Tutar becomes that amount times
                            // the rate for the transaction date. For example, 100 at a rate of 30
                            // gives DOVTUT 100 and Tutar 3000.
                            currencyValue = GetCurrencyValue(bankPosTransaction.transactionDate.Date, currencyNumber);
                            dekont.DOVTUT = dekont.Tutar;
                            dekont.Tutar = dekont.Tutar * currencyValue;
                            dekont.DovTL = "D";
                        }
                        else
                        {
                            dekont.DovTL = "T";
                        }
                    }
                }

                //banka karşıtı
                var latestPosTransactions = bankPosTransactions.GroupBy(g => new { g.merchantNumber, g.currency, g.historyOfValor }).Select(s => new { s.Key.merchantNumber, Datas = s.ToList() }).ToList();
                // Pass 2 groups all transactions by merchant, currency and value date, including
                // those with zero gross. It adds one bank line on erpBankCode for gross minus
                // commission, contribution and service commission. For example, 1000 - (20 + 5 +
                // 3) gives 972. Unlike pass 1, a zero net still produces a line, and each line
                // adds its first transaction's id.
                foreach (var latestPosTransaction in latestPosTransactions)
                {
                    var combinedTotalAmount = latestPosTransaction.Datas.Sum(s => s.grossAmount.ToDouble() - (s.commissionAmount.ToDouble() + s.contributionAmount.ToDouble() + s.serviceCommissionAmount.ToDouble()));
                    var bankPosTransaction = latestPosTransaction.Datas.FirstOrDefault();
                    dekont = dekomas.KalemEkle(TDekontTip.dekBanka);
                    bankLineTransactionIds.Add(bankPosTransaction.posTransactionId);
                    dekont.Kod = bankPosTransaction.erpBankCode;
                    dekont.C_M = "B";
                    // This is the opposite of pass 1, so a positive net goes on side B against the
                    // gross posted on side A.
                    dekont.B_A = combinedTotalAmount > 0 ? "B" : "A";
                    dekont.ValorGun = 0;
                    dekont.ValorTrh = bankPosTransaction.historyOfValor.Date;
                    dekont.Tutar = combinedTotalAmount < 0 ? -1 * combinedTotalAmount : combinedTotalAmount;
                    dekont.Tarih = bankPosTransaction.transactionDate.Date;
                    dekont.Plasiyer = bankPosTransaction.plasiyerCode;
                    dekont.Proje_Kodu = bankPosTransaction.projectCode;
                    dekont.Referans = bankPosTransaction.accountingReferenceCode;
                    dekont.Aciklama1 = $"K.K. Tahsilat, {bankPosTransaction.merchantNumber}";
                    if (bankPosTransaction.currency != "TL" && bankPosTransaction.currency != "TRY")
                    {
                        currencyNumber = GetDorlevelCurrencyNumber((int)Enum.Parse(typeof(CurrencyType), bankPosTransaction.currency));

                        dekont.DOVTIP = currencyNumber;
                        currencyValue = GetCurrencyValue(bankPosTransaction.transactionDate.Date, currencyNumber);
                        dekont.DOVTUT = dekont.Tutar;
                        dekont.Tutar = dekont.Tutar * currencyValue;
                        dekont.DovTL = "D";
                    }
                    else
                    {
                        dekont.DovTL = "T";
                    }
                }

                //Kom, BSMV, KKDF karşıtı
                var posTransactions = bankPosTransactions.GroupBy(g => new { g.merchantNumber, g.currency }).Select(s => new { s.Key.merchantNumber, Datas = s.ToList() }).ToList();
                // Pass 3 groups by merchant and currency and posts the summed charges to
                // accountingCode as an accounting line, skipping groups whose charges total zero.
                // Continuing the example: 20 + 5 + 3 = 28 goes on side B, so A 1000 = B 972 + B
                // 28. These lines are not bank lines, so they add no id.
                foreach (var posTransaction in posTransactions)
                {
                    var totalChargeAmount = posTransaction.Datas.Sum(s => s.commissionAmount.ToDouble() + s.contributionAmount.ToDouble() + s.serviceCommissionAmount.ToDouble());
                    // Recomputes the same sum held in totalChargeAmount.
                    if (posTransaction.Datas.Sum(s => s.commissionAmount.ToDouble() + s.contributionAmount.ToDouble() + s.serviceCommissionAmount.ToDouble()) != 0)
                    {
                        var bankPosTransaction = posTransaction.Datas.FirstOrDefault();
                        dekont = dekomas.KalemEkle(TDekontTip.dekMuhasebe);
                        dekont.Kod = bankPosTransaction.accountingCode;
                        dekont.C_M = "M";
                        dekont.B_A = totalChargeAmount > 0 ? "B" : "A";
                        dekont.ValorGun = 0;
                        dekont.ValorTrh = posTransaction.Datas.Count > 1 ? posTransaction.Datas.GroupBy(g => g.historyOfValor).Count() > 1 ? bankPosTransaction.transactionDate.Date : bankPosTransaction.historyOfValor.Date : bankPosTransaction.historyOfValor.Date;
                        dekont.Tutar = totalChargeAmount < 0 ? -1 * totalChargeAmount : totalChargeAmount;
                        dekont.Tarih = bankPosTransaction.transactionDate.Date;
                        dekont.Plasiyer = bankPosTransaction.plasiyerCode;
                        dekont.Proje_Kodu = bankPosTransaction.projectCode;
                        dekont.Referans = bankPosTransaction.accountingReferenceCode;
                        dekont.Aciklama1 = $"Komisyon, {bankPosTransaction.merchantNumber}";
                        if (bankPosTransaction.currency != "TL" && bankPosTransaction.currency != "TRY")
                        {
                            currencyNumber = GetDorlevelCurrencyNumber((int)Enum.Parse(typeof(CurrencyType), bankPosTransaction.currency));

                            dekont.DOVTIP = currencyNumber;
                            currencyValue = GetCurrencyValue(bankPosTransaction.transactionDate.Date, currencyNumber);
                            dekont.DOVTUT = dekont.Tutar;
                            dekont.Tutar = dekont.Tutar * currencyValue;
                            dekont.DovTL = "D";
                        }
                        else
                        {
                            dekont.DovTL = "T";
                        }
                    }
                }

                // Completes the voucher. The fiche number below is read from the last line added.
                dekomas.Tamamla();
                PosLogger.Write("Fiş Oluştur:Başarılı", LogStatus.Success, "PosFisiOlustur");
                var updateQuery = string.Empty;
                var readQuery = string.Empty;
                // The fiche number is the series followed by the voucher number, for example
                // series "POS" and number 15 give "POS15".
                erpFicheNumber = dekont.Seri_No + dekont.Dekont_No.ToString();
                // The FISNO update must run before readQuery, because the read filters on that
                // FISNO. The read returns ENTEGREFKEY only for bank rows (C_M = 'B').
                updateQuery = "UPDATE TBLDEKOTRA SET FISNO ='" + erpFicheNumber + "' WHERE SERI_NO='" + dekont.Seri_No + "' AND DEKONT_NO='" + dekont.Dekont_No.ToString() + "'";
                readQuery = "SELECT ENTEGREFKEY FROM TBLDEKOTRA WHERE FISNO ='" + dekont.Seri_No + dekont.Dekont_No.ToString() + "' AND C_M = 'B' ";

                netRS.Calistir(updateQuery);
                netRS.Ac(readQuery);
                List<string> entegRefKeys = new List<string>();
                // Walks the NetRS cursor, with SonrakiK moving to the next row until EOF.
                while (!netRS.EOF)
                {
                    entegRefKeys.Add(netRS.FieldByName("ENTEGREFKEY").AsString);
                    netRS.SonrakiK();
                }
                // i pairs the nth key with the nth collected id, which assumes rows come back in
                // the order the lines were added. When ids run out, Skip(i).FirstOrDefault() gives
                // null, and the interpolation turns that into an empty string.
                int i = 0;

                if (entegRefKeys.Count > 0)
                {
                    using (SqlConnection connection = new SqlConnection(AppSettings.DbInfo.Connection))
                    {
                        if (connection.State != ConnectionState.Open) connection.Open();
                        foreach (var entegRefKey in entegRefKeys)
                        {
                            // Stores the POS transaction id in YEDEK15 of the bank transaction row
                            // with this ENTEGREFKEY, linking the two.
                            string query = "UPDATE TBLBNKHESTRA SET YEDEK15 = @yedek15 WHERE ENTEGREFKEY = @entegreFKey";
                            using (SqlCommand command = new SqlCommand(query, connection))
                            {
                                command.Parameters.AddWithValue("yedek15", $"{bankLineTransactionIds.Skip(i).FirstOrDefault()}");
                                command.Parameters.AddWithValue("entegreFKey", entegRefKey ?? string.Empty);
                                command.ExecuteNonQuery();
                            }
                            i++;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error text is cut before the first '<', so "Hata <detay>" becomes "Hata ".
                // It is returned as TransactionResult on every result.
                PosLogger.Write($"Fiş Oluştur:Başarısız", LogStatus.Error, "PosFisiOlustur");
                PosLogger.Write($"Exception: {ex.Message} - {ex.StackTrace}", LogStatus.Error, "PosFisiOlustur");
                posFormError = ex.Message.Contains('<') ? ex.Message.Split('<')[0] : ex.Message;
            }
            finally
            {
                // Only the last line added is still referenced by dekont. FreeDorlevelLibrary is
                // called before the kernel itself is released.
                if (dekont != null) Marshal.ReleaseComObject(dekont);
                if (dekomas != null) Marshal.ReleaseComObject(dekomas);
                if (netRS != null) Marshal.ReleaseComObject(netRS);
                if (sirket != null) Marshal.ReleaseComObject(sirket);
                if (kernel != null) kernel.FreeDorlevelLibrary();
                if (kernel != null) Marshal.ReleaseComObject(kernel);
            }
            // Every input transaction gets a result, even on failure. Only when there is no error
            // and a fiche number exists is it also recorded in VoucherTypeTable as Successful with
            // ErpFicheCreated.
            foreach (var bankPosTransaction in bankPosTransactions)
            {
                posFisleri.Add(new BankPosFisBilgisi
                {
                    ErpFicheNo = erpFicheNumber,
                    PosTransactionId = bankPosTransaction.posTransactionId,
                    TransactionResult = posFormError
                });

                if (string.IsNullOrEmpty(posFormError) && !string.IsNullOrEmpty(erpFicheNumber))
                {
                    VoucherTypeTable.InsertTable(bankPosTransaction.posTransactionId, (int)Status.Successful, (int)Status.ErpFicheCreated, false, 0, erpFicheNumber);
                }
            }

            if (posFisleri.Count > 0) PosLogger.Write($"PosFisiOlustur : {JsonConvert.SerializeObject(posFisleri, Newtonsoft.Json.Formatting.Indented)}", LogStatus.Success, "PosFisiOlustur");

            return posFisleri;
        }

        /// <summary>
        /// Returns BAGLIHESAPKODU for the bank account whose NETHESKODU matches. The result is
        /// empty when there is no row or when an exception is logged. TOP 1 limits the loop to a
        /// single row.
        /// </summary>
        private static string GetBagliHesapKodu(string erpBankCode)
        {
            Log.Write("Method çağrıldı.", LogStatus.Success, "GetBagliHesapKodu");
            var bagliHesapKodu = string.Empty;
            var query = "SELECT TOP 1 BAGLIHESAPKODU FROM TBLBNKHESSABIT WHERE NETHESKODU = @netHesKodu";
            try
            {
                using (SqlConnection connection = new SqlConnection(AppSettings.DbInfo.Connection))
                {

                    if (connection.State != ConnectionState.Open) connection.Open();
                    using (SqlCommand command = new SqlCommand(query, connection))
                    {
                        command.Parameters.AddWithValue("netHesKodu", erpBankCode);
                        SqlDataReader reader = command.ExecuteReader();
                        while (reader.Read())
                        {
                            bagliHesapKodu = reader["BAGLIHESAPKODU"].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write($"Exception: {ex.Message}", LogStatus.Error, "GetBagliHesapKodu");
            }
            return bagliHesapKodu;
        }

        /// <summary>
        /// Finds the NETMUHKODU of a bank account that is not locked (KILIT not 'E'), has DURUM 0
        /// and HESAPTIPI 0, 7 or 14, and matches the IBAN or account number in the given currency.
        /// Currency plus at least one of IBAN or account number are required; otherwise it returns
        /// an empty string.
        /// </summary>
        public static string GetMatchedAccountingCode(string ibanNo, string accountNo, string currency)
        {
            Log.Write("Method çağrıldı.", LogStatus.Success, "GetMatchedAccountingCode");
            string result = string.Empty;
            if ((!string.IsNullOrEmpty(ibanNo) || !string.IsNullOrEmpty(accountNo)) && !string.IsNullOrEmpty(currency))
            {
                // First throws when currency is not a value in DorlevelCurrencyTypes. This line is
                // outside the try, so that exception reaches the caller.
                var erpCurrency = Constant.DorlevelCurrencyTypes.First(c => c.Value == currency).Key;
                var query = "SELECT TOP 1 NETMUHKODU FROM TBLBNKHESSABIT ";

                // TL or TRY means DOVIZTIPI 0. Other currencies join KUR on DOVIZTIPI = SIRA and
                // compare its NETSISSIRA with the key found above.
                if (currency == "TL" || currency == "TRY")
                {
                    query = query + "WHERE KILIT <> 'E' AND DURUM=0 AND DOVIZTIPI =0 AND HESAPTIPI IN(0,7,14) AND ";
                }
                else
                {
                    query = query + "B INNER JOIN DORLEVEL..KUR K ON B.DOVIZTIPI=K.SIRA WHERE B.KILIT <> 'E' AND B.DURUM=0 AND K.NETSISSIRA = @erpCurrency AND B.HESAPTIPI IN(0,7,14) AND ";
                }

                // When both are given, a row matching either the IBAN or the account number
                // qualifies.
                if (!string.IsNullOrEmpty(ibanNo) && !string.IsNullOrEmpty(accountNo))
                {
                    query = query + "(IBANNO = @ibanNo OR BANKAHESNO = @accountNo)";
                }
                else if (!string.IsNullOrEmpty(ibanNo))
                {
                    query = query + "IBANNO = @ibanNo";
                }
                else if (!string.IsNullOrEmpty(accountNo))
                {
                    query = query + " BANKAHESNO = @accountNo";
                }
                else
                {
                    return result;
                }

                try
                {
                    using (SqlConnection connection = new SqlConnection(AppSettings.DbInfo.Connection))
                    {
                        if (connection.State != ConnectionState.Open) connection.Open();
                        using (SqlCommand command = new SqlCommand(query, connection))
                        {
                            // All three parameters are always added. Null IBAN and account values
                            // become empty strings.
                            command.Parameters.AddWithValue("erpCurrency", erpCurrency);
                            command.Parameters.AddWithValue("ibanNo", ibanNo ?? string.Empty);
                            command.Parameters.AddWithValue("accountNo", accountNo ?? string.Empty);
                            SqlDataReader reader = command.ExecuteReader();
                            while (reader.Read())
                            {
                                result = reader["NETMUHKODU"].ToString();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Write($"Exception: {ex.Message} - {ex.StackTrace}", LogStatus.Error, "GetMatchedAccountingCode");
                }
            }
            return result;
        }

        /// <summary>
        /// Reads TBLMUHFIS rows for the GUID on ficheDate. "Credit", "Alacak" or "A" map to BA "1",
        /// and any other value maps to "2". A row whose BA differs from that value supplies
        /// AccountingCode; a matching row supplies BankAccountingCode. For example, asking for
        /// Credit takes AccountingCode from the BA "2" row and BankAccountingCode from the BA "1"
        /// row.
        /// </summary>
        public static PerDiemModel GetSavedPerDiemColumnsById(string id, string debitOrCredit, DateTime ficheDate)
        {
            Log.Write("Method çağrıldı.", LogStatus.Success, "GetSavedPerDiemColumnsById");
            string creditValue = debitOrCredit == "Credit" || debitOrCredit == "Alacak" || debitOrCredit == "A" ? "1" : "2";
            // The date is formatted at midnight with milliseconds, so only rows whose TARIH equals
            // that exact value match.
            var newDateFormat = ficheDate.Date.ToString("yyyy-MM-dd HH:mm:ss.fff");
            var query = "SELECT dbo.TRK(REF_KOD) AS REF_KOD, dbo.TRK(PROJE_KODU) AS PROJE_KODU, HES_KOD, BA, DOVIZTIP, TUTAR, DOVIZTUT  FROM TBLMUHFIS WHERE GUID = @uniqueId AND TARIH = '" + newDateFormat + "';";
            PerDiemModel result = new PerDiemModel();
            try
            {
                using (SqlConnection connection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (connection.State != ConnectionState.Open) connection.Open();
                    using (SqlCommand command = new SqlCommand(query, connection))
                    {
                        command.Parameters.AddWithValue("uniqueId", id);
                        SqlDataReader reader = command.ExecuteReader();
                        // Each row overwrites project, reference, currency and totals, so the last
                        // row read decides those fields. An empty result or an exception (which is
                        // logged) leaves the defaults of a new PerDiemModel.
                        while (reader.Read())
                        {
                            result.ProjectCode = reader["PROJE_KODU"].ToString();
                            result.RefCode = reader["REF_KOD"].ToString();
                            result.CurrencyType = Convert.ToInt32(reader["DOVIZTIP"]);
                            result.Total = Convert.ToDouble(reader["TUTAR"]);
                            result.CurrencyTotal = Convert.ToDouble(reader["DOVIZTUT"]);
                            if (reader["BA"].ToString() != creditValue)
                                result.AccountingCode = reader["HES_KOD"].ToString();
                            else
                                result.BankAccountingCode = reader["HES_KOD"].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write($"Exception: {ex.Message}", LogStatus.Error, "GetSavedPerDiemColumnsById");
            }
            return result;
        }
    }
}
