/*
 * A WinForms form, built on a plugin base form, that shows bank account transactions in a
 * DevExpress grid with date pickers, bank and account selectors and a context menu of slip and
 * code actions. The constructor stores the transaction request, the chosen account, the account
 * list and a dashboard-refresh callback, creates the controls, and then calls InitializeScreen.
 * InitializeScreen sets which columns are visible from ProcessHelper feature checks and restores
 * the grouping combo's index from the settings table. SaveTransactionsScreenSettings writes that
 * index back under the same key, so both methods must keep the key string identical.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using welriDor.Common.ExternalTables;
using welriDor.Common.Models;
using fenmeLia.Models;
using fenmeLia.Process;
using Microsoft.Web.WebView2.WinForms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;

namespace fenmeLia
{
    public partial class AccountSummary : NAF.Plugin.UI.LogoBaseForm
    {
        /// <summary>
        /// Request, account and account list arrive only through the constructor; _accountInfo
        /// later decides whether the bank name and IBAN columns are visible.
        /// </summary>
        private BankAccountTransactionRequest _bankAccountTransactionRequest;
        private List<BankAccountTransactionResponse> _bankAccountTransactionResponse;
        private AccountInformation _accountInfo;
        /// <summary>
        /// Readonly, so the list reference is fixed at construction, though its contents can still
        /// change.
        /// </summary>
        private readonly List<AccountInformation> _accountInformationList;
        private FirmSettings _firmSettings;
        /// <summary>
        /// Filled by InitializeScreen with every row of the settings table, not only the grouping
        /// setting.
        /// </summary>
        private List<EhoSettingsModel> _ehoSettingsModels;
        /// <summary>
        /// Created in the constructor at the log level from the application settings.
        /// </summary>
        private readonly welriDor.Common.Log _log;
        private List<ExchangeRates> _exchanges;
        /// <summary>
        /// Supplied by the caller and only stored here; the form does not create it.
        /// </summary>
        private Action _refreshDashboard;
        private List<string> specialAccountsForClose;
        /// <summary>
        /// Left at its default false until some other code sets it.
        /// </summary>
        private bool isLimitedCreditWarning;
        public GridControl grdAccountSummary;
        private GridView gridView;
        private GridColumn colAccountBankName;
        private GridColumn colAccountIban;
        private GridColumn colUniqueId;
        private GridColumn colDate;
        private GridColumn colDescription;
        private GridColumn colStringAmount;
        private GridColumn colExportAmount;
        private GridColumn colCurrency;
        private GridColumn colCurrencyRate;
        private GridColumn colTransactionCode;
        private GridColumn colReceiverBankBranchCode;
        private GridColumn colReceiverAccountIban;
        private GridColumn colOppositeIdOrTaxNumber;
        private GridColumn colErpBankCode;
        private GridColumn colErpCustomerCode;
        private GridColumn colFicheType;
        private GridColumn colStatus;
        private GridColumn colErpFicheNo;
        private GridColumn colErpSafeDepositCode;
        private GridColumn colOppositeCurrAmount;
        private GridColumn colOppositeCurr;
        private GridColumn colOppositeCurrType;
        private GridColumn colTransactionSlipSettings;
        private DateEdit dtEnd;
        private DateEdit dtStart;
        private SimpleButton getDataButton;
        private SimpleButton saveButton;
        private DXValidationProvider dxValidationProvider1;
        private DXValidationProvider dxValidationProvider2;
        private DXValidationProvider dxValidationProvider3;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem fisDegistirToolStripMenuItem;
        private ToolStripMenuItem ficInceleToolStripMenuItem;
        private ToolStripMenuItem changeSlipTypeMenuItem;
        private ToolStripMenuItem viewDekontPdfMenuItem;
        private ToolStripMenuItem setTransactionNonTransferableMenuItem;
        private ToolStripMenuItem setTransactionTransferableMenuItem;
        private ToolStripMenuItem setAllCustomerCodeMenuItem;
        private ToolStripMenuItem setAllProjectCodeMenuItem;
        private ToolStripMenuItem setAllBankCodeMenuItem;
        private ToolStripMenuItem setAllBankCodeForHavaleEftMenuItem;
        private ToolStripMenuItem setAllBankCodeForTransferMenuItem;
        private ToolStripMenuItem setAllBankCodeForOtherMenuItem;
        private ToolStripMenuItem setAllBankCodeForCreditCardMenuItem;
        private ToolStripMenuItem setAllAccountingCodeMenuItem;
        private ToolStripMenuItem setAllAccountingRefCodeMenuItem;
        private ToolStripMenuItem setAllPlasiyerCodeMenuItem;
        private ToolStripMenuItem remittalOrEftSlipMenuItem;
        private ToolStripMenuItem virementSlipMenuItem;
        private ToolStripMenuItem creditCardSlipMenuItem;
        private ToolStripMenuItem safeDepositSlipMenuItem;
        private ToolStripMenuItem perDiemSlipMenuItem;
        private ToolStripMenuItem bankSlipMenuItem;
        private ToolStripMenuItem checkSlipMenuItem;
        private ToolStripMenuItem billSlipMenuItem;
        private LabelControl notificationLabel;
        private Panel panel1;
        private GridColumn colCustomerCodeManual;
        private GridColumn colBankCodeManual;
        private GridColumn colMissingField;
        private SimpleButton saveAsExcelButton;
        private SimpleButton saveAsPdfButton;
        private SimpleButton changeSlipTypeButton;
        private GridColumn colProjectCode;
        private GridColumn colDekontSeriNo;
        private BindingSource accountSummaryDataBindingSource;
        private GridColumn colMuhRefCode;
        private GridColumn colPlasiyerCode;
        private GridColumn colCurrentReportCode;
        private GridColumn colCurrentReportCode2;
        private GridColumn colErpAccountingCode;
        private GridColumn colBankAccountingCode;
        private GridColumn colErpCreditCardNo;
        private GridColumn colErpCheckBillNo;
        private GridColumn colTransactionResult;
        private GridColumn colUserDescription;
        private GridColumn colCariBankaAciklama;
        private GridColumn colYevmiyeAciklama;
        private GridColumn colDekontNo;
        private GridColumn colOppositeCurrencyCanChange;
        private ComboBoxEdit comboAsGrouping;
        private LabelControl comboLabelControl;
        private LabelControl comboInfolabelControl;
        private RepositoryItemButtonEdit getErpBankCodeRepoItemButtonEdit;
        private RepositoryItemButtonEdit getErpCustomerCodeRepoItemButtonEdit;
        private RepositoryItemButtonEdit getErpAccountingCodeRepoItemButtonEdit;
        private RepositoryItemButtonEdit getBankAccountingCodeRepoItemButtonEdit;
        private RepositoryItemButtonEdit getErpCreditCardNoRepoItemButtonEdit;
        private RepositoryItemButtonEdit getProjectCodeRepoItemButtonEdit;
        private RepositoryItemButtonEdit getDekontSeriNoRepoItemButtonEdit;
        private RepositoryItemButtonEdit getMuhRefCodeRepoItemButtonEdit;
        private RepositoryItemButtonEdit getPlasiyerCodeRepoItemButtonEdit;
        private RepositoryItemButtonEdit getErpCheckBillNoRepoItemButtonEdit;
        private RepositoryItemButtonEdit getOppositeCurrencyRepoItemButtonEdit;
        private RepositoryItemButtonEdit getErpSafeDepositCodeRepoItemButtonEdit;
        private RepositoryItemTextEdit colDekontNoRepoItemTextEdit;
        private ComboBox bankSelectorComboBox;
        private ComboBox accountSelectorComboBox;
        private Label label2;
        private Label label1;
        private Label label3;
        private CheckBox chcShowErpRecords;
        private CheckBox chcShowBalanceColumn;
        private GridColumn colStringBalance;
        /// <summary>
        /// The counters, filter string, loaded list and header flags start at zero, null, empty or
        /// false, so they hold defined values before any data is loaded or any selection is made.
        /// </summary>
        private bool dialogVirmanNo = false;
        private string activeFilterString = null;
        private int LoadedRows = 0;
        private int beforeLoadedRows = 0;
        private List<DorlevelAccountSummaryData> LoadedItems = new List<DorlevelAccountSummaryData>();
        private int SelectAllButtonStatus = 0;
        private bool IsHeaderClicked = false;
        private int headerSelectionChangeCount = 0;
        /// <summary>
        /// Container for components that need disposing, null until something assigns it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Builds the form in a fixed order: caption, then controls, then stored arguments, then
        /// screen settings that depend on both.
        /// </summary>
        public AccountSummary(BankAccountTransactionRequest bankAccountTransactionRequest, AccountInformation accountInfo, List<AccountInformation> accountInformationList, Action refreshDashboard)
        {
            // Set before InitializeComponent, so the caption is in place when the controls are
            // built.
            FormCaption = "Hesap Özeti";
            InitializeComponent();

            _bankAccountTransactionRequest = bankAccountTransactionRequest;
            _accountInfo = accountInfo;

            _accountInformationList = accountInformationList;
            _log = new welriDor.Common.Log(ProcessHelper.AppSettings.LogLevel);

            _refreshDashboard = refreshDashboard;

            // Called last because it reads _accountInfo, assigned above, and changes columns and
            // the combo, which must already exist; run before InitializeComponent or before
            // _accountInfo is set, it would hit null references.
            InitializeScreen();
        }

        /// <summary>
        /// Applies per-installation visibility and the saved grouping choice to the freshly built
        /// grid and combo.
        /// </summary>
        private void InitializeScreen()
        {
            // Each optional column is shown only when its ProcessHelper check returns true, and is
            // hidden otherwise.
            colProjectCode.Visible = ProcessHelper.IsOpenProjectApp();
            colMuhRefCode.Visible = ProcessHelper.IsOpenMuhRefApp();
            colPlasiyerCode.Visible = ProcessHelper.IsOpenPlasiyerApp();
            // Both report-code columns share one check, so they are always shown or hidden
            // together.
            colCurrentReportCode.Visible = colCurrentReportCode2.Visible = ProcessHelper.IsShowCurrentReportCode();

            // Read once per form; settings saved later in this session are not reloaded into this
            // list.
            _ehoSettingsModels = ProcessHelper.EhoSettingsTable.SelectAll();

            // With an empty settings table the combo keeps whatever index it already had.
            if (_ehoSettingsModels.Count > 0)
            {
                // Takes the first row with this key; any further rows with the same key are
                // ignored.
                var ehoSettingsTransactionAsGroupComboIndex = _ehoSettingsModels.Where(w => w.SettingKey == "TransactionAsGroupComboIndex").FirstOrDefault();
                // A stored "0" selects index 0; if there are rows but none with this key, index 1
                // is used. Convert.ToInt32 throws on text that is not a whole number, and an index
                // outside the combo's items is not guarded against here.
                comboAsGrouping.SelectedIndex = ehoSettingsTransactionAsGroupComboIndex != null ? Convert.ToInt32(ehoSettingsTransactionAsGroupComboIndex.SettingValue) : 1;
            }

            // The balance column always starts hidden, whatever setting loaded above.
            colStringBalance.Visible = false;
            // Bank name and IBAN columns appear only when BankCode or AccountId is "0". For
            // example, BankCode "0" with AccountId "12" shows them, while BankCode "46" with
            // AccountId "12" hides them.
            colAccountBankName.Visible = colAccountIban.Visible = _accountInfo.BankCode == "0" || _accountInfo.AccountId == "0";
        }

        /// <summary>
        /// Keeps the grouping choice in the settings table, where InitializeScreen reads it back.
        /// </summary>
        private void SaveTransactionsScreenSettings()
        {
            // The index is saved as text, so index 2 becomes "2" and is parsed back on the next
            // InitializeScreen; with no selection SelectedIndex is -1 and "-1" is stored.
            ProcessHelper.EhoSettingsTable.InsertUpdate(new EhoSettingsModel { SettingKey = "TransactionAsGroupComboIndex", SettingValue = comboAsGrouping.SelectedIndex.ToString() });
        }
    }
}
