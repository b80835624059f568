/*
 * Reads and updates ERP customer and invoice rows for DBS processing through two access paths. The
 * customer lookups, the subscriber flag update and the single-invoice lookup open a SqlConnection
 * from ProcessHelper.AppSettings.DbInfo.Connection and run commands through it. Invoice listing
 * and status updates instead go through the NetOpenX50 Kernel: it gets a key from AppHelper, opens
 * a company session with the configured database and firm credentials, and runs SQL through a
 * NetRS recordset. Those two methods free and release the recordset, company and kernel in their
 * finally blocks. Both invoice queries number installments with the same ROW_NUMBER partition and
 * order. The update then matches on the FATURA_NO_installment string that GetDbsInvoiceList builds
 * as InvoiceNo.
 */
using welriDor.Common.Models.DBS;
using welriDor.Common.Models;
using welriDor.Common.Utility;
using fenmeLia.VeldaTia;
using NetOpenX50;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using fenmeLia.Models;

namespace fenmeLia.Process
{
    /// <summary>
    /// Static helpers with no instance state; connection and firm settings are read from
    /// ProcessHelper.AppSettings on each call.
    /// </summary>
    public class DbsProcessHelper
    {
        /// <summary>
        /// UpdateCustomerSubscriberState
        /// </summary>        
        /// <returns> bool </returns>
        public static bool UpdateCustomerSubscriberState(string logicalRef)
        {
            // After this runs, the customer meets the EHODBSCARI = 'E' condition that
            // GetErpCustomerListForDBS and both invoice queries filter on.
            string query = @"UPDATE TBLCASABITEK SET EHODBSCARI= 'E' WHERE CARI_KOD=@LogicalRef";

            // Any failure is logged and reported as false instead of thrown; a code that matches
            // no row still returns true, because the affected-row count from ExecuteNonQuery is
            // not checked.
            try
            {
                using (SqlConnection sqlConnection = new SqlConnection(ProcessHelper.AppSettings.DbInfo.Connection))
                {
                    // A newly constructed connection is closed, so this check always leads to
                    // Open.
                    if (sqlConnection.State != ConnectionState.Open)
                        sqlConnection.Open();

                    using (SqlCommand cmd = new SqlCommand(query, sqlConnection))
                    {
                        // The name is given without '@'; SqlClient still binds it to @LogicalRef
                        // in the query.
                        cmd.Parameters.AddWithValue("LogicalRef", logicalRef);
                        cmd.ExecuteNonQuery();
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                ProcessHelper.Log.Write("Exception: " + ex.Message + " - " + ex.StackTrace, welriDor.Common.Models.Enums.LogStatus.Error,
                    "UpdateCustomerSubscriberState");

                return false;
            }
        }

        /// <summary>
        /// GetErpCustomerListForDBS
        /// </summary>        
        /// <returns> ErpCustomerListForDBS </returns>
        public static ErpCustomerListForDBS GetErpCustomerListForDBS()
        {
            // There is no try/catch in this method, so connection, query or mapping errors reach
            // the caller instead of yielding a partial list.
            ErpCustomerListForDBS list = new ErpCustomerListForDBS();
            // ID joins CARI_KOD and ISLETME_KODU with an underscore, e.g. 'A100' and 1 give
            // 'A100_1'. VKN_TCKN falls back to TCKIMLIKNO when VERGI_NUMARASI is NULL. The LEFT
            // JOIN keeps customers with no KUR match, and ISNULL turns their DORLEVEL_KURNO into
            // 0. Rows also need a non-empty CARI_ISIM, C_YEDEK1 other than 'C' or NULL, and
            // DOVIZLIMI of 'E' or 'H'.
            string query = @"
                            SELECT 
                                (SA.CARI_KOD+'_'+CAST(SA.ISLETME_KODU AS NVARCHAR(255))) AS ID,
                                SA.CARI_KOD, 
                                dbo.TRK(SA.CARI_ISIM) AS CARI_ISIM, 
                                ISNULL(SA.VERGI_NUMARASI, EK.TCKIMLIKNO) AS VKN_TCKN,
                                SA.DOVIZ_TURU, 
                                ISNULL(kur.NETSISSIRA,0) AS DORLEVEL_KURNO
                            FROM TBLCASABIT SA
                            JOIN TBLCASABITEK EK ON SA.CARI_KOD = EK.CARI_KOD 
                            LEFT JOIN DORLEVEL..KUR AS kur ON SA.DOVIZ_TIPI = kur.SIRA
                            WHERE EK.EHODBSCARI = 'E' -- DBS Carisi
                                AND ISNULL(SA.CARI_ISIM,'')<>''
                                AND (SA.C_YEDEK1 <> 'C' OR SA.C_YEDEK1 IS NULL)
                                AND SA.DOVIZLIMI IN ('E','H') AND SA.DOVIZ_TIPI = 0"; //SA.DOVIZ_TIPI = 0=> sadece 949 TRY kur cariler alinir

            using (SqlConnection sqlConnection = new SqlConnection(ProcessHelper.AppSettings.DbInfo.Connection))
            {
                if (sqlConnection.State != ConnectionState.Open)
                    sqlConnection.Open();

                using (SqlCommand cmd = new SqlCommand(query, sqlConnection))
                {
                    SqlDataReader reader = cmd.ExecuteReader();

                    while (reader.Read())
                    {
                        // NULL columns map to null here, whereas GetErpCustomerInfoFromDb maps
                        // them to empty strings. Because of the ISNULL in the query,
                        // DORLEVEL_KURNO is not DBNull, so ParaBirimi is looked up in
                        // Constant.DorlevelCurrencyTypes by that number. First throws if no key
                        // matches, which aborts the whole list.
                        var model = new ErpCustomerForDBS()
                        {
                            ID = reader.IsDBNull(reader.GetOrdinal("ID")) ? null : reader["ID"].ToString(),
                            Kodu = reader.IsDBNull(reader.GetOrdinal("CARI_KOD")) ? null : reader["CARI_KOD"].ToString(),
                            Açıklaması = reader.IsDBNull(reader.GetOrdinal("CARI_ISIM")) ? null : reader["CARI_ISIM"].ToString(),
                            VKN_TCKN = reader.IsDBNull(reader.GetOrdinal("VKN_TCKN")) ? null : reader["VKN_TCKN"].ToString(),
                            ParaBirimi = reader["DORLEVEL_KURNO"].Equals(DBNull.Value) ? "" : Constant.DorlevelCurrencyTypes.Where(c => c.Key == Convert.ToInt16(reader["DORLEVEL_KURNO"].Equals(DBNull.Value) ? "0" : reader["DORLEVEL_KURNO"].ToString())).First().Value
                        };

                        list.erpCustomerListForDBS.Add(model);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// GetErpCustomerInfoFromDb
        /// </summary>
        /// <returns> ErpCustomerForDBS </returns>
        public static ErpCustomerForDBS GetErpCustomerInfoFromDb(string erpCustomerCode)
        {
            // Uses the same columns as the list query but filters by CARI_KOD alone, without the
            // EHODBSCARI, name or currency conditions, so any customer code can be looked up.
            // NOLOCK lets the read proceed without waiting on other transactions' locks.
            string query = @"
                            SELECT TOP 1 
                                (SA.CARI_KOD+'_'+CAST(SA.ISLETME_KODU AS NVARCHAR(255))) AS ID,
                                SA.CARI_KOD, 
                                dbo.TRK(SA.CARI_ISIM) AS CARI_ISIM, 
                                ISNULL(SA.VERGI_NUMARASI, EK.TCKIMLIKNO) AS VKN_TCKN,
                                SA.DOVIZ_TURU, 
                                ISNULL(kur.NETSISSIRA,0) AS DORLEVEL_KURNO
                            FROM TBLCASABIT SA WITH(NOLOCK)
                            JOIN TBLCASABITEK EK WITH(NOLOCK) ON SA.CARI_KOD = EK.CARI_KOD 
                            LEFT JOIN DORLEVEL..KUR AS kur ON SA.DOVIZ_TIPI = kur.SIRA
                            WHERE SA.CARI_KOD=@code";

            // When no row matches or the query fails, this new, unfilled object is returned as is;
            // only the failure case is logged.
            ErpCustomerForDBS dto = new ErpCustomerForDBS();

            try
            {
                using (SqlConnection sqlConnection = new SqlConnection(ProcessHelper.AppSettings.DbInfo.Connection))
                {
                    if (sqlConnection.State != ConnectionState.Open)
                        sqlConnection.Open();

                    using (SqlCommand cmd = new SqlCommand(query, sqlConnection))
                    {
                        cmd.Parameters.AddWithValue("code", erpCustomerCode);
                        SqlDataReader reader = cmd.ExecuteReader();

                        // Because of TOP 1, this loop body runs at most once.
                        while (reader.Read())
                        {
                            // Unlike the list method, DBNull columns become empty strings here.
                            dto.ID = reader["ID"].Equals(DBNull.Value) ? "" : reader["ID"].ToString();
                            dto.Kodu = reader["CARI_KOD"].Equals(DBNull.Value) ? "" : reader["CARI_KOD"].ToString();
                            dto.Açıklaması = reader["CARI_ISIM"].Equals(DBNull.Value) ? "" : reader["CARI_ISIM"].ToString();
                            dto.VKN_TCKN = reader["VKN_TCKN"].Equals(DBNull.Value) ? "" : reader["VKN_TCKN"].ToString();
                            // An unknown DORLEVEL_KURNO makes First throw here too. The exception
                            // is caught below, and the fields already set for this row stay in the
                            // returned object.
                            dto.ParaBirimi = reader["DORLEVEL_KURNO"].Equals(DBNull.Value) ? "" : Constant.DorlevelCurrencyTypes.Where(c => c.Key == Convert.ToInt16(reader["DORLEVEL_KURNO"].Equals(DBNull.Value) ? "0" : reader["DORLEVEL_KURNO"].ToString())).First().Value;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ProcessHelper.Log.Write("Exception: " + ex.Message + " - " + ex.StackTrace, welriDor.Common.Models.Enums.LogStatus.Error,
                    "GetErpCustomerInfoFromDb");
            }

            return dto;
        }

        /// <summary>
        /// GetDbsInvoiceList
        /// </summary>        
        /// <returns> List<DbsInvoice> </returns>
        public static List<DbsInvoice> GetDbsInvoiceList(DateTime beginDate, DateTime endDate)
        {
            List<DbsInvoice> list = new List<DbsInvoice>();
            Kernel kernel = new Kernel();
            Sirket netopenxSirket = null;
            NetRS netOpenXrs = null;

            // The query yields one row per EHODBS entry whose matching CAHAR group still has an
            // open amount. CH groups CAHAR lines by customer, document, date, due date, currency,
            // salesman and project, and sums BORC, DOVIZ_TUTAR and KAPATILMIS_TUTAR. It keeps
            // groups with TARIH between the two dates, inlined as yyyy-MM-dd so their time parts
            // are dropped. TUTAR is BORC minus KAPATILMIS_TUTAR when DOVIZ_TURU is 0, otherwise
            // DOVIZ_TUTAR minus it. Only DBS_DURUM 0 rows are returned, in ascending FATURA_TARIHI
            // order.
            string query = $@" 
                             SELECT t0.* FROM (
	                             SELECT 
		                            DBS.INCKEYNO DBS_INCKEYNO,
		                            FATURA_TARIHI,
		                            FATURA_NO,
		                            (DBS.CARI_KODU+'_'+CAST(CS.ISLETME_KODU AS NVARCHAR(255))) AS CARI_ID,
		                            DBS.CARI_KODU,
		                            CS.ISLETME_KODU,
		                            CS.CARI_ISIM, 
		                            CH.PLASIYER_KODU, 
		                            DBS.PROJE_KODU,
		                            (CASE WHEN CH.DOVIZ_TURU=0 THEN CH.BORC ELSE CH.DOVIZ_TUTAR END) - KAPATILMIS_TUTAR TUTAR, 
		                            CH.DOVIZ_TURU, 
		                            ISNULL(kur.NETSISSIRA,0) AS DORLEVEL_KURNO,
		                            DBS.VADE_TARIHI,
		                            ROW_NUMBER() OVER (PARTITION BY DBS.FATURA_NO, DBS.FATURA_TARIHI, DBS.CARI_KODU,CH.DOVIZ_TURU ORDER BY DBS.VADE_TARIHI) TAKSIT_NUMARASI,
		                            DBS.DBS_DURUM
	                            FROM EHODBS DBS
	                            INNER JOIN CASABIT CS ON CS.CARI_KOD=DBS.CARI_KODU
	                            INNER JOIN CASABITEK CSEK ON CSEK.CARI_KOD=CS.CARI_KOD
	                            INNER JOIN (SELECT H.CARI_KOD,BELGE_NO,TARIH,H.VADE_TARIHI,H.DOVIZ_TURU, H.PLASIYER_KODU, H.PROJE_KODU,
		                            SUM(BORC) BORC, SUM(DOVIZ_TUTAR) DOVIZ_TUTAR, SUM(KAPATILMIS_TUTAR) KAPATILMIS_TUTAR
		                            FROM CAHAR H
		                            INNER JOIN CASABITEK C ON C.CARI_KOD=H.CARI_KOD
		                            INNER JOIN EHODBS D ON D.FATURA_NO=H.BELGE_NO AND ISNULL(D.PROJE_KODU,'')=ISNULL(H.PROJE_KODU,'') AND D.VADE_TARIHI=H.VADE_TARIHI AND D.CARI_KODU=H.CARI_KOD AND D.FATURA_TARIHI=H.TARIH
		                            WHERE C.EHODBSCARI='E' AND H.BELGE_NO=D.FATURA_NO AND H.TARIH BETWEEN '{beginDate.ToString("yyyy-MM-dd")}' AND '{endDate.ToString("yyyy-MM-dd")}'
							                            AND H.DOVIZ_TURU=0 AND ((CASE WHEN H.DOVIZ_TURU=0 THEN H.BORC ELSE H.DOVIZ_TUTAR END) - H.KAPATILMIS_TUTAR)>0
		                            GROUP BY H.CARI_KOD,BELGE_NO,TARIH,H.VADE_TARIHI,H.DOVIZ_TURU,H.PLASIYER_KODU,H.PROJE_KODU) CH
	                            ON CH.CARI_KOD=DBS.CARI_KODU AND CH.BELGE_NO=DBS.FATURA_NO AND CH.VADE_TARIHI=DBS.VADE_TARIHI AND CH.TARIH=DBS.FATURA_TARIHI AND ISNULL(CH.PROJE_KODU,'')=ISNULL(DBS.PROJE_KODU,'')
	                            LEFT JOIN DORLEVEL..KUR AS kur ON CH.DOVIZ_TURU = kur.SIRA
	                            WHERE CSEK.EHODBSCARI='E' AND CH.DOVIZ_TURU=0
                            ) t0
                            WHERE t0.DBS_DURUM = 0
                            ORDER BY t0.FATURA_TARIHI ASC";

            string dorlevelTrustedUpkeyKey = "";

            try
            {
                // HashCode is set on the kernel first, then the company session is opened with
                // DbInfo and FirmInfo values, then a recordset is bound to that session.
                // UpdateDbsInvoiceOpStat repeats this sequence.
                dorlevelTrustedUpkeyKey = VeldaTia.AppHelper.Instance().GetDorlevelTrustedUpkey();
                kernel.HashCode = dorlevelTrustedUpkeyKey;

                netopenxSirket = kernel.yeniSirketWithToken(
                    TVTTipi.vtMSSQL,
                    ProcessHelper.AppSettings.DbInfo.DatabaseName,
                    ProcessHelper.AppSettings.DbInfo.Username,
                    ProcessHelper.AppSettings.DbInfo.Password,
                    ProcessHelper.AppSettings.FirmInfo.Username,
                    "", ProcessHelper.AppSettings.FirmInfo.SSOToken, ProcessHelper.AppSettings.FirmInfo.Branch, true);

                netOpenXrs = kernel.yeniNetRS(netopenxSirket);
                netOpenXrs.Ac(query);

                // If mapping a row throws, the loop stops and the rows already added are still
                // returned.
                while (!netOpenXrs.EOF)
                {
                    DbsInvoice dto = new DbsInvoice();
                    // Every row gets the same FirmCode from settings; CustomerId is left null.
                    dto.FirmCode = ProcessHelper.AppSettings.FirmInfo.FirmNumber.ToString();
                    dto.CustomerId = null;
                    // CARI_ID has the same CARI_KODU_ISLETME_KODU shape as the ID returned by the
                    // customer queries.
                    dto.CustomerLogicalRef = netOpenXrs.FieldByName("CARI_ID").AsString;
                    dto.CustomerCode = netOpenXrs.FieldByName("CARI_KODU").AsString;
                    dto.CustomerName = netOpenXrs.FieldByName("CARI_ISIM").AsString;
                    // TAKSIT_NUMARASI numbers the due dates 1, 2, 3 in VADE_TARIHI order within
                    // one FATURA_NO, FATURA_TARIHI, CARI_KODU and currency. So FATURA_NO 'F1' with
                    // two due dates gives 'F1_1' and 'F1_2', which is the string
                    // UpdateDbsInvoiceOpStat matches.
                    dto.InvoiceNo = netOpenXrs.FieldByName("FATURA_NO").AsString + ((netOpenXrs.FieldByName("TAKSIT_NUMARASI").AsString == "") ? "" : 
                        ("_" + netOpenXrs.FieldByName("TAKSIT_NUMARASI").AsString));
                    // Date text is parsed with tr-TR culture rules; an empty field becomes
                    // DateTime.MinValue instead of failing.
                    dto.InvoiceDate = (netOpenXrs.FieldByName("FATURA_TARIHI").AsString == "") ? DateTime.MinValue : 
                        Convert.ToDateTime(netOpenXrs.FieldByName("FATURA_TARIHI").AsString, new CultureInfo("tr-TR"));
                    dto.DueDate = (netOpenXrs.FieldByName("VADE_TARIHI").AsString == "") ? DateTime.MinValue :
                        Convert.ToDateTime(netOpenXrs.FieldByName("VADE_TARIHI").AsString, new CultureInfo("tr-TR"));
                    dto.InvoiceRef = netOpenXrs.FieldByName("DBS_INCKEYNO").AsString;
                    // The amount text is parsed with tr-TR rules, where the comma is the decimal
                    // separator; an empty field becomes zero.
                    dto.Amount = (netOpenXrs.FieldByName("TUTAR").AsString == "") ? decimal.Zero : 
                        Convert.ToDecimal(netOpenXrs.FieldByName("TUTAR").AsString, new CultureInfo("tr-TR"));
                    // There is no empty check here: an empty DORLEVEL_KURNO makes Convert.ToInt16
                    // throw, and an unknown one makes First throw. Either way the loop stops.
                    dto.CurrencyCode = Constant.DorlevelCurrencyTypes.Where(c => c.Key ==
                                        Convert.ToInt16(netOpenXrs.FieldByName("DORLEVEL_KURNO").AsString)).First().Value;
                    dto.PayNo = netOpenXrs.FieldByName("TAKSIT_NUMARASI").AsString;
                    dto.ProjectCode = netOpenXrs.FieldByName("PROJE_KODU").AsString;
                    dto.SalesmanCode = netOpenXrs.FieldByName("PLASIYER_KODU").AsString;

                    list.Add(dto);
                    // Moves the recordset forward; without it EOF would never become true.
                    netOpenXrs.SonrakiK();
                }
            }
            catch (Exception ex)
            {
                // After logging, the rows collected before the failure are returned.
                ProcessHelper.Log.Write("GetDbsInvoiceList - Exception: " + ex.Message + " - " + ex.StackTrace, welriDor.Common.Models.Enums.LogStatus.Error,
                    "GetDbsInvoiceList");
            }
            finally
            {
                // Cleanup releases the recordset, then the company, then frees the library before
                // releasing the kernel itself. It runs on both success and failure.
                if (netOpenXrs != null)
                    Marshal.ReleaseComObject(netOpenXrs);

                if (netopenxSirket != null)
                    Marshal.ReleaseComObject(netopenxSirket);

                if (kernel != null)
                    kernel.FreeDorlevelLibrary();

                if (kernel != null)
                    Marshal.ReleaseComObject(kernel);
            }

            return list;
        }

        /// <summary>
        /// UpdateDbsInvoiceOpStat
        /// </summary>        
        /// <returns> bool </returns>
        public static bool UpdateDbsInvoiceOpStat(UpdateDbsInvoiceOpStatRequest invoiceList)
        {
            Kernel kernel = new Kernel();
            Sirket netopenxSirket = null;
            NetRS netOpenXrs = null;

            // @State, @PayNo and @InvoiceNo are not SQL parameters; they are replaced as text
            // below, which is why the last two sit inside quotes. The update goes through the
            // derived table Invoice to its DBS_DURUM column, which comes from EHODBS. Rows are
            // chosen by installment number and by FATURA_NO joined to it with '_'. The CH subquery
            // matches the one in GetDbsInvoiceList but has no date range.
            string query = @"UPDATE Invoice SET DBS_DURUM = @State
                                FROM (
                                    SELECT 
                                        FATURA_NO,
                                        DBS.DBS_DURUM,
                                        ROW_NUMBER() OVER (PARTITION BY DBS.FATURA_NO, DBS.FATURA_TARIHI, DBS.CARI_KODU,CH.DOVIZ_TURU ORDER BY DBS.VADE_TARIHI) TAKSIT_NUMARASI
                                    FROM EHODBS DBS
                                    INNER JOIN (SELECT H.CARI_KOD,BELGE_NO,TARIH,H.VADE_TARIHI,H.DOVIZ_TURU, H.PLASIYER_KODU, H.PROJE_KODU,
		                                        SUM(BORC) BORC, SUM(DOVIZ_TUTAR) DOVIZ_TUTAR, SUM(KAPATILMIS_TUTAR) KAPATILMIS_TUTAR
		                                        FROM CAHAR H
		                                        INNER JOIN CASABITEK C ON C.CARI_KOD=H.CARI_KOD
		                                        INNER JOIN EHODBS D ON D.FATURA_NO=H.BELGE_NO AND ISNULL(D.PROJE_KODU,'')=ISNULL(H.PROJE_KODU,'') AND D.VADE_TARIHI=H.VADE_TARIHI AND D.CARI_KODU=H.CARI_KOD AND D.FATURA_TARIHI=H.TARIH
				                                        AND H.DOVIZ_TURU=0 AND ((CASE WHEN H.DOVIZ_TURU=0 THEN H.BORC ELSE H.DOVIZ_TUTAR END) - H.KAPATILMIS_TUTAR)>0
		                                        GROUP BY H.CARI_KOD,BELGE_NO,TARIH,H.VADE_TARIHI,H.DOVIZ_TURU,H.PLASIYER_KODU,H.PROJE_KODU) CH
                                    ON CH.CARI_KOD=DBS.CARI_KODU AND CH.BELGE_NO=DBS.FATURA_NO AND CH.VADE_TARIHI=DBS.VADE_TARIHI AND CH.TARIH=DBS.FATURA_TARIHI AND ISNULL(CH.PROJE_KODU,'')=ISNULL(DBS.PROJE_KODU,'')
                                        ) Invoice
                                WHERE Invoice.TAKSIT_NUMARASI='@PayNo' AND (Invoice.FATURA_NO+'_'+CAST(Invoice.TAKSIT_NUMARASI AS NVARCHAR(100))) = '@InvoiceNo'";

            string dorlevelTrustedUpkeyKey = "";

            try
            {
                dorlevelTrustedUpkeyKey = VeldaTia.AppHelper.Instance().GetDorlevelTrustedUpkey();
                kernel.HashCode = dorlevelTrustedUpkeyKey;

                netopenxSirket = kernel.yeniSirketWithToken(
                    TVTTipi.vtMSSQL,
                    ProcessHelper.AppSettings.DbInfo.DatabaseName,
                    ProcessHelper.AppSettings.DbInfo.Username,
                    ProcessHelper.AppSettings.DbInfo.Password,
                    ProcessHelper.AppSettings.FirmInfo.Username,
                    "", ProcessHelper.AppSettings.FirmInfo.SSOToken, ProcessHelper.AppSettings.FirmInfo.Branch, true);

                netOpenXrs = kernel.yeniNetRS(netopenxSirket);

                // Each item runs as its own statement. An exception on one item stops the loop,
                // later items are not run, and the method returns false. An empty Data list
                // returns true without running anything.
                for (int i = 0; i < invoiceList.Data.Count; i++)
                {
                    // Translates the ERP status into the numeric DBS_DURUM value written by this
                    // statement.
                    int dorlevelOpStat = GetDorlevelOpStat(invoiceList.Data[i].ErpInvoiceStatus);
                    // Single quotes are doubled so values stay inside the quoted literals. A null
                    // InvoiceNo or PayNo makes Replace remove the placeholder, leaving an empty
                    // literal.
                    string tempQuery = query.Replace("@InvoiceNo", invoiceList.Data[i].InvoiceNo?.Replace("'", "''")).
                                                Replace("@PayNo", invoiceList.Data[i].PayNo?.Replace("'", "''")).
                                                Replace("@State", dorlevelOpStat.ToString());
                    // Calistir runs the statement on the session opened above.
                    netOpenXrs.Calistir(tempQuery);
                }

                return true;
            }
            catch (Exception ex)
            {
                ProcessHelper.Log.Write("UpdateDbsInvoiceOpStat - Exception: " + ex.Message + " - " + ex.StackTrace, welriDor.Common.Models.Enums.LogStatus.Error,
                    "UpdateDbsInvoiceOpStat");

                return false;
            }
            finally
            {
                if (netOpenXrs != null)
                    Marshal.ReleaseComObject(netOpenXrs);

                if (netopenxSirket != null)
                    Marshal.ReleaseComObject(netopenxSirket);

                if (kernel != null)
                    kernel.FreeDorlevelLibrary();

                if (kernel != null)
                    Marshal.ReleaseComObject(kernel);
            }
        }

        /// <summary>
        /// GetDorlevelOpStat
        /// </summary>        
        /// <returns> int </returns>
        public static int GetDorlevelOpStat(welriDor.Common.Models.Enums.DbsErpInvoiceStatus erpInvoiceStatus)
        {
            // The default of 0 also covers any enum value not listed below.
            int state = 0;

            // Charged maps to 2, Insert to 4, Update to 3 and PartiallyCharged to 6. Cancel and
            // None map to 0.
            switch (erpInvoiceStatus)
            {
                case welriDor.Common.Models.Enums.DbsErpInvoiceStatus.Charged:
                    state = 2;
                    break;
                case welriDor.Common.Models.Enums.DbsErpInvoiceStatus.Insert:
                    state = 4;
                    break;
                case welriDor.Common.Models.Enums.DbsErpInvoiceStatus.Update:
                    state = 3;
                    break;
                case welriDor.Common.Models.Enums.DbsErpInvoiceStatus.PartiallyCharged:
                    state = 6;
                    break;
                // Writing 0 puts the invoice back among the DBS_DURUM 0 rows that
                // GetDbsInvoiceList selects.
                case welriDor.Common.Models.Enums.DbsErpInvoiceStatus.Cancel:
                    state = 0;
                    break;
                case welriDor.Common.Models.Enums.DbsErpInvoiceStatus.None:
                    state = 0;
                    break;
            }

            return state;
        }

        /// <summary>
        /// GetDbsInvoiceByInvoiceLogicalRef
        /// </summary>        
        /// <returns> DorlevelAccountSummaryData </returns>
        public static DorlevelAccountSummaryData GetDbsInvoiceByInvoiceLogicalRef(string dbsInvoiceRef)
        {
            // Returned unfilled when no row matches or the lookup fails.
            DorlevelAccountSummaryData data = new DorlevelAccountSummaryData();

            try
            {
                using (SqlConnection sqlConnection = new SqlConnection(ProcessHelper.AppSettings.DbInfo.Connection))
                {
                    if (sqlConnection.State != ConnectionState.Open)
                        sqlConnection.Open();

                    // TBLCAHAR is joined on document number and customer only. When several lines
                    // match, TOP 1 without ORDER BY takes whichever row the server returns first.
                    string query = @"SELECT TOP 1 
                                        c.PROJE_KODU, 
                                        c.PLASIYER_KODU, 
                                        c.CARI_KOD
                                    FROM TBLCAHAR c WITH(NOLOCK)
                                    INNER JOIN TBLEHODBS e WITH(NOLOCK)
                                        ON c.BELGE_NO = e.FATURA_NO AND c.CARI_KOD = e.CARI_KODU
                                    WHERE e.INCKEYNO = @dbsInvoiceRef";

                    using (SqlCommand cmd = new SqlCommand(query, sqlConnection))
                    {
                        // The ref must be an integer string; surrounding spaces are trimmed, so '
                        // 1234 ' becomes 1234. A null or non-numeric value throws, is logged
                        // below, and the empty object is returned.
                        cmd.Parameters.Add("@dbsInvoiceRef", System.Data.SqlDbType.Int).Value = int.Parse(dbsInvoiceRef.Trim());

                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                // DBNull columns come back as empty strings, since DBNull.ToString
                                // returns an empty string.
                                data.ProjectCode = reader["PROJE_KODU"]?.ToString();
                                data.PlasiyerCode = reader["PLASIYER_KODU"]?.ToString();
                                data.ErpCustomerCode = reader["CARI_KOD"]?.ToString();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is only logged, so callers receive the empty object rather than an
                // error.
                ProcessHelper.Log.Write("Exception: " + ex.Message + " - " + ex.StackTrace, welriDor.Common.Models.Enums.LogStatus.Error,
                    "GetDbsInvoiceByInvoiceLogicalRef");
            }

            return data;
        }
    }
}
