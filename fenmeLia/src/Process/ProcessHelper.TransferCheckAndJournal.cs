/*
 * Checks whether a bank transfer is already recorded in the ERP bank transaction tables, looks up
 * an ERP bank account code from an IBAN or account number, reads an exchange rate through a
 * database function, and creates a journal (mahsup) voucher through the NetOpenX50 kernel. The
 * transfer check builds two expected posting lines for the transfer, then counts matching rows
 * with parameterized queries. The voucher method saves the voucher first, then uses
 * GetYevmiyeDetaySira to find the SIRA values of the saved lines, and stamps each line with its
 * item's UniqueId. Every SQL call opens its own connection from AppSettings.DbInfo.Connection.
 * Errors are logged and swallowed, and the caller gets a default value or a message.
 */
using welriDor.Common;
using welriDor.Common.Models.Enums;
using welriDor.Common.Utility;
using fenmeLia.VeldaTia.Enums;
using fenmeLia.Models;
using fenmeLia.Settings;
using NetOpenX50;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.InteropServices;

namespace fenmeLia.Process
{
    public partial class ProcessHelper
    {
        /// <summary>
        /// Returns the total number of existing rows that match the two expected lines of the
        /// transfer. The result is 0 when DorlevelGetTransferList returns an empty list, or when
        /// debitOrCredit is neither "A" nor "B", because no lines are built and no query runs. If a
        /// query throws, the count summed up to that point is returned.
        /// </summary>
        public static int DorlevelCheckTransferList(string ficheDate, double amount, int currency, int bankCardCurrency, string debitOrCredit, string erpBankCode, string receiverAccount, int transferType, string dekontNo)
        {
            Log.Write("Method çağrıldı.");
            Log.Default("DorlevelCheckTransferList");
            int sonuc = 0;

            // transferModels carries the single date, amount and currency entry passed to
            // DorlevelGetTransferList. dorlevelCheckTransaction holds the raw lines with LINENR,
            // and dorlevelCheckList holds the lines the queries run against.
            var transferModels = new List<DorlevelTransferModel>();
            var dorlevelCheckList = new List<DorlevelCheckTransferModel>();
            var dorlevelCheckTransaction = new List<DorlevelCheckTransferModel>();

            transferModels.Add(new DorlevelTransferModel
            {
                Date = ficheDate,
                Amount = amount,
                Curr = currency,
            });

            // Only the Count of this result is used below, and it decides whether any expected
            // lines are built.
            var dorlevelTransferList = DorlevelGetTransferList(transferModels, transferType, dekontNo);

            if (dorlevelTransferList.Count > 0)
            {
                if (debitOrCredit == "A")
                {
                    // Each transfer yields two lines. j == 0 is the bank side with LINENR 2, and j
                    // == 1 is the counter account with LINENR 1. For "A" with Havale_Eft, the
                    // lines are (A, erpBankCode, bankCardCurrency, 2) and (B, receiverAccount,
                    // currency, 1).
                    for (int j = 0; j < 2; j++)
                    {
                        if (transferType == (int)DorlevelTransferType.Havale_Eft)
                        {
                            dorlevelCheckTransaction.Add(new DorlevelCheckTransferModel
                            {
                                TUTAR = amount,
                                BA = j == 0 ? "A" : "B",
                                TARIH = ficheDate,
                                DOVIZTIPI = j == 0 ? bankCardCurrency : currency,
                                NETHESKODU = j == 0 ? erpBankCode : receiverAccount,
                                LINENR = j == 0 ? 2 : 1,
                                BELGENO = dekontNo
                            });
                        }
                        else
                        {
                            dorlevelCheckTransaction.Add(new DorlevelCheckTransferModel
                            {
                                TUTAR = amount,
                                BA = j == 0 ? "A" : "B",
                                TARIH = ficheDate,
                                DOVIZTIPI = j == 0 ? bankCardCurrency : currency,
                                NETHESKODU = j == 0 ? erpBankCode : receiverAccount,
                                LINENR = j == 0 ? 2 : 1,
                                BELGENO = dekontNo
                            });
                        }
                    }
                }
                else if (debitOrCredit == "B")
                {
                    // For "B" the bank side (j == 0) gets "B" and the counter side gets "A", which
                    // is the reverse of the "A" branch.
                    for (int j = 0; j < 2; j++)
                    {
                        if (transferType == (int)DorlevelTransferType.Havale_Eft)
                        {
                            dorlevelCheckTransaction.Add(new DorlevelCheckTransferModel
                            {
                                TUTAR = amount,
                                BA = j == 0 ? "B" : "A",
                                TARIH = ficheDate,
                                DOVIZTIPI = j == 0 ? bankCardCurrency : currency,
                                NETHESKODU = j == 0 ? erpBankCode : receiverAccount,
                                LINENR = j == 0 ? 2 : 1,
                                BELGENO = dekontNo
                            });
                        }
                        else
                        {
                            // For "B" with a transferType other than Havale_Eft, the accounts and
                            // currencies are swapped. Line 2 is receiverAccount in currency, and
                            // line 1 is erpBankCode in bankCardCurrency.
                            dorlevelCheckTransaction.Add(new DorlevelCheckTransferModel
                            {
                                TUTAR = amount,
                                BA = j == 0 ? "B" : "A",
                                TARIH = ficheDate,
                                DOVIZTIPI = j == 0 ? currency : bankCardCurrency,
                                NETHESKODU = j == 0 ? receiverAccount : erpBankCode,
                                LINENR = j == 0 ? 2 : 1,
                                BELGENO = dekontNo
                            });
                        }

                    }
                }
            }

            if (dorlevelCheckTransaction != null)
            {
                // For Havale_Eft the side built above is kept. For any other transferType the
                // side is fixed by line number: line 1 always becomes "B" and line 2 always
                // becomes "A", whatever debitOrCredit was. With "B" and a type other than 1,
                // receiverAccount therefore ends up on "A" and erpBankCode on "B".
                foreach (var item in dorlevelCheckTransaction)
                {
                    if (item.LINENR == 1)
                    {
                        dorlevelCheckList.Add(new DorlevelCheckTransferModel
                        {
                            TUTAR = item.TUTAR,
                            BA = transferType == (int)DorlevelTransferType.Havale_Eft ? item.BA : "B",
                            TARIH = item.TARIH,
                            DOVIZTIPI = item.DOVIZTIPI,
                            NETHESKODU = item.NETHESKODU,
                            BELGENO = item.BELGENO,
                        });
                    }
                    else if (item.LINENR == 2)
                    {
                        dorlevelCheckList.Add(new DorlevelCheckTransferModel
                        {
                            TUTAR = item.TUTAR,
                            BA = transferType == (int)DorlevelTransferType.Havale_Eft ? item.BA : "A",
                            TARIH = item.TARIH,
                            DOVIZTIPI = item.DOVIZTIPI,
                            NETHESKODU = item.NETHESKODU,
                            BELGENO = item.BELGENO,
                        });
                    }
                }
            }

            // The first query matches on amount. The second matches on the receipt number instead
            // of the amount, leaving out the rows of that amount, which the first one has already
            // counted. Both restrict by date, voucher type, currency, side and account code.
            string amountQuery = @"SELECT count(*) FROM  TBLBNKHESTRA AS TBL WITH(NOLOCK) INNER JOIN TBLBNKLOGTRA LOG WITH(NOLOCK) ON TBL.ENTEGREFKEY = LOG.ENTEGREFKEY WHERE TBL.TARIH = @ficheDate AND LOG.ISLEMTIPI = @voucherType AND TBL.TUTAR = @amount AND TBL.DOVIZTIPI = @currency AND TBL.BA = @ba AND TBL.NETHESKODU = @netHesCode";
            string receiptNoQuery = @"SELECT count(*) FROM  TBLBNKHESTRA AS TBL WITH(NOLOCK) INNER JOIN TBLBNKLOGTRA LOG WITH(NOLOCK) ON TBL.ENTEGREFKEY = LOG.ENTEGREFKEY WHERE TBL.TARIH = @ficheDate AND LOG.ISLEMTIPI = @voucherType AND TBL.BELGENO = @dekontNo AND TBL.TUTAR <> @amount AND TBL.DOVIZTIPI = @currency AND TBL.BA = @ba AND TBL.NETHESKODU = @netHesCode";

            try
            {
                // Each expected line is counted separately, and each count is added to sonuc. For
                // example, if both the bank line and the counter line exist once with this amount,
                // sonuc becomes 2.
                foreach (var item in dorlevelCheckList)
                {
                    using (SqlConnection conn = new SqlConnection(AppSettings.DbInfo.Connection))
                    {
                        if (conn.State != System.Data.ConnectionState.Open)
                            conn.Open();

                        using (SqlCommand cmd = new SqlCommand(amountQuery, conn))
                        {
                            cmd.Parameters.AddWithValue("ficheDate", item.TARIH);
                            cmd.Parameters.AddWithValue("amount", item.TUTAR);
                            cmd.Parameters.AddWithValue("currency", item.DOVIZTIPI);
                            cmd.Parameters.AddWithValue("ba", item.BA);
                            cmd.Parameters.AddWithValue("netHesCode", item.NETHESKODU);
                            // transferType is compared with LOG.ISLEMTIPI, so only bank log rows
                            // of the same transaction type are counted.
                            cmd.Parameters.AddWithValue("voucherType", transferType);

                            // count(*) comes back as an int, so the direct cast holds.
                            int amountCount = (int)cmd.ExecuteScalar();
                            sonuc += amountCount;
                        }
                    }
                }

                // The receipt-number pass runs only when the amount pass found fewer than 2 rows
                // and a dekontNo was given. For example, if only the bank line matched by amount
                // (sonuc 1), rows with the same BELGENO but a different amount are added to that
                // total.
                if (sonuc < 2 && !string.IsNullOrEmpty(dekontNo))
                {
                    foreach (var item in dorlevelCheckList)
                    {
                        using (SqlConnection conn = new SqlConnection(AppSettings.DbInfo.Connection))
                        {
                            if (conn.State != System.Data.ConnectionState.Open)
                                conn.Open();

                            using (SqlCommand cmd = new SqlCommand(receiptNoQuery, conn))
                            {

                                cmd.Parameters.AddWithValue("ficheDate", item.TARIH);
                                cmd.Parameters.AddWithValue("dekontNo", dekontNo);
                                cmd.Parameters.AddWithValue("amount", item.TUTAR);
                                cmd.Parameters.AddWithValue("currency", item.DOVIZTIPI);
                                cmd.Parameters.AddWithValue("ba", item.BA);
                                cmd.Parameters.AddWithValue("netHesCode", item.NETHESKODU);
                                cmd.Parameters.AddWithValue("voucherType", transferType);

                                int receiptNoCount = (int)cmd.ExecuteScalar();
                                sonuc += receiptNoCount;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // On failure the method does not rethrow, so a count of 0 can also mean the
                // database was unreachable.
                Log.Write("Exception: " + e.Message, LogStatus.Error);
            }

            return sonuc;
        }

        /// <summary>
        /// Returns the NETHESKODU of a TBLBNKHESSABIT row whose IBANNO or BANKAHESNO equals
        /// debtorIban. It returns an empty string when nothing matches or the query fails. TOP 1
        /// has no ORDER BY, so if several rows match, which row is returned is not fixed.
        /// </summary>
        public static string GetErpBankCodeByDebtorIban(string debtorIban)
        {
            Log.Write("Method çağrıldı.");
            string erpBankCode = string.Empty;
            string hesapKoduQuery = @"SELECT TOP 1 NETHESKODU FROM TBLBNKHESSABIT SBT WHERE SBT.IBANNO = @debtorIban OR SBT.BANKAHESNO = @debtorIban";

            try
            {
                using (SqlConnection conn = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (conn.State != System.Data.ConnectionState.Open)
                        conn.Open();

                    using (SqlCommand cmd = new SqlCommand(hesapKoduQuery, conn))
                    {
                        cmd.Parameters.AddWithValue("debtorIban", debtorIban);

                        SqlDataReader reader = cmd.ExecuteReader();
                        // TOP 1 limits the reader to at most one row, so this loop runs no more
                        // than once.
                        while (reader.Read())
                        {
                            erpBankCode = reader["NETHESKODU"].ToString();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Write("Exception: " + e.Message, LogStatus.Error);
            }

            return erpBankCode;
        }

        /// <summary>
        /// Calls the KURBUL database function with dovtip, the date as yyyy-MM-dd, cevrim and a
        /// fixed 0. These values are put into the SQL text rather than bound as parameters. The
        /// scalar comes back as a string made by ToString, and the string is empty if there is no
        /// row or the query fails.
        /// </summary>
        public static string GetCurrencyValueFromERP(int dovtip, DateTime tarih, int cevrim)
        {
            Log.Write("Method çağrıldı.");
            string kur = string.Empty;
            string kurQuery =
                $@"SELECT [dbo].[KURBUL] ( {dovtip}, '{tarih.ToString("yyyy-MM-dd")}', {cevrim}, 0)";

            try
            {
                using (SqlConnection conn = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (conn.State != System.Data.ConnectionState.Open)
                        conn.Open();

                    using (SqlCommand cmd = new SqlCommand(kurQuery, conn))
                    {
                        SqlDataReader reader = cmd.ExecuteReader();
                        while (reader.Read())
                        {
                            kur = reader.GetValue(0).ToString();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Write("Exception: " + e.Message, LogStatus.Error);
            }

            return kur;
        }

        /// <summary>
        /// Builds one mahsup voucher from all items. Each item yields two detail lines: its bank
        /// accounting code first and its counter accounting code second. The header fields come
        /// from the first item. The method returns an empty string on success, and otherwise a
        /// failure message or the exception message. An empty list throws at the first log line,
        /// which is outside the try, so that exception reaches the caller.
        /// </summary>
        public static string YevmiyeFisiOlustur(List<DorlevelAccountSummaryData> accountSummaryItems)
        {
            Log.Write("Method çağrıldı.");
            string returnMessage = string.Empty;
            Log.Write("Banka:" + accountSummaryItems.FirstOrDefault().AccountBankName + " - Hesap:" + accountSummaryItems.FirstOrDefault().AccountNumber + " - Tarih:" + accountSummaryItems.FirstOrDefault().Date.ToString() + " - Toplam Tutar:" + accountSummaryItems.Sum(s => s.Amount).ToString() + " - Fiş Türü:" + ((TransactionVoucherType)accountSummaryItems.FirstOrDefault().VoucherType).GetDescription());

            var Kernel = new Kernel();
            Sirket xSirket = null;
            NetRS xRs = null;
            FisAna xFis = null;
            FisAnaDetay xFisDetay = null;

            try
            {
                // The hash code must be set on the kernel before the company is opened with the
                // token below.
                var hashCode = VeldaTia.AppHelper.Instance().GetDorlevelTrustedUpkey();
                Kernel.HashCode = hashCode;
                // The company is opened on MSSQL with the database credentials, firm user, SSO
                // token and branch from AppSettings. The record set and voucher are created from
                // this company object.
                xSirket = Kernel.yeniSirketWithToken(TVTTipi.vtMSSQL, AppSettings.DbInfo.DatabaseName, AppSettings.DbInfo.Username, AppSettings.DbInfo.Password, AppSettings.FirmInfo.Username, "", AppSettings.FirmInfo.SSOToken, AppSettings.FirmInfo.Branch, true);
                xRs = Kernel.yeniNetRS(xSirket);

                #region Açıklama Düzenleme
                // The default header description is the bank name of the first item plus the
                // description of its voucher type.
                string aciklama = accountSummaryItems.FirstOrDefault().AccountBankName + " / " + ((TransactionVoucherType)accountSummaryItems.FirstOrDefault().VoucherType).GetDescription();

                // The shared description replaces the default only when at least one item has a
                // description and all items have the same one. For example, two items both
                // described "Kira" give "Kira", while "Kira" and "Aidat" keep the default. If the
                // first item's slip settings ask to pass the description from the bank, the header
                // description becomes empty.
                if (accountSummaryItems.Any(a => !string.IsNullOrEmpty(a.Description)) && accountSummaryItems.GroupBy(g => g.Description).Count() == 1)
                {
                    aciklama = accountSummaryItems.FirstOrDefault().Description;

                    if (accountSummaryItems.FirstOrDefault().TransactionSlipSettings != null && accountSummaryItems.FirstOrDefault().TransactionSlipSettings.IsPassDescriptionFromBank)
                    {
                        aciklama = string.Empty;
                    }
                }
                #endregion Açıklama Düzenleme

                xFis = Kernel.yeniFis(xSirket);
                xFis.TransactSupport = false;
                // The voucher month, year and date all come from the first item. Each line's own
                // date goes into EvrakTarihi below.
                xFis.AyKodu = accountSummaryItems.FirstOrDefault().Date.Month;
                xFis.YilKodu = accountSummaryItems.FirstOrDefault().Date.Year;
                xFis.FisTip = TFisType.ftMahsup;
                xFis.ACIK1 = aciklama;
                xFis.ACIK2 = accountSummaryItems.FirstOrDefault().GeneralExplanation;
                xFis.Tarih = accountSummaryItems.FirstOrDefault().Date.Date;

                string aciklama2 = string.Empty;

                foreach (var item in accountSummaryItems)
                {
                    // aciklama2 is reset for every item, so an item without GeneralExplanation
                    // falls back to the header description and does not carry over the previous
                    // item's text.
                    aciklama2 = aciklama;
                    if (!string.IsNullOrEmpty(item.GeneralExplanation))
                    {
                        aciklama2 = item.GeneralExplanation;
                    }

                    xFisDetay = xFis.detayYeni();
                    // This is the bank side: DebitOrCredit "B" makes it a debit (borç), and any
                    // other value makes it a credit. The counter line below uses the opposite test
                    // on "A", so a value that is neither "A" nor "B" makes both lines credits.
                    xFisDetay.BorcAlacak = (item.DebitOrCredit == "B" ? TFisAnaDetayType.adtBorc : TFisAnaDetayType.adtAlacak);
                    xFisDetay.HesapKodu = item.ErpBankAccountingCode;
                    // Descriptions are cut to 100 characters for Aciklama and 35 for Aciklama2.
                    xFisDetay.Aciklama = aciklama.Length > 100 ? aciklama.Substring(0, 100) : aciklama;
                    xFisDetay.Aciklama2 = aciklama2.Length > 35 ? aciklama2.Substring(0, 35) : aciklama2;

                    // Anything other than "TL" or "TRY" is taken as a CurrencyType enum name. An
                    // unknown name makes Enum.Parse throw, and a missing CurrencyRate makes .Value
                    // throw. Either exception is caught below, and the voucher is not saved.
                    if (item.Currency != "TL" && item.Currency != "TRY")
                    {
                        var currency = GetDorlevelCurrencyNumber((int)Enum.Parse(typeof(CurrencyType), item.Currency));
                        xFisDetay.DovizTipi = currency;
                        var exchangeRate = item.CurrencyRate.Value;
                        xFisDetay.DovizTut = Math.Abs(item.Amount);
                        // The local amount is the foreign amount times the rate, both without the
                        // sign as below. For example, 100 at a rate of 30.5 gives 3050, and
                        // DovizTut keeps 100.
                        xFisDetay.Tutar = Math.Abs(item.Amount) * exchangeRate;
                        xFisDetay.Dovizli = true;
                    }
                    else
                    {
                        // Local-currency lines store only the absolute amount, so the sign of
                        // item.Amount never flips the side. The side comes only from
                        // DebitOrCredit.
                        xFisDetay.Tutar = item.Amount < 0 ? item.Amount * -1 : item.Amount;
                    }

                    xFisDetay.RefKodu = item.MuhRefCode;
                    xFisDetay.ProjeKodu = item.ProjectCode;
                    xFisDetay.EvrakTarihi = item.Date.Date;

                    // The counter line mirrors the bank line: same amount, currency, descriptions
                    // and references, but on item.AccountingCode and the opposite side.
                    xFisDetay = xFis.detayYeni();
                    xFisDetay.BorcAlacak = (item.DebitOrCredit == "A" ? TFisAnaDetayType.adtBorc : TFisAnaDetayType.adtAlacak);
                    xFisDetay.HesapKodu = item.AccountingCode;
                    xFisDetay.Aciklama = aciklama.Length > 100 ? aciklama.Substring(0, 100) : aciklama;
                    xFisDetay.Aciklama2 = aciklama2.Length > 35 ? aciklama2.Substring(0, 35) : aciklama2;

                    if (item.Currency != "TL" && item.Currency != "TRY")
                    {
                        var currency = GetDorlevelCurrencyNumber((int)Enum.Parse(typeof(CurrencyType), item.Currency));
                        xFisDetay.DovizTipi = currency;
                        var exchangeRate = item.CurrencyRate.Value;
                        xFisDetay.DovizTut = Math.Abs(item.Amount);
                        xFisDetay.Tutar = Math.Abs(item.Amount) * exchangeRate;
                        xFisDetay.Dovizli = true;
                    }
                    else
                    {
                        xFisDetay.Tutar = item.Amount < 0 ? item.Amount * -1 : item.Amount;
                    }

                    xFisDetay.RefKodu = item.MuhRefCode;
                    xFisDetay.ProjeKodu = item.ProjectCode;
                    xFisDetay.EvrakTarihi = item.Date.Date;
                }

                // Fisno is filled only after a successful save, and the check below uses it to
                // tell success from failure.
                xFis.kayitYeni();

                if (!string.IsNullOrEmpty(xFis.Fisno))
                {
                    Log.Write("Fiş Oluştur:Başarılı");
                    // detaySayisi is twice the item count, so the query asks for that many newest
                    // rows of this voucher number.
                    var yevmiyeDetaySira = GetYevmiyeDetaySira(xFis.detaySayisi(), xFis.Fisno);

                    // The loop is bounded by the rows actually returned. If fewer SIRA values come
                    // back, the later lines get no GUID.
                    for (int i = 0; i < yevmiyeDetaySira.Count; i++)
                    {
                        xFisDetay = xFis.detayOku(i);
                        string updateGuidQuery = @"UPDATE TBLMUHFIS SET GUID ='{0}' WHERE FISNO = '{1}' AND SIRA = '{2}' AND AY_KODU = {3} AND TARIH = CONVERT(dateTime, '{4}', 103)";
                        var param = new object[] { accountSummaryItems[i / 2].UniqueId.Replace("'", "''"), xFis.Fisno.Replace("'", "''"), yevmiyeDetaySira[i], accountSummaryItems.FirstOrDefault().Date.Month, accountSummaryItems.FirstOrDefault().Date.Date.ToString("dd/MM/yyyy") };
                        string updateGuidQueryFormatted = string.Format(updateGuidQuery, param);
                        xRs.Calistir(updateGuidQueryFormatted);
                    }
                }
                else
                {
                    Log.Write("Fiş Oluştur:Başarısız");
                    // A blank Fisno with no exception is reported to the caller as this fixed
                    // message.
                    returnMessage = "Fis olusturulamadi.";
                }
            }
            catch (Exception ex)
            {
                Log.Write("Fiş Oluştur:Başarısız");
                Log.Write("Exception: " + ex.Message + " - " + ex.StackTrace, LogStatus.Error);
                // The exception message becomes the return value, so the caller sees a non-empty
                // string on any failure inside the try.
                returnMessage = ex.Message;
            }
            finally
            {
                // The finally block runs on success and on failure. It releases the COM objects in
                // the reverse order of their creation, frees the library, and releases the kernel
                // last. Only the last detail object held in xFisDetay is released here.
                if (xFisDetay != null)
                    Marshal.ReleaseComObject(xFisDetay);
                if (xFis != null)
                    Marshal.ReleaseComObject(xFis);
                if (xRs != null)
                    Marshal.ReleaseComObject(xRs);
                if (xSirket != null)
                    Marshal.ReleaseComObject(xSirket);
                Kernel.FreeDorlevelLibrary();
                Marshal.ReleaseComObject(Kernel);
            }

            return returnMessage;
        }

        /// <summary>
        /// Takes the newest detaySayisi rows of the voucher fisNo by KAYITTARIHI and returns their
        /// SIRA values in ascending order. The first entry then lines up with the first detail line
        /// of the voucher just saved. Returns an empty list when the query fails.
        /// </summary>
        public static List<int> GetYevmiyeDetaySira(int detaySayisi, string fisNo)
        {
            Log.Write("Method çağrıldı.");
            var orderList = new List<int>();

            // detaySayisi is placed directly into TOP, so 0 returns no rows. The filter is only on
            // FISNO, and the newest KAYITTARIHI rows come first.
            string detaySiraQuery =
                $@"SELECT TOP {detaySayisi} SIRA FROM TBLMUHFIS WHERE FISNO = @fisNo ORDER BY KAYITTARIHI desc";

            try
            {
                using (SqlConnection conn = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (conn.State != System.Data.ConnectionState.Open)
                        conn.Open();

                    using (SqlCommand cmd = new SqlCommand(detaySiraQuery, conn))
                    {
                        cmd.Parameters.AddWithValue("fisNo", fisNo);
                        SqlDataReader reader = cmd.ExecuteReader();
                        while (reader.Read())
                        {
                            orderList.Add(Convert.ToInt32(reader["SIRA"]));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Write("Exception: " + e.Message, LogStatus.Error);
            }

            // The rows are sorted ascending after reading, so newest rows with SIRA 12 and 11 come
            // back as [11, 12].
            return orderList.OrderBy(x => x).ToList();
        }
    }
}
