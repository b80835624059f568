/*
 * Exposes a COM-visible object whose public methods a WebView2 page can call to read and update
 * customer and invoice data through DbsProcessHelper and a cloud matching service. The customer
 * lookup sends its answer back to the page later through ScriptRunner instead of returning it.
 * Methods that return strings give JSON on success but plain Turkish message text when the result
 * is empty or a call fails, so the page has to tell the two apart. Every method except
 * UpdateCustomerSubscriberState catches its own exceptions.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using welriDor.Common;
using welriDor.Common.Helper;
using welriDor.Common.Models;
using welriDor.Common.Models.DBS;
using welriDor.Common.Models.Enums;
using welriDor.Common.Services;
using fenmeLia.VeldaTia;
using fenmeLia.VeldaTia.Models;
using fenmeLia.Process;
using Microsoft.Web.WebView2.WinForms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Runtime.InteropServices;

namespace fenmeLia.Scripts
{
    /// <summary>
    /// These attributes let an instance be handed to script as a COM host object without generating
    /// a class interface for it.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), ComVisible(true)]
    public class DbsScript
    {
        protected readonly fenmeLia.Process.Logic _logic;
        protected readonly WebView2 _webView2;

        public DbsScript(fenmeLia.Process.Logic logic, WebView2 webView2, Dashboard dashboard)
        {
            _logic = logic;
            _webView2 = webView2;
        }

        public bool UpdateCustomerSubscriberState(string logicalRef)
        {
            var dashboardAppVersion = new Version(ProcessHelper.AppSettings.FirmInfo.AppVersion);
            var requiredVersion = new Version("9.0.62.0");

            if (dashboardAppVersion < requiredVersion)
                return false;

            return DbsProcessHelper.UpdateCustomerSubscriberState(logicalRef);
        }

        public string GetDBSCustomerList()
        {
            try
            {
                var customerList = DbsProcessHelper.GetErpCustomerListForDBS();

                // A null result and an empty list both return the message rather than "[]". If the
                // inner list is null, reading Count throws and the catch returns the error text.
                if (customerList != null && customerList.erpCustomerListForDBS.Count > 0)
                {
                    return JsonConvert.SerializeObject(customerList.erpCustomerListForDBS);
                }
                else
                {
                    return "Aktarılacak DBS müşteri kaydı bulunamamıştır. ERP müşterilerinizi kontrol ettikten sonra tekrar deneyiniz.";
                }
            }
            catch (Exception ex)
            {
                return "Müşteriler getirilemedi | Hata : " + ex.Message;
            }
        }

        public void OpenErpDbsCustomerCodeAndName()
        {
            try
            {
                // The where clause skips rows whose ISLETME_KODU is -3 and rows whose C_YEDEK1 is
                // 'C'. The IS NULL branch keeps rows with no C_YEDEK1, because the <> comparison
                // alone would drop them.
                var openLookup = new DorlevelNetLookUp();
                openLookup.LookUpFields.Add(new DorlevelLookUpFields
                {
                    FieldCaption = "Cari Kodu",
                    FieldName = "CARI_KOD",
                    FieldType = 1
                });
                openLookup.LookUpFields.Add(new DorlevelLookUpFields
                {
                    FieldCaption = "Cari Ismi",
                    FieldName = "CARI_ISIM",
                    FieldType = 1
                });
                openLookup.LookUpFields.Add(new DorlevelLookUpFields
                {
                    FieldCaption = "Cari Adres",
                    FieldName = "CARI_ADRES",
                    FieldType = 1
                });
                openLookup.LookUpCation = "Cari Rehber";
                openLookup.ReturnIndex = 1;
                openLookup.ViewName = "CARIANA";
                openLookup.WhereClause = "ISLETME_KODU NOT IN (-3) AND (C_YEDEK1 <> 'C' OR C_YEDEK1 IS NULL)";
                // If the lookup returns no result_Data, customerCode is null or empty and nothing
                // is sent to the page.
                dynamic jsonContent = JObject.Parse(AppHelper.Instance().OpenLookUp(openLookup));
                string customerCode = jsonContent.result_Data;
                if (!string.IsNullOrEmpty(customerCode))
                {
                    var erpCustomerInfo = DbsProcessHelper.GetErpCustomerInfoFromDb(customerCode);
                    // The task is discarded, so the page receives the data asynchronously, and a
                    // failure inside the script call is not seen by the catch below.
                    _ = ScriptRunner.ExecuteScriptFunctionAsync(_webView2, "OpenErpDbsCustomerCodeAndNameResponse",
                    JsonConvert.SerializeObject(erpCustomerInfo));
                }
            }
            catch (Exception err)
            {
                ProcessHelper.Log.Write("OpenErpDbsCustomerCodeAndName: " + err.Message);
            }
        }
        public bool UpdateDbsInvoiceOpStat(string invoiceList)
        {
            bool result = false;
            try
            {
                var invoices = JsonConvert.DeserializeObject<UpdateDbsInvoiceOpStatRequest>(invoiceList);
                // An empty Data list leaves result false without touching the database. Null input
                // or a missing Data field throws, is logged with the raw JSON, and also returns
                // false.
                if (invoices.Data.Count > 0)
                {
                    result = DbsProcessHelper.UpdateDbsInvoiceOpStat(invoices);
                }
            }
            catch (Exception ex)
            {
                ProcessHelper.Log.Write("invoiceList: " + invoiceList + " ---- Error: " + ex.Message, LogStatus.Error, "UpdateDbsInvoiceOpStat");
            }
            return result;
        }

        public string GetDbsInvoiceList(DateTime beginDate, DateTime endDate)
        {
            try
            {
                var invoiceList = DbsProcessHelper.GetDbsInvoiceList(beginDate, endDate);

                if (invoiceList != null && invoiceList.Count > 0)
                {
                    try
                    {
                        // .Result blocks until matching finishes and wraps failures in an
                        // AggregateException, which is why the inner message is appended to the
                        // error text.
                        var invoiceListMatchedWithCustomer = FintechEhoCloudDbsService.GetInvoiceMatchedWithCustomer(invoiceList).Result;
                        return JsonConvert.SerializeObject(invoiceListMatchedWithCustomer);
                    }
                    catch (Exception ex)
                    {
                        return "Faturalar eşleştirme hatası | Hata : " + ex.Message + " - InnerException: " + (ex.InnerException != null ? ex.InnerException.Message : "");
                    }
                }
                else
                {
                    return "Seçilen kriterlere ait ERP ilişkili fatura kaydı bulunamamıştır.";
                }
            }
            catch (Exception ex)
            {
                return "Faturalar çekilemedi | Hata : " + ex.Message;
            }
        }
    }
}
