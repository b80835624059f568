/*
 * Reads ERP bank account data from SQL Server and writes the status of bank log records. Each
 * method opens its own connection from AppSettings.DbInfo.Connection and runs one parameterized
 * command. Errors are caught and logged through Log, and the method returns its default, partly
 * filled or false result instead of throwing. The numeric currency field DOVIZTIPI is turned into
 * a currency value through Constant.DorlevelCurrencyTypes, or that table maps a value back to its
 * key. Two static screen instances are also kept here for the process code to share.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using welriDor.Common.Models;
using welriDor.Common.Models.Enums;
using welriDor.Common.Utility;
using Newtonsoft.Json;

namespace fenmeLia.Process
{
    public partial class ProcessHelper
    {
        /// <summary>
        /// Single shared instances. Logic shows its user messages through NotificationScreen.
        /// </summary>
        public static readonly LoadingScreen LoadingScreen = LoadingScreen.Instance;
        public static readonly NotificationScreen NotificationScreen = NotificationScreen.Instance;
        /// <summary>
        /// Reads a customer card joined to its bank account rows. Each row adds its IBAN, account
        /// number and currency to the lists, in the same order. On any error the failure is logged
        /// and a partly filled or empty model is returned instead of throwing.
        /// </summary>
        public static AccountDefinitionModalList GetErpCustomerCodeFromDb(string erpCustomerCode)
        {
            string query = "SELECT CARI_KOD, dbo.TRK(CARI_ISIM) as CARI_ISIM, bankaSabit.IBANNO AS IBANNO, bankaSabit.BANKAHESNO AS BANKAHESNO, bankaSabit.YEDEK3 AS DOVIZTIPI " +
            " FROM TBLCASABIT sabit WITH(NOLOCK) " +
            "INNER JOIN TBLCABNKSABIT bankaSabit WITH(NOLOCK) ON sabit.CARI_KOD = bankaSabit.CARIKODU " +
            "WHERE sabit.CARI_KOD=@code";
            AccountDefinitionModalList data = new AccountDefinitionModalList();
            try
            {
                using (var connection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    // A newly created SqlConnection starts closed, so Open always runs here.
                    if (connection.State != ConnectionState.Open)
                        connection.Open();
                    using (var command = new SqlCommand(query, connection))
                    {
                        command.Parameters.AddWithValue("code", erpCustomerCode);

                        SqlDataReader dataReader = command.ExecuteReader();
                        while (dataReader.Read())
                        {
                            // Code and Title are written again on every row. Every row belongs to
                            // the same CARI_KOD, so the last row's values are the ones kept.
                            data.Code = dataReader["CARI_KOD"].Equals(DBNull.Value) ? "" : dataReader["CARI_KOD"].ToString();
                            data.Title = dataReader["CARI_ISIM"].Equals(DBNull.Value) ? "" : dataReader["CARI_ISIM"].ToString();
                            // The lists are created on the first row. With no matching row they
                            // keep whatever the new model holds. With two rows each list gets two
                            // items, and index i in Iban, AccountNo and Currency belongs to row i.
                            data.Iban ??= new List<string>();
                            data.Iban.Add(dataReader["IBANNO"].Equals(DBNull.Value) ? "" : dataReader["IBANNO"].ToString());
                            data.AccountNo ??= new List<string>();
                            data.AccountNo.Add(dataReader["BANKAHESNO"].Equals(DBNull.Value) ? "" : dataReader["BANKAHESNO"].ToString());
                            data.Currency ??= new List<string>();
                            // A null DOVIZTIPI maps to key 0. First throws if the key has no entry
                            // in DorlevelCurrencyTypes, and the catch below then logs it.
                            data.Currency.Add(Constant.DorlevelCurrencyTypes.First(c => c.Key == Convert.ToInt16(dataReader["DOVIZTIPI"].Equals(DBNull.Value) ? "0" : dataReader["DOVIZTIPI"].ToString())).Value);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Write($"Exception: {e.Message} - {e.StackTrace}", LogStatus.Error, "GetErpCustomerCodeFromDb");
            }
            return data;
        }
        public static AccountDefinitionModal GetErpBankCodeFromDb(string netHesCode)
        {
            // TOP 1 makes the loop run at most once. With no row, the fresh model is returned
            // unchanged and even Code is left unset.
            string query = "SELECT TOP 1 NETMUHKODU, ACIKLAMA, IBANNO, DOVIZTIPI, BANKAHESNO " +
             " FROM TBLBNKHESSABIT WHERE NETHESKODU = @code ";
            AccountDefinitionModal data = new AccountDefinitionModal();
            try
            {
                using (var connection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (connection.State != ConnectionState.Open)
                        connection.Open();
                    using (var command = new SqlCommand(query, connection))
                    {
                        command.Parameters.AddWithValue("code", netHesCode);

                        SqlDataReader dataReader = command.ExecuteReader();
                        while (dataReader.Read())
                        {
                            // Code is taken from the argument, not from a column.
                            data.Code = netHesCode;
                            data.Iban = dataReader["IBANNO"].Equals(DBNull.Value) ? "" : dataReader["IBANNO"].ToString();
                            // As in the customer query, a null DOVIZTIPI maps to key 0.
                            data.Currency = Constant.DorlevelCurrencyTypes.First(c => c.Key == Convert.ToInt16(dataReader["DOVIZTIPI"].Equals(DBNull.Value) ? "0" : dataReader["DOVIZTIPI"].ToString())).Value;
                            data.AccountNo = dataReader["BANKAHESNO"].Equals(DBNull.Value) ? "" : dataReader["BANKAHESNO"].ToString();
                            data.AccountName = dataReader["ACIKLAMA"].Equals(DBNull.Value) ? "" : dataReader["ACIKLAMA"].ToString();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Write($"Exception: {e.Message} - {e.StackTrace}", LogStatus.Error, "GetErpBankCodeFromDb");
            }
            return data;
        }
        public static ErpBankCode GetMatchedBankCodeAndNameByIbanOrAccountNumber(string iban, string accountNo, string currency)
        {
            ErpBankCode bankCode = new ErpBankCode();
            // Throws before the try if the currency is not in DorlevelCurrencyTypes, so the caller
            // sees that exception.
            short erpCurrencyKod = Constant.DorlevelCurrencyTypes.First(c => c.Value == currency).Key;
            string query = @"SELECT TOP 1 dbo.TRK(NETHESKODU) AS NETHESKODU, ACIKLAMA FROM TBLBNKHESSABIT ";
            // "TL" and "TRY" filter on DOVIZTIPI = 0 directly. Any other currency joins the KUR
            // table so that K.NETSISSIRA must equal the key found above. Both branches keep only
            // accounts with KILIT other than 'E', DURUM 0 and HESAPTIPI 0, 7 or 14.
            if (currency == "TL" || currency == "TRY")
            {
                query += @"WHERE KILIT <> 'E' AND DURUM=0 AND DOVIZTIPI =0 AND HESAPTIPI IN(0,7,14)";

            }
            else
            {
                query += @"B INNER JOIN DORLEVEL..KUR K ON B.DOVIZTIPI=K.SIRA WHERE B.KILIT <> 'E' AND B.DURUM=0 AND K.NETSISSIRA = @erpCurrency AND B.HESAPTIPI IN(0,7,14)";

            }
            string ibanOrAccount = iban;
            // An IBAN that matches the pattern takes precedence. Otherwise a non-empty account
            // number is used. If neither applies, no identifier filter is added, and TOP 1 returns
            // the first account that passes the currency filter.
            if (CommonHelper.IsIbanMatch(iban) && !string.IsNullOrEmpty(iban))
            {
                query += @" AND IBANNO = @ibanOrAccountNo";
            }
            else if (!string.IsNullOrEmpty(accountNo))
            {
                query += @" AND BANKAHESNO = @ibanOrAccountNo";
                ibanOrAccount = accountNo;
            }
            try
            {
                using (var connection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (connection.State != ConnectionState.Open)
                        connection.Open();
                    using (var command = new SqlCommand(query, connection))
                    {
                        // Both parameters are always added, though each query text references only
                        // some of them. The identifier is trimmed before it is bound.
                        command.Parameters.AddWithValue("ibanOrAccountNo", ibanOrAccount?.Trim());
                        command.Parameters.AddWithValue("erpCurrency", erpCurrencyKod);
                        SqlDataReader dataReader = command.ExecuteReader();
                        while (dataReader.Read())
                        {
                            // With no row, code and title keep the defaults of the new
                            // ErpBankCode.
                            bankCode.code = dataReader["NETHESKODU"].ToString();
                            bankCode.title = dataReader["ACIKLAMA"].ToString();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Write($"Exception: {e.Message} - {e.StackTrace}", LogStatus.Error, "GetMatchedBankCodeAndNameByIbanOrAccountNumber");
            }

            return bankCode;
        }
        public static string GetIbansFromCustomerCard(string erpCustomerCode)
        {
            // Uses the same customer-to-bank join as GetErpCustomerCodeFromDb but selects only
            // IBANNO.
            string query = "SELECT bankaSabit.IBANNO AS IBANNO FROM TBLCASABIT sabit WITH(NOLOCK) INNER JOIN TBLCABNKSABIT bankaSabit WITH(NOLOCK) ON sabit.CARI_KOD = bankaSabit.CARIKODU WHERE sabit.CARI_KOD=@code";

            List<string> ibans = new List<string>();
            try
            {
                using (var connection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (connection.State != System.Data.ConnectionState.Open)
                        connection.Open();
                    using (var command = new SqlCommand(query, connection))
                    {
                        command.Parameters.AddWithValue("code", erpCustomerCode);

                        SqlDataReader dataReader = command.ExecuteReader();
                        while (dataReader.Read())
                        {
                            // DBNull.ToString() yields an empty string, so a null IBAN is added as
                            // "".
                            ibans.Add(dataReader["IBANNO"].ToString());
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Write($"Exception: {e.Message} - {e.StackTrace}", LogStatus.Error, "GetIbansFromCustomerCard");
            }
            // Always returns a JSON array string. After an error it holds the IBANs read before
            // the failure, or is "[]".
            return JsonConvert.SerializeObject(ibans);
        }
        public static bool UpdateFicheStatus(string ficheNo, int status)
        {
            // Sets DURUM on every TBLBNKLOGTRA row with this REFERANSNO.
            string query = @"UPDATE TBLBNKLOGTRA SET DURUM = @status WHERE REFERANSNO = @ficheNo";
            try
            {
                using (var connection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (connection.State != ConnectionState.Open)
                        connection.Open();
                    using (var command = new SqlCommand(query, connection))
                    {
                        command.Parameters.AddWithValue("ficheNo", ficheNo);
                        command.Parameters.AddWithValue("status", status);
                        command.ExecuteNonQuery();
                    }
                }
                // True means the command ran without an exception. The affected row count is not
                // checked, so a reference number that matches no row also returns true.
                return true;
            }
            catch (Exception e)
            {
                Log.Write($"Exception: {e.Message} - {e.StackTrace}", LogStatus.Error, "UpdateFicheStatus");
                return false;
            }
        }
    }
}
