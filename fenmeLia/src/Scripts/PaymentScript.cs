/*
 * Exposes payment operations as a COM-visible object working against a web page hosted in a
 * WebView2 control. It loads payable fiches for a date window as JSON, opens lookup dialogs to
 * pick an IBAN and pushes the choice back into the page through a script function, gates
 * fiche-status updates on the configured application version, and rewrites a fiche's counterparty
 * IBAN through a NetOpenX session. Database and firm settings are read from
 * ProcessHelper.AppSettings.
 */
using welriDor.Common.Helper;
using welriDor.Common.Models;
using welriDor.Common.Models.Enums;
using fenmeLia.VeldaTia;
using fenmeLia.VeldaTia.Models;
using fenmeLia.Process;
using Microsoft.Web.WebView2.WinForms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NetOpenX50;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;

namespace fenmeLia.Scripts
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class PaymentScript
    {
        protected readonly Logic _logic;
        /// <summary>
        /// Target of the script callbacks that SelectIban sends.
        /// </summary>
        protected readonly WebView2 _webView2;

        public PaymentScript(Logic logic, WebView2 webView2, Dashboard dashboard)
        {
            _logic = logic;
            _webView2 = webView2;
        }

        public string GetPayableFiches(string start, string end, string bankCode)
        {
            // Default window runs from midnight seven days ago to the last millisecond of today.
            DateTime startDate = DateTime.Now.Date.AddDays(-7);
            DateTime endDate = DateTime.Now.Date.AddDays(1).AddMilliseconds(-1);

            try
            {
                if (!String.IsNullOrEmpty(start) && !String.IsNullOrEmpty(end))
                {
                    startDate = Convert.ToDateTime(start);
                    endDate = Convert.ToDateTime(end);
                    // A window longer than eight days falls back to the default: start on day 1
                    // and end on day 10 gives day 9 < day 10, so it resets.
                    if (startDate.AddDays(8) < endDate)
                    {
                        startDate = DateTime.Now.Date.AddDays(-7);
                        endDate = DateTime.Now.Date.AddDays(1).AddMilliseconds(-1);
                    }
                }
            }
            catch (Exception ex)
            {
                ProcessHelper.Log.Write($"Exception: {ex.Message} - {ex.StackTrace}", LogStatus.Error, nameof(GetPayableFiches));
                // Unparseable dates return null without querying.
                return null;
            }
            // Each semicolon-separated code must parse as an integer and is quoted as a list, so
            // "3;12" becomes "'3','12'"; a non-numeric part throws here, outside the try.
            bankCode = String.Join(",", bankCode.Split(';').Select(i => $"'{Convert.ToInt32(i)}'"));
            List<PayableFicheModel> fiches = ProcessHelper.GetPayableFiches(startDate, endDate, bankCode);
            return JsonConvert.SerializeObject(fiches);
        }

        public void SelectIban(string type, bool isReceiver, string ficheNo)
        {
            DorlevelNetLookUp dorlevelNetLookUp = new DorlevelNetLookUp();
            string selectedRow = String.Empty;
            // Only a receiver with type "1" searches customer cards; every other case searches
            // bank accounts directly.
            if (type == "1" && isReceiver)
            {
                dorlevelNetLookUp.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Cari Kodu", FieldName = "CARI_KOD", FieldType = 1 });
                dorlevelNetLookUp.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Cari Ismi", FieldName = "CARI_ISIM", FieldType = 1 });
                dorlevelNetLookUp.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Cari Adres", FieldName = "CARI_ADRES", FieldType = 1 });
                dorlevelNetLookUp.LookUpCation = "Cari Rehber";
                // Returns the first listed field, the customer code, which is resolved to IBANs
                // later.
                dorlevelNetLookUp.ReturnIndex = 1;
                dorlevelNetLookUp.ViewName = "CARIANA";
                // Customers with ISLETME_KODU -3 are excluded.
                dorlevelNetLookUp.WhereClause = "ISLETME_KODU NOT IN (-3)";
            }
            else
            {
                dorlevelNetLookUp.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Banka Hesap Kodu", FieldName = "NETHESKODU", FieldType = 1 });
                dorlevelNetLookUp.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Aciklama", FieldName = "ACIKLAMA", FieldType = 1 });
                dorlevelNetLookUp.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Banka Kodu", FieldName = "NETBANKAKODU", FieldType = 1 });
                dorlevelNetLookUp.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Banka İsmi", FieldName = "NETBANKAISMI", FieldType = 1 });
                dorlevelNetLookUp.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Iban No", FieldName = "IBANNO", FieldType = 1 });
                dorlevelNetLookUp.LookUpCation = "Banka Hesaplari Rehber";
                // Returns the fifth listed field, IBANNO.
                dorlevelNetLookUp.ReturnIndex = 5;
                dorlevelNetLookUp.ViewName = "BNKHESSABITOTRALL";
            }

            selectedRow = ((dynamic)JObject.Parse(fenmeLia.VeldaTia.AppHelper.Instance().OpenLookUp(dorlevelNetLookUp))).result_Data;

            // An empty result_Data leaves the page unchanged, with no script call.
            if (!String.IsNullOrEmpty(selectedRow))
            {
                if (type == "1" && isReceiver)
                {
                    // The picked customer code is replaced by that customer's IBANs before being
                    // sent to the page.
                    selectedRow = ProcessHelper.GetIbansFromCustomerCard(selectedRow);
                }
                // isReceiver and ficheNo are passed back so the page can place the value on the
                // right fiche and side.
                ScriptRunner.ExecuteScriptFunctionAsync(_webView2, "SelectIbanForPaymentResponse", selectedRow, isReceiver, ficheNo);
            }
        }

        public bool UpdateFicheStatus(string ficheNo, int status)
        {
            Version dorlevelVersion = new Version(ProcessHelper.AppSettings.FirmInfo.AppVersion);
            Version updateDorlevelVersion = new Version("9.0.56.0");
            if (dorlevelVersion < updateDorlevelVersion)
            {
                return false;
            }

            return ProcessHelper.UpdateFicheStatus(ficheNo, status);
        }

        public bool IbanChanged(string ficheNo, string iban)
        {
            var kernel = new Kernel();
            Sirket sirket = null;
            BankaHavaleEftVirman bankFiche = null;
            try
            {
                kernel.HashCode = AppHelper.Instance().GetDorlevelTrustedUpkey();
                // The session logs in with the firm's SSO token and an empty password, using the
                // database and branch from the settings.
                sirket = kernel.yeniSirketWithToken(TVTTipi.vtMSSQL, ProcessHelper.AppSettings.DbInfo.DatabaseName, ProcessHelper.AppSettings.DbInfo.Username, ProcessHelper.AppSettings.DbInfo.Password, ProcessHelper.AppSettings.FirmInfo.Username, "", ProcessHelper.AppSettings.FirmInfo.SSOToken, ProcessHelper.AppSettings.FirmInfo.Branch, true);
                bankFiche = kernel.yeniBankaHavaleEftVirman(sirket, TBankaHavaleEftTip.tbCariHvl, 0, string.Empty);
                // Single quotes in ficheNo are doubled before going into the filter; the first
                // read opens the filtered set and the second moves to its first record.
                if (bankFiche.kayitOku(TOkumaTipi.otAc, $"REFERANSNO='{ficheNo?.Replace("'", "''")}'") && bankFiche.kayitOku(TOkumaTipi.otIlk, ""))
                {
                    // Only the counterparty IBAN is changed, then the record is saved in place.
                    bankFiche.OkunanKayit.KarsiIbanNo = iban;
                    bankFiche.kayitDuzelt();
                    return true;
                }
                // No fiche with that reference number gives false and nothing is saved.
                return false;
            }
            finally
            {
                // The session is released as the other NetOpenX call sites release theirs.
                if (bankFiche != null) Marshal.ReleaseComObject(bankFiche);
                // Objects are released in reverse order of creation, and the kernel's library is
                // freed before the kernel itself is released.
                if (sirket != null) Marshal.ReleaseComObject(sirket);
                kernel.FreeDorlevelLibrary();
                Marshal.ReleaseComObject(kernel);
            }
        }
    }
}
