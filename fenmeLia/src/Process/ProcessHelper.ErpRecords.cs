/*
 * Reads balances, receipts, bank log rows, cheques and cash-box data from the ERP database, and
 * opens ERP forms and adds customer bank records for account summary items. Most methods open
 * their own SqlConnection from AppSettings.DbInfo.Connection, run one parameterised query and map
 * rows into a model. If any exception is thrown they log it and return whatever was built so far:
 * an empty string, a partly filled list or model, or -1. OpenErpSlip picks a module id, a program
 * id and a positional parameter list from the voucher type, calling GetBankaLogTra, GetDekoTra or
 * GetZamanFromKasa for lookup values. UpdateCustomerCard works through the NetOpenX50 Kernel
 * instead, and EscapeSql guards the literals it splices into its SQL.
 */
using welriDor.Common.Models.Enums;
using welriDor.Common.Utility;
using fenmeLia.VeldaTia;
using fenmeLia.VeldaTia.Enums;
using fenmeLia.Settings;
using Newtonsoft.Json;
using NetOpenX50;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using Log = welriDor.Common.Log;

namespace fenmeLia.Process
{

    public partial class ProcessHelper
    {
        /// <summary>
        /// Builds two date filters from dateRange and runs two queries. The first sums debit and
        /// credit over TBLCAHAR plus bank movements that have no TBLCAHAR counterpart; the second
        /// totals the cash boxes. It returns the three figures as ApproximateData JSON, or an empty
        /// string if anything throws.
        /// </summary>
        public static string GetApproximateData(string dateRange)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "GetApproximateData");
            welriDor.Common.Models.ApproximateData approximateData = new welriDor.Common.Models.ApproximateData();
            var json = string.Empty;
            var now = DateTime.Now;
            DateTime first = new DateTime(now.Year, now.Month, 1);
            // Last day of the current month: on day 15 of a 31-day month, first is day 1,
            // first.AddMonths(1) is day 1 of the next month, and AddDays(-1) steps back to day 31.
            // The time part is dropped when formatted.
            DateTime last = first.AddMonths(1).AddDays(-1);
            // The week starts on this week's Monday (DayOfWeek counts Sunday as 0, the last day of
            // the week). The week end is today plus six days, not the end of the calendar week.
            var weekStartDate = now.AddDays(-((int)now.DayOfWeek + 6) % 7).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
            // Worked start of week: on a Wednesday DayOfWeek is 3, so -(3+6) % 7 = -2 and the
            // start is two days back, on Monday. On a Sunday -(0+6) % 7 = -6 goes back to Monday,
            // and on a Monday the result is 0.
            var weekEndDate = now.AddDays(6).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
            var dateWhere = string.Empty;
            var bankDateWhere = string.Empty;

            // dateWhere uses a bare TARIH column, while bankDateWhere prefixes it with B. because
            // the bank query joins TBLCAHAR, which also has a TARIH column. Any dateRange value
            // not listed leaves both filters empty, with the same effect as "All".
            switch (dateRange)
            {
                case "toDay":
                    // Only a lower bound is needed here; both queries already cap TARIH at the
                    // current date.
                    dateWhere = " AND (TARIH >= CONVERT(dateTime, '" + DateTime.Today.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) + "', 103))";
                    bankDateWhere = " AND (B.TARIH >= CONVERT(dateTime, '" + DateTime.Today.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) + "', 103))";
                    break;
                case "toWeek":
                    dateWhere = " AND (TARIH >= CONVERT(dateTime, '" + weekStartDate + "', 103)) AND (TARIH <= CONVERT(dateTime, '" + weekEndDate + "', 103))";
                    bankDateWhere = " AND (B.TARIH >= CONVERT(dateTime, '" + weekStartDate + "', 103)) AND (B.TARIH <= CONVERT(dateTime, '" + weekEndDate + "', 103))";
                    break;
                case "toMonth":
                    // Style 103 reads the literal as dd/mm/yyyy, so the dates are written that way
                    // whatever the current culture.
                    dateWhere = " AND (TARIH >= CONVERT(dateTime, '" + first.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) + "', 103)) AND (TARIH <= CONVERT(dateTime, '" + last.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) + "', 103))";
                    bankDateWhere = " AND (B.TARIH >= CONVERT(dateTime, '" + first.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) + "', 103)) AND (B.TARIH <= CONVERT(dateTime, '" + last.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) + "', 103))";
                    break;
                // bankDateWhere keeps its empty initial value, so the bank part is also unfiltered
                // by date.
                case "All":
                    dateWhere = string.Empty;
                    break;
            }
            try
            {
                using (SqlConnection dbConnection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    // A freshly constructed connection is closed, so this check opens it; the same
                    // pattern recurs in each query method below.
                    if (dbConnection.State != System.Data.ConnectionState.Open)
                        dbConnection.Open();

                    // The inner SELECTs each yield one row and the outer SUM adds them. Bank rows
                    // count as debit when BA is 'B' and as credit when it is 'A'. Because of the
                    // LEFT JOIN with the C.ENT_REF_KEY IS NULL test, only bank rows without a
                    // TBLCAHAR row sharing their key are counted. The ISNULL defaults 'AA' and
                    // 'BB' differ, so a bank row with a null key never matches a null-keyed
                    // TBLCAHAR row and is always counted.
                    using (SqlCommand sqlCommand = new SqlCommand("SELECT SUM(XX.BORC) AS BORC ,SUM(XX.ALACAK) AS ALACAK FROM\r\n                                                            (\r\n                                                            SELECT ISNULL(SUM(BORC),0) BORC, ISNULL(SUM(ALACAK),0) ALACAK FROM TBLCAHAR\r\n                                                            WHERE TARIH<= CONVERT(DATE, GETDATE())" + dateWhere + "UNION ALL\r\n                                                            SELECT ISNULL(SUM(CASE WHEN BA='B' THEN TUTAR ELSE 0 END),0) BORC, ISNULL(SUM(CASE WHEN BA='A' THEN TUTAR ELSE 0 END),0) ALACAK FROM TBLBNKHESTRA B WITH(NOLOCK) LEFT OUTER JOIN TBLCAHAR C ON ISNULL(B.ENTEGREFKEY,'AA')=ISNULL(C.ENT_REF_KEY,'BB')\r\n                                                            WHERE C.ENT_REF_KEY IS NULL AND B.TARIH<= CONVERT(DATE, GETDATE()) " + bankDateWhere + ")XX", dbConnection))
                    {
                        var sqlDataReader = sqlCommand.ExecuteReader();
                        if (sqlDataReader.Read())
                        {
                            // The inner ISNULL calls give each part a numeric value. ToString
                            // formats it with the current culture, so the decimal separator in the
                            // JSON follows the machine's settings.
                            approximateData.CreditBalance = sqlDataReader["ALACAK"] == null ? "0.00000000" : sqlDataReader["ALACAK"].ToString();
                            approximateData.Debt = sqlDataReader["BORC"] == null ? "0.00000000" : sqlDataReader["BORC"].ToString();
                        }
                        // The reader must be closed before the second command runs on the same
                        // connection, since SqlClient refuses a new command while a reader is
                        // still open on it.
                        sqlDataReader.Close();
                    }

                    // For each cash box, adds TBLKASAMAS.KSSONDEV_T to its net TBLKASA movement,
                    // counting IO 'G' rows positively and all others negatively within the same
                    // date filter. The query returns the sum over all boxes.
                    using (SqlCommand sqlCommand = new SqlCommand("WITH Q AS\r\n                                                            (\r\n                                                            SELECT TBLKASAMAS.KSMAS_KOD KASA_KODU,ISNULL(TBLKASAMAS.KSSONDEV_T,0)+ISNULL(X.TOPLAMTUTAR,0)TOPLAMTUTAR FROM TBLKASAMAS WITH (NOLOCK)\r\n                                                            LEFT OUTER JOIN\r\n                                                            (SELECT K.KSMAS_KOD,SUM( + (CASE WHEN IO='G' THEN (ISNULL(TUTAR,  0 ) ) ELSE (ISNULL((-1)*TUTAR,  0 ) ) END)) TOPLAMTUTAR FROM TBLKASA K WITH (NOLOCK)\r\n                                                            INNER JOIN TBLKASAMAS MAS ON K.KSMAS_KOD=MAS.KSMAS_KOD\r\n                                                            WHERE TARIH<=GETDATE()" + dateWhere + " GROUP BY K.KSMAS_KOD)X  ON X.KSMAS_KOD=TBLKASAMAS.KSMAS_KOD)\r\n                                                            SELECT SUM(TOPLAMTUTAR) FROM Q", dbConnection))
                    {
                        var kasalarToplami = sqlCommand.ExecuteScalar();
                        // If there are no boxes the SUM is DBNull, whose ToString is empty, and
                        // the null-conditional covers a null scalar. Both cases fall back to
                        // "0.00000000".
                        approximateData.BankTitle = string.IsNullOrEmpty(kasalarToplami?.ToString()) ? "0.00000000" : kasalarToplami?.ToString();
                    }
                }
                // JSON is produced only after both queries succeed; after an exception the method
                // returns the empty string set at the start.
                json = JsonConvert.SerializeObject(approximateData);
            }
            catch (Exception ex)
            {
                Log.Write("Exception: " + ex.Message + " - " + ex.StackTrace, LogStatus.Error, "GetApproximateData");
            }
            // Logged in every case, so after a failure it shows whatever fields were filled before
            // the exception.
            Log.Write($"Response\n{{\n  \"Borc\": \"{approximateData.Debt}\",\n  \"Alacak\": \"{approximateData.CreditBalance}\",\n  \"Banka\": \"{approximateData.BankTitle}\"\n}}", LogStatus.Info, "GetApproximateData");
            return json;
        }

        /// <summary>
        /// Opens the ERP form for one account summary item in view mode, or in edit mode when
        /// isForChange is set. The voucher type decides the module id, the program id and the
        /// ordered parameter list passed to AppHelper.OpenDorlevelForm.
        /// </summary>
        internal static void OpenErpSlip(Models.DorlevelAccountSummaryData accountSummaryItem, bool isForChange)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "OpenErpSlip");
            // "1" only when DebitOrCredit is exactly "B"; every other value, including null, gives
            // "0".
            var islemTipi = accountSummaryItem.DebitOrCredit == "B" ? "1" : "0";

            var mode = isForChange ? AppHelper.ModeTypes.edit : AppHelper.ModeTypes.view;

            List<string> parametreler = new List<string>();
            // These defaults stay in place for voucher types not handled below, which then open
            // with an empty parameter list. Virman and GelenHavale change only programId.
            int programId = 2;
            int moduleId = 37;
            if (accountSummaryItem.VoucherType == (int)ErpVoucherType.Virman) // Virman
            {
                // The program id depends on the bank log row whose REFERANSNO equals the fiche
                // number: 13 when its IslemTipi is 0, otherwise 14. This costs an extra database
                // round trip before the form opens.
                programId = GetBankaLogTra(accountSummaryItem.ErpFicheNoNew).IslemTipi == 0 ? 13 : 14;
                parametreler.Add(islemTipi);
                parametreler.Add(accountSummaryItem.NetHesCode);
                parametreler.Add(accountSummaryItem.ErpFicheNoNew);
            }
            else if (accountSummaryItem.VoucherType == (int)ErpVoucherType.GelenHavale)
            {
                programId = 15;
                parametreler.Add(islemTipi);
                parametreler.Add(accountSummaryItem.NetHesCode);
                parametreler.Add(accountSummaryItem.ErpFicheNoNew);
            }
            else if (accountSummaryItem.VoucherType == (int)ErpVoucherType.Pos || accountSummaryItem.VoucherType == (int)ErpVoucherType.Papara)
            {
                moduleId = 11;
                // FirstOrDefault returns null when the voucher has no receipt rows. Then no number
                // is passed, and the form opens without a preselected record.
                Models.DekoTraDetail firstDekont = GetDekoTra(accountSummaryItem.ErpFicheNoNew).FirstOrDefault();
                if (firstDekont != null)
                {
                    parametreler.Add(firstDekont.SeriNo);
                    parametreler.Add(firstDekont.DekontNo.ToString());
                }
            }
            else if (accountSummaryItem.VoucherType == (int)ErpVoucherType.CheckAndBill)
            {
                // A ';' marks several cheque or bill numbers in one item. In that case none is
                // passed and only the module id is set.
                if (!accountSummaryItem.ErpCheckBillNo.Contains(";"))
                {
                    parametreler.Add(accountSummaryItem.ErpCheckBillNo);
                }
                // Module 9 for credit ("A") items, 10 for every other value.
                moduleId = accountSummaryItem.DebitOrCredit == "A" ? 9 : 10;
            }
            else if (accountSummaryItem.VoucherType == (int)ErpVoucherType.CreditCardTransaction)
            {
                if (!accountSummaryItem.ErpCheckBillNo.Contains(";"))
                {
                    parametreler.Add(accountSummaryItem.ErpCheckBillNo);
                }
                // Same rule as the cheque branch: module 7 for "A", otherwise 8.
                moduleId = accountSummaryItem.DebitOrCredit == "A" ? 7 : 8;
            }
            else if (accountSummaryItem.VoucherType == (int)ErpVoucherType.KrediKartBorc)
            {
                moduleId = 6;
                programId = 2;
                // The four parameters are positional: the date as dd.MM.yyyy, "G" for a debit item
                // and "C" otherwise, a fixed "B", and the time value looked up by UniqueId.
                var zaman = GetZamanFromKasa(accountSummaryItem.UniqueId);
                parametreler.Add(accountSummaryItem.Date.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture));
                parametreler.Add(accountSummaryItem.DebitOrCredit == "B" ? "G" : "C");
                parametreler.Add("B");

                parametreler.Add(zaman);

            }
            else if (accountSummaryItem.VoucherType == (int)ErpVoucherType.OtomatikHesaba)
            {
                moduleId = 12;
                programId = 4;
                // Year and month are passed without padding, so March becomes "3", followed by the
                // fiche number.
                parametreler.Add(accountSummaryItem.Date.Year.ToString());
                parametreler.Add(accountSummaryItem.Date.Month.ToString());
                parametreler.Add(accountSummaryItem.ErpFicheNoNew);
            }
            AppHelper.Instance().OpenDorlevelForm(moduleId, programId, parametreler, mode);
        }

        /// <summary>
        /// Returns ACIKLAMA2 from receipt rows joined to bank movements with the given document
        /// number and YEDEK15 value. If several rows match, the last one read wins; no match or an
        /// error gives an empty string.
        /// </summary>
        public static string GetCreditCardAck(string fisNo, string uniqueId)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "GetCreditCardAck");
            var response = "";
            try
            {
                string sql = @$"SELECT dbo.TRK(ACIKLAMA2) AS ACIKLAMA2,hestra.ENTEGREFKEY,YEDEK15
									FROM TBLDEKOTRA dekotra
                                    INNER JOIN TBLBNKHESTRA hestra WITH(NOLOCK) on dekotra.ENTEGREFKEY = hestra.ENTEGREFKEY
                                    WHERE hestra.BELGENO = @fisNO and hestra.YEDEK15=@uniqueId";
                using (SqlConnection dbConnection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (dbConnection.State != System.Data.ConnectionState.Open)
                        dbConnection.Open();
                    using (SqlCommand sqlCommand = new SqlCommand(sql, dbConnection))
                    {
                        sqlCommand.Parameters.AddWithValue("fisNo", fisNo);
                        sqlCommand.Parameters.AddWithValue("uniqueId", uniqueId);
                        var reader = sqlCommand.ExecuteReader();
                        while (reader.Read())
                        {
                            response = reader["ACIKLAMA2"].ToString();
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Log.Write("Exception: " + ex.Message + " - " + ex.StackTrace, LogStatus.Error, "GetCreditCardAck");
            }
            return response;
        }

        /// <summary>
        /// The CTE collects the series and number of every receipt linked to a bank movement with
        /// BELGENO = fisNo. The outer join then returns every TBLDEKOTRA line of those receipts, so
        /// lines without a bank link of their own are included. A receipt linked to several such
        /// movements appears once per link.
        /// </summary>
        public static List<Models.DekoTraDetail> GetDekoTra(string fisNo)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "GetDekoTra");
            var dekoTraDetails = new List<Models.DekoTraDetail>();
            try
            {
                string sql = @$"WITH Dekontlar as
                                    (
                                        SELECT dekotra.SERI_NO as seriNo, dekotra.DEKONT_NO as dekontNo FROM TBLDEKOTRA dekotra
                                        INNER JOIN TBLBNKHESTRA hestra WITH(NOLOCK) on dekotra.ENTEGREFKEY = hestra.ENTEGREFKEY
                                        WHERE hestra.BELGENO = @fisNo
                                    )
                                    SELECT dbo.TRK(dekotra.SERI_NO) as SERI_NO,
	                                    dekoTra.DEKONT_NO, 
	                                    dekoTra.SIRA_NO, 
	                                    dekoTra.FISNO, 
	                                    dekoTra.ENTEGREFKEY, 
	                                    dekoTra.C_M,
	                                    dbo.TRK(KOD) AS KOD,
	                                    dbo.TRK(dekoTra.PROJE_KODU) AS PROJE_KODU, 
	                                    dbo.TRK(dekoTra.PLASIYER) AS PLASIYER, 
	                                    dbo.TRK(dekoTra.REFERANS) AS REFERANS, 
	                                    dbo.TRK(dekoTra.ACIKLAMA1) AS ACIKLAMA1, 
	                                    dbo.TRK(dekoTra.ACIKLAMA2) AS ACIKLAMA2, 
	                                    dekoTra.DOVTIP, 
	                                    dekoTra.DOVTUT, 
	                                    dekoTra.TUTAR, 
	                                    dbo.TRK(dekoTra.CRAPKOD) AS CRAPKOD, 
	                                    dbo.TRK(dekoTra.RAPOR_KODU2) AS RAPOR_KODU2
	                                    FROM Dekontlar dekont
                                    INNER JOIN TBLDEKOTRA dekoTra on dekoTra.DEKONT_NO = dekontNo AND dekoTra.SERI_NO = seriNo";

                using (SqlConnection dbConnection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (dbConnection.State != System.Data.ConnectionState.Open)
                        dbConnection.Open();
                    using (SqlCommand sqlCommand = new SqlCommand(sql, dbConnection))
                    {
                        sqlCommand.Parameters.AddWithValue("fisNo", fisNo);
                        var reader = sqlCommand.ExecuteReader();
                        while (reader.Read())
                        {
                            // NULL DOVTUT or TUTAR reads as an empty string and becomes 0. The
                            // integer columns are parsed without that check, so a bad value
                            // throws, and the caller gets the rows added before it.
                            dekoTraDetails.Add(new Models.DekoTraDetail()
                            {
                                SeriNo = reader["SERI_NO"].ToString(),
                                DekontNo = Convert.ToInt32(reader["DEKONT_NO"].ToString()),
                                SiraNo = Convert.ToInt32(reader["SIRA_NO"].ToString()),
                                FisNo = reader["FISNO"].ToString(),
                                EntegrefKey = reader["ENTEGREFKEY"].ToString(),
                                CM = reader["C_M"].ToString(),
                                Kod = reader["KOD"].ToString(),
                                ProjeKodu = reader["PROJE_KODU"].ToString(),
                                PlasiyerKodu = reader["PLASIYER"].ToString(),
                                MuhRefKodu = reader["REFERANS"].ToString(),
                                ACIKLAMA1 = reader["ACIKLAMA1"].ToString(),
                                ACIKLAMA2 = reader["ACIKLAMA2"].ToString(),
                                DOVTIP = Convert.ToInt32(reader["DOVTIP"].ToString()),
                                DOVTUT = !string.IsNullOrEmpty(reader["DOVTUT"].ToString()) ? Convert.ToDouble(reader["DOVTUT"].ToString()) : 0,
                                TUTAR = !string.IsNullOrEmpty(reader["TUTAR"].ToString()) ? Convert.ToDouble(reader["TUTAR"].ToString()) : 0,
                                CariRaporKodu = reader["CRAPKOD"].ToString(),
                                CariRaporKodu2 = reader["RAPOR_KODU2"].ToString()
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write("Exception: " + ex.Message + " - " + ex.StackTrace, LogStatus.Error, "GetDekoTra");
            }

            // Logged after both success and failure, since the catch does not return early.
            Log.Write("Method bitti.", LogStatus.Info, "GetDekoTra");
            return dekoTraDetails;
        }

        /// <summary>
        /// Reads the TBLBNKLOGTRA row whose REFERANSNO equals fisNo. If several match, each field
        /// is overwritten per row, so the last row wins. With no match, a fresh model with default
        /// values is returned.
        /// </summary>
        public static Models.BankLogTraDetail GetBankaLogTra(string fisNo)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "GetBankaLogTra");
            var bankLogTra = new Models.BankLogTraDetail();
            try
            {
                string sql = "SELECT dbo.TRK(KARSIHESKOD) AS KARSIHESKOD,ISLEMTIPI,BA,dbo.TRK(PLASIYERKODU) AS PLASIYERKODU,dbo.TRK(MUHREFKOD) AS MUHREFKOD,dbo.TRK(PROJEKODU) AS PROJEKODU,TUTAR,DOVIZTIPI,dbo.TRK(DEKONTNO) AS DEKONTNO,KARSIDOVIZTIPI,KARSIDOVIZTUTAR,DOVIZTUTAR,dbo.TRK(KARSIACIKLAMA) AS KARSIACIKLAMA,dbo.TRK(YEVACIKLAMA) AS YEVACIKLAMA,dbo.TRK(YEDEK1) AS CariRaporKodu2 FROM TBLBNKLOGTRA WITH(NOLOCK) WHERE REFERANSNO = @fisNo";

                using (SqlConnection dbConnection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (dbConnection.State != System.Data.ConnectionState.Open)
                        dbConnection.Open();
                    using (SqlCommand sqlCommand = new SqlCommand(sql, dbConnection))
                    {
                        // A null fisNo becomes an empty string, so the parameter always has a
                        // value and then matches only rows with an empty REFERANSNO.
                        sqlCommand.Parameters.AddWithValue("fisNo", fisNo ?? string.Empty);
                        var reader = sqlCommand.ExecuteReader();
                        while (reader.Read())
                        {
                            bankLogTra.IslemTipi = Convert.ToInt32(reader["ISLEMTIPI"].ToString());
                            bankLogTra.KarsiHesKod = reader["KARSIHESKOD"].ToString();
                            bankLogTra.BA = reader["BA"].ToString();
                            bankLogTra.PlasiyerKodu = reader["PLASIYERKODU"].ToString();
                            bankLogTra.MuhRefKod = reader["MUHREFKOD"].ToString();
                            bankLogTra.ProjeKodu = reader["PROJEKODU"].ToString();
                            // TUTAR and DOVIZTIPI are parsed without the empty check used for the
                            // three columns below. A NULL there throws, and the model is returned
                            // with only the fields set before it.
                            bankLogTra.Tutar = Convert.ToDouble(reader["TUTAR"].ToString());
                            bankLogTra.DovizTipi = Convert.ToInt32(reader["DOVIZTIPI"].ToString());
                            bankLogTra.DekontNo = reader["DEKONTNO"].ToString();
                            bankLogTra.KARSIDOVIZTIPI = !string.IsNullOrEmpty(reader["KARSIDOVIZTIPI"].ToString()) ? Convert.ToInt32(reader["KARSIDOVIZTIPI"].ToString()) : 0;
                            bankLogTra.KARSIDOVIZTUTAR = !string.IsNullOrEmpty(reader["KARSIDOVIZTUTAR"].ToString()) ? Convert.ToDouble(reader["KARSIDOVIZTUTAR"].ToString()) : 0;
                            bankLogTra.DOVIZTUTAR = !string.IsNullOrEmpty(reader["DOVIZTUTAR"].ToString()) ? Convert.ToDouble(reader["DOVIZTUTAR"].ToString()) : 0;
                            bankLogTra.KarsiAciklama = reader["KARSIACIKLAMA"].ToString();
                            bankLogTra.YevAciklama = reader["YEVACIKLAMA"].ToString();
                            bankLogTra.CariRaporKodu2 = reader["CariRaporKodu2"].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write("Exception: " + ex.Message + " - " + ex.StackTrace, LogStatus.Error, "GetBankaLogTra");
            }
            return bankLogTra;
        }

        /// <summary>
        /// Lists cheques or bills with SC_SONDUR 'B' from the table named after the enum value
        /// minus its first two characters: csMCEK gives TBLMCEK and csBCEK gives TBLBCEK. The
        /// SC_YERI filter depends on the type, and the series and number filters are added only
        /// when given.
        /// </summary>
        internal static List<Models.CheckBillModel> GetCheckBills(TCekSenType cekSenType, string checkSeriNo = null, string sc_no = "")
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "GetCheckBills");

            List<Models.CheckBillModel> checkBills = new List<Models.CheckBillModel>();

            try
            {
                string sql = $"SELECT SC_NO, VADETRH, TUTAR, SC_VERENK , SC_ABORCLU , SC_VERILENK , dbo.TRK(PLASIYER_KODU) AS PLASIYER_KODU, dbo.TRK(PROJE_KODU) AS PROJE_KODU, dbo.TRK(REFKOD) AS REFKOD, CEKSERI, DOVTUT, DOVTIP, RAPOR_KODU, RAP_KOD FROM TBL{cekSenType.ToString().Substring(2)} WHERE SC_SONDUR='B' AND";
                if (cekSenType == TCekSenType.csBCEK || cekSenType == TCekSenType.csBSEN)
                {
                    sql += " SC_YERI = 'C'";
                }
                else if (cekSenType == TCekSenType.csMCEK)
                {
                    sql += " SC_YERI IN ('T','E')";
                }
                else
                {
                    sql += " SC_YERI = 'T'";
                }

                // Each optional filter is added only for a non-empty value. The parameter block
                // below repeats the same tests, so the SQL and its parameters stay in step.
                if (!string.IsNullOrEmpty(checkSeriNo))
                {
                    sql += " AND CEKSERI=@checkSeriNo";
                }

                if (!string.IsNullOrEmpty(sc_no))
                {
                    sql += " AND SC_NO=@sc_no";
                }

                using (var dbConnection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (dbConnection.State != System.Data.ConnectionState.Open)
                        dbConnection.Open();

                    using (var sqlCommand = new SqlCommand(sql, dbConnection))
                    {
                        if (!string.IsNullOrEmpty(checkSeriNo))
                            sqlCommand.Parameters.AddWithValue("checkSeriNo", checkSeriNo);
                        if (!string.IsNullOrEmpty(sc_no))
                            sqlCommand.Parameters.AddWithValue("sc_no", sc_no);

                        var reader = sqlCommand.ExecuteReader();

                        while (reader.Read())
                        {
                            checkBills.Add(new Models.CheckBillModel()
                            {
                                CheckBillNo = reader["SC_NO"].ToString(),
                                DueDate = Convert.ToDateTime(reader["VADETRH"]),
                                Amount = Convert.ToDouble(reader["TUTAR"]),
                                PlasiyerCode = reader["PLASIYER_KODU"].ToString(),
                                ScVerenK = reader["SC_VERENK"].ToString(),
                                ScAborclu = reader["SC_ABORCLU"].ToString(),
                                ScVerilenK = reader["SC_VERILENK"].ToString(),
                                ProjectCode = reader["PROJE_KODU"].ToString(),
                                MuhRefCode = reader["REFKOD"].ToString(),
                                SeriNo = reader["CEKSERI"].ToString(),
                                DovTutar = Convert.ToDouble(reader["DOVTUT"]) == 0 ? Convert.ToDouble(reader["TUTAR"]) : Convert.ToDouble(reader["DOVTUT"]),
                                Currency = "TL",
                                DovCinsi = Enum.GetName(typeof(CurrencyType), (CurrencyType)GetCurrencyNumberFromDorlevelNumber(Convert.ToInt32(reader["DOVTIP"]))),
                                RaporKodu = reader["RAPOR_KODU"].ToString(),
                                RapKod = reader["RAP_KOD"].ToString()
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write("Exception: " + ex.Message + " - " + ex.StackTrace, LogStatus.Error, "GetCheckBills");
            }
            return checkBills;
        }

        /// <summary>
        /// Returns the DOVIZTIPI of the cash box with the given code, or -1 when no row matches or
        /// the query fails. A NULL DOVIZTIPI throws in Convert.ToInt32 and also ends as -1.
        /// </summary>
        internal static int GetSafeDepositCurrencyType(string safeDepositCode)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "GetSafeDepositCurrencyType");
            int safeDepositCurrencyType = -1;
            try
            {
                string sql = "SELECT top 1 DOVIZTIPI FROM TBLKASAMAS WHERE KSMAS_KOD=@KSMAS_KOD";
                using (SqlConnection dbConnection = new SqlConnection(AppSettings.DbInfo.Connection))
                {
                    if (dbConnection.State != System.Data.ConnectionState.Open)
                        dbConnection.Open();

                    using (SqlCommand sqlCommand = new SqlCommand(sql, dbConnection))
                    {
                        sqlCommand.Parameters.AddWithValue("KSMAS_KOD", safeDepositCode);
                        var reader = sqlCommand.ExecuteReader();
                        if (reader.Read())
                        {
                            safeDepositCurrencyType = Convert.ToInt32(reader[0]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Write("Exception: " + ex.Message + " - " + ex.StackTrace, LogStatus.Error, "GetSafeDepositCurrencyType");
            }
            return safeDepositCurrencyType;
        }

        /// <summary>
        /// Through a NetOpenX50 company session, adds a TBLCABNKSABIT bank record for the item's
        /// customer unless one already matches every field or the IBAN fails
        /// CommonHelper.IsIbanMatch. The item's ReceiverBankCode is shortened to its last four
        /// characters in place, so the caller sees the change.
        /// </summary>
        internal static void UpdateCustomerCard(Models.DorlevelAccountSummaryData accountSummaryItem)
        {
            Log.Write("Method çağrıldı.", LogStatus.Info, "UpdateCustomerCard");
            var kernel = new Kernel();

            Sirket sirket = null;
            NetRS q = null;
            try
            {
                var hashCode = AppHelper.Instance().GetDorlevelTrustedUpkey();

                kernel.HashCode = hashCode;
                // Logs in with the trusted key set on the kernel just above. Every query below
                // runs through the recordset created from this company.
                sirket = kernel.yeniSirketWithToken(TVTTipi.vtMSSQL, AppSettings.DbInfo.DatabaseName, AppSettings.DbInfo.Username, AppSettings.DbInfo.Password, AppSettings.FirmInfo.Username, string.Empty, AppSettings.FirmInfo.SSOToken, AppSettings.FirmInfo.Branch, true);
                q = kernel.yeniNetRS(sirket);
                // Rows for branch -1 and the configured branch may both match. The loop keeps the
                // ISLETME_KODU of the last row read, and with no rows the code stays 0.
                q.Ac("SELECT ISLETME_KODU FROM TBLSUBELER WHERE SUBE_KODU=-1 OR SUBE_KODU=" + AppSettings.FirmInfo.Branch);
                int dorlevelOperationCode = 0;
                while (!q.EOF)
                {
                    dorlevelOperationCode = q.FieldByName("ISLETME_KODU").AsInteger;
                    q.SonrakiK();
                }

                if (!string.IsNullOrEmpty(accountSummaryItem.ReceiverBankCode) && accountSummaryItem.ReceiverBankCode.Length > 4)
                {
                    // Keeps the last four characters, so "000123" becomes "0123". Codes of four
                    // characters or fewer are kept as they are.
                    accountSummaryItem.ReceiverBankCode = accountSummaryItem.ReceiverBankCode.Substring(accountSummaryItem.ReceiverBankCode.Length - 4);
                }

                // Enum.Parse throws when Currency is not a CurrencyType name. The catch then logs
                // it and nothing is inserted.
                var dorlevelCurrencyType = (int)Enum.Parse(typeof(CurrencyType), accountSummaryItem.Currency);

                // An existing record must match the operation code, customer, bank, branch,
                // account number, trimmed IBAN and currency, with DEFAULTMU 'H'. These are the
                // same values the insert below writes.
                var dorlevelQuery = $"SELECT TOP 1 * FROM TBLCABNKSABIT WHERE ISLETME_KODU={dorlevelOperationCode} AND CARIKODU='{EscapeSql(accountSummaryItem.ErpCustomerCode)}' AND BANKAKODU='{EscapeSql(accountSummaryItem.ReceiverBankCode)}' AND SUBEKODU='{EscapeSql(accountSummaryItem.ReceiverBranchCode)}' AND BANKAHESNO ='{EscapeSql(accountSummaryItem.ReceiverAccountNo)}' AND DEFAULTMU='H' AND IBANNO='{EscapeSql(accountSummaryItem.ReceiverIban?.Trim())}' AND YEDEK3={dorlevelCurrencyType}";
                q.Ac(dorlevelQuery);
                var dorlevelReceiverBankAccountCode = string.Empty;

                bool canInsert = true;
                // Any matching row blocks the insert and records its customer code.
                while (!q.EOF)
                {
                    canInsert = false;
                    dorlevelReceiverBankAccountCode = q.FieldByName("CARIKODU").AsString;
                    q.SonrakiK();
                }

                if (!string.IsNullOrEmpty(accountSummaryItem.ReceiverIban) && !CommonHelper.IsIbanMatch(accountSummaryItem.ReceiverIban.Trim()))
                {
                    canInsert = false;
                }

                // Inserts only when no matching record was found and the IBAN, if any, passed the
                // check.
                if (string.IsNullOrEmpty(dorlevelReceiverBankAccountCode) && canInsert)
                {
                    var insertQuery = $"INSERT INTO TBLCABNKSABIT(ISLETME_KODU,CARIKODU,BANKAKODU,SUBEKODU,BANKAHESNO,DEFAULTMU,IBANNO,YEDEK3) VALUES({dorlevelOperationCode},'{EscapeSql(accountSummaryItem.ErpCustomerCode)}','{EscapeSql(accountSummaryItem.ReceiverBankCode)}','{EscapeSql(accountSummaryItem.ReceiverBranchCode)}','{EscapeSql(accountSummaryItem.ReceiverAccountNo)}','H','{EscapeSql(accountSummaryItem.ReceiverIban?.Trim())}',{dorlevelCurrencyType})";
                    q.Calistir(insertQuery);
                }
            }
            catch (Exception ex)
            {
                Log.Write("Exception: " + ex.Message + " - " + ex.StackTrace, LogStatus.Error, "UpdateCustomerCard");
            }
            finally
            {
                // Released in reverse order of creation: the recordset, then the company, then the
                // library is freed before the kernel object itself is released.
                if (q != null) Marshal.ReleaseComObject(q);
                if (sirket != null) Marshal.ReleaseComObject(sirket);
                kernel?.FreeDorlevelLibrary();
                if (kernel != null) Marshal.ReleaseComObject(kernel);
            }

        }

        /// <summary>
        /// Doubles each single quote so a value stays inside its SQL string literal: a'b becomes
        /// a''b. A null input returns null, which interpolates as an empty string, giving ''.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value?.Replace("'", "''");
        }

    }
}
