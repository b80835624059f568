/*
 * Opens ERP pick-lists and reads company parameters, currency mappings, bank account details and
 * customer account details from SQL Server. Each lookup method builds a new DorlevelNetLookUp with
 * its columns, caption, view and optional filter. It passes that descriptor to
 * AppHelper.Instance().OpenLookUp and returns the result_Data value from the JSON text that comes
 * back. Each query method opens its own SqlConnection from AppSettings.DbInfo.Connection and runs
 * one statement. It keeps the value from the last row read and falls back to an empty string, 0,
 * false or a freshly created model when nothing matches. RunThreadSafely runs a delegate on the
 * thread that owns a given WinForms control.
 */
using welriDor.Common.Models.Enums;
using fenmeLia.VeldaTia;
using fenmeLia.Models;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace fenmeLia.Process
{
    public partial class ProcessHelper
    {
        #region DORLEVEL Penceresi Açma

        /// <summary>
        /// Proje Lookup Acar
        /// </summary>
        public static string GetProjectCodeFromLookUp()
        {
            Log.Write("Method çağrıldı.");
            // A new descriptor is built on every call, so the settings of one lookup never carry
            // over to the next; the code column is added first and the description column second.
            VeldaTia.Models.DorlevelNetLookUp dorlevelNetLookUp = new VeldaTia.Models.DorlevelNetLookUp();
            dorlevelNetLookUp.LookUpFields.Add(new VeldaTia.Models.DorlevelLookUpFields()
            {
                FieldCaption = "Proje Kodu",
                FieldName = "PROJE_KODU",
                FieldType = 1
            });

            dorlevelNetLookUp.LookUpFields.Add(new VeldaTia.Models.DorlevelLookUpFields()
            {
                FieldCaption = "Aciklama",
                FieldName = "PROJE_ACIKLAMA",
                FieldType = 1
            });

            dorlevelNetLookUp.LookUpCation = "Proje Kodlari";
            dorlevelNetLookUp.ReturnIndex = 1;
            dorlevelNetLookUp.ViewName = "PROJE";
            // The filter text goes to the lookup as written, so only rows whose TUR column equals
            // 'M' are offered.
            dorlevelNetLookUp.WhereClause = "TUR='M'";

            // OpenLookUp blocks until it returns a JSON string, and the chosen value is read from
            // that string below.
            var lookUp = AppHelper.Instance().OpenLookUp(dorlevelNetLookUp);



            // JObject.Parse throws if the returned text is not a JSON object; nothing here catches
            // that, so the exception reaches the caller.
            dynamic jsonObj = Newtonsoft.Json.Linq.JObject.Parse(lookUp);
            // The dynamic result_Data member is converted to string at this assignment, and that
            // string is what the method returns.
            string result = jsonObj.result_Data;
            return result;
        }

        /// <summary>
        /// Muh Ref Lookup Acar
        /// </summary>
        public static string GetMuhRefCodeFromLookUp()
        {
            Log.Write("Method çağrıldı.");
            VeldaTia.Models.DorlevelNetLookUp dorlevelNetLookUp = new VeldaTia.Models.DorlevelNetLookUp();
            dorlevelNetLookUp.LookUpFields.Add(new VeldaTia.Models.DorlevelLookUpFields()
            {
                FieldCaption = "Muhasebe Ref. Kodu",
                FieldName = "GRUP_KOD",
                FieldType = 1
            });

            dorlevelNetLookUp.LookUpFields.Add(new VeldaTia.Models.DorlevelLookUpFields()
            {
                FieldCaption = "Isim",
                FieldName = "GRUP_ISIM ",
                FieldType = 1
            });

            dorlevelNetLookUp.LookUpCation = "Muhasebe Referans Kodlari";
            dorlevelNetLookUp.ReturnIndex = 1;
            dorlevelNetLookUp.ViewName = "MUHAREF";
            // The filter admits rows shared by all branches (SUBE_KODU=-1) plus rows of the
            // current branch; with Branch 3 the clause reads "SUBE_KODU=-1 OR SUBE_KODU=3".
            dorlevelNetLookUp.WhereClause = "SUBE_KODU=-1 OR SUBE_KODU=" + AppSettings.FirmInfo.Branch;

            var lookUp = AppHelper.Instance().OpenLookUp(dorlevelNetLookUp);


            dynamic jsonObj = Newtonsoft.Json.Linq.JObject.Parse(lookUp);
            string result = jsonObj.result_Data;
            return result;
        }

        /// <summary>
        /// Plasiyer Lookup Acar
        /// </summary>
        public static string GetPlasiyerCodeFromLookUp()
        {
            Log.Write("Method çağrıldı.");
            VeldaTia.Models.DorlevelNetLookUp dorlevelNetLookUp = new VeldaTia.Models.DorlevelNetLookUp();
            dorlevelNetLookUp.LookUpFields.Add(new VeldaTia.Models.DorlevelLookUpFields()
            {
                FieldCaption = "Plasiyer Kodu",
                FieldName = "PLASIYER_KODU",
                FieldType = 1
            });

            dorlevelNetLookUp.LookUpFields.Add(new VeldaTia.Models.DorlevelLookUpFields()
            {
                FieldCaption = "Aciklama",
                FieldName = "PLASIYER_ACIKLAMA",
                FieldType = 1
            });

            dorlevelNetLookUp.LookUpCation = "Plasiyer Kodlari";
            dorlevelNetLookUp.ReturnIndex = 1;
            // No WhereClause is set, so unlike the project, accounting reference and accounting
            // code lookups this list is not filtered by branch or type.
            dorlevelNetLookUp.ViewName = "CARIPLASIYER";

            var lookUp = AppHelper.Instance().OpenLookUp(dorlevelNetLookUp);

            dynamic jsonObj = Newtonsoft.Json.Linq.JObject.Parse(lookUp);
            string result = jsonObj.result_Data;
            return result;
        }

        /// <summary>
        /// Credit Card No Lookup Acar
        /// </summary>
        public static string GetCreditCardNoFromLookUp()
        {
            Log.Write("Method çağrıldı.");
            VeldaTia.Models.DorlevelNetLookUp dorlevelNetLookUp = new VeldaTia.Models.DorlevelNetLookUp();
            dorlevelNetLookUp.LookUpFields.Add(new VeldaTia.Models.DorlevelLookUpFields()
            {
                FieldCaption = "Kart Kodu",
                FieldName = "KRTKODU",
                FieldType = 1
            });

            dorlevelNetLookUp.LookUpFields.Add(new VeldaTia.Models.DorlevelLookUpFields()
            {
                FieldCaption = "Aciklama",
                FieldName = "ACIKLAMA",
                FieldType = 1
            });

            // This lookup shows three columns, the bank code being the third, added after the card
            // code and description.
            dorlevelNetLookUp.LookUpFields.Add(new VeldaTia.Models.DorlevelLookUpFields()
            {
                FieldCaption = "Banka Kodu",
                FieldName = "NETBANKAKODU",
                FieldType = 1
            });

            dorlevelNetLookUp.LookUpCation = "Kredi Karti Rehber";
            dorlevelNetLookUp.ReturnIndex = 1;
            dorlevelNetLookUp.ViewName = "KRTMAS";

            var lookUp = AppHelper.Instance().OpenLookUp(dorlevelNetLookUp);

            dynamic jsonObj = Newtonsoft.Json.Linq.JObject.Parse(lookUp);
            string result = jsonObj.result_Data;
            return result;
        }

        /// <summary>
        /// SAFE DEPOSIT LookUp'ı açar.
        /// </summary>
        public static string GetSafeDepositCodeFromLookUp(string dovizTipi)
        {
            Log.Write("Method çağrıldı.");
            VeldaTia.Models.DorlevelNetLookUp dorlevelNetLookUp = new VeldaTia.Models.DorlevelNetLookUp();
            dorlevelNetLookUp.LookUpFields.Add(new VeldaTia.Models.DorlevelLookUpFields()
            {
                FieldCaption = "Kasa Kodu",
                FieldName = "KSMAS_KOD",
                FieldType = 1
            });

            dorlevelNetLookUp.LookUpFields.Add(new VeldaTia.Models.DorlevelLookUpFields()
            {
                FieldCaption = "Kasa Adı",
                FieldName = "KSMAS_NAME",
                FieldType = 1
            });
            dorlevelNetLookUp.LookUpCation = "Kasa Kodu Rehber";
            dorlevelNetLookUp.ReturnIndex = 1;
            // dovizTipi is placed inside IN ( ) without change, so callers pass a comma-separated
            // list of currency type numbers; "0,1" produces "DOVIZTIPI IN (0,1)".
            dorlevelNetLookUp.WhereClause = "DOVIZTIPI IN (" + dovizTipi + ")";

            dorlevelNetLookUp.ViewName = "KASAMAS";

            var lookUp = AppHelper.Instance().OpenLookUp(dorlevelNetLookUp);

            dynamic jsonObj = Newtonsoft.Json.Linq.JObject.Parse(lookUp);
            string result = jsonObj.result_Data;
            return result;
        }
        #endregion

        /// <summary>
        ///  PROJELEMELI ALANINI KONTROL EDER
        /// </summary>
        internal static bool IsOpenProjectApp()
        {
            Log.Write("Method çağrıldı.");
            // TOP 1 has no ORDER BY, so when both the shared row (-1) and the branch row exist,
            // the query does not specify which of the two supplies YEDEK11.
            string query = "SELECT TOP 1 YEDEK11" +             //PROJELEMELI ALANINI ALIR
                                 " FROM TBLPARAM" +
                                 " WHERE SUBE_KODU=-1 OR SUBE_KODU=" + AppSettings.FirmInfo.Branch;

            string resultValue = string.Empty;

            using (SqlConnection connection = new SqlConnection(AppSettings.DbInfo.Connection))
            {
                // A newly constructed SqlConnection is closed, so this check always leads to Open
                // here.
                if (connection.State != ConnectionState.Open)
                    connection.Open();

                using (SqlCommand command = new SqlCommand(query, connection))
                {
                    // The reader is consumed in a loop that keeps the last value read; with TOP 1
                    // there is at most one row.
                    SqlDataReader sqlReader = command.ExecuteReader();

                    while (sqlReader.Read())
                    {
                        resultValue = sqlReader["YEDEK11"].ToString();
                    }
                }
            }

            // Only the exact text "E" yields true; "e", any other letter, a NULL column
            // (DBNull.ToString() gives "") or no row at all yield false.
            return !string.IsNullOrEmpty(resultValue) && resultValue == "E";
        }

        /// <summary>
        ///  MUH REF ALANINI KONTROL EDER
        /// </summary>
        internal static bool IsOpenMuhRefApp()
        {
            Log.Write("Method çağrıldı.");
            // The branch row is joined to the accounting parameters of its business
            // (ISLETME_KODU), so the REF flag comes from the business the current branch belongs
            // to.
            string query = "SELECT TOP 1 MUH.REF" +
                                 " FROM TBLMUHAPRM AS MUH" +
                                 " INNER JOIN TBLSUBELER AS SUBE ON MUH.ISLETME_KODU = SUBE.ISLETME_KODU" +
                                 " WHERE SUBE.SUBE_KODU=-1 OR SUBE.SUBE_KODU=" + AppSettings.FirmInfo.Branch;

            string resultValue = string.Empty;

            using (SqlConnection connection = new SqlConnection(AppSettings.DbInfo.Connection))
            {
                if (connection.State != ConnectionState.Open)
                    connection.Open();

                using (SqlCommand command = new SqlCommand(query, connection))
                {
                    SqlDataReader sqlReader = command.ExecuteReader();

                    while (sqlReader.Read())
                    {
                        // The result column is named REF, without the MUH alias, so the reader
                        // looks it up by that bare name.
                        resultValue = sqlReader["REF"].ToString();
                    }
                }
            }

            return !string.IsNullOrEmpty(resultValue) && resultValue == "E";
        }

        /// <summary>
        ///  PLASIYER ALANINI KONTROL EDER
        /// </summary>
        internal static bool IsOpenPlasiyerApp()
        {
            Log.Write("Method çağrıldı.");
            // Same branch filter and ordering rule as the project check, applied to the
            // PLASIYER_VAR column.
            string query = "SELECT TOP 1 PLASIYER_VAR" +             //PLASIYERLI ALANINI ALIR
                                 " FROM TBLPARAM" +
                                 " WHERE SUBE_KODU=-1 OR SUBE_KODU=" + AppSettings.FirmInfo.Branch;

            string resultValue = string.Empty;
            using (SqlConnection connection = new SqlConnection(AppSettings.DbInfo.Connection))
            {
                if (connection.State != ConnectionState.Open)
                    connection.Open();

                using (SqlCommand command = new SqlCommand(query, connection))
                {
                    SqlDataReader sqlReader = command.ExecuteReader();

                    while (sqlReader.Read())
                    {
                        resultValue = sqlReader["PLASIYER_VAR"].ToString();
                    }
                }
            }

            // As with the other checks, only "E" counts as enabled.
            return !string.IsNullOrEmpty(resultValue) && resultValue == "E";
        }

        /// <summary>
        /// Dorlevel Dövizinin Intranet Banking'te numarasını verir.
        /// </summary>
        internal static int GetDorlevelCurrencyNumber(int currency)
        {
            Log.Write("Method çağrıldı.");
            // Maps an ERP currency number (NETSISSIRA) to the KUR row number (SIRA).
            // GetCurrencyNumberFromDorlevelNumber does the reverse.
            string query = "SELECT TOP 1 SIRA" +
                                 " FROM DORLEVEL..KUR" +
                                 " WHERE NETSISSIRA=" + currency;

            // Stays 0 when no KUR row has this NETSISSIRA, so callers get 0 for an unknown ERP
            // currency.
            int resultValue = 0;
            using (SqlConnection connection = new SqlConnection(AppSettings.DbInfo.Connection))
            {
                if (connection.State != ConnectionState.Open)
                    connection.Open();

                using (SqlCommand command = new SqlCommand(query, connection))
                {
                    SqlDataReader sqlReader = command.ExecuteReader();

                    while (sqlReader.Read())
                    {
                        // A NULL SIRA becomes an empty string, which Convert.ToInt32 rejects with
                        // a FormatException; this method has no try/catch, so the error reaches
                        // the caller.
                        resultValue = Convert.ToInt32(sqlReader["SIRA"].ToString());
                    }
                }
            }

            return resultValue;
        }

        /// <summary>
        /// Dorlevel Dövizinin Intranet Banking'te ismini verir.
        /// </summary>
        internal static string GetDorlevelCurrencyName(int currency)
        {
            Log.Write("Method çağrıldı.");
            // The filter is on SIRA, so the argument must be a KUR row number such as the output
            // of GetDorlevelCurrencyNumber, not the raw ERP currency number.
            string query = "SELECT TOP 1 ISIM" +
                                 " FROM DORLEVEL..KUR" +
                                 " WHERE SIRA=" + currency;

            // An empty string is returned when no KUR row has this SIRA.
            string resultValue = "";
            using (SqlConnection connection = new SqlConnection(AppSettings.DbInfo.Connection))
            {
                if (connection.State != ConnectionState.Open)
                    connection.Open();

                using (SqlCommand command = new SqlCommand(query, connection))
                {
                    SqlDataReader sqlReader = command.ExecuteReader();

                    while (sqlReader.Read())
                    {
                        resultValue = sqlReader["ISIM"].ToString();
                    }
                }
            }
            return resultValue;
        }

        /// <summary>
        /// Dövüzün Intranet Banking'te numarasını verir.
        /// </summary>
        internal static int GetCurrencyNumberFromDorlevelNumber(int currency)
        {
            Log.Write("Method çağrıldı.");
            // Takes a KUR row number (SIRA) and returns its ERP number (NETSISSIRA), e.g. the SIRA
            // obtained from GetDorlevelCurrencyNumber maps back to the original ERP number.
            string query = "SELECT TOP 1 NETSISSIRA" +
                                 " FROM DORLEVEL..KUR" +
                                 " WHERE SIRA=" + currency;

            // 0 means no match, as in GetDorlevelCurrencyNumber.
            int resultValue = 0;
            using (SqlConnection connection = new SqlConnection(AppSettings.DbInfo.Connection))
            {
                if (connection.State != ConnectionState.Open)
                    connection.Open();

                using (SqlCommand command = new SqlCommand(query, connection))
                {
                    SqlDataReader sqlReader = command.ExecuteReader();

                    while (sqlReader.Read())
                    {
                        // As in GetDorlevelCurrencyNumber, a NULL value would make Convert.ToInt32
                        // throw and the exception would leave the method.
                        resultValue = Convert.ToInt32(sqlReader["NETSISSIRA"].ToString());
                    }
                }
            }

            return resultValue;
        }
        public static BnkHesSabitDetail GetBnkHesSabitDetailFromBankCode(string erpBankCode)
        {
            Log.Write("Method çağrıldı.");
            // The object is created before the query, so callers always receive an instance; with
            // no matching row or on an error its properties stay as the constructor left them.
            BnkHesSabitDetail result = new BnkHesSabitDetail();
            try
            {
                // The code is passed as a parameter, and the described column is aliased Aciklama
                // so the reader below can fetch it by that name.
                string query = "SELECT TOP 1 IBANNO,BANKAHESNO,DOVIZTIPI, dbo.TRK(ACIKLAMA) AS Aciklama" +        //BNKHESSABİT TABLOSUNDAKİ İBAN NOYU BUL
               " FROM TBLBNKHESSABIT" +
               " WHERE NETHESKODU= @erpBankCode";


                using (SqlConnection connection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (connection.State != ConnectionState.Open)
                        connection.Open();

                    using (SqlCommand command = new SqlCommand(query, connection))
                    {
                        // Null becomes an empty string because a parameter added with a null value
                        // has no value to send and the command would fail; an empty code simply
                        // matches no row.
                        command.Parameters.AddWithValue("@erpBankCode", erpBankCode ?? string.Empty);
                        SqlDataReader sqlReader = command.ExecuteReader();

                        while (sqlReader.Read())
                        {
                            result.IbanNo = sqlReader["IBANNO"].ToString();
                            result.BankaHesNo = sqlReader["BANKAHESNO"].ToString();
                            // If DOVIZTIPI is NULL or not numeric this conversion throws after
                            // IbanNo and BankaHesNo are set, so the caller gets a half-filled
                            // object once the catch below has logged the error.
                            result.DovizTipi = Convert.ToInt32(sqlReader["DOVIZTIPI"].ToString());
                            // NetHesKodu echoes the input only when a row was found, so an empty
                            // NetHesKodu on the result signals that no account matched.
                            result.NetHesKodu = erpBankCode;
                            result.Aciklama = sqlReader["Aciklama"].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged and swallowed, and the result is still returned; callers
                // cannot tell a failed query from a missing account except by inspecting the
                // fields.
                Log.Write("Exception: " + ex.Message + " - " + ex.StackTrace, LogStatus.Error);
            }
            return result;

        }

        public static int GetCreditCardDovizTipi(string cardNo)
        {
            Log.Write("Method çağrıldı.");
            // 0 is returned both when the card has no linked bank account and when the query
            // fails.
            int result = 0;
            try
            {
                // There is no TOP 1, so if a card links to several bank account rows the loop
                // keeps the last one read; NOLOCK lets the read proceed without shared locks, so
                // uncommitted rows can be seen.
                string query = @"	SELECT hes.DOVIZTIPI
	                                FROM [dbo].[TBLKRTMASFIRMA] frm with(NOLOCK)
	                                join [TBLBNKHESSABIT] hes with(NOLOCK) on frm.KREDIKARTBANKAHES = hes.NETHESKODU
	                                where KRTKODU =@cardNo";


                using (SqlConnection connection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (connection.State != ConnectionState.Open)
                        connection.Open();

                    using (SqlCommand command = new SqlCommand(query, connection))
                    {
                        // Null is replaced with an empty string for the same reason as in
                        // GetBnkHesSabitDetailFromBankCode.
                        command.Parameters.AddWithValue("@cardNo", cardNo ?? string.Empty);
                        SqlDataReader sqlReader = command.ExecuteReader();

                        while (sqlReader.Read())
                        {
                            result = Convert.ToInt32(sqlReader["DOVIZTIPI"].ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write("Exception: " + ex.Message + " - " + ex.StackTrace, LogStatus.Error);
            }
            return result;

        }

        public static string GetErpAccountingCodeFromLookUp()
        {
            Log.Write("Method çağrıldı.");
            VeldaTia.Models.DorlevelNetLookUp dorlevelNetLookUp = new VeldaTia.Models.DorlevelNetLookUp();
            dorlevelNetLookUp.LookUpFields.Add(new VeldaTia.Models.DorlevelLookUpFields()
            {
                FieldCaption = "Hesap Kodu",
                FieldName = "HESAP_KODU",
                FieldType = 1
            });

            dorlevelNetLookUp.LookUpFields.Add(new VeldaTia.Models.DorlevelLookUpFields()
            {
                FieldCaption = "Hesap Adı",
                FieldName = "HS_ADI",
                FieldType = 1
            });

            // A third column, AGM, is shown next to the account code and name.
            dorlevelNetLookUp.LookUpFields.Add(new VeldaTia.Models.DorlevelLookUpFields()
            {
                FieldCaption = "Tipi",
                FieldName = "AGM",
                FieldType = 1
            });


            dorlevelNetLookUp.LookUpCation = "Muhasebe Kodlari";
            dorlevelNetLookUp.ReturnIndex = 1;
            dorlevelNetLookUp.ViewName = "MUPLAN";
            // Same branch rule as the accounting reference lookup: shared rows (-1) plus rows of
            // the current branch.
            dorlevelNetLookUp.WhereClause = "SUBE_KODU=-1 OR SUBE_KODU=" + AppSettings.FirmInfo.Branch;




            var lookUp = AppHelper.Instance().OpenLookUp(dorlevelNetLookUp);

            dynamic jsonObj = Newtonsoft.Json.Linq.JObject.Parse(lookUp);
            string result = jsonObj.result_Data;
            return result;
        }

        internal static CariSabitDetail GetCariSabitDetailByCariCode(string erpCariCode)
        {
            Log.Write("Method çağrıldı.");
            // As with the bank detail, a new object is always returned, and it is left unfilled
            // when the customer code is not found.
            CariSabitDetail result = new CariSabitDetail();
            try
            {
                string query = @"SELECT TOP 1 DOVIZ_TIPI, DOVIZLIMI, dbo.TRK(CARI_ISIM) AS CariIsim " +
                                       " FROM TBLCASABIT" +
                                       " WHERE CARI_KOD= @erpCariCode";

                using (SqlConnection connection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (connection.State != ConnectionState.Open)
                        connection.Open();

                    using (SqlCommand command = new SqlCommand(query, connection))
                    {
                        command.Parameters.AddWithValue("@erpCariCode", erpCariCode ?? string.Empty);
                        SqlDataReader sqlReader = command.ExecuteReader();

                        while (sqlReader.Read())
                        {
                            // DovizliMi is kept as raw text, while DOVIZ_TIPI is converted below;
                            // if that conversion throws, DovizliMi is already set but CariIsim is
                            // not.
                            result.DovizliMi = (sqlReader["DOVIZLIMI"].ToString());
                            result.DovizTipi = Convert.ToInt32(sqlReader["DOVIZ_TIPI"].ToString());
                            result.CariIsim = sqlReader["CariIsim"].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write("Exception: " + ex.Message + " - " + ex.StackTrace, LogStatus.Error);
            }
            return result;

        }

        public static void RunThreadSafely(Action action, Control control)
        {
            Log.Write("Method çağrıldı.");
            // InvokeRequired is true when the caller runs on a thread other than the one that
            // created the control's handle.
            if (control.InvokeRequired)
            {
                // Invoke is synchronous: the caller waits until the action has run on the UI
                // thread, and an exception thrown by the action is rethrown to the caller.
                control.Invoke(new Action(() => { action(); }));
            }
            else
            {
                // Already on the owning thread, so the action runs directly, and running it
                // through Invoke would gain nothing.
                action();
            }
        }
    }
}
