/*
 * Reads bank, safe-deposit, customer and cheque/bill data from the ERP database with plain ADO.NET
 * queries, and matches free-text bank descriptions against in-memory lists of that data.
 * SetBnkHesSabits, SetCariSabits and SetCheckBills each replace a shared static list
 * (BnkHesSabits, CariSabits, CheckBills) with fresh rows. The description matchers only read those
 * lists, so a Set method must run before its matcher, or the matcher finds nothing. The other
 * methods query the database per call, opening a new connection each time. Most methods catch and
 * log exceptions and return whatever they built so far.
 */
using welriDor.Common.Models;
using welriDor.Common.Models.Enums;
using welriDor.Common.Utility;
using fenmeLia.VeldaTia;
using fenmeLia.VeldaTia.Enums;
using fenmeLia.Models;
using fenmeLia.Settings;
using Microsoft.Win32;
using NAF.Plugin;
using NetOpenX50;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.NetworkInformation;
using System.Web;
using System.Windows.Forms;

namespace fenmeLia.Process
{
    public partial class ProcessHelper
    {
        /// <summary>
        /// Returns the description text recorded for a transaction identified by uniqueId, choosing
        /// the source table by voucher type; on any database error it logs and returns the empty
        /// string or whatever was read before the failure.
        /// </summary>
        public static string GetDescriptionByUniqueId(string uniqueId, TransactionVoucherType transactionVoucherType, string debitOrCredit, DateTime ficheDate)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "GetDescriptionByUniqueId");
            string description = string.Empty;

            // Cheque and POS credit-card vouchers first try GetCheckBillDekontFromTable with a
            // document-type code derived from the debit/credit side; only if that yields nothing
            // do they fall through to the SQL lookup below.
            if (transactionVoucherType == TransactionVoucherType.Check || transactionVoucherType == TransactionVoucherType.PosCreditCard)
            {
                int voucherTypeDetail = (int)TransactionLCDocumentType.ChequeOpn;
                if (transactionVoucherType == TransactionVoucherType.Check)
                {
                    // Only the exact strings "Credit" or "Alacak" select ChequeOpn; any other
                    // value, including null, selects ChequeClsd.
                    voucherTypeDetail = (debitOrCredit == "Credit" || debitOrCredit == "Alacak") ? (int)TransactionLCDocumentType.ChequeOpn : (int)TransactionLCDocumentType.ChequeClsd;
                }
                if (transactionVoucherType == TransactionVoucherType.PosCreditCard)
                {
                    // Same side test as for cheques, but POS vouchers pass the raw codes 3 and 4
                    // instead of enum values.
                    voucherTypeDetail = (debitOrCredit == "Credit" || debitOrCredit == "Alacak") ? 3 : 4;
                }
                var checkBillDekontList = GetCheckBillDekontFromTable(uniqueId, voucherTypeDetail);
                if (checkBillDekontList.Any())
                {
                    // Only the first matching record's description is used; the list order comes
                    // from GetCheckBillDekontFromTable.
                    return checkBillDekontList.FirstOrDefault().Description;
                }
            }

            // Default query for every voucher type not overridden below, including Check and
            // PosCreditCard when the earlier lookup found nothing: the description comes from the
            // bank log row sharing ENTEGREFKEY with the bank transaction whose YEDEK15 equals
            // uniqueId.
            string query = "SELECT dbo.TRK(logtra.ACIKLAMA) as ACIKLAMA FROM TBLBNKLOGTRA logtra WITH(NOLOCK) INNER JOIN TBLBNKHESTRA hestra WITH(NOLOCK) ON logtra.ENTEGREFKEY = hestra.ENTEGREFKEY WHERE hestra.YEDEK15=@uniqueId";
            if (transactionVoucherType == TransactionVoucherType.Other || transactionVoucherType == TransactionVoucherType.CreditCard)
            {
                query = "SELECT dbo.TRK(ACIKLAMA1) AS ACIKLAMA FROM TBLDEKOTRA dekotra WITH(NOLOCK) INNER JOIN TBLBNKHESTRA hestra WITH(NOLOCK)  ON dekotra.ENTEGREFKEY = hestra.ENTEGREFKEY WHERE hestra.YEDEK15=@uniqueId";
            }
            else if (transactionVoucherType == TransactionVoucherType.SafeDeposit)
            {
                query = "SELECT dbo.TRK(ACIKLAMA) AS ACIKLAMA FROM TBLBNKHESTRA WITH(NOLOCK) WHERE YEDEK15=@uniqueId";
            }
            else if (transactionVoucherType == TransactionVoucherType.PerDiem)
            {
                // PerDiem looks up the journal fiche by GUID and date, so it is the only query
                // that needs the ficheDate parameter.
                query = "SELECT TOP 1 dbo.TRK(ACIKLAMA2) AS ACIKLAMA FROM TBLMUHFIS WITH(NOLOCK) WHERE GUID=@uniqueId AND TARIH=@ficheDate ";
            }
            try
            {
                using (SqlConnection sqlConn = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (sqlConn.State != System.Data.ConnectionState.Open) sqlConn.Open();
                    using (SqlCommand cmd = new SqlCommand(query, sqlConn))
                    {
                        cmd.Parameters.AddWithValue("uniqueId", uniqueId);
                        if (transactionVoucherType == TransactionVoucherType.PerDiem)
                        {
                            // Only the date part is bound, so a ficheDate of 14:30 on a day still
                            // matches a TARIH stored for that day at midnight.
                            cmd.Parameters.AddWithValue("ficheDate", ficheDate.Date);
                        }
                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {
                            // If several rows match, each overwrites the previous one, so the last
                            // row read wins.
                            while (reader.Read())
                            {
                                description = reader["ACIKLAMA"].ToString();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write("Exception: " + ex.Message + " - " + ex.StackTrace, LogStatus.Error, "GetDescriptionByUniqueId");
            }
            return description;
        }

        /// <summary>
        /// Loads the saved safe-deposit (cash) entry linked to a bank transaction whose YEDEK15
        /// equals uniqueId; with no match the returned model keeps its default values.
        /// </summary>
        public static KasaFisModel GetSavedSafeDepositColumnsById(string uniqueId)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "GetSavedSafeDepositColumnsById");
            KasaFisModel kasaFisModel = new KasaFisModel();
            try
            {
                // The journal description comes from two optional sources: the first fiche line
                // (SIRA = 1) and, as a fallback, a positive-amount row of TBLMUHAGEC for the same
                // ENTEGREFKEY.
                string query = "SELECT TOP 1 dbo.TRK(kasa.KSMAS_KOD) AS KSMAS_KOD, kasa.KOD, dbo.TRK(kasa.PLASIYER_KODU) AS PLASIYER_KODU, dbo.TRK(kasa.PROJE_KODU) AS PROJE_KODU, dbo.TRK(kasa.REFKOD) AS REFKOD, kasa.TUTAR,hestra.DOVIZTIPI, hestra.DOVIZTUTAR, dbo.TRK(kasa.ACIKLAMA) as GenelAciklama, dbo.TRK(hestra.ACIKLAMA) as BankaCariAciklama, dbo.TRK(muhfis.ACIKLAMA) as YevmiyeAciklama , muhagec.ACIKLAMA as YevmiyeAciklamaTwo " +
                    "FROM TBLKASA kasa WITH (NOLOCK) " +
                    "LEFT JOIN TBLBNKHESTRA hestra WITH (NOLOCK) ON kasa.ENTEGREFKEY = hestra.ENTEGREFKEY " +
                    "LEFT JOIN TBLMUHFIS muhfis WITH (NOLOCK) ON hestra.ENTEGREFKEY = muhfis.ENTEGREFKEY and muhfis.SIRA = 1" +
                    "LEFT JOIN TBLMUHAGEC muhagec WITH (NOLOCK) ON hestra.ENTEGREFKEY = muhagec.ENTEGREFKEY and muhagec.TUTAR > 0 WHERE hestra.YEDEK15=@uniqueId";
                using (SqlConnection sqlConn = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (sqlConn.State != System.Data.ConnectionState.Open) sqlConn.Open();
                    using (SqlCommand cmd = new SqlCommand(query, sqlConn))
                    {
                        cmd.Parameters.AddWithValue("uniqueId", uniqueId);
                        SqlDataReader reader = cmd.ExecuteReader();
                        // TOP 1 in the query means this loop runs at most once.
                        while (reader.Read())
                        {
                            kasaFisModel.KSMAS_KOD = reader["KSMAS_KOD"].ToString();
                            kasaFisModel.KOD = reader["KOD"].ToString();
                            kasaFisModel.PLASIYER_KODU = reader["PLASIYER_KODU"].ToString();
                            kasaFisModel.PROJE_KODU = reader["PROJE_KODU"].ToString();
                            kasaFisModel.REFKOD = reader["REFKOD"].ToString();
                            // A DBNull here becomes an empty string, which Convert.ToInt32
                            // rejects; the exception is logged by the catch below and the partly
                            // filled model is still returned.
                            kasaFisModel.DOVIZTIPI = Convert.ToInt32(reader["DOVIZTIPI"].ToString());
                            kasaFisModel.TUTAR = Convert.ToDouble(reader["TUTAR"].ToString());
                            kasaFisModel.DOVIZTUTAR = Convert.ToDouble(reader["DOVIZTUTAR"].ToString());
                            kasaFisModel.BankaCariAciklama = reader["BankaCariAciklama"].ToString();
                            // Uses the TBLMUHFIS description when it is non-empty, otherwise the
                            // TBLMUHAGEC one.
                            kasaFisModel.YevmiyeAciklama = !string.IsNullOrEmpty(reader["YevmiyeAciklama"].ToString()) ? reader["YevmiyeAciklama"].ToString() : reader["YevmiyeAciklamaTwo"].ToString();
                            kasaFisModel.GenelAciklama = reader["GenelAciklama"].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write("Exception: " + ex.Message + " - " + ex.StackTrace, LogStatus.Error, "GetSavedSafeDepositColumnsById");
            }
            return kasaFisModel;
        }
        /// <summary>
        /// Produces the next numeric fiche number for safe-deposit entries of the given direction
        /// by taking the highest numeric FISNO and adding one.
        /// </summary>
        internal static string GenerateFisNoForSafeDeposit(bool isDebit)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "GenerateFisNoForSafeDeposit");
            // The direction is written into the SQL text: a debit selects IO 'G', anything else IO
            // 'C'.
            string io = isDebit ? "'G'" : "'C'";
            // Casting to INT for the ORDER BY sorts numerically, so "10" ranks above "9", which a
            // plain string sort would not do.
            string query = @"SELECT TOP 1 FISNO FROM TBLKASA WHERE ISNUMERIC(FISNO)=1 AND TIP = 'B' AND IO = " + io + " ORDER BY CAST(FISNO AS INT) DESC";
            string result = string.Empty;
            int number = 0;
            try
            {
                using (SqlConnection sqlConn = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (sqlConn.State != System.Data.ConnectionState.Open) sqlConn.Open();
                    using (SqlCommand cmd = new SqlCommand(query, sqlConn))
                    {
                        SqlDataReader reader = cmd.ExecuteReader();
                        while (reader.Read())
                        {
                            result = reader["FISNO"].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write("Exception: " + ex.Message + " - " + ex.StackTrace, LogStatus.Error, "GenerateFisNoForSafeDeposit");
            }
            // Example: a highest FISNO of "41" returns "42"; if no row exists or the query failed,
            // result stays empty, TryParse fails and "1" is returned.
            if (Int32.TryParse(result, out number))
            {
                return (number + 1).ToString();
            }
            return "1";
        }

        /// <summary>
        /// Finds the ERP bank account code (NetHesKodu) whose IBAN or bank account number appears
        /// in a bank statement description, using the BnkHesSabits cache; returns an empty string
        /// when the description is empty, the cache is empty or nothing matches.
        /// </summary>
        private static string GetErpBankCodeFromErpByDescription(string description, TransactionVoucherType voucherType, string openNetHesCode)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "GetErpBankCodeFromErpByDescription");
            string bankCode = string.Empty;
            if (!string.IsNullOrEmpty(description))
            {
                // The bank's central-bank code for the account the statement belongs to; it
                // decides below whether counterpart accounts must be at another bank or the same
                // bank. This query is not wrapped in try/catch, so a database error propagates out
                // of this method.
                string tcmbBankaKodu = GetTcmbBankaKodu(openNetHesCode);

                if (BnkHesSabits != null && BnkHesSabits.Count > 0)
                {
                    var bnkHesSabitDetail = new List<BnkHesSabitDetail>();
                    if (voucherType == TransactionVoucherType.HavaleEft)
                    {
                        // Wire/EFT vouchers keep only accounts whose TCMB bank code differs from
                        // the statement account's bank. The IBAN test strips spaces from the
                        // description but compares the stored IBAN as-is and case-sensitively,
                        // while the account-number test normalises both sides with ToEng and
                        // lower-casing.
                        bnkHesSabitDetail = (BnkHesSabits.Where(x => x.TcmbBankaKodu != tcmbBankaKodu).Where(w => (!string.IsNullOrWhiteSpace(w.IbanNo) && description.Replace(" ", "").Contains(w.IbanNo)) ||
                            (!string.IsNullOrWhiteSpace(w.BankaHesNo) && CommonHelper.ToEng(description).ToLower().Contains(CommonHelper.ToEng(w.BankaHesNo).ToLower()))))
                            .ToList();
                    }
                    else if (voucherType == TransactionVoucherType.Transfer)
                    {
                        // Transfers keep only accounts at the same bank, and the IBAN alternative
                        // additionally requires the account to differ from openNetHesCode.
                        bnkHesSabitDetail = (BnkHesSabits.Where(x => x.TcmbBankaKodu == tcmbBankaKodu).Where(w => (w.NetHesKodu != openNetHesCode && !string.IsNullOrWhiteSpace(w.IbanNo) && description.Replace(" ", "").Contains(w.IbanNo)) ||
                            (!string.IsNullOrWhiteSpace(w.BankaHesNo) && CommonHelper.ToEng(description).ToLower().Contains(CommonHelper.ToEng(w.BankaHesNo).ToLower()))))
                            .ToList();
                    }
                    else if (voucherType == TransactionVoucherType.Other)
                    {
                        // Other vouchers apply no bank filter. Any voucher type not handled in
                        // these three branches leaves the list empty and yields an empty code.
                        bnkHesSabitDetail = (BnkHesSabits.Where(w => (!string.IsNullOrWhiteSpace(w.IbanNo) && description.Replace(" ", "").Contains(w.IbanNo)) ||
                            (!string.IsNullOrWhiteSpace(w.BankaHesNo) && CommonHelper.ToEng(description).ToLower().Contains(CommonHelper.ToEng(w.BankaHesNo).ToLower())))).ToList();
                    }
                    if (bnkHesSabitDetail.Count > 0)
                    {
                        // Several accounts can match; the first in cache order, which is the
                        // query's row order, is taken.
                        bankCode = bnkHesSabitDetail.First().NetHesKodu;
                    }
                }
            }
            return bankCode;
        }
        /// <summary>
        /// Rebuilds the BnkHesSabits cache from BNKHESSABITOTRALL, keeping only rows whose
        /// HESAPTIPI is 0, 14 or 7 and whose KILIT is not 'E'.
        /// </summary>
        public static void SetBnkHesSabits()
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "SetBnkHesSabits");
            // The list is replaced before querying, so if the query fails the cache is left empty
            // or holding only the rows read before the exception.
            BnkHesSabits = new List<BnkHesSabitDetail>();
            try
            {
                string query = "SELECT dbo.TRK(NETHESKODU) as NETHESKODU,IBANNO,dbo.TRK(BANKAHESNO) as BANKAHESNO, TCMBBANKAKODU, ACIKLAMA " +
                    " FROM BNKHESSABITOTRALL WHERE (HESAPTIPI=0 OR HESAPTIPI=14 OR HESAPTIPI=7) AND BNKHESSABITOTRALL.KILIT <> 'E'";
                using (SqlConnection sqlConn = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (sqlConn.State != System.Data.ConnectionState.Open) sqlConn.Open();
                    using (SqlCommand cmd = new SqlCommand(query, sqlConn))
                    {
                        SqlDataReader reader = cmd.ExecuteReader();
                        while (reader.Read())
                        {
                            BnkHesSabits.Add(
                                new BnkHesSabitDetail
                                {
                                    NetHesKodu = reader["NETHESKODU"].ToString(),
                                    IbanNo = reader["IBANNO"].ToString(),
                                    BankaHesNo = reader["BANKAHESNO"].ToString(),
                                    TcmbBankaKodu = reader["TCMBBANKAKODU"].ToString(),
                                    Aciklama = reader["ACIKLAMA"].ToString()
                                });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write("Exception: " + ex.Message + " - " + ex.StackTrace, LogStatus.Error, "SetBnkHesSabits");
            }
        }
        /// <summary>
        /// Returns the ERP customer code (CariKod) whose identifying data appears in the
        /// description, or null when the description is empty, the CariSabits cache is empty or
        /// nothing matches.
        /// </summary>
        private static string GetErpCustomerCodeFromErpByDescription(string description)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "GetErpCustomerCodeFromErpByDescription");
            string customerCode = string.Empty;
            if (!string.IsNullOrEmpty(description))
            {
                if (CariSabits != null && CariSabits.Count > 0)
                {
                    // A single hit on any one of these is enough: ID number, tax number, name,
                    // IBAN or bank account number. ID and tax numbers are matched case-sensitively
                    // against the raw text, while the name is lower-cased and then normalised with
                    // ToEng (as the rule descriptions are), and the account number normalised with
                    // ToEng and lower-casing. Because a short customer name can appear
                    // inside unrelated words, the first match in cache order wins.
                    var cariSabitDetail = (CariSabits.Where(w => (!string.IsNullOrWhiteSpace(w.TcKimlikNo) && description.Contains(w.TcKimlikNo)) ||
                            (!string.IsNullOrWhiteSpace(w.VergiNumarasi) && description.Contains(w.VergiNumarasi)) ||
                            (!string.IsNullOrWhiteSpace(w.CariIsim) && CommonHelper.ToEng(description.ToLower()).Contains(CommonHelper.ToEng(w.CariIsim.ToLower()))) ||
                            (!string.IsNullOrWhiteSpace(w.IbanNo) && description.Replace(" ", "").Contains(w.IbanNo)) ||
                            (!string.IsNullOrWhiteSpace(w.BankaHesNo) && CommonHelper.ToEng(description).ToLower().Contains(CommonHelper.ToEng(w.BankaHesNo).ToLower())))).ToList();
                    if (cariSabitDetail.Count > 0)
                    {
                        customerCode = cariSabitDetail.First().CariKod;
                    }
                }
            }
            // An empty result is turned into null, so callers must test for null rather than an
            // empty string.
            return customerCode != string.Empty ? customerCode : null;
        }
        /// <summary>
        /// Rebuilds the CariSabits cache with one row per distinct combination of customer, extra
        /// data and bank account.
        /// </summary>
        public static void SetCariSabits()
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "SetCariSabits");
            // Replaced before the query runs; a failure leaves the cache empty or partly filled.
            CariSabits = new List<CariSabitDetail>();
            try
            {
                // Because the bank table is left-joined, a customer with several bank accounts
                // yields several rows, and a customer with none still yields one row whose IBANNO
                // and BANKAHESNO read as empty strings via DBNull.ToString(); the matcher's
                // IsNullOrWhiteSpace checks skip such empty values.
                string query = @"select distinct dbo.TRK(casabit.CARI_KOD) as CARI_KOD, casabit.VERGI_NUMARASI, dbo.TRK(casabit.CARI_ISIM) as CARI_ISIM, casabitek.TCKIMLIKNO, 
                                            casabitbank.IBANNO, casabitbank.BANKAHESNO  from TBLCASABIT casabit
                                    left join TBLCASABITEK casabitek on casabit.CARI_KOD = casabitek.CARI_KOD
                                    left join TBLCABNKSABIT casabitbank on casabit.CARI_KOD = casabitbank.CARIKODU";
                using (SqlConnection sqlConn = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (sqlConn.State != System.Data.ConnectionState.Open) sqlConn.Open();
                    using (SqlCommand cmd = new SqlCommand(query, sqlConn))
                    {
                        SqlDataReader reader = cmd.ExecuteReader();
                        while (reader.Read())
                        {
                            CariSabits.Add(
                                new CariSabitDetail
                                {
                                    CariKod = reader["CARI_KOD"].ToString(),
                                    VergiNumarasi = reader["VERGI_NUMARASI"].ToString(),
                                    CariIsim = reader["CARI_ISIM"].ToString(),
                                    TcKimlikNo = reader["TCKIMLIKNO"].ToString(),
                                    IbanNo = reader["IBANNO"].ToString(),
                                    BankaHesNo = reader["BANKAHESNO"].ToString()
                                });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write("Exception: " + ex.Message + " - " + ex.StackTrace, LogStatus.Error, "SetCariSabits");
            }
        }
        /// <summary>
        /// Returns every cached cheque or bill of the requested type whose number or series number
        /// occurs in the description as a case-sensitive substring; returns an empty list when
        /// CheckBills is null or empty.
        /// </summary>
        public static List<CheckBillModel> GetErpChecksByDescription(string description, TCekSenType cekSenType)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "GetErpChecksByDescription");
            List<CheckBillModel> checkBills = new List<CheckBillModel>();
            if (CheckBills != null && CheckBills.Count > 0)
            {
                // Bank-side types csBCEK and csBSEN must have location "C", every other type "T",
                // matching how SetCheckBills filters each source table.
                string scYeri = (cekSenType == TCekSenType.csBCEK || cekSenType == TCekSenType.csBSEN) ? "C" : "T";
                // A null description throws here as soon as any cached item passes the location
                // and type test and has a non-blank number, because Contains is called on it.
                checkBills = (CheckBills.Where(w => (w.ScYeri == scYeri && w.CekSenType == cekSenType) && ((!string.IsNullOrWhiteSpace(w.CheckBillNo) && description.Contains(w.CheckBillNo)) ||
                        (!string.IsNullOrWhiteSpace(w.SeriNo) && description.Contains(w.SeriNo))))).ToList();
            }
            return checkBills;
        }
        /// <summary>
        /// Rebuilds the CheckBills cache from four cheque/bill tables combined with UNION ALL,
        /// keeping only rows with SC_SONDUR 'B'.
        /// </summary>
        public static void SetCheckBills()
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "SetCheckBills");
            CheckBills = new List<CheckBillModel>();
            try
            {
                // Each branch tags its rows with a literal 0 to 3, which is cast to TCekSenType
                // when the row is read, so the order of these SELECTs must stay in step with that
                // enum.
                string query = @"
                                SELECT 0 as CekSenType, SC_NO, VADETRH, TUTAR, dbo.TRK(PLASIYER_KODU) AS PLASIYER_KODU, dbo.TRK(PROJE_KODU) AS PROJE_KODU, dbo.TRK(REFKOD) AS REFKOD, CEKSERI, DOVTUT, DOVTIP, SC_YERI FROM TBLMCEK WHERE SC_SONDUR='B' AND SC_YERI IN ('T','E') 
                                    UNION ALL
                                    SELECT 1 as CekSenType, SC_NO, VADETRH, TUTAR, dbo.TRK(PLASIYER_KODU) AS PLASIYER_KODU, dbo.TRK(PROJE_KODU) AS PROJE_KODU, dbo.TRK(REFKOD) AS REFKOD, CEKSERI, DOVTUT, DOVTIP, SC_YERI FROM TBLMSEN WHERE SC_SONDUR='B' AND SC_YERI = 'T'
                                    UNION ALL
                                    SELECT 2 as CekSenType, SC_NO, VADETRH, TUTAR, dbo.TRK(PLASIYER_KODU) AS PLASIYER_KODU, dbo.TRK(PROJE_KODU) AS PROJE_KODU, dbo.TRK(REFKOD) AS REFKOD, CEKSERI, DOVTUT, DOVTIP, SC_YERI FROM TBLBCEK WHERE SC_SONDUR='B' AND SC_YERI = 'C'
                                    UNION ALL
                                    SELECT 3 as CekSenType, SC_NO, VADETRH, TUTAR, dbo.TRK(PLASIYER_KODU) AS PLASIYER_KODU, dbo.TRK(PROJE_KODU) AS PROJE_KODU, dbo.TRK(REFKOD) AS REFKOD, CEKSERI, DOVTUT, DOVTIP, SC_YERI FROM TBLBSEN WHERE SC_SONDUR='B' AND SC_YERI = 'C'
                                ";
                using (SqlConnection sqlConn = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (sqlConn.State != System.Data.ConnectionState.Open) sqlConn.Open();
                    using (SqlCommand cmd = new SqlCommand(query, sqlConn))
                    {
                        SqlDataReader reader = cmd.ExecuteReader();
                        while (reader.Read())
                        {
                            CheckBills.Add(
                                new CheckBillModel
                                {
                                    CheckBillNo = reader["SC_NO"].ToString(),
                                    DueDate = Convert.ToDateTime(reader["VADETRH"]),
                                    Amount = Convert.ToDouble(reader["TUTAR"]),
                                    PlasiyerCode = reader["PLASIYER_KODU"].ToString(),
                                    ProjectCode = reader["PROJE_KODU"].ToString(),
                                    MuhRefCode = reader["REFKOD"].ToString(),
                                    SeriNo = reader["CEKSERI"].ToString(),
                                    DovTutar = Convert.ToDouble(reader["DOVTUT"]) == 0 ? Convert.ToDouble(reader["TUTAR"]) : Convert.ToDouble(reader["DOVTUT"]),
                                    Currency = "TL",
                                    DovCinsi = Enum.GetName(typeof(CurrencyType), (CurrencyType)GetCurrencyNumberFromDorlevelNumber(Convert.ToInt32(reader["DOVTIP"]))),
                                    ScYeri = reader["SC_YERI"].ToString(),
                                    CekSenType = (TCekSenType)Convert.ToInt32(reader["CekSenType"])
                                });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write("Exception: " + ex.Message + " - " + ex.StackTrace, LogStatus.Error, "SetCheckBills");
            }
        }
        /// <summary>
        /// Looks up the TCMB bank code of the bank that owns the given ERP account code; returns an
        /// empty string when there is no match, and null is sent as an empty string.
        /// </summary>
        private static string GetTcmbBankaKodu(string netHesCode)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "GetTcmbBankaKodu");
            string query = "SELECT TCMBBANKAKODU FROM TBLBNKSABIT BNK INNER JOIN TBLBNKHESSABIT HES ON BNK.NETBANKAKODU = HES.NETBANKAKODU" +
            " WHERE HES.NETHESKODU = @netHesCode";
            string result = string.Empty;
            using (SqlConnection sqlConn = new SqlConnection(AppSettings.DbInfo.Connection))
            {
                if (sqlConn.State != System.Data.ConnectionState.Open) sqlConn.Open();
                using (SqlCommand cmd = new SqlCommand(query, sqlConn))
                {
                    cmd.Parameters.AddWithValue("netHesCode", netHesCode ?? string.Empty);
                    SqlDataReader reader = cmd.ExecuteReader();
                    // If more than one row matches, the last one read wins.
                    while (reader.Read())
                    {
                        result = reader["TCMBBANKAKODU"].ToString();
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Finds bank transactions in TBLBNKHESTRA that correspond to each transfer model, first by
        /// date, transfer type, amount and currency, and only if that finds nothing at all, by
        /// date, type, document number and currency.
        /// </summary>
        public static List<DorlevelCheckTransferModel> DorlevelGetTransferList(List<DorlevelTransferModel> transferModels, int transferType, string dekontNo)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "DorlevelGetTransferList");
            Log.Default("DorlevelGetTransferList");
            string amountQuery = string.Empty;
            string dekontNoQuery = string.Empty;
            List<DorlevelCheckTransferModel> dorlevelCheckTransferModels = new List<DorlevelCheckTransferModel>();
            amountQuery = "SELECT TBL.DOVIZTIPI, TBL.TUTAR, TBL.BA, TBL.TARIH, TBL.NETHESKODU, TBL.BELGENO FROM TBLBNKHESTRA TBL WITH(NOLOCK) INNER JOIN TBLBNKLOGTRA LOG WITH(NOLOCK) ON TBL.ENTEGREFKEY = LOG.ENTEGREFKEY " +
                "WHERE TBL.TARIH = @ficheDate and LOG.ISLEMTIPI = @voucherType and TBL.TUTAR = @amount and TBL.DOVIZTIPI = @currency";
            dekontNoQuery = "SELECT TBL.DOVIZTIPI, TBL.TUTAR, TBL.BA, TBL.TARIH, TBL.NETHESKODU, TBL.BELGENO FROM TBLBNKHESTRA TBL WITH(NOLOCK) INNER JOIN TBLBNKLOGTRA LOG WITH(NOLOCK) ON TBL.ENTEGREFKEY = LOG.ENTEGREFKEY " +
                "WHERE TBL.TARIH = @ficheDate and LOG.ISLEMTIPI = @voucherType and TBL.BELGENO = @dekontNo and TBL.DOVIZTIPI = @currency";
            try
            {
                // Each model gets its own connection and query, and all rows for all models are
                // collected into one list.
                foreach (DorlevelTransferModel model in transferModels)
                {
                    using (SqlConnection sqlConn = new SqlConnection(AppSettings.DbInfo.Connection))
                    {
                        if (sqlConn.State != System.Data.ConnectionState.Open) sqlConn.Open();
                        using (SqlCommand cmd = new SqlCommand(amountQuery, sqlConn))
                        {
                            cmd.Parameters.AddWithValue("ficheDate", model.Date);
                            cmd.Parameters.AddWithValue("voucherType", transferType);
                            cmd.Parameters.AddWithValue("amount", model.Amount);
                            cmd.Parameters.AddWithValue("currency", model.Curr);
                            SqlDataReader reader = cmd.ExecuteReader();
                            while (reader.Read())
                            {
                                dorlevelCheckTransferModels.Add(
                                    new DorlevelCheckTransferModel
                                    {
                                        TARIH = model.Date,
                                        BA = reader["BA"].ToString(),
                                        DOVIZTIPI = Convert.ToInt16(reader["DOVIZTIPI"]),
                                        TUTAR = Convert.ToDouble(reader["TUTAR"]),
                                        NETHESKODU = reader["NETHESKODU"].ToString(),
                                        BELGENO = reader["BELGENO"].ToString()
                                    });
                            }
                        }
                    }
                }
                // The document-number pass runs only when the amount pass found nothing for every
                // model and a dekontNo is given. Example: two models with no amount match and
                // dekontNo "D1" are each queried again with BELGENO = "D1".
                if (dorlevelCheckTransferModels.Count == 0 && !string.IsNullOrEmpty(dekontNo))
                {
                    foreach (DorlevelTransferModel model in transferModels)
                    {
                        using (SqlConnection sqlConn = new SqlConnection(AppSettings.DbInfo.Connection))
                        {
                            if (sqlConn.State != System.Data.ConnectionState.Open) sqlConn.Open();
                            using (SqlCommand cmd = new SqlCommand(dekontNoQuery, sqlConn))
                            {
                                cmd.Parameters.AddWithValue("ficheDate", model.Date);
                                cmd.Parameters.AddWithValue("voucherType", transferType);
                                cmd.Parameters.AddWithValue("dekontNo", dekontNo);
                                cmd.Parameters.AddWithValue("currency", model.Curr);
                                SqlDataReader reader = cmd.ExecuteReader();
                                while (reader.Read())
                                {
                                    dorlevelCheckTransferModels.Add(
                                        new DorlevelCheckTransferModel
                                        {
                                            TARIH = model.Date,
                                            BA = reader["BA"].ToString(),
                                            DOVIZTIPI = Convert.ToInt16(reader["DOVIZTIPI"]),
                                            TUTAR = Convert.ToDouble(reader["TUTAR"]),
                                            NETHESKODU = reader["NETHESKODU"].ToString(),
                                            BELGENO = reader["BELGENO"].ToString()
                                        });
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception stops both passes; the rows collected up to that point are still
                // returned.
                Log.Write("Exception: " + ex.Message + " - " + ex.StackTrace, LogStatus.Error, "DorlevelGetTransferList");
            }
            return dorlevelCheckTransferModels;
        }
    }
}
