/*
 * Resolves bank-transaction data to ERP records by querying the ERP database. It checks whether an
 * IBAN or account number belongs to an open bank account, finds the bank account code, customer
 * code or salesperson code behind a transaction, and looks up the voucher number already booked
 * for a transaction's unique id. State is shared through static fields, so AppSettings, Log and
 * VoucherTypeTable must be assigned before these methods run. Matching cascades from exact IBAN or
 * account number, through identity and tax number for customers, to description-based helpers when
 * nothing is found. Each query opens and disposes its own SqlConnection.
 */
using welriDor.Common;
using welriDor.Common.ExternalTables;
using welriDor.Common.Models;
using welriDor.Common.Models.Enums;
using welriDor.Common.Utility;
using fenmeLia.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using fenmeLia.Settings;
using welriDor;
using System.Text.RegularExpressions;

namespace fenmeLia.Process
{
    public partial class ProcessHelper
    {
        #region properties

        /// <summary>
        /// Source of the connection string that every query here reads through DbInfo.Connection,
        /// including the one handed to VoucherNumberMap.Instance, so it must be set before the
        /// first lookup.
        /// </summary>
        public static AppSettings AppSettings;
        /// <summary>
        /// Receives the entry message each lookup writes as its first step and the message and
        /// stack trace of every caught exception, so it must be set before any of these methods is
        /// called.
        /// </summary>
        public static Log Log;
        public static PosLog PosLogger;
        /// <summary>
        /// Maps a transaction unique id to its stored voucher type; both fiche-number lookups
        /// prefer its answer over the type the caller passes.
        /// </summary>
        public static VoucherType VoucherTypeTable;
        public static Dashboard Dashboard;
        public static EhoSettings EhoSettingsTable;
        private static List<BnkHesSabitDetail> BnkHesSabits;
        private static List<CariSabitDetail> CariSabits;
        private static List<CheckBillModel> CheckBills;
        public static welriDor.Common.Models.FirmSettings FirmSettings;
        public static List<ExchangeRates> exchangesFromStart;

        #endregion
        #region FicheOperations

        /// <summary>
        /// Reports whether a row in TBLBNKHESSABIT passing the KILIT, DURUM and HESAPTIPI filters
        /// has this IBAN in the given currency. ExecuteScalar returns null when no row matches,
        /// which becomes false. Unlike ControlAccountNo there is no try block, so connection and
        /// query failures also reach the caller.
        /// </summary>
        public static bool ControlIban(string iban, string currency)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "ControlIban");

            bool isRecordExist = false;

            // First throws InvalidOperationException when the currency is not in
            // DorlevelCurrencyTypes. It runs before any try, so the exception reaches the caller.
            var erpCurrency = Constant.DorlevelCurrencyTypes.First(c => c.Value == currency).Key;
            // TOP 1 is enough because only the existence of a row matters, not the values of its
            // columns.
            var cmdText = "SELECT TOP 1 IBANNO, DOVIZTIPI FROM TBLBNKHESSABIT ";
            // TL and TRY are compared literally and filter on DOVIZTIPI 0 without any join; every
            // other currency joins DORLEVEL..KUR on DOVIZTIPI = SIRA and compares that KUR row
            // with the key mapped from currency.
            if (currency == "TL" || currency == "TRY")
            {
                cmdText += "WHERE KILIT <> 'E' AND DURUM=0 AND IBANNO = @iban AND DOVIZTIPI = 0 AND HESAPTIPI IN(0,7,14)";
            }
            else
            {
                cmdText += "B INNER JOIN DORLEVEL..KUR K ON B.DOVIZTIPI=K.SIRA WHERE B.KILIT <> 'E' AND B.DURUM=0 AND B.IBANNO = @iban AND K.NETSISSIRA = @erpCurrency AND B.HESAPTIPI IN(0,7,14)";
            }
            using (var sqlConnection = new SqlConnection(AppSettings.DbInfo.Connection))
            {

                if (sqlConnection.State != System.Data.ConnectionState.Open) sqlConnection.Open();

                using (SqlCommand cmd = new SqlCommand(cmdText, sqlConnection))
                {
                    cmd.Parameters.AddWithValue("iban", iban);
                    // erpCurrency is bound even for TL and TRY, whose query text never names it;
                    // SQL Server accepts a declared parameter that the statement does not use.
                    cmd.Parameters.AddWithValue("erpCurrency", erpCurrency);

                    var result = cmd.ExecuteScalar();

                    isRecordExist = result == null ? false : true;
                }
            }

            return isRecordExist;
        }

        /// <summary>
        /// Same existence check as ControlIban, but on BANKAHESNO. Here the database work sits
        /// inside try, so a failed connection or query is logged and returns false, which a caller
        /// cannot tell apart from no match. An unknown currency still throws from First, which runs
        /// before the try.
        /// </summary>
        public static bool ControlAccountNo(string accountNo, string currency)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "ControlAccountNo");

            bool isRecordExist = false;
            var erpCurrency = Constant.DorlevelCurrencyTypes.First(c => c.Value == currency).Key;
            var cmdText = "SELECT TOP 1 BANKAHESNO, DOVIZTIPI FROM TBLBNKHESSABIT ";

            if (currency == "TL" || currency == "TRY")
            {
                cmdText += "WHERE KILIT <> 'E' AND DURUM=0 AND BANKAHESNO = @accountNo AND DOVIZTIPI = 0 AND HESAPTIPI IN(0,7,14)";
            }
            else
            {
                cmdText += "B INNER JOIN DORLEVEL..KUR K ON B.DOVIZTIPI=K.SIRA WHERE B.KILIT <> 'E' AND B.DURUM=0 AND B.BANKAHESNO = @accountNo AND K.NETSISSIRA = @erpCurrency AND B.HESAPTIPI IN(0,7,14)";
            }

            try
            {
                using (var sqlConnection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (sqlConnection.State != System.Data.ConnectionState.Open) sqlConnection.Open();
                    using (SqlCommand cmd = new SqlCommand(cmdText, sqlConnection))
                    {
                        cmd.Parameters.AddWithValue("accountNo", accountNo);
                        cmd.Parameters.AddWithValue("erpCurrency", erpCurrency);

                        var result = cmd.ExecuteScalar();

                        isRecordExist = result == null ? false : true;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Write("Exception: " + e.Message + " - " + e.StackTrace, LogStatus.Error, "ControlAccountNo");
            }

            return isRecordExist;
        }

        /// <summary>
        /// Finds the ERP bank account code for a transaction, returned in its dbo.TRK form. It
        /// first queries TBLBNKHESSABIT by IBAN, or by account number when CommonHelper.IsIbanMatch
        /// rejects the IBAN. Only if that yields nothing for a HavaleEft, Transfer, Check or Bill
        /// does it fall back to GetErpBankCodeFromErpByDescription with openNetHesCode. Returns
        /// null rather than an empty string when no code is found.
        /// </summary>
        public static string GetMatchedBankCodeByIbanOrAccountNo(string ibanNo, string accountNo, string currency,
                     string description, TransactionVoucherType voucherType, string openNetHesCode, string netBankCode)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "GetMatchedBankCodeByIbanOrAccountNo");

            string erpBankCode = string.Empty;

            #region Match From Erp Db

            // Without a currency the database match is skipped and only the description fallback
            // can supply a code. First on the currency runs only inside this branch, so an unknown
            // currency throws only when an IBAN or account number is also present.
            if ((!string.IsNullOrEmpty(ibanNo) || !string.IsNullOrEmpty(accountNo)) && !string.IsNullOrEmpty(currency))
            {
                var erpCurrency = Constant.DorlevelCurrencyTypes.First(c => c.Value == currency).Key;
                string netBankCodeControl = string.Empty;

                // For a HavaleEft the account at netBankCode is excluded; for a Transfer only
                // accounts at netBankCode are accepted. With an empty netBankCode
                // neither filter is added.
                if (voucherType == TransactionVoucherType.HavaleEft && !string.IsNullOrEmpty(netBankCode))
                {
                    netBankCodeControl = " AND NETBANKAKODU <> @netBankCode";
                }
                else if (voucherType == TransactionVoucherType.Transfer && !string.IsNullOrEmpty(netBankCode))
                {
                    netBankCodeControl = " AND NETBANKAKODU = @netBankCode";
                }

                // dbo.TRK is applied to NETHESKODU inside SQL, so callers receive that function's
                // output rather than the raw column value.
                var cmdText = "SELECT TOP 1 dbo.TRK(NETHESKODU) AS NETHESKODU FROM TBLBNKHESSABIT ";
                if (currency == "TL" || currency == "TRY")
                {
                    cmdText += "WHERE KILIT <> 'E' AND DURUM=0 AND DOVIZTIPI =0 AND HESAPTIPI IN(0,7,14)" + netBankCodeControl;
                }
                else
                {
                    cmdText += "B INNER JOIN DORLEVEL..KUR K ON B.DOVIZTIPI=K.SIRA WHERE B.KILIT <> 'E' AND B.DURUM=0 AND K.NETSISSIRA = @erpCurrency AND B.HESAPTIPI IN(0,7,14)" + netBankCodeControl;
                }

                // IBAN is the default search value; the branches below switch to the account
                // number only when the IBAN check fails.
                string ibanOrAccount = ibanNo;

                if (CommonHelper.IsIbanMatch(ibanNo) && !string.IsNullOrEmpty(ibanNo))
                {
                    cmdText += " AND IBANNO = @ibanOrAccountNo";
                }
                else if (!string.IsNullOrEmpty(accountNo))
                {
                    cmdText += " AND BANKAHESNO = @ibanOrAccountNo";
                    ibanOrAccount = accountNo;
                }
                else
                {
                    // Returning here also skips the description fallback below, so an IBAN
                    // rejected by IsIbanMatch with no account number yields null, even for
                    // HavaleEft or Transfer.
                    return null;
                }

                try
                {
                    using (var sqlConnection = new SqlConnection(AppSettings.DbInfo.Connection))
                    {
                        if (sqlConnection.State != System.Data.ConnectionState.Open) sqlConnection.Open();

                        using (SqlCommand cmd = new SqlCommand(cmdText, sqlConnection))
                        {

                            // The chosen IBAN or account number is trimmed, so surrounding spaces
                            // in the transaction data do not prevent a match.
                            cmd.Parameters.AddWithValue("ibanOrAccountNo", ibanOrAccount?.Trim());
                            cmd.Parameters.AddWithValue("erpCurrency", erpCurrency);
                            // netBankCode is bound only when a filter clause was appended, and
                            // that can only have happened for a HavaleEft or a Transfer.
                            if ((voucherType == TransactionVoucherType.HavaleEft ||
                                voucherType == TransactionVoucherType.Transfer) && !string.IsNullOrEmpty(netBankCodeControl))
                                cmd.Parameters.AddWithValue("netBankCode", netBankCode);

                            var reader = cmd.ExecuteReader();

                            // With TOP 1 at most one row is read; erpBankCode stays empty when
                            // none matches.
                            while (reader.Read())
                            {
                                erpBankCode = reader["NETHESKODU"].ToString();
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.Write("Exception: " + e.Message + " - " + e.StackTrace, LogStatus.Error, "GetMatchedBankCodeByIbanOrAccountNo");
                }
            }

            #endregion

            #region Match From Description If Not exist

            // This runs when the database match found nothing, threw and was logged, or was
            // skipped for lack of an IBAN, an account number or a currency.
            if (string.IsNullOrEmpty(erpBankCode) && (voucherType == TransactionVoucherType.HavaleEft ||
                                                      voucherType == TransactionVoucherType.Transfer ||
                                                      voucherType == TransactionVoucherType.Check ||
                                                      voucherType == TransactionVoucherType.Bill))
            {

                erpBankCode = GetErpBankCodeFromErpByDescription(description, voucherType, openNetHesCode);
            }

            #endregion

            // A null from the description helper is returned as null, because null differs from
            // string.Empty.
            return erpBankCode != string.Empty ? erpBankCode : null;
        }

        /// <summary>
        /// Like the three-argument GetMatchedBankCodeByIbanOrAccountNo, but also reads NETBANKAKODU
        /// and returns both codes in a NetHesModel. It never returns null: when nothing matches or
        /// the query fails, the new model comes back with no values assigned by this method.
        /// </summary>
        public static NetHesModel GetMatchedNetHesCodeByIbanOrAccountNo(string ibanNo, string accountNo, string currency)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "GetMatchedNetHesCodeByIbanOrAccountNo");

            NetHesModel netHesModel = new NetHesModel();

            #region Match From Erp Db

            if ((!string.IsNullOrEmpty(ibanNo) || !string.IsNullOrEmpty(accountNo)) && !string.IsNullOrEmpty(currency))
            {
                var erpCurrency = Constant.DorlevelCurrencyTypes.First(c => c.Value == currency).Key;

                var cmdText = "SELECT TOP 1 dbo.TRK(NETHESKODU) AS NETHESKODU, NETBANKAKODU FROM TBLBNKHESSABIT ";
                if (currency == "TL" || currency == "TRY")
                {
                    cmdText += "WHERE KILIT <> 'E' AND DURUM=0 AND DOVIZTIPI =0 AND HESAPTIPI IN(0,7,14) AND ";
                }
                else
                {
                    cmdText += "B INNER JOIN DORLEVEL..KUR K ON B.DOVIZTIPI=K.SIRA WHERE B.KILIT <> 'E' AND B.DURUM=0 AND K.NETSISSIRA = @erpCurrency AND B.HESAPTIPI IN(0,7,14) AND ";
                }

                // With both values present either column may match, so a row is found by account
                // number even when its IBAN differs. With only one value present only that column
                // is compared. Values are not trimmed here.
                if (!string.IsNullOrEmpty(ibanNo) && !string.IsNullOrEmpty(accountNo))
                {
                    cmdText += "(IBANNO = @ibanNo OR BANKAHESNO = @accountNo)";
                }
                else if (!string.IsNullOrEmpty(ibanNo))
                {
                    cmdText += "IBANNO = @ibanNo";
                }
                else if (!string.IsNullOrEmpty(accountNo))
                {
                    cmdText += " BANKAHESNO = @accountNo";
                }
                else
                {
                    return netHesModel;
                }

                try
                {
                    using (var sqlConnection = new SqlConnection(AppSettings.DbInfo.Connection))
                    {
                        if (sqlConnection.State != System.Data.ConnectionState.Open) sqlConnection.Open();
                        using (SqlCommand cmd = new SqlCommand(cmdText, sqlConnection))
                        {
                            // All three parameters are bound whatever branch built the text; null
                            // values are sent as DBNull.Value so that no declared parameter is
                            // left without a value when the command executes.
                            cmd.Parameters.AddWithValue("erpCurrency", erpCurrency);
                            cmd.Parameters.AddWithValue("ibanNo", (object)ibanNo ?? DBNull.Value);
                            cmd.Parameters.AddWithValue("accountNo", (object)accountNo ?? DBNull.Value);

                            var reader = cmd.ExecuteReader();

                            while (reader.Read())
                            {
                                netHesModel.NetHesCode = reader["NETHESKODU"].ToString();
                                netHesModel.NetBankCode = reader["NETBANKAKODU"].ToString();
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.Write("Exception: " + e.Message + " - " + e.StackTrace, LogStatus.Error, "GetMatchedNetHesCodeByIbanOrAccountNo");
                }
            }

            #endregion

            return netHesModel;
        }

        /// <summary>
        /// Returns the PLASIYER_KODU of the current account erpCustomerCode in TBLCASABIT. It
        /// returns an empty string when the code is null or empty, when no row matches, when the
        /// column is NULL (DBNull.ToString gives an empty string), or when the query throws.
        /// </summary>
        public static string GetPlasiyerCodeFromCurrentAccount(string erpCustomerCode)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "GetPlasiyerCodeFromCurrentAccount");

            string plasiyerCode = "";
            if (string.IsNullOrEmpty(erpCustomerCode)) return plasiyerCode;

            try
            {
                var cmdText = "SELECT TOP 1 PLASIYER_KODU FROM TBLCASABIT WHERE CARI_KOD = @erpCustomerCode";

                using (var sqlConnection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (sqlConnection.State != System.Data.ConnectionState.Open) sqlConnection.Open();

                    using (SqlCommand cmd = new SqlCommand(cmdText, sqlConnection))
                    {
                        cmd.Parameters.AddWithValue("erpCustomerCode", erpCustomerCode);

                        var reader = cmd.ExecuteReader();

                        // Only the first row is used, matching the TOP 1 in the query.
                        if (reader.Read())
                        {
                            plasiyerCode = reader["PLASIYER_KODU"].ToString();
                        }
                    }
                }

                return plasiyerCode;
            }
            catch (Exception e)
            {
                Log.Write("Exception: " + e.Message + " - " + e.StackTrace, LogStatus.Error, "GetPlasiyerCodeFromCurrentAccount");
                return string.Empty;
            }
        }

        /// <summary>
        /// Shorter overload with no description fallback and no NETBANKAKODU filter. It queries
        /// TBLBNKHESSABIT for a row whose IBAN or account number matches, and returns null when
        /// nothing is found or the query fails. The IBAN is not passed through IsIbanMatch and
        /// values are not trimmed.
        /// </summary>
        public static string GetMatchedBankCodeByIbanOrAccountNo(string ibanNo, string accountNo, string currency)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "GetMatchedBankCodeByIbanOrAccountNo");

            string erpBankCode = string.Empty;

            #region Match From Erp Db

            if ((!string.IsNullOrEmpty(ibanNo) || !string.IsNullOrEmpty(accountNo)) && !string.IsNullOrEmpty(currency))
            {
                var erpCurrency = Constant.DorlevelCurrencyTypes.First(c => c.Value == currency).Key;

                var cmdText = "SELECT TOP 1 dbo.TRK(NETHESKODU) AS NETHESKODU FROM TBLBNKHESSABIT ";
                // Same currency split as the other lookups. Each branch ends in AND, so the column
                // condition appended next completes the WHERE clause.
                if (currency == "TL" || currency == "TRY")
                {
                    cmdText += "WHERE KILIT <> 'E' AND DURUM=0 AND DOVIZTIPI =0 AND HESAPTIPI IN(0,7,14) AND ";
                }
                else
                {
                    cmdText += "B INNER JOIN DORLEVEL..KUR K ON B.DOVIZTIPI=K.SIRA WHERE B.KILIT <> 'E' AND B.DURUM=0 AND K.NETSISSIRA = @erpCurrency AND B.HESAPTIPI IN(0,7,14) AND ";
                }

                if (!string.IsNullOrEmpty(ibanNo) && !string.IsNullOrEmpty(accountNo))
                {
                    cmdText += "(IBANNO = @ibanNo OR BANKAHESNO = @accountNo)";
                }
                else if (!string.IsNullOrEmpty(ibanNo))
                {
                    cmdText += "IBANNO = @ibanNo";
                }
                else if (!string.IsNullOrEmpty(accountNo))
                {
                    cmdText += " BANKAHESNO = @accountNo";
                }
                else
                {
                    return erpBankCode;
                }

                try
                {
                    using (var sqlConnection = new SqlConnection(AppSettings.DbInfo.Connection))
                    {
                        if (sqlConnection.State != System.Data.ConnectionState.Open) sqlConnection.Open();
                        using (SqlCommand cmd = new SqlCommand(cmdText, sqlConnection))
                        {
                            cmd.Parameters.AddWithValue("erpCurrency", erpCurrency);
                            cmd.Parameters.AddWithValue("ibanNo", (object)ibanNo ?? DBNull.Value);
                            cmd.Parameters.AddWithValue("accountNo", (object)accountNo ?? DBNull.Value);

                            var reader = cmd.ExecuteReader();

                            while (reader.Read())
                            {
                                erpBankCode = reader["NETHESKODU"].ToString();
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.Write("Exception: " + e.Message + " - " + e.StackTrace, LogStatus.Error, "GetMatchedBankCodeByIbanOrAccountNo");
                }
            }

            #endregion

            return erpBankCode != string.Empty ? erpBankCode : null;
        }

        /// <summary>
        /// Finds the ERP customer code for a transaction. It tries, in order: the customer bank
        /// table by IBAN or account number, TBLCASABITEK by identity number, TBLCASABIT by tax
        /// number, and GetErpCustomerCodeFromErpByDescription. Each step runs only while the code
        /// is still empty, and the method returns null when all of them fail.
        /// </summary>
        public static string GetMatchedCustomerCodeByIbanOrAccountNo(string ibanNo, string accountNo, string tckNo, string description, TransactionVoucherType voucherType)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "GetMatchedCustomerCodeByIbanOrAccountNo");

            string erpCustomerCode = string.Empty;

            #region Match From Erp Db

            // No currency is involved here. The customer bank table is matched on IBAN alone when
            // one is given, otherwise on account number, never on both.
            if (!string.IsNullOrEmpty(ibanNo) || !string.IsNullOrEmpty(accountNo))
            {
                var cmdText = "SELECT TOP 1 dbo.TRK(CARIKODU) AS CARIKODU FROM TBLCABNKSABIT WHERE ";
                string ibanOrAccount = ibanNo;
                if (!string.IsNullOrEmpty(ibanNo))
                {
                    cmdText += "IBANNO = @ibanOrAccountNo";
                }
                else if (!string.IsNullOrEmpty(accountNo))
                {
                    cmdText += "BANKAHESNO = @ibanOrAccountNo";
                    ibanOrAccount = accountNo;
                }

                try
                {
                    using (var sqlConnection = new SqlConnection(AppSettings.DbInfo.Connection))
                    {
                        if (sqlConnection.State != System.Data.ConnectionState.Open) sqlConnection.Open();
                        using (SqlCommand cmd = new SqlCommand(cmdText, sqlConnection))
                        {
                            // The chosen value is trimmed before comparison, as in the bank code
                            // lookup.
                            cmd.Parameters.AddWithValue("ibanOrAccountNo", ibanOrAccount?.Trim());

                            var reader = cmd.ExecuteReader();

                            while (reader.Read())
                            {
                                erpCustomerCode = reader["CARIKODU"].ToString();
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.Write("Exception: " + e.Message + " - " + e.StackTrace, LogStatus.Error, "GetMatchedCustomerCodeByIbanOrAccountNo");
                }
            }

            // The ID number lookups and the description fallback do not run for Transfer,
            // so such transactions match only by IBAN or account number.
            if (!string.IsNullOrEmpty(tckNo) && string.IsNullOrEmpty(erpCustomerCode) &&
                (voucherType == TransactionVoucherType.HavaleEft ||
                 voucherType == TransactionVoucherType.Check ||
                 voucherType == TransactionVoucherType.Bill))
            {
                // TOP 1 takes a single customer even if several share this identity number.
                string cmdText = "SELECT top 1 [CARI_KOD] FROM TBLCASABITEK where TCKIMLIKNO = @TCKIMLIKNO";

                // Both identity queries share one try, so a failure in the TBLCASABITEK query also
                // skips the tax-number query and leaves the code empty for the description
                // fallback.
                try
                {
                    using (var sqlConnection = new SqlConnection(AppSettings.DbInfo.Connection))
                    {
                        if (sqlConnection.State != System.Data.ConnectionState.Open) sqlConnection.Open();
                        using (SqlCommand cmd = new SqlCommand(cmdText, sqlConnection))
                        {
                            cmd.Parameters.AddWithValue("TCKIMLIKNO", tckNo);

                            var reader = cmd.ExecuteReader();

                            while (reader.Read())
                            {
                                erpCustomerCode = reader["CARI_KOD"].ToString();
                            }
                        }
                    }

                    //Batch gelen açıklamalı kayıtlarda TC bilgisi VERGI_NUMARASI alanında 
                    if (string.IsNullOrEmpty(erpCustomerCode))
                    {
                        cmdText = "SELECT TOP 1 CARI_KOD " +
                                      " FROM TBLCASABIT where VERGI_NUMARASI = @VERGI_NUMARASI";

                        using (var sqlConnection = new SqlConnection(AppSettings.DbInfo.Connection))
                        {
                            if (sqlConnection.State != System.Data.ConnectionState.Open) sqlConnection.Open();
                            using (SqlCommand cmd = new SqlCommand(cmdText, sqlConnection))
                            {
                                cmd.Parameters.AddWithValue("VERGI_NUMARASI", tckNo);

                                var reader = cmd.ExecuteReader();

                                while (reader.Read())
                                {
                                    erpCustomerCode = reader["CARI_KOD"].ToString();
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.Write("Exception: " + e.Message + " - " + e.StackTrace, LogStatus.Error, "GetMatchedCustomerCodeByIbanOrAccountNo");
                }
            }

            #endregion

            #region Match Erp Db with Desription if Not exist

            if (string.IsNullOrEmpty(erpCustomerCode) && (voucherType == TransactionVoucherType.HavaleEft ||
                                                          voucherType == TransactionVoucherType.Check ||
                                                          voucherType == TransactionVoucherType.Bill))
            {
                //Description içerisinde TC ve VERGİ NO varsa
                erpCustomerCode = GetErpCustomerCodeFromErpByDescription(description);
            }

            #endregion

            // A null returned by the description helper passes through unchanged; an empty code
            // becomes null.
            return erpCustomerCode != string.Empty ? erpCustomerCode : null;
        }

        /// <summary>
        /// Joins the counterparty bank and branch codes with a hyphen, for example "12" and "345"
        /// give "12-345". Only when both are empty is an empty string returned; if just one is
        /// empty the hyphen remains, as in "12-".
        /// </summary>
        public static string GetReceiverBankBranchCode(string oppositeBankCode, string oppositeBranchCode)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "GetReceiverBankBranchCode");
            if (string.IsNullOrEmpty(oppositeBankCode) && string.IsNullOrEmpty(oppositeBranchCode))
                return string.Empty;

            return $"{oppositeBankCode}-{oppositeBranchCode}";
        }

        /// <summary>
        /// Picks the counterparty IBAN when present, otherwise its account number, otherwise an
        /// empty string, so it never returns null.
        /// </summary>
        public static string GetReceiverAccountIban(string oppositeIban, string oppositeAccountNo)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "GetReceiverAccountIban");

            if (!string.IsNullOrEmpty(oppositeIban))
                return oppositeIban;
            else if (!string.IsNullOrEmpty(oppositeAccountNo))
                return oppositeAccountNo;

            return string.Empty;
        }

        /// <summary>
        /// Finds the ERP voucher number and description already booked for a transaction unique id.
        /// Check and Bill first consult VoucherNumberMap and return its number at once. Otherwise a
        /// single query, chosen by type, reads TBLBNKLOGTRA, TBLDEKOTRA, TBLBNKHESTRA or TBLMUHFIS.
        /// A failed query is logged, and the model is returned without values assigned by this
        /// method.
        /// </summary>
        public static FicheModel GetFicheNoByUniqueIdNew(string uniqueId, TransactionVoucherType transactionVoucherType, TransactionVoucherType transactionOldVoucherType,
            string debitOrCredit, DateTime ficheDate, string netHesKodu)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "GetFicheNoByUniqueIdNew");

            FicheModel ficheModel = new FicheModel();
            // A type stored for uniqueId takes precedence; transactionOldVoucherType is used only
            // when the table returns null.
            var transactionVoucherTypeInt = VoucherTypeTable.GetVoucherType(uniqueId) ?? (int)transactionOldVoucherType;

            if (transactionVoucherTypeInt == (int)TransactionVoucherType.Check || transactionVoucherTypeInt == (int)TransactionVoucherType.Bill) //Mail Order
            {
                var statusId = 1;
                if (transactionVoucherTypeInt == (int)TransactionVoucherType.Check) //Mail Order - Esnaftan Alınan Çek
                {
                    // "Credit", "Alacak" and "A" all count as the credit side and select the open
                    // status. Any other value, including null, selects the closed status, so a new
                    // credit spelling must be added here and in the Bill branch below.
                    statusId = debitOrCredit == "Credit" || debitOrCredit == "Alacak" || debitOrCredit == "A" ? (int)TransactionLCDocumentType.ChequeOpn : (int)TransactionLCDocumentType.ChequeClsd;
                }
                if (transactionVoucherTypeInt == (int)TransactionVoucherType.Bill)  //Mail Order - Senetler
                {
                    // Bill uses the promissory-note status pair from TransactionEUCDocumentType
                    // instead of the cheque pair, with the same three credit spellings.
                    statusId = debitOrCredit == "Credit" || debitOrCredit == "Alacak" || debitOrCredit == "A" ? (int)TransactionEUCDocumentType.PnoteOpn : (int)TransactionEUCDocumentType.PnoteClsd;
                }
                // The map is searched by unique id, resolved voucher type and the open or closed
                // status chosen above. This call and the type lookup sit outside the try, so their
                // exceptions reach the caller.
                welriDor.Common.ExternalTables.VoucherNumberMap voucherNumberMapTable = welriDor.Common.ExternalTables.VoucherNumberMap.Instance(AppSettings.DbInfo.Connection, Log);

                //Fiş No bilgisi Sanalpos Dekont aktarımında Voucher_Number_Map Tablosundaki Liste ile kontrol edilir. Fiş no varsa çekilir yoksa aşağıdakiler ile tekrar fiş noları bulunur.
                var erpFicheNoExist = voucherNumberMapTable.GetVoucherNumberMapWithJoin(uniqueId, transactionVoucherTypeInt, statusId);

                // A mapped number fills both number fields, and GeneralExplanation stays
                // unassigned because the table query below is skipped.
                if (!string.IsNullOrEmpty(erpFicheNoExist))
                {
                    ficheModel.ErpFicheNo = erpFicheNoExist;
                    ficheModel.TRK_ErpFicheNo = erpFicheNoExist;
                    return ficheModel;
                }
            }

            // Default query for types not handled below, such as HavaleEft or Transfer: the number
            // comes from the log table joined to TBLBNKHESTRA on ENTEGREFKEY, with the unique id
            // held in YEDEK15.
            string cmdText = "SELECT REFERANSNO, dbo.TRK(REFERANSNO) AS TRK_REFERANSNO, dbo.TRK(logtra.ACIKLAMA) as ACIKLAMA FROM TBLBNKLOGTRA logtra WITH(NOLOCK) INNER JOIN TBLBNKHESTRA hestra WITH(NOLOCK) " +
                                "ON logtra.ENTEGREFKEY = hestra.ENTEGREFKEY WHERE hestra.YEDEK15=@uniqueId";

            // The query is chosen by overwriting in order: Check/Bill, then Other, then the
            // NETHESKODU filter is appended, and PerDiem replaces the whole text last. A
            // PerDiem lookup therefore never filters by netHesKodu. Keep this order if
            // branches are added.
            if (transactionVoucherTypeInt == (int)TransactionVoucherType.Check ||
                transactionVoucherTypeInt == (int)TransactionVoucherType.Bill)
            {
                cmdText = "SELECT TOP 1 hestra.BELGENO AS REFERANSNO, dbo.TRK(hestra.BELGENO) AS TRK_REFERANSNO, dbo.TRK(ACIKLAMA1) AS ACIKLAMA FROM TBLDEKOTRA dekotra WITH(NOLOCK) INNER JOIN TBLBNKHESTRA hestra WITH(NOLOCK) " +
                    " ON dekotra.ENTEGREFKEY = hestra.ENTEGREFKEY WHERE hestra.YEDEK15=@uniqueId";
            }
            if (transactionVoucherTypeInt == (int)TransactionVoucherType.Other)
            {
                cmdText = "SELECT hestra.BELGENO AS REFERANSNO, dbo.TRK(hestra.BELGENO) AS TRK_REFERANSNO, dbo.TRK(hestra.ACIKLAMA) as ACIKLAMA FROM TBLBNKHESTRA hestra WITH(NOLOCK) WHERE hestra.YEDEK15=@uniqueId";
            }
            // Every query that can be in place at this point aliases TBLBNKHESTRA as hestra, so
            // the appended filter is valid for each of them.
            if (!string.IsNullOrEmpty(netHesKodu))
            {
                cmdText += " and hestra.NETHESKODU=@netHesKodu";
            }
            if (transactionVoucherTypeInt == (int)TransactionVoucherType.PerDiem)
            {
                // Only the date part of ficheDate is kept, so the TARIH literal always carries a
                // time of midnight.
                string formatedficheDate = ficheDate.Date.ToString("yyyy-MM-dd HH:mm:ss.fff");
                cmdText = "SELECT TOP 1 FISNO AS REFERANSNO, dbo.TRK(FISNO) AS TRK_REFERANSNO, dbo.TRK(ACIKLAMA2) AS ACIKLAMA FROM TBLMUHFIS WITH(NOLOCK) WHERE GUID=@uniqueId AND TARIH='" + formatedficheDate + "'";
            }
            try
            {
                using (var sqlConnection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (sqlConnection.State != System.Data.ConnectionState.Open) sqlConnection.Open();

                    using (var cmd = new SqlCommand(cmdText, sqlConnection))
                    {
                        cmd.Parameters.AddWithValue("uniqueId", uniqueId);
                        // netHesKodu is bound for every query, as DBNull.Value when null; query
                        // texts that do not name it ignore the parameter.
                        cmd.Parameters.AddWithValue("netHesKodu", (object)netHesKodu ?? DBNull.Value);

                        using (var reader = cmd.ExecuteReader())
                        {
                            // The default and Other queries have no TOP 1, so when several rows
                            // match, the last one read fills the model.
                            while (reader.Read())
                            {
                                ficheModel.ErpFicheNo = reader["REFERANSNO"].ToString();
                                ficheModel.TRK_ErpFicheNo = reader["TRK_REFERANSNO"].ToString();
                                ficheModel.GeneralExplanation = reader["ACIKLAMA"].ToString();
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Write("Exception: " + e.Message + " - " + e.StackTrace, LogStatus.Error, "GetFicheNoByUniqueIdNew");
            }

            // Written both after success and after a caught query failure, but not when a mapped
            // number was returned early.
            Log.Write("Method bitti.", LogStatus.Info, "GetFicheNoByUniqueIdNew");
            return ficheModel;
        }

        /// <summary>
        /// Same lookup as GetFicheNoByUniqueIdNew but returns only the dbo.TRK form of the number.
        /// Here Other shares the Check/Bill query, and there is no NETHESKODU filter. Returns an
        /// empty string when nothing is found or the query fails.
        /// </summary>
        public static string GetFicheNoByUniqueId(string uniqueId, TransactionVoucherType transactionVoucherType, TransactionVoucherType transactionOldVoucherType,
            string debitOrCredit, DateTime ficheDate)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "GetFicheNoByUniqueId");

            var erpFicheNo = string.Empty;

            // Type resolution is the same as in GetFicheNoByUniqueIdNew: the stored type first,
            // the caller's old type otherwise.
            var transactionVoucherTypeInt = VoucherTypeTable.GetVoucherType(uniqueId) ?? (int)transactionOldVoucherType;

            if (transactionVoucherTypeInt == (int)TransactionVoucherType.Check || transactionVoucherTypeInt == (int)TransactionVoucherType.Bill) //Mail Order
            {
                var statusId = 1;
                if (transactionVoucherTypeInt == (int)TransactionVoucherType.Check) //Mail Order - Esnaftan Alınan Çek
                {
                    statusId = debitOrCredit == "Credit" || debitOrCredit == "Alacak" || debitOrCredit == "A" ? (int)TransactionLCDocumentType.ChequeOpn : (int)TransactionLCDocumentType.ChequeClsd;
                }
                if (transactionVoucherTypeInt == (int)TransactionVoucherType.Bill)  //Mail Order - Senetler
                {
                    statusId = debitOrCredit == "Credit" || debitOrCredit == "Alacak" || debitOrCredit == "A" ? (int)TransactionEUCDocumentType.PnoteOpn : (int)TransactionEUCDocumentType.PnoteClsd;
                }
                welriDor.Common.ExternalTables.VoucherNumberMap voucherNumberMapTable = welriDor.Common.ExternalTables.VoucherNumberMap.Instance(AppSettings.DbInfo.Connection, Log);

                //Fiş No bilgisi Sanalpos Dekont aktarımında Voucher_Number_Map Tablosundaki Liste ile kontrol edilir. Fiş no varsa çekilir yoksa aşağıdakiler ile tekrar fiş noları bulunur.
                var erpFicheNoExist = voucherNumberMapTable.GetVoucherNumberMapWithJoin(uniqueId, transactionVoucherTypeInt, statusId);

                if (!string.IsNullOrEmpty(erpFicheNoExist))
                {
                    // The mapped number is returned as stored, without dbo.TRK being applied here.
                    return erpFicheNoExist;
                }
            }

            // Default query for the remaining types; the log table's REFERANSNO is returned
            // through dbo.TRK.
            string cmdText = "SELECT dbo.TRK(REFERANSNO) AS REFERANSNO FROM TBLBNKLOGTRA logtra WITH(NOLOCK) INNER JOIN TBLBNKHESTRA hestra WITH(NOLOCK) " +
                 "ON logtra.ENTEGREFKEY = hestra.ENTEGREFKEY WHERE hestra.YEDEK15=@uniqueId";

            // Check, Bill and Other all read BELGENO directly from TBLBNKHESTRA.
            // PerDiem is checked afterwards and overrides this choice.
            if (transactionVoucherTypeInt == (int)TransactionVoucherType.Check ||
                transactionVoucherTypeInt == (int)TransactionVoucherType.Bill ||
                transactionVoucherTypeInt == (int)TransactionVoucherType.Other)
            {
                cmdText = "SELECT TOP 1 dbo.TRK(BELGENO) AS REFERANSNO FROM TBLBNKHESTRA WITH(NOLOCK) WHERE YEDEK15=@uniqueId";
            }
            if (transactionVoucherTypeInt == (int)TransactionVoucherType.PerDiem)
            {
                string formatedficheDate = ficheDate.Date.ToString("yyyy-MM-dd HH:mm:ss.fff");
                // As in the New variant, only the date part is used, so TARIH is compared at
                // midnight.
                cmdText = "SELECT TOP 1 dbo.TRK(FISNO) AS REFERANSNO FROM TBLMUHFIS WITH(NOLOCK) WHERE GUID=@uniqueId AND TARIH='" + formatedficheDate + "'";
            }
            try
            {
                using (var sqlConnection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (sqlConnection.State != System.Data.ConnectionState.Open) sqlConnection.Open();

                    using (var cmd = new SqlCommand(cmdText, sqlConnection))
                    {
                        cmd.Parameters.AddWithValue("uniqueId", uniqueId);

                        using (var reader = cmd.ExecuteReader())
                        {
                            // The default query has no TOP 1, so the last matching row read is the
                            // one returned.
                            while (reader.Read())
                            {
                                erpFicheNo = reader["REFERANSNO"].ToString();
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Write("Exception: " + e.Message + " - " + e.StackTrace, LogStatus.Error, "GetFicheNoByUniqueId");
            }

            return erpFicheNo;
        }

        public static bool IsLocalCurrency(string currency)
        {
            return true;
        }

        #endregion
    }
}
