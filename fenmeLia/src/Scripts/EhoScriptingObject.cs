/*
 * Acts as a COM-visible bridge between a WebView2 page and the desktop side, covering lookup
 * windows, POS slip creation and lookup, settings storage, rule checks and dashboard control. Most
 * methods take JSON strings in, deserialize them into models, pass the work to ProcessHelper,
 * AppHelper or the Logic instance, and return the outcome serialized as JSON. The lookup methods
 * instead answer by calling a named script function on the stored WebView2 through ScriptRunner,
 * passing the chosen value as its arguments. The Logic, Dashboard and WebView2 references are set
 * once in the constructor and used by every later call.
 */
using DevExpress.XtraPrinting;
using welriDor.Common.ExternalTables;
using welriDor.Common.Helper;
using welriDor.Common.Models;
using welriDor.Common.Models.Enums;
using welriDor.Common.Services;
using fenmeLia.VeldaTia;
using fenmeLia.VeldaTia.Models;
using fenmeLia.Models;
using fenmeLia.Process;
using Microsoft.Web.WebView2.WinForms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using static fenmeLia.VeldaTia.AppHelper;
using Environment = System.Environment;

namespace fenmeLia.Scripts
{
    /// <summary>
    /// With ClassInterfaceType.None no class interface is generated, so COM clients reach the
    /// public methods through late-bound IDispatch calls, which is how a script host sees them.
    /// Parameter and return types stay as strings, ints and bools so they can cross that boundary;
    /// richer data travels as JSON text.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class EhoScriptingObject
    {
        /// <summary>
        /// Receives the account summary request together with the dashboard.
        /// </summary>
        protected readonly fenmeLia.Process.Logic _logic;
        /// <summary>
        /// Owning window. Several methods read or write its state (hasOpened, _firmSettings) or
        /// call its navigation, close and cache methods.
        /// </summary>
        protected readonly Dashboard _dashboard;
        /// <summary>
        /// Target for the asynchronous script callbacks sent after a lookup window returns a value.
        /// </summary>
        protected readonly Microsoft.Web.WebView2.WinForms.WebView2 _webView2;

        #region Dll Imports
        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        [DllImport("user32.dll")]
        public static extern IntPtr SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int x, int Y, int cx, int cy, int wFlags);

        [DllImport("user32.dll", SetLastError = true)]
        static public extern uint GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        static public extern int SetWindowLong(IntPtr hWnd, int nIndex, uint dwNewLong);
        #endregion

        #region Global Variables
        private int GWL_HWNDPARENT = -8;
        private int GWL_EXSTYLE = -20;
        private uint WS_OVERLAPPED = 0;
        private uint WS_EX_TOOLWINDOW = 0x00000080;
        #endregion

        /// <summary>
        /// All three references are stored without checks. Methods that use a reference that was
        /// passed as null fail only when they are called.
        /// </summary>
        public EhoScriptingObject(fenmeLia.Process.Logic logic, WebView2 webView2, Dashboard dashboard)
        {
            _logic = logic;
            _webView2 = webView2;
            _dashboard = dashboard;
        }


        /// <summary>
        /// Passes the call on unchanged and adds the stored dashboard. An omitted accountList
        /// arrives as an empty string, not null.
        /// </summary>
        public void OpenAccountSummary(string prms, string bankName, string accountList = "")
        {
            _logic.OpenAccountSummary(prms, bankName, accountList, _dashboard);
        }

        /// <summary>
        /// Records on the dashboard that the page reported its notification as opened. The flag is
        /// only set here and is never cleared.
        /// </summary>
        public void NotificationHasOpened()
        {
            _dashboard.hasOpened = true;
        }

        /// <summary>
        /// Maps a window name to a lookup definition: the columns shown, a caption, an optional
        /// WhereClause filter and the view to query. It opens the lookup, then sends the picked
        /// value back to the page. The Erp...Code and Erp...CardDetails pairs share one lookup and
        /// differ only in the post-processing after selection. ErpBankCodeForPos repeats the bank
        /// lookup and adds the HESAPTIPI = 14 filter. Every configured case sets ReturnIndex to 1.
        /// </summary>
        public void OpenDorlevelWindow(string windowName)
        {
            DorlevelNetLookUp dorlevelNetLook = new DorlevelNetLookUp();
            string lookupResult = string.Empty;
            switch (windowName)
            {
                case "ReceiptSerialNo":
                    dorlevelNetLook.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Seri Kodu", FieldName = "SERI_NO", FieldType = 1 });
                    dorlevelNetLook.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Aciklama", FieldName = "ACIKLAMA", FieldType = 1 });
                    dorlevelNetLook.LookUpCation = "Seri No Rehber";
                    dorlevelNetLook.ReturnIndex = 1;
                    dorlevelNetLook.ViewName = "DEKSERI";
                    break;
                case "AccountingCode":
                    dorlevelNetLook.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Hesap Kodu", FieldName = "HESAP_KODU", FieldType = 1 });
                    dorlevelNetLook.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Hesap Adı", FieldName = "HS_ADI", FieldType = 1 });
                    dorlevelNetLook.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Tipi", FieldName = "AGM", FieldType = 1 });
                    dorlevelNetLook.LookUpCation = "Muhasebe Rehber";
                    dorlevelNetLook.WhereClause = "AGM='M'";
                    dorlevelNetLook.ReturnIndex = 1;
                    dorlevelNetLook.ViewName = "MUPLAN";
                    break;
                case "AccountingReferenceCode":
                    dorlevelNetLook.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Muhasebe Ref. Kodu", FieldName = "GRUP_KOD", FieldType = 1 });
                    dorlevelNetLook.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Isim", FieldName = "GRUP_ISIM ", FieldType = 1 });
                    dorlevelNetLook.LookUpCation = "Muhasebe Referans Kodlari";
                    dorlevelNetLook.ReturnIndex = 1;
                    dorlevelNetLook.ViewName = "MUHAREF";
                    break;
                case "PlasiyerCode":
                    dorlevelNetLook.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Plasiyer Kodu", FieldName = "PLASIYER_KODU", FieldType = 1 });
                    dorlevelNetLook.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Aciklama", FieldName = "PLASIYER_ACIKLAMA", FieldType = 1 });
                    dorlevelNetLook.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Grup Kodu", FieldName = "GRUPKODU", FieldType = 1 });
                    dorlevelNetLook.LookUpCation = "Plasiyer Rehberi";
                    dorlevelNetLook.ReturnIndex = 1;
                    dorlevelNetLook.ViewName = "CARIPLASIYER";
                    break;
                case "ProjectCode":
                    dorlevelNetLook.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Proje Kodu", FieldName = "PROJE_KODU", FieldType = 1 });
                    dorlevelNetLook.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Aciklama", FieldName = "PROJE_ACIKLAMA", FieldType = 1 });
                    dorlevelNetLook.LookUpCation = "Proje Kodlari";
                    dorlevelNetLook.WhereClause = "TUR='M'";
                    dorlevelNetLook.ReturnIndex = 1;
                    dorlevelNetLook.ViewName = "PROJE";
                    break;
                case "CreditCardNo":
                    dorlevelNetLook.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Kart Kodu", FieldName = "KRTKODU", FieldType = 1 });
                    dorlevelNetLook.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Aciklama", FieldName = "ACIKLAMA", FieldType = 1 });
                    dorlevelNetLook.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Banka Kodu", FieldName = "NETBANKAKODU", FieldType = 1 });
                    dorlevelNetLook.LookUpCation = "Kredi Karti Rehber";
                    dorlevelNetLook.ReturnIndex = 1;
                    dorlevelNetLook.ViewName = "KRTMAS";
                    break;
                case "SafeDepositCard":
                    dorlevelNetLook.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Kasa Kodu", FieldName = "KSMAS_KOD", FieldType = 1 });
                    dorlevelNetLook.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Kasa Adı", FieldName = "KSMAS_NAME", FieldType = 1 });
                    dorlevelNetLook.LookUpCation = "Kasa Kodu Rehber";
                    dorlevelNetLook.ReturnIndex = 1;
                    dorlevelNetLook.ViewName = "KASAMAS";
                    break;
                case "ErpCustomerCode":
                case "ErpCustomerCardDetails":
                    dorlevelNetLook.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Cari Kodu", FieldName = "CARI_KOD", FieldType = 1 });
                    dorlevelNetLook.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Cari Ismi", FieldName = "CARI_ISIM", FieldType = 1 });
                    dorlevelNetLook.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Cari Adres", FieldName = "CARI_ADRES", FieldType = 1 });
                    dorlevelNetLook.LookUpCation = "Cari Rehber";
                    dorlevelNetLook.ReturnIndex = 1;
                    dorlevelNetLook.ViewName = "CARIANA";
                    dorlevelNetLook.WhereClause = "ISLETME_KODU NOT IN (-3)";
                    break;
                case "ErpBankCode":
                case "ErpBankCardDetails":
                    dorlevelNetLook.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Banka Hesap Kodu", FieldName = "NETHESKODU", FieldType = 1 });
                    dorlevelNetLook.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Aciklama", FieldName = "ACIKLAMA", FieldType = 1 });
                    dorlevelNetLook.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Banka Kodu", FieldName = "NETBANKAKODU", FieldType = 1 });
                    dorlevelNetLook.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Banka İsmi", FieldName = "NETBANKAISMI", FieldType = 1 });
                    dorlevelNetLook.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Iban No", FieldName = "IBANNO", FieldType = 1 });
                    dorlevelNetLook.LookUpCation = "Banka Hesaplari Rehber";
                    dorlevelNetLook.ReturnIndex = 1;
                    dorlevelNetLook.ViewName = "BNKHESSABITOTRALL";
                    break;
                case "ErpBankCodeForPos":
                    dorlevelNetLook.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Banka Hesap Kodu", FieldName = "NETHESKODU", FieldType = 1 });
                    dorlevelNetLook.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Aciklama", FieldName = "ACIKLAMA", FieldType = 1 });
                    dorlevelNetLook.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Banka Kodu", FieldName = "NETBANKAKODU", FieldType = 1 });
                    dorlevelNetLook.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Banka İsmi", FieldName = "NETBANKAISMI", FieldType = 1 });
                    dorlevelNetLook.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Iban No", FieldName = "IBANNO", FieldType = 1 });
                    dorlevelNetLook.LookUpCation = "Banka Hesaplari Rehber";
                    dorlevelNetLook.WhereClause = "HESAPTIPI = 14";
                    dorlevelNetLook.ReturnIndex = 1;
                    dorlevelNetLook.ViewName = "BNKHESSABITOTRALL";
                    break;
                // A name not listed here leaves the lookup with no fields, caption or view, yet
                // the lookup is still opened below.
                default:
                    break;
            }

            // OpenLookUp returns JSON text. The selected value is read from its result_Data
            // property and replaces the raw text in the same variable.
            lookupResult = AppHelper.Instance().OpenLookUp(dorlevelNetLook);
            lookupResult = ((dynamic)JObject.Parse(lookupResult)).result_Data;
            // When result_Data is null or empty, nothing is sent to the page, so the script gets
            // no SettingsResponse call at all for that window.
            if (!string.IsNullOrEmpty(lookupResult))
            {
                // For the two CardDetails names, the picked code is swapped for the text the
                // helper builds from it, so the page receives card details instead of the bare
                // code.
                if (windowName == "ErpCustomerCardDetails")
                    lookupResult = ProcessHelper.GetErpCustomerCardInfo(lookupResult);
                else if (windowName == "ErpBankCardDetails")
                    lookupResult = ProcessHelper.GetErpBankCardInfo(lookupResult);
                // windowName is passed as the first argument so a single SettingsResponse handler
                // can tell which field the value belongs to.
                welriDor.Common.Helper.ScriptRunner.ExecuteScriptFunctionAsync(_webView2, "SettingsResponse", windowName, lookupResult);
            }
        }

        /// <summary>
        /// The token is stored in the service's static property first, and the settings fetch
        /// follows it. A new token therefore always replaces the dashboard's firm settings with the
        /// freshly fetched ones.
        /// </summary>
        public void SetIdmToken(string idmToken)
        {
            FintechEhoCloudService.IdmToken = idmToken;
            _dashboard._firmSettings = FintechEhoCloudService.GetAllSettings().Result.FirmSettings;
        }

        /// <summary>
        /// Each branch and firm pair keeps its own stored mail. For Branch 3 and Id 7 the key is
        /// "IdmLoginMail3-7", and InsertUpdate writes the value with the current local time as the
        /// modification date.
        /// </summary>
        public void SetIdmMail(string email)
        {
            ProcessHelper.EhoSettingsTable.InsertUpdate(new EhoSettingsModel()
            {
                ModifiedDate = DateTime.Now,
                SettingValue = email,
                SettingKey = $"IdmLoginMail{ProcessHelper.AppSettings.FirmInfo.Branch}-{ProcessHelper.AppSettings.FirmInfo.Id}"
            });
        }

        /// <summary>
        /// Deserializes a JSON array of POS transactions and builds slip records from them, either
        /// in one batch or in one batch per merchant number. For merchants A, A, B with grouping
        /// on, the helper runs twice, first with the two A rows and then with the B row, because
        /// GroupBy keeps the order in which each key first appears. The results are concatenated
        /// into one JSON array.
        /// </summary>
        public string PosFisiOlustur(string bankPosTransactions, bool isGroupByMerchantNumber = false)
        {
            List<BankPosFisBilgisi> result = new List<BankPosFisBilgisi>();
            var allTransactions = JsonConvert.DeserializeObject<List<BankPosTransaction>>(bankPosTransactions);
            if (isGroupByMerchantNumber)
            {
                // The group key is an anonymous type holding only merchantNumber. Each group is
                // materialized into a list before it is handed to the helper.
                var allData = allTransactions.GroupBy(g => new { g.merchantNumber }).Select(s => new { s.Key.merchantNumber, Datas = s.ToList() }).ToList();
                foreach (var item in allData)
                    result.AddRange(ProcessHelper.PosFisiOlustur(item.Datas));
            }
            else
                result.AddRange(ProcessHelper.PosFisiOlustur(allTransactions));

            return JsonConvert.SerializeObject(result);
        }

        /// <summary>
        /// Rebuilds the slip data for one POS transaction. If no ERP fiche number is found for it,
        /// or the fiche has no detail rows, the serialized result is a BankPosFisBilgisi left at
        /// its default values, with even PosTransactionId unset.
        /// </summary>
        public string PosFisBilgisi(string posTransactionId)
        {
            var erpFicheNo = ProcessHelper.VoucherTypeTable.GetErpFicheNo(posTransactionId);
            BankPosFisBilgisi result = new BankPosFisBilgisi();
            if (!string.IsNullOrEmpty(erpFicheNo))
            {
                List<DekoTraDetail> detail = ProcessHelper.GetDekoTra(erpFicheNo);
                if (detail != null && detail.Any())
                {
                    result.ErpFicheNo = erpFicheNo;
                    // Bank rows are split by their description. A CM "B" row whose ACIKLAMA1
                    // contains "K.K." fills ErpBankCode, and the first one without it fills
                    // ErpBankCodeForPos. Any code with no matching row stays null.
                    result.ErpBankCode = detail.FirstOrDefault(w => w.CM == "B" && w.ACIKLAMA1.Contains("K.K."))?.Kod;
                    result.ErpBankCodeForPos = detail.FirstOrDefault(w => w.CM == "B" && !w.ACIKLAMA1.Contains("K.K."))?.Kod;
                    result.ErpCustomerCode = detail.FirstOrDefault(w => w.CM == "C")?.Kod;
                    result.AccountingCode = detail.FirstOrDefault(w => w.CM == "M")?.Kod;
                    // Project, plasiyer, reference code and series are taken from the first detail
                    // row only, since they are read as header-level values.
                    result.ProjectCode = detail.FirstOrDefault()?.ProjeKodu;
                    result.PlasiyerCode = detail.FirstOrDefault()?.PlasiyerKodu;
                    result.AccountingReferenceCode = detail.FirstOrDefault()?.MuhRefKodu;
                    result.ReceiptSerialNo = detail.FirstOrDefault()?.SeriNo.ToString();
                    result.PosTransactionId = posTransactionId;
                }
            }
            return JsonConvert.SerializeObject(result);
        }

        /// <summary>
        /// Returns only the Aciklama field of the record found for the given bank code.
        /// </summary>
        public string GetErpBankCodeDescription(string erpBankCode)
        {
            return ProcessHelper.GetBnkHesSabitDetailFromBankCode(erpBankCode).Aciklama;
        }

        /// <summary>
        /// The edit flag selects the mode: false opens the slip as new, true opens it for editing.
        /// </summary>
        public void OpenPosSlip(string ficheNo, bool isEditMode = false)
        {
            ModeTypes modeType = isEditMode ? ModeTypes.edit : ModeTypes.@new;

            List<string> keyParams = new List<string>();
            // The form key is the series followed by the receipt number, both as strings and in
            // that order. They come from the first detail row, and when there is none the method
            // returns without opening a form.
            var objDekoTra = ProcessHelper.GetDekoTra(ficheNo).FirstOrDefault();
            if (objDekoTra == null) return;
            keyParams.Add(objDekoTra.SeriNo);
            keyParams.Add(objDekoTra.DekontNo.ToString());

            AppHelper.Instance().OpenDorlevelForm(11, 2, keyParams, modeType);
        }

        /// <summary>
        /// Deserializes the report rows and returns whatever count the helper works out from their
        /// fiche status.
        /// </summary>
        public int GetTransferCountList(string transferReportRows)
        {
            List<TransferReportModel> orderList = JsonConvert.DeserializeObject<List<TransferReportModel>>(transferReportRows);

            return ProcessHelper.GetTransferReportFicheStatus(orderList);
        }

        /// <summary>
        /// requiredFieldMessages is expected to be a JSON array of string arrays. Every argument is
        /// handed to the rule check after parsing.
        /// </summary>
        public string SaveRuleDefinitionFromExcelSheet(string columnsHeader, string ruleDefinitions, string idmToken, string tenantId, string requiredFieldMessages)
        {
            List<RuleDefinitionsResponseDorlevel> result = new List<RuleDefinitionsResponseDorlevel>();

            try
            {
                List<SlipSettings> slipSettings = JsonConvert.DeserializeObject<List<SlipSettings>>(ruleDefinitions);
                List<ExcelColumnHeader> excelColumnHeader = JsonConvert.DeserializeObject<List<ExcelColumnHeader>>(columnsHeader);
                var requiredFieldMessageList = JsonConvert.DeserializeObject<List<string[]>>(requiredFieldMessages);
                result = ProcessHelper.GetRuleDefinitionsCheckFromExcelSheetDorlevel(excelColumnHeader, slipSettings, idmToken, tenantId, requiredFieldMessageList);

            }
            catch (Exception exp)
            {
                result.Add(new RuleDefinitionsResponseDorlevel()
                {
                    ErrorMessage = exp.Message,
                    SuccessMessage = "",
                    RuleDefinitions = null
                });
            }


            return JsonConvert.SerializeObject(result);
        }

        /// <summary>
        /// Shows the same bank account lookup as the ErpBankCode window, with no type filter. It
        /// expands the chosen code from the database and posts it as JSON to
        /// OpenBankCodeAndNameResponse. On an error it only logs, so the page gets no callback.
        /// </summary>
        public void OpenErpBankCodeAndName()
        {
            try
            {
                DorlevelNetLookUp dorlevelNetLook = new DorlevelNetLookUp();
                dorlevelNetLook.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Banka Hesap Kodu", FieldName = "NETHESKODU", FieldType = 1 });
                dorlevelNetLook.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Aciklama", FieldName = "ACIKLAMA", FieldType = 1 });
                dorlevelNetLook.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Banka Kodu", FieldName = "NETBANKAKODU", FieldType = 1 });
                dorlevelNetLook.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Banka İsmi", FieldName = "NETBANKAISMI", FieldType = 1 });
                dorlevelNetLook.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Iban No", FieldName = "IBANNO", FieldType = 1 });
                dorlevelNetLook.LookUpCation = "Banka Hesaplari Rehber";
                dorlevelNetLook.ReturnIndex = 1;
                dorlevelNetLook.ViewName = "BNKHESSABITOTRALL";
                string bankCode = ((dynamic)JObject.Parse(AppHelper.Instance().OpenLookUp(dorlevelNetLook))).result_Data;
                if (!string.IsNullOrEmpty(bankCode))
                {
                    var bankCodeAndNameResponse = ProcessHelper.GetErpBankCodeFromDb(bankCode);
                    welriDor.Common.Helper.ScriptRunner.ExecuteScriptFunctionAsync(_webView2, "OpenBankCodeAndNameResponse", JsonConvert.SerializeObject(bankCodeAndNameResponse));
                }
            }
            catch (Exception exp)
            {
                ProcessHelper.Log.Write("OpenErpBankCodeAndName: " + exp.Message, LogStatus.Error, "OpenErpBankCodeAndName");
            }
        }

        /// <summary>
        /// Customer counterpart of the bank lookup above. It uses the same filter as the
        /// ErpCustomerCode window, expands the chosen code from the database and posts the JSON to
        /// OpenCustomerCodeAndNameResponse. Errors are logged and not rethrown.
        /// </summary>
        public void OpenErpCustomerCodeAndName()
        {
            try
            {
                DorlevelNetLookUp dorlevelNetLook = new DorlevelNetLookUp();
                dorlevelNetLook.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Cari Kodu", FieldName = "CARI_KOD", FieldType = 1 });
                dorlevelNetLook.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Cari Ismi", FieldName = "CARI_ISIM", FieldType = 1 });
                dorlevelNetLook.LookUpFields.Add(new DorlevelLookUpFields() { FieldCaption = "Cari Adres", FieldName = "CARI_ADRES", FieldType = 1 });
                dorlevelNetLook.LookUpCation = "Cari Rehber";
                dorlevelNetLook.ReturnIndex = 1;
                dorlevelNetLook.ViewName = "CARIANA";
                dorlevelNetLook.WhereClause = "ISLETME_KODU NOT IN (-3)";
                string customerCode = ((dynamic)JObject.Parse(AppHelper.Instance().OpenLookUp(dorlevelNetLook))).result_Data;
                if (!string.IsNullOrEmpty(customerCode))
                {
                    var customerCodeAndNameResponse = ProcessHelper.GetErpCustomerCodeFromDb(customerCode);
                    welriDor.Common.Helper.ScriptRunner.ExecuteScriptFunctionAsync(_webView2, "OpenCustomerCodeAndNameResponse", JsonConvert.SerializeObject(customerCodeAndNameResponse));
                }
            }
            catch (Exception exp)
            {
                ProcessHelper.Log.Write("OpenErpBankCodeAndName: " + exp.Message, LogStatus.Error, "OpenErpCustomerCodeAndName");
            }
        }

        /// <summary>
        /// Returns one matched bank record per request item, in the same order as the input. Each
        /// item is matched by its IBAN, account number and currency together.
        /// </summary>
        public string ControlIbanAndAccountNoForAccountDefinition(string request)
        {
            var ibanAndAccountNoList = JsonConvert.DeserializeObject<List<IbanAccountNoControlModel>>(request);
            List<ErpBankCode> responses = new List<ErpBankCode>();
            foreach (var item in ibanAndAccountNoList)
            {
                var result = ProcessHelper.GetMatchedBankCodeAndNameByIbanOrAccountNumber(item.Iban, item.AccountNo, item.Currency);
                responses.Add(result);
            }
            return JsonConvert.SerializeObject(responses);
        }

        /// <summary>
        /// Hands navigation back to the dashboard, which reloads its own page.
        /// </summary>
        public void RefreshDashboard()
        {
            _dashboard.NavigateToDashboard();
        }

        /// <summary>
        /// Closes the owning dashboard window. Script calls that arrive after this still reach the
        /// stored references.
        /// </summary>
        public void CloseWindow()
        {
            _dashboard.Close();
        }

        /// <summary>
        /// The work is done by the dashboard's own cache-clearing method.
        /// </summary>
        public void ClearBrowserCahce()
        {
            _dashboard.ClearAppBrowserCache();
        }
        /// <summary>
        /// Only absolute http or https URLs are opened. A relative path or a file: or mailto: URI
        /// returns silently, with no error sent to the page.
        /// </summary>
        public void OpenWebBrowser(string url)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
                return;
            // UseShellExecute hands the original url string to the shell, which opens it in the
            // default browser instead of starting an executable.
            ProcessStartInfo sInfo = new ProcessStartInfo { FileName = url, UseShellExecute = true };
            System.Diagnostics.Process.Start(sInfo);
        }
    }
}
