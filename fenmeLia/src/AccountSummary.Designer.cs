using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using System.Linq.Expressions;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System.Drawing;
using DevExpress.XtraGrid.Views.Grid;
using NAF.Plugin.UI;
using DevExpress.XtraGrid;
using System.Windows;
using welriDor.Common;
using fenmeLia.Models;
using DevExpress.Utils;
using Newtonsoft.Json;
using System.Net.Http;
using DevExpress.XtraPrinting;
using DevExpress.XtraGrid.Columns;

namespace fenmeLia
{
    public partial class AccountSummary : LogoBaseForm
    {
        #region Windows Form Designer generated code
        
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraEditors.DXErrorProvider.CompareAgainstControlValidationRule compareAgainstControlValidationRule1 = new DevExpress.XtraEditors.DXErrorProvider.CompareAgainstControlValidationRule();
            DevExpress.XtraEditors.DXErrorProvider.CompareAgainstControlValidationRule compareAgainstControlValidationRule2 = new DevExpress.XtraEditors.DXErrorProvider.CompareAgainstControlValidationRule();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccountSummary));
            this.dtStart = new DevExpress.XtraEditors.DateEdit();
            this.dtEnd = new DevExpress.XtraEditors.DateEdit();
            this.getErpBankCodeRepoItemButtonEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.getErpCustomerCodeRepoItemButtonEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.getErpAccountingCodeRepoItemButtonEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.getBankAccountingCodeRepoItemButtonEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.getErpCreditCardNoRepoItemButtonEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.getProjectCodeRepoItemButtonEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.getDekontSeriNoRepoItemButtonEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.getMuhRefCodeRepoItemButtonEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.getPlasiyerCodeRepoItemButtonEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.getErpCheckBillNoRepoItemButtonEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.getOppositeCurrencyRepoItemButtonEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.getErpSafeDepositCodeRepoItemButtonEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.colDekontNoRepoItemTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.grdAccountSummary = new DevExpress.XtraGrid.GridControl();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.fisDegistirToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ficInceleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.changeSlipTypeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.remittalOrEftSlipMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.virementSlipMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bankSlipMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.checkSlipMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.billSlipMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.creditCardSlipMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.safeDepositSlipMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.perDiemSlipMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewDekontPdfMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setTransactionNonTransferableMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setTransactionTransferableMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setAllCustomerCodeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setAllProjectCodeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setAllBankCodeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setAllBankCodeForHavaleEftMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setAllBankCodeForTransferMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setAllBankCodeForOtherMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setAllBankCodeForCreditCardMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setAllAccountingCodeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setAllAccountingRefCodeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setAllPlasiyerCodeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.accountSummaryDataBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colAccountBankName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAccountIban = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colStringAmount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExportAmount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCurrency = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCurrencyRate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colStringBalance = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colTransactionCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colReceiverBankBranchCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colReceiverAccountIban = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colOppositeIdOrTaxNumber = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colErpBankCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colErpCustomerCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colErpAccountingCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colBankAccountingCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colErpCreditCardNo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colErpSafeDepositCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colOppositeCurr = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colOppositeCurrAmount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colOppositeCurrType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colFicheType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colStatus = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colErpFicheNo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCustomerCodeManual = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colBankCodeManual = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMissingField = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProjectCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDekontSeriNo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMuhRefCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPlasiyerCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCurrentReportCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCurrentReportCode2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colErpCheckBillNo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colTransactionResult = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDekontNo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colOppositeCurrencyCanChange = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colUserDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCariBankaAciklama = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colYevmiyeAciklama = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colUniqueId = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colTransactionSlipSettings = new DevExpress.XtraGrid.Columns.GridColumn();
            this.getDataButton = new DevExpress.XtraEditors.SimpleButton();
            this.saveButton = new DevExpress.XtraEditors.SimpleButton();
            this.dxValidationProvider1 = new DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider(this.components);
            this.dxValidationProvider2 = new DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider(this.components);
            this.dxValidationProvider3 = new DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider(this.components);
            this.notificationLabel = new DevExpress.XtraEditors.LabelControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.chcShowBalanceColumn = new System.Windows.Forms.CheckBox();
            this.chcShowErpRecords = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.accountSelectorComboBox = new System.Windows.Forms.ComboBox();
            this.bankSelectorComboBox = new System.Windows.Forms.ComboBox();
            this.changeSlipTypeButton = new DevExpress.XtraEditors.SimpleButton();
            this.saveAsPdfButton = new DevExpress.XtraEditors.SimpleButton();
            this.saveAsExcelButton = new DevExpress.XtraEditors.SimpleButton();
            this.comboAsGrouping = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboLabelControl = new DevExpress.XtraEditors.LabelControl();
            this.comboInfolabelControl = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.dtStart.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtStart.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtEnd.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtEnd.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.getErpBankCodeRepoItemButtonEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.getErpCustomerCodeRepoItemButtonEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.getErpAccountingCodeRepoItemButtonEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.getBankAccountingCodeRepoItemButtonEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.getErpCreditCardNoRepoItemButtonEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.getProjectCodeRepoItemButtonEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.getDekontSeriNoRepoItemButtonEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.getMuhRefCodeRepoItemButtonEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.getPlasiyerCodeRepoItemButtonEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.getErpCheckBillNoRepoItemButtonEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.getOppositeCurrencyRepoItemButtonEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.getErpSafeDepositCodeRepoItemButtonEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.colDekontNoRepoItemTextEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdAccountSummary)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.accountSummaryDataBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxValidationProvider1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxValidationProvider2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxValidationProvider3)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboAsGrouping.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // dtStart
            // 
            this.dtStart.EditValue = new System.DateTime(2021, 12, 31, 0, 0, 0, 0);
            this.dxValidationProvider2.SetIconAlignment(this.dtStart, System.Windows.Forms.ErrorIconAlignment.MiddleRight);
            this.dxValidationProvider1.SetIconAlignment(this.dtStart, System.Windows.Forms.ErrorIconAlignment.MiddleRight);
            this.dxValidationProvider3.SetIconAlignment(this.dtStart, System.Windows.Forms.ErrorIconAlignment.MiddleRight);
            this.dtStart.Location = new System.Drawing.Point(52, 89);
            this.dtStart.Name = "dtStart";
            this.dtStart.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.dtStart.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.dtStart.Size = new System.Drawing.Size(143, 22);
            this.dtStart.TabIndex = 1;
            compareAgainstControlValidationRule1.CompareControlOperator = DevExpress.XtraEditors.DXErrorProvider.CompareControlOperator.LessOrEqual;
            compareAgainstControlValidationRule1.Control = this.dtEnd;
            compareAgainstControlValidationRule1.ErrorText = "Başlangıç tarihi, bitiş tarihinden büyük olamaz.";
            compareAgainstControlValidationRule1.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
            this.dxValidationProvider2.SetValidationRule(this.dtStart, compareAgainstControlValidationRule1);
            // 
            // dtEnd
            // 
            this.dtEnd.EditValue = new System.DateTime(2022, 2, 7, 0, 0, 0, 0);
            this.dxValidationProvider2.SetIconAlignment(this.dtEnd, System.Windows.Forms.ErrorIconAlignment.MiddleRight);
            this.dxValidationProvider1.SetIconAlignment(this.dtEnd, System.Windows.Forms.ErrorIconAlignment.MiddleRight);
            this.dxValidationProvider3.SetIconAlignment(this.dtEnd, System.Windows.Forms.ErrorIconAlignment.MiddleRight);
            this.dtEnd.Location = new System.Drawing.Point(204, 89);
            this.dtEnd.Name = "dtEnd";
            this.dtEnd.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.dtEnd.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.dtEnd.Size = new System.Drawing.Size(143, 22);
            this.dtEnd.TabIndex = 3;
            compareAgainstControlValidationRule2.CompareControlOperator = DevExpress.XtraEditors.DXErrorProvider.CompareControlOperator.GreaterOrEqual;
            compareAgainstControlValidationRule2.Control = this.dtStart;
            compareAgainstControlValidationRule2.ErrorText = "Bitiş tarihi, başlangıç tarihinden küçük olamaz.";
            compareAgainstControlValidationRule2.ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical;
            this.dxValidationProvider2.SetValidationRule(this.dtEnd, compareAgainstControlValidationRule2);
            // 
            // getErpBankCodeRepoItemButtonEdit
            // 
            this.getErpBankCodeRepoItemButtonEdit.AutoHeight = false;
            this.getErpBankCodeRepoItemButtonEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)});
            this.getErpBankCodeRepoItemButtonEdit.Name = "getErpBankCodeRepoItemButtonEdit";
            this.getErpBankCodeRepoItemButtonEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.getErpBankCodeRepoItemButtonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.GetErpBankCodeRepoItemButtonEdit_ButtonClick);
            // 
            // getErpCustomerCodeRepoItemButtonEdit
            // 
            this.getErpCustomerCodeRepoItemButtonEdit.AutoHeight = false;
            this.getErpCustomerCodeRepoItemButtonEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)});
            this.getErpCustomerCodeRepoItemButtonEdit.Name = "getErpCustomerCodeRepoItemButtonEdit";
            this.getErpCustomerCodeRepoItemButtonEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.getErpCustomerCodeRepoItemButtonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.GetErpCustomerCodeRepoItemButtonEdit_ButtonClick);
            // 
            // getErpAccountingCodeRepoItemButtonEdit
            // 
            this.getErpAccountingCodeRepoItemButtonEdit.AutoHeight = false;
            this.getErpAccountingCodeRepoItemButtonEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)});
            this.getErpAccountingCodeRepoItemButtonEdit.Name = "getErpAccountingCodeRepoItemButtonEdit";
            this.getErpAccountingCodeRepoItemButtonEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.getErpAccountingCodeRepoItemButtonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.GetErpAccountingCodeRepoItemButtonEdit_ButtonClick);
            // 
            // getBankAccountingCodeRepoItemButtonEdit
            // 
            this.getBankAccountingCodeRepoItemButtonEdit.AutoHeight = false;
            this.getBankAccountingCodeRepoItemButtonEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)});
            this.getBankAccountingCodeRepoItemButtonEdit.Name = "getBankAccountingCodeRepoItemButtonEdit";
            this.getBankAccountingCodeRepoItemButtonEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.getBankAccountingCodeRepoItemButtonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.GetBankAccountingCodeRepoItemButtonEdit_ButtonClick);
            // 
            // getErpCreditCardNoRepoItemButtonEdit
            // 
            this.getErpCreditCardNoRepoItemButtonEdit.AutoHeight = false;
            this.getErpCreditCardNoRepoItemButtonEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)});
            this.getErpCreditCardNoRepoItemButtonEdit.Name = "getErpCreditCardNoRepoItemButtonEdit";
            this.getErpCreditCardNoRepoItemButtonEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.getErpCreditCardNoRepoItemButtonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.getErpCreditCardNoRepoItemButtonEdit_ButtonClick);
            // 
            // getProjectCodeRepoItemButtonEdit
            // 
            this.getProjectCodeRepoItemButtonEdit.AutoHeight = false;
            this.getProjectCodeRepoItemButtonEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)});
            this.getProjectCodeRepoItemButtonEdit.Name = "getProjectCodeRepoItemButtonEdit";
            this.getProjectCodeRepoItemButtonEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.getProjectCodeRepoItemButtonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.GetProjectCodeRepoItemButtonEdit_ButtonClick);
            // 
            // getDekontSeriNoRepoItemButtonEdit
            // 
            this.getDekontSeriNoRepoItemButtonEdit.AutoHeight = false;
            this.getDekontSeriNoRepoItemButtonEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)});
            this.getDekontSeriNoRepoItemButtonEdit.Name = "getDekontSeriNoRepoItemButtonEdit";
            this.getDekontSeriNoRepoItemButtonEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.getDekontSeriNoRepoItemButtonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.GetDekontSeriNoRepoItemButtonEdit_ButtonClick);
            // 
            // getMuhRefCodeRepoItemButtonEdit
            // 
            this.getMuhRefCodeRepoItemButtonEdit.AutoHeight = false;
            this.getMuhRefCodeRepoItemButtonEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)});
            this.getMuhRefCodeRepoItemButtonEdit.Name = "getMuhRefCodeRepoItemButtonEdit";
            this.getMuhRefCodeRepoItemButtonEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.getMuhRefCodeRepoItemButtonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.GetMuhRefCodeRepoItemButtonEdit_ButtonClick);
            // 
            // getPlasiyerCodeRepoItemButtonEdit
            // 
            this.getPlasiyerCodeRepoItemButtonEdit.AutoHeight = false;
            this.getPlasiyerCodeRepoItemButtonEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)});
            this.getPlasiyerCodeRepoItemButtonEdit.Name = "getPlasiyerCodeRepoItemButtonEdit";
            this.getPlasiyerCodeRepoItemButtonEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.getPlasiyerCodeRepoItemButtonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.GetPlasiyerCodeRepoItemButtonEdit_ButtonClick);
            // 
            // getErpCheckBillNoRepoItemButtonEdit
            // 
            this.getErpCheckBillNoRepoItemButtonEdit.AutoHeight = false;
            this.getErpCheckBillNoRepoItemButtonEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)});
            this.getErpCheckBillNoRepoItemButtonEdit.Name = "getErpCheckBillNoRepoItemButtonEdit";
            this.getErpCheckBillNoRepoItemButtonEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.getErpCheckBillNoRepoItemButtonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.GetErpCheckBillNoRepoItemButtonEdit_ButtonClick);
            // 
            // getOppositeCurrencyRepoItemButtonEdit
            // 
            this.getOppositeCurrencyRepoItemButtonEdit.AutoHeight = false;
            this.getOppositeCurrencyRepoItemButtonEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)});
            this.getOppositeCurrencyRepoItemButtonEdit.Name = "getOppositeCurrencyRepoItemButtonEdit";
            this.getOppositeCurrencyRepoItemButtonEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.getOppositeCurrencyRepoItemButtonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.getOppositeCurrencyRepoItemButtonEdit_ButtonClick);
            // 
            // getErpSafeDepositCodeRepoItemButtonEdit
            // 
            this.getErpSafeDepositCodeRepoItemButtonEdit.AutoHeight = false;
            this.getErpSafeDepositCodeRepoItemButtonEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)});
            this.getErpSafeDepositCodeRepoItemButtonEdit.Name = "getErpSafeDepositCodeRepoItemButtonEdit";
            this.getErpSafeDepositCodeRepoItemButtonEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.getErpSafeDepositCodeRepoItemButtonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.GetErpSafeDepositCodeRepoItemButtonEdit_ButtonClick);
            // 
            // colDekontNoRepoItemTextEdit
            // 
            this.colDekontNoRepoItemTextEdit.MaxLength = 15;
            this.colDekontNoRepoItemTextEdit.Name = "colDekontNoRepoItemTextEdit";
            // 
            // grdAccountSummary
            // 
            this.grdAccountSummary.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdAccountSummary.ContextMenuStrip = this.contextMenuStrip1;
            this.grdAccountSummary.DataSource = typeof(fenmeLia.Models.DorlevelAccountSummaryData);
            this.grdAccountSummary.Location = new System.Drawing.Point(3, 90);
            this.grdAccountSummary.MainView = this.gridView;
            this.grdAccountSummary.Name = "grdAccountSummary";
            this.grdAccountSummary.Size = new System.Drawing.Size(1534, 385);
            this.grdAccountSummary.TabIndex = 2;
            this.grdAccountSummary.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            this.grdAccountSummary.DataSourceChanged += new System.EventHandler(this.GridAccountSummary_DataSourceChanged);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fisDegistirToolStripMenuItem,
            this.ficInceleToolStripMenuItem,
            this.changeSlipTypeMenuItem,
            this.viewDekontPdfMenuItem,
            this.setTransactionNonTransferableMenuItem,
            this.setTransactionTransferableMenuItem,
            this.setAllCustomerCodeMenuItem,
            this.setAllBankCodeMenuItem,
            this.setAllAccountingCodeMenuItem,
            this.setAllAccountingRefCodeMenuItem,
            this.setAllPlasiyerCodeMenuItem,
            this.setAllProjectCodeMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(291, 196);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // fisDegistirToolStripMenuItem
            // 
            this.fisDegistirToolStripMenuItem.Name = "fisDegistirToolStripMenuItem";
            this.fisDegistirToolStripMenuItem.Size = new System.Drawing.Size(290, 24);
            this.fisDegistirToolStripMenuItem.Text = "Fiş Değiştir";
            this.fisDegistirToolStripMenuItem.Click += new System.EventHandler(this.fisDegistirToolStripMenuItem_Click);
            // 
            // ficInceleToolStripMenuItem
            // 
            this.ficInceleToolStripMenuItem.Name = "ficInceleToolStripMenuItem";
            this.ficInceleToolStripMenuItem.Size = new System.Drawing.Size(290, 24);
            this.ficInceleToolStripMenuItem.Text = "Fiş İncele";
            this.ficInceleToolStripMenuItem.Click += new System.EventHandler(this.ficInceleToolStripMenuItem_Click);
            // 
            // changeSlipTypeMenuItem
            // 
            this.changeSlipTypeMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.remittalOrEftSlipMenuItem,
            this.virementSlipMenuItem,
            this.bankSlipMenuItem,
            this.checkSlipMenuItem,
            this.billSlipMenuItem,
            this.creditCardSlipMenuItem,
            this.safeDepositSlipMenuItem,
            this.perDiemSlipMenuItem});
            this.changeSlipTypeMenuItem.Name = "changeSlipTypeMenuItem";
            this.changeSlipTypeMenuItem.Size = new System.Drawing.Size(290, 24);
            this.changeSlipTypeMenuItem.Text = "Fiş Türü Değiştir";
            // 
            // remittalOrEftSlipMenuItem
            // 
            this.remittalOrEftSlipMenuItem.Name = "remittalOrEftSlipMenuItem";
            this.remittalOrEftSlipMenuItem.Size = new System.Drawing.Size(249, 26);
            this.remittalOrEftSlipMenuItem.Text = "Havale/EFT Fişi";
            this.remittalOrEftSlipMenuItem.Click += new System.EventHandler(this.RemittalOrEftSlipMenuItem_Click);
            // 
            // virementSlipMenuItem
            // 
            this.virementSlipMenuItem.Name = "virementSlipMenuItem";
            this.virementSlipMenuItem.Size = new System.Drawing.Size(249, 26);
            this.virementSlipMenuItem.Text = "Virman Fişi";
            this.virementSlipMenuItem.Click += new System.EventHandler(this.VirementSlipMenuItem_Click);
            // 
            // bankSlipMenuItem
            // 
            this.bankSlipMenuItem.Name = "bankSlipMenuItem";
            this.bankSlipMenuItem.Size = new System.Drawing.Size(249, 26);
            this.bankSlipMenuItem.Text = "Banka İşlem Fişi";
            this.bankSlipMenuItem.Click += new System.EventHandler(this.BankSlipMenuItem_Click);
            // 
            // checkSlipMenuItem
            // 
            this.checkSlipMenuItem.Name = "checkSlipMenuItem";
            this.checkSlipMenuItem.Size = new System.Drawing.Size(249, 26);
            this.checkSlipMenuItem.Text = "Çek Tahsil/Ödeme Fişi";
            this.checkSlipMenuItem.Click += new System.EventHandler(this.CheckSlipMenuItem_Click);
            // 
            // billSlipMenuItem
            // 
            this.billSlipMenuItem.Name = "billSlipMenuItem";
            this.billSlipMenuItem.Size = new System.Drawing.Size(249, 26);
            this.billSlipMenuItem.Text = "Senet Tahsil/Ödeme Fişi";
            this.billSlipMenuItem.Click += new System.EventHandler(this.BillSlipMenuItem_Click);
            // 
            // creditCardSlipMenuItem
            // 
            this.creditCardSlipMenuItem.Name = "creditCardSlipMenuItem";
            this.creditCardSlipMenuItem.Size = new System.Drawing.Size(249, 26);
            this.creditCardSlipMenuItem.Text = "Kredi Kartı Fişi";
            this.creditCardSlipMenuItem.Click += new System.EventHandler(this.CreditCardSlipMenuItem_Click);
            // 
            // safeDepositSlipMenuItem
            // 
            this.safeDepositSlipMenuItem.Name = "safeDepositSlipMenuItem";
            this.safeDepositSlipMenuItem.Size = new System.Drawing.Size(249, 26);
            this.safeDepositSlipMenuItem.Text = "Kasa İşlem Fişi";
            this.safeDepositSlipMenuItem.Click += new System.EventHandler(this.SafeDepositSlipMenuItem_Click);
            // 
            // perDiemSlipMenuItem
            // 
            this.perDiemSlipMenuItem.Name = "perDiemSlipMenuItem";
            this.perDiemSlipMenuItem.Size = new System.Drawing.Size(249, 26);
            this.perDiemSlipMenuItem.Text = "Yevmiye Fişi";
            this.perDiemSlipMenuItem.Click += new System.EventHandler(this.PerDiemSlipMenuItem_Click);
            // 
            // viewDekontPdfMenuItem
            // 
            this.viewDekontPdfMenuItem.Name = "viewDekontPdfMenuItem";
            this.viewDekontPdfMenuItem.Size = new System.Drawing.Size(290, 24);
            this.viewDekontPdfMenuItem.Text = "Dekont Görüntüle";
            this.viewDekontPdfMenuItem.Click += new System.EventHandler(this.ViewDekontPdfMenuItem_Click);
            // 
            // setTransactionNonTransferableMenuItem
            // 
            this.setTransactionNonTransferableMenuItem.Name = "setTransactionNonTransferableMenuItem";
            this.setTransactionNonTransferableMenuItem.Size = new System.Drawing.Size(290, 24);
            this.setTransactionNonTransferableMenuItem.Text = "Aktarılmayacak Olarak İşaretle";
            this.setTransactionNonTransferableMenuItem.Click += new System.EventHandler(this.SetTransactionNonTransferableMenuItem_Click);
            // 
            // setTransactionTransferableMenuItem
            // 
            this.setTransactionTransferableMenuItem.Name = "setTransactionTransferableMenuItem";
            this.setTransactionTransferableMenuItem.Size = new System.Drawing.Size(290, 24);
            this.setTransactionTransferableMenuItem.Text = "Aktarılmayacak İşaretini Kaldır";
            this.setTransactionTransferableMenuItem.Click += new System.EventHandler(this.SetTransactionTransferableMenuItem_Click);
            // 
            // setAllCustomerCodeMenuItem
            // 
            this.setAllCustomerCodeMenuItem.Name = "setAllCustomerCodeMenuItem";
            this.setAllCustomerCodeMenuItem.Size = new System.Drawing.Size(290, 24);
            this.setAllCustomerCodeMenuItem.Text = "Cari Kodu Tümüne Uygulansın";
            this.setAllCustomerCodeMenuItem.Click += new System.EventHandler(this.setAllCustomerCodeMenuItem_Click);
            // 
            // setAllProjectCodeMenuItem
            // 
            this.setAllProjectCodeMenuItem.Name = "setAllProjectCodeMenuItem";
            this.setAllProjectCodeMenuItem.Size = new System.Drawing.Size(290, 24);
            this.setAllProjectCodeMenuItem.Text = "Proje Kodu Tümüne Uygulansın";
            this.setAllProjectCodeMenuItem.Click += new System.EventHandler(this.setAllProjectCodeMenuItem_Click);
            // 
            // setAllBankCodeMenuItem
            // 
            this.setAllBankCodeMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.setAllBankCodeForHavaleEftMenuItem,
            this.setAllBankCodeForTransferMenuItem,
            this.setAllBankCodeForOtherMenuItem,
            this.setAllBankCodeForCreditCardMenuItem});
            this.setAllBankCodeMenuItem.Name = "setAllBankCodeMenuItem";
            this.setAllBankCodeMenuItem.Size = new System.Drawing.Size(290, 24);
            this.setAllBankCodeMenuItem.Text = "Banka Kodu Tümüne Uygulansın";
            // 
            // setAllAccountingCodeMenuItem
            // 
            this.setAllAccountingCodeMenuItem.Name = "setAllAccountingCodeMenuItem";
            this.setAllAccountingCodeMenuItem.Size = new System.Drawing.Size(290, 24);
            this.setAllAccountingCodeMenuItem.Text = "Muhasebe Kodu Tümüne Uygulansın";
            this.setAllAccountingCodeMenuItem.Click += new System.EventHandler(this.setAllAccountingCodeMenuItem_Click);
            // 
            // setAllAccountingRefCodeMenuItem
            // 
            this.setAllAccountingRefCodeMenuItem.Name = "setAllAccountingRefCodeMenuItem";
            this.setAllAccountingRefCodeMenuItem.Size = new System.Drawing.Size(290, 24);
            this.setAllAccountingRefCodeMenuItem.Text = "Muhasebe Ref. Kodu Tümüne Uygulansın";
            this.setAllAccountingRefCodeMenuItem.Click += new System.EventHandler(this.setAllAccountingRefCodeMenuItem_Click);
            // 
            // setAllPlasiyerCodeMenuItem
            // 
            this.setAllPlasiyerCodeMenuItem.Name = "setAllPlasiyerCodeMenuItem";
            this.setAllPlasiyerCodeMenuItem.Size = new System.Drawing.Size(290, 24);
            this.setAllPlasiyerCodeMenuItem.Text = "Plasiyer Kodu Tümüne Uygulansın";
            this.setAllPlasiyerCodeMenuItem.Click += new System.EventHandler(this.setAllPlasiyerCodeMenuItem_Click);
            // 
            // setAllBankCodeForHavaleEftMenuItem
            // 
            this.setAllBankCodeForHavaleEftMenuItem.Name = "setAllBankCodeForHavaleEftMenuItem";
            this.setAllBankCodeForHavaleEftMenuItem.Size = new System.Drawing.Size(269, 26);
            this.setAllBankCodeForHavaleEftMenuItem.Text = "Havale/EFT Fişi için Uygula";
            this.setAllBankCodeForHavaleEftMenuItem.Click += new System.EventHandler(this.setAllBankCodeForHavaleEftMenuItem_Click);
            // 
            // setAllBankCodeForTransferMenuItem
            // 
            this.setAllBankCodeForTransferMenuItem.Name = "setAllBankCodeForTransferMenuItem";
            this.setAllBankCodeForTransferMenuItem.Size = new System.Drawing.Size(269, 26);
            this.setAllBankCodeForTransferMenuItem.Text = "Virman Fişi için Uygula";
            this.setAllBankCodeForTransferMenuItem.Click += new System.EventHandler(this.setAllBankCodeForVirmanMenuItem_Click);
            // 
            // setAllBankCodeForOtherMenuItem
            // 
            this.setAllBankCodeForOtherMenuItem.Name = "setAllBankCodeForOtherMenuItem";
            this.setAllBankCodeForOtherMenuItem.Size = new System.Drawing.Size(269, 26);
            this.setAllBankCodeForOtherMenuItem.Text = "Banka İşlem Fişi için Uygula";
            this.setAllBankCodeForOtherMenuItem.Click += new System.EventHandler(this.setAllBankCodeForOtherMenuItem_Click);
            // 
            // setAllBankCodeForCreditCardMenuItem
            // 
            this.setAllBankCodeForCreditCardMenuItem.Name = "setAllBankCodeForCreditCardMenuItem";
            this.setAllBankCodeForCreditCardMenuItem.Size = new System.Drawing.Size(269, 26);
            this.setAllBankCodeForCreditCardMenuItem.Text = "Kredi Kartı Fişi için Uygula";
            this.setAllBankCodeForCreditCardMenuItem.Click += new System.EventHandler(this.setAllBankCodeForCreditCardMenuItem_Click);
            // 
            // accountSummaryDataBindingSource
            // 
            this.accountSummaryDataBindingSource.DataSource = typeof(fenmeLia.Models.DorlevelAccountSummaryData);
            // 
            // gridView
            // 
            this.gridView.Appearance.HeaderPanel.Options.UseTextOptions = true;
            this.gridView.Appearance.HeaderPanel.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colAccountBankName,
            this.colAccountIban,
            this.colDate,
            this.colDescription,
            this.colStringAmount,
            this.colExportAmount,
            this.colCurrency,
            this.colCurrencyRate,
            this.colStringBalance,
            this.colTransactionCode,
            this.colReceiverBankBranchCode,
            this.colReceiverAccountIban,
            this.colOppositeIdOrTaxNumber,
            this.colErpBankCode,
            this.colErpCustomerCode,
            this.colErpAccountingCode,
            this.colBankAccountingCode,
            this.colErpCreditCardNo,
            this.colErpSafeDepositCode,
            this.colOppositeCurr,
            this.colOppositeCurrAmount,
            this.colOppositeCurrType,
            this.colFicheType,
            this.colStatus,
            this.colErpFicheNo,
            this.colCustomerCodeManual,
            this.colBankCodeManual,
            this.colMissingField,
            this.colDekontSeriNo,
            this.colProjectCode,
            this.colMuhRefCode,
            this.colPlasiyerCode,
            this.colCurrentReportCode,
            this.colCurrentReportCode2,
            this.colErpCheckBillNo,
            this.colTransactionResult,
            this.colDekontNo,
            this.colOppositeCurrencyCanChange,
            this.colTransactionSlipSettings,
            this.colUserDescription,
            this.colCariBankaAciklama,
            this.colYevmiyeAciklama,
            this.colUniqueId});
            this.gridView.GridControl = this.grdAccountSummary;
            this.gridView.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Always;
            this.gridView.Name = "gridView";
            this.gridView.OptionsPrint.RtfPageHeader = resources.GetString("gridView.OptionsPrint.RtfPageHeader");
            this.gridView.OptionsSelection.CheckBoxSelectorColumnWidth = 30;
            this.gridView.OptionsSelection.MultiSelect = true;
            this.gridView.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CheckBoxRowSelect;
            this.gridView.OptionsView.ColumnAutoWidth = false;
            this.gridView.OptionsView.ShowAutoFilterRow = true;
            this.gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colDate, DevExpress.Data.ColumnSortOrder.Descending),
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colUniqueId, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.gridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.GridView_CustomDrawCell);
            this.gridView.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.GridView_SelectionChanged);
            this.gridView.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.GridView_ShowingEditor);
            this.gridView.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.GridView_CellValueChanged);
            this.gridView.PrintInitialize += new DevExpress.XtraGrid.Views.Base.PrintInitializeEventHandler(this.GridView_PrintInitialize);
            this.gridView.Click += new System.EventHandler(this.GridView_Click);
            this.gridView.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.gridView_ValidatingEditor);
            this.gridView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GridView_KeyDown);
            this.gridView.TopRowChanged += new System.EventHandler(this.GridView_TopRowChanged);
            // 
            // colAccountBankName
            // 
            this.colAccountBankName.FieldName = "AccountBankName";
            this.colAccountBankName.Name = "colAccountBankName";
            this.colAccountBankName.OptionsColumn.AllowEdit = false;
            this.colAccountBankName.Visible = true;
            this.colAccountBankName.VisibleIndex = 2;
            this.colAccountBankName.Width = 80;
            // 
            // colAccountIban
            // 
            this.colAccountIban.FieldName = "AccountIban";
            this.colAccountIban.Name = "colAccountIban";
            this.colAccountIban.OptionsColumn.AllowEdit = false;
            this.colAccountIban.Visible = true;
            this.colAccountIban.VisibleIndex = 3;
            this.colAccountIban.Width = 120;
            // 
            // colDate
            // 
            this.colDate.FieldName = "Date";
            this.colDate.Name = "colDate";
            this.colDate.OptionsColumn.AllowEdit = false;
            this.colDate.Visible = true;
            this.colDate.VisibleIndex = 1;
            this.colDate.Width = 80;
            // 
            // colDescription
            // 
            this.colDescription.FieldName = "Description";
            this.colDescription.Name = "colDescription";
            this.colDescription.OptionsColumn.AllowEdit = false;
            this.colDescription.Visible = true;
            this.colDescription.VisibleIndex = 4;
            this.colDescription.Width = 250;
            // 
            // colStringAmount
            // 
            this.colStringAmount.AppearanceCell.Options.UseTextOptions = true;
            this.colStringAmount.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colStringAmount.FieldName = "StringAmount";
            this.colStringAmount.Name = "colStringAmount";
            this.colStringAmount.OptionsColumn.AllowEdit = false;
            this.colStringAmount.Visible = true;
            this.colStringAmount.VisibleIndex = 5;
            this.colStringAmount.Width = 100;
            // 
            // colExportAmount
            // 
            this.colExportAmount.AppearanceCell.Options.UseTextOptions = true;
            this.colExportAmount.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colExportAmount.FieldName = "ExportAmount";
            this.colExportAmount.Name = "colExportAmount";
            this.colExportAmount.OptionsColumn.AllowEdit = false;
            this.colExportAmount.VisibleIndex = 6;
            this.colExportAmount.Visible = false;
            this.colExportAmount.Width = 100;
            // 
            // colCurrency
            // 
            this.colCurrency.AppearanceCell.Options.UseTextOptions = true;
            this.colCurrency.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.colCurrency.FieldName = "Currency";
            this.colCurrency.Name = "colCurrency";
            this.colCurrency.OptionsColumn.AllowEdit = false;
            this.colCurrency.VisibleIndex = 7;
            this.colCurrency.Visible = false;
            this.colCurrency.Width = 100;
            // 
            // colCurrencyRate
            // 
            this.colCurrencyRate.FieldName = "CurrencyRate";
            this.colCurrencyRate.Name = "colCurrencyRate";
            this.colCurrencyRate.Visible = true;
            this.colCurrencyRate.VisibleIndex = 8;
            this.colCurrencyRate.Width = 80;
            this.colCurrencyRate.FilterMode = DevExpress.XtraGrid.ColumnFilterMode.DisplayText;
            this.colCurrencyRate.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            // 
            // colStringBalance
            // 
            this.colStringBalance.AppearanceCell.Options.UseTextOptions = true;
            this.colStringBalance.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colStringBalance.FieldName = "StringBalance";
            this.colStringBalance.Name = "colStringBalance";
            this.colStringBalance.OptionsColumn.AllowEdit = false;
            this.colStringBalance.Visible = true;
            this.colStringBalance.VisibleIndex = 9;
            this.colStringBalance.Width = 100;
            // 
            // colTransactionCode
            // 
            this.colTransactionCode.FieldName = "TransactionCode";
            this.colTransactionCode.Name = "colTransactionCode";
            this.colTransactionCode.OptionsColumn.AllowEdit = false;
            this.colTransactionCode.Visible = true;
            this.colTransactionCode.VisibleIndex = 10;
            this.colTransactionCode.Width = 60;
            // 
            // colReceiverBankBranchCode
            // 
            this.colReceiverBankBranchCode.FieldName = "ReceiverBankBranchCode";
            this.colReceiverBankBranchCode.Name = "colReceiverBankBranchCode";
            this.colReceiverBankBranchCode.OptionsColumn.AllowEdit = false;
            this.colReceiverBankBranchCode.Visible = true;
            this.colReceiverBankBranchCode.VisibleIndex = 11;
            this.colReceiverBankBranchCode.Width = 150;
            // 
            // colReceiverAccountIban
            // 
            this.colReceiverAccountIban.FieldName = "ReceiverAccountIban";
            this.colReceiverAccountIban.Name = "colReceiverAccountIban";
            this.colReceiverAccountIban.OptionsColumn.AllowEdit = false;
            this.colReceiverAccountIban.Visible = true;
            this.colReceiverAccountIban.VisibleIndex = 12;
            this.colReceiverAccountIban.Width = 150;
            // 
            // colOppositeIdOrTaxNumber
            // 
            this.colOppositeIdOrTaxNumber.FieldName = "OppositeIdOrTaxNumber";
            this.colOppositeIdOrTaxNumber.Name = "colOppositeIdOrTaxNumber";
            this.colOppositeIdOrTaxNumber.OptionsColumn.AllowEdit = false;
            this.colOppositeIdOrTaxNumber.Visible = true;
            this.colOppositeIdOrTaxNumber.VisibleIndex = 12;
            this.colOppositeIdOrTaxNumber.Width = 150;
            // 
            // colErpBankCode
            // 
            this.colErpBankCode.ColumnEdit = this.getErpBankCodeRepoItemButtonEdit;
            this.colErpBankCode.FieldName = "ErpBankCode";
            this.colErpBankCode.Name = "colErpBankCode";
            this.colErpBankCode.Visible = true;
            this.colErpBankCode.VisibleIndex = 14;
            this.colErpBankCode.Width = 120;
            // 
            // colErpCustomerCode
            // 
            this.colErpCustomerCode.ColumnEdit = this.getErpCustomerCodeRepoItemButtonEdit;
            this.colErpCustomerCode.FieldName = "ErpCustomerCode";
            this.colErpCustomerCode.Name = "colErpCustomerCode";
            this.colErpCustomerCode.Visible = true;
            this.colErpCustomerCode.VisibleIndex = 15;
            this.colErpCustomerCode.Width = 120;
            // 
            // colErpAccountingCode
            // 
            this.colErpAccountingCode.ColumnEdit = this.getErpAccountingCodeRepoItemButtonEdit;
            this.colErpAccountingCode.FieldName = "AccountingCode";
            this.colErpAccountingCode.Name = "colErpAccountingCode";
            this.colErpAccountingCode.Visible = true;
            this.colErpAccountingCode.VisibleIndex = 20;
            this.colErpAccountingCode.Width = 120;
            // 
            // colBankAccountingCode
            // 
            this.colBankAccountingCode.ColumnEdit = this.getBankAccountingCodeRepoItemButtonEdit;
            this.colBankAccountingCode.FieldName = "ErpBankAccountingCode";
            this.colBankAccountingCode.Name = "colBankAccountingCode";
            this.colBankAccountingCode.Visible = true;
            this.colBankAccountingCode.VisibleIndex = 16;
            this.colBankAccountingCode.Width = 120;
            // 
            // colErpCreditCardNo
            // 
            this.colErpCreditCardNo.ColumnEdit = this.getErpCreditCardNoRepoItemButtonEdit;
            this.colErpCreditCardNo.FieldName = "ErpCreditCardNo";
            this.colErpCreditCardNo.Name = "colErpCreditCardNo";
            this.colErpCreditCardNo.Visible = true;
            this.colErpCreditCardNo.VisibleIndex = 18;
            this.colErpCreditCardNo.Width = 150;
            // 
            // colErpSafeDepositCode
            // 
            this.colErpSafeDepositCode.ColumnEdit = this.getErpSafeDepositCodeRepoItemButtonEdit;
            this.colErpSafeDepositCode.FieldName = "ErpSafeDepositCode";
            this.colErpSafeDepositCode.Name = "colErpSafeDepositCode";
            this.colErpSafeDepositCode.Visible = true;
            this.colErpSafeDepositCode.VisibleIndex = 19;
            this.colErpSafeDepositCode.Width = 120;
            // 
            // colOppositeCurr
            // 
            this.colOppositeCurr.FieldName = "OppositeCurr";
            this.colOppositeCurr.Name = "colOppositeCurr";
            this.colOppositeCurr.Visible = true;
            this.colOppositeCurr.VisibleIndex = 22;
            this.colOppositeCurr.Width = 120;
            this.colOppositeCurr.ColumnEdit = this.getOppositeCurrencyRepoItemButtonEdit;
            // 
            // colOppositeCurrAmount
            // 
            this.colOppositeCurrAmount.FieldName = "OppositeCurrAmount";
            this.colOppositeCurrAmount.Name = "colOppositeCurrAmount";
            this.colOppositeCurrAmount.Visible = true;
            this.colOppositeCurrAmount.VisibleIndex = 21;
            this.colOppositeCurrAmount.Width = 120;
            this.colOppositeCurrAmount.FilterMode = DevExpress.XtraGrid.ColumnFilterMode.DisplayText;
            this.colOppositeCurrAmount.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            // 
            // colOppositeCurrType
            // 
            this.colOppositeCurrType.FieldName = "OppositeCurrType";
            this.colOppositeCurrType.Name = "colOppositeCurrType";
            // 
            // colFicheType
            // 
            this.colFicheType.DisplayFormat.FormatString = "c2";
            this.colFicheType.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colFicheType.FieldName = "FicheType";
            this.colFicheType.Name = "colFicheType";
            this.colFicheType.OptionsColumn.AllowEdit = false;
            this.colFicheType.Visible = true;
            this.colFicheType.VisibleIndex = 13;
            this.colFicheType.Width = 120;
            // 
            // colStatus
            // 
            this.colStatus.FieldName = "Status";
            this.colStatus.Name = "colStatus";
            this.colStatus.OptionsColumn.AllowEdit = false;
            this.colStatus.Visible = true;
            this.colStatus.VisibleIndex = 33;
            this.colStatus.Width = 100;
            // 
            // colErpFicheNo
            // 
            this.colErpFicheNo.FieldName = "ErpFicheNo";
            this.colErpFicheNo.Name = "colErpFicheNo";
            this.colErpFicheNo.OptionsColumn.AllowEdit = false;
            this.colErpFicheNo.Visible = true;
            this.colErpFicheNo.VisibleIndex = 34;
            this.colErpFicheNo.Width = 150;
            // 
            // colCustomerCodeManual
            // 
            this.colCustomerCodeManual.FieldName = "CustomerCodeManual";
            this.colCustomerCodeManual.Name = "colCustomerCodeManual";
            // 
            // colBankCodeManual
            // 
            this.colBankCodeManual.FieldName = "BankCodeManual";
            this.colBankCodeManual.Name = "colBankCodeManual";
            // 
            // colMissingField
            // 
            this.colMissingField.FieldName = "MissingField";
            this.colMissingField.Name = "colMissingField";
            // 
            // colDekontSeriNo
            // 
            this.colDekontSeriNo.ColumnEdit = this.getDekontSeriNoRepoItemButtonEdit;
            this.colDekontSeriNo.FieldName = "DekontSeriNo";
            this.colDekontSeriNo.MinWidth = 30;
            this.colDekontSeriNo.Name = "colDekontSeriNo";
            this.colDekontSeriNo.Tag = "<Null>";
            this.colDekontSeriNo.Visible = true;
            this.colDekontSeriNo.VisibleIndex = 23;
            this.colDekontSeriNo.Width = 100;
            // 
            // colProjectCode
            // 
            this.colProjectCode.ColumnEdit = this.getProjectCodeRepoItemButtonEdit;
            this.colProjectCode.FieldName = "ProjectCode";
            this.colProjectCode.MinWidth = 30;
            this.colProjectCode.Name = "colProjectCode";
            this.colProjectCode.Tag = "<Null>";
            this.colProjectCode.Visible = true;
            this.colProjectCode.VisibleIndex = 24;
            this.colProjectCode.Width = 100;
            // 
            // colMuhRefCode
            // 
            this.colMuhRefCode.ColumnEdit = this.getMuhRefCodeRepoItemButtonEdit;
            this.colMuhRefCode.FieldName = "MuhRefCode";
            this.colMuhRefCode.MinWidth = 30;
            this.colMuhRefCode.Name = "colMuhRefCode";
            this.colMuhRefCode.Visible = true;
            this.colMuhRefCode.VisibleIndex = 25;
            this.colMuhRefCode.Width = 100;
            // 
            // colPlasiyerCode
            // 
            this.colPlasiyerCode.ColumnEdit = this.getPlasiyerCodeRepoItemButtonEdit;
            this.colPlasiyerCode.FieldName = "PlasiyerCode";
            this.colPlasiyerCode.MinWidth = 30;
            this.colPlasiyerCode.Name = "colPlasiyerCode";
            this.colPlasiyerCode.Visible = true;
            this.colPlasiyerCode.VisibleIndex = 26;
            this.colPlasiyerCode.Width = 100;
            // 
            // colCurrentReportCode
            // 
            this.colCurrentReportCode.FieldName = "CurrentReportCode";
            this.colCurrentReportCode.MinWidth = 30;
            this.colCurrentReportCode.Name = "colCurrentReportCode";
            this.colCurrentReportCode.Visible = true;
            this.colCurrentReportCode.VisibleIndex = 27;
            this.colCurrentReportCode.Width = 100;
            // 
            // colCurrentReportCode2
            // 
            this.colCurrentReportCode2.FieldName = "CurrentReportCode2";
            this.colCurrentReportCode2.MinWidth = 30;
            this.colCurrentReportCode2.Name = "colCurrentReportCode2";
            this.colCurrentReportCode2.Visible = true;
            this.colCurrentReportCode2.VisibleIndex = 28;
            this.colCurrentReportCode2.Width = 100;
            // 
            // colErpCheckBillNo
            // 
            this.colErpCheckBillNo.ColumnEdit = this.getErpCheckBillNoRepoItemButtonEdit;
            this.colErpCheckBillNo.FieldName = "ErpCheckBillNo";
            this.colErpCheckBillNo.Name = "colErpCheckBillNo";
            this.colErpCheckBillNo.Visible = true;
            this.colErpCheckBillNo.VisibleIndex = 17;
            this.colErpCheckBillNo.Width = 120;
            // 
            // colTransactionResult
            // 
            this.colTransactionResult.FieldName = "TransactionResult";
            this.colTransactionResult.MinWidth = 30;
            this.colTransactionResult.Name = "colTransactionResult";
            this.colTransactionResult.OptionsColumn.AllowEdit = false;
            this.colTransactionResult.Visible = true;
            this.colTransactionResult.VisibleIndex = 35;
            this.colTransactionResult.Width = 130;
            // 
            // colDekontNo
            // 
            this.colDekontNo.ColumnEdit = this.colDekontNoRepoItemTextEdit;
            this.colDekontNo.FieldName = "DekontNo";
            this.colDekontNo.MinWidth = 30;
            this.colDekontNo.Name = "colDekontNo";
            this.colDekontNo.Visible = true;
            this.colDekontNo.VisibleIndex = 29;
            this.colDekontNo.Width = 120;
            // 
            // colOppositeCurrencyCanChange
            // 
            this.colOppositeCurrencyCanChange.Visible = false;
            this.colOppositeCurrencyCanChange.FieldName = "OppositeCurrencyCanChange";
            this.colOppositeCurrencyCanChange.Name = "colOppositeCurrencyCanChange";
            // 
            // colUserDescription
            // 
            this.colUserDescription.FieldName = "GeneralExplanation";
            this.colUserDescription.MinWidth = 30;
            this.colUserDescription.Name = "colUserDescription";
            this.colUserDescription.Visible = true;
            this.colUserDescription.VisibleIndex = 30;
            this.colUserDescription.Width = 120;
            // 
            // colCariBankaAciklama
            // 
            this.colCariBankaAciklama.FieldName = "CariBankaAciklama";
            this.colCariBankaAciklama.MinWidth = 30;
            this.colCariBankaAciklama.Name = "colCariBankaAciklama";
            this.colCariBankaAciklama.Visible = true;
            this.colCariBankaAciklama.VisibleIndex = 31;
            this.colCariBankaAciklama.Width = 120;
            // 
            // colYevmiyeAciklama
            // 
            this.colYevmiyeAciklama.FieldName = "YevmiyeAciklama";
            this.colYevmiyeAciklama.MinWidth = 30;
            this.colYevmiyeAciklama.Name = "colYevmiyeAciklama";
            this.colYevmiyeAciklama.Visible = true;
            this.colYevmiyeAciklama.VisibleIndex = 32;
            this.colYevmiyeAciklama.Width = 120;
            // 
            // colUniqueId
            // 
            this.colUniqueId.FieldName = "UniqueId";
            this.colUniqueId.Name = "colUniqueId";
            // 
            // colTransactionSlipSettings
            // 
            this.colTransactionSlipSettings.Visible = false;
            this.colTransactionSlipSettings.FieldName = "TransactionSlipSettings";
            // 
            // getDataButton
            // 
            this.getDataButton.Location = new System.Drawing.Point(355, 89);
            this.getDataButton.Name = "getDataButton";
            this.getDataButton.Size = new System.Drawing.Size(75, 20);
            this.getDataButton.TabIndex = 5;
            this.getDataButton.Text = "Listele";
            this.getDataButton.Click += new System.EventHandler(this.GetDataButton_Click);
            // 
            // saveButton
            // 
            this.saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.saveButton.Location = new System.Drawing.Point(1450, 487);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(75, 25);
            this.saveButton.TabIndex = 6;
            this.saveButton.Text = "Kaydet";
            this.saveButton.Click += new System.EventHandler(this.SaveButton_Click);
            // 
            // notificationLabel
            // 
            this.notificationLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.notificationLabel.Appearance.BackColor = System.Drawing.Color.White;
            this.notificationLabel.Appearance.Options.UseBackColor = true;
            this.notificationLabel.Location = new System.Drawing.Point(10, 490);
            this.notificationLabel.Name = "notificationLabel";
            this.notificationLabel.Size = new System.Drawing.Size(849, 16);
            this.notificationLabel.TabIndex = 7;
            this.notificationLabel.Text = "Karşı hesap olarak manuel seçilen Cari Hesap/Banka ERP banka kartındaki banka bil" +
    "gileri, hesap ekstresinde tanımlı bilgilere göre güncellenmektedir.";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.chcShowBalanceColumn);
            this.panel1.Controls.Add(this.chcShowErpRecords);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.accountSelectorComboBox);
            this.panel1.Controls.Add(this.bankSelectorComboBox);
            this.panel1.Controls.Add(this.changeSlipTypeButton);
            this.panel1.Controls.Add(this.saveAsPdfButton);
            this.panel1.Controls.Add(this.saveAsExcelButton);
            this.panel1.Controls.Add(this.comboAsGrouping);
            this.panel1.Controls.Add(this.comboLabelControl);
            this.panel1.Controls.Add(this.comboInfolabelControl);
            this.panel1.Controls.Add(this.saveButton);
            this.panel1.Controls.Add(this.notificationLabel);
            this.panel1.Controls.Add(this.grdAccountSummary);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(5, 26);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1540, 520);
            this.panel1.TabIndex = 8;
            // 
            // chcShowBalanceColumn
            // 
            this.chcShowBalanceColumn.AutoSize = true;
            this.chcShowBalanceColumn.Location = new System.Drawing.Point(1088, 66);
            this.chcShowBalanceColumn.Name = "chcShowBalanceColumn";
            this.chcShowBalanceColumn.Size = new System.Drawing.Size(267, 20);
            this.chcShowBalanceColumn.TabIndex = 20;
            this.chcShowBalanceColumn.Text = "İşlem sonrası hesap bakiyesi gösterilsin";
            this.chcShowBalanceColumn.UseVisualStyleBackColor = true;
            this.chcShowBalanceColumn.CheckedChanged += new System.EventHandler(this.ChcShowBalanceColumn_CheckedChanged);
            // 
            // chcShowErpRecords
            // 
            this.chcShowErpRecords.AutoSize = true;
            this.chcShowErpRecords.Location = new System.Drawing.Point(1088, 37);
            this.chcShowErpRecords.Name = "chcShowErpRecords";
            this.chcShowErpRecords.Size = new System.Drawing.Size(251, 20);
            this.chcShowErpRecords.TabIndex = 19;
            this.chcShowErpRecords.Text = "Erp ye aktarılan kayıtlar gösterilmesin";
            this.chcShowErpRecords.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.label3.Location = new System.Drawing.Point(0, 65);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(48, 17);
            this.label3.TabIndex = 18;
            this.label3.Text = "Tarih:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.label2.Location = new System.Drawing.Point(0, 37);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 17);
            this.label2.TabIndex = 17;
            this.label2.Text = "Hesap:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(0, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 17);
            this.label1.TabIndex = 16;
            this.label1.Text = "Banka:";
            // 
            // accountSelectorComboBox
            // 
            this.accountSelectorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.accountSelectorComboBox.Font = new System.Drawing.Font("Tahoma", 8F);
            this.accountSelectorComboBox.Location = new System.Drawing.Point(48, 34);
            this.accountSelectorComboBox.Name = "accountSelectorComboBox";
            this.accountSelectorComboBox.Size = new System.Drawing.Size(295, 24);
            this.accountSelectorComboBox.TabIndex = 12;
            // 
            // bankSelectorComboBox
            // 
            this.bankSelectorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.bankSelectorComboBox.Font = new System.Drawing.Font("Tahoma", 8F);
            this.bankSelectorComboBox.Location = new System.Drawing.Point(48, 6);
            this.bankSelectorComboBox.Name = "bankSelectorComboBox";
            this.bankSelectorComboBox.Size = new System.Drawing.Size(295, 24);
            this.bankSelectorComboBox.TabIndex = 11;
            this.bankSelectorComboBox.SelectedIndexChanged += new System.EventHandler(this.bankSelectorComboBox_SelectedIndexChanged);
            // 
            // changeSlipTypeButton
            // 
            this.changeSlipTypeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.changeSlipTypeButton.Location = new System.Drawing.Point(1300, 487);
            this.changeSlipTypeButton.Name = "changeSlipTypeButton";
            this.changeSlipTypeButton.Size = new System.Drawing.Size(128, 25);
            this.changeSlipTypeButton.TabIndex = 10;
            this.changeSlipTypeButton.Text = "Fiş Türü Değiştir";
            this.changeSlipTypeButton.Click += new System.EventHandler(this.ChangeSlipTypeButton_Click);
            // 
            // saveAsPdfButton
            // 
            this.saveAsPdfButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.saveAsPdfButton.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("saveAsPdfButton.ImageOptions.Image")));
            this.saveAsPdfButton.Location = new System.Drawing.Point(1427, 5);
            this.saveAsPdfButton.Name = "saveAsPdfButton";
            this.saveAsPdfButton.Size = new System.Drawing.Size(110, 20);
            this.saveAsPdfButton.TabIndex = 9;
            this.saveAsPdfButton.Text = "PDF\'e Aktar";
            this.saveAsPdfButton.Click += new System.EventHandler(this.SaveAsPdfButton_Click);
            // 
            // saveAsExcelButton
            // 
            this.saveAsExcelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.saveAsExcelButton.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("saveAsExcelButton.ImageOptions.Image")));
            this.saveAsExcelButton.Location = new System.Drawing.Point(1307, 5);
            this.saveAsExcelButton.Name = "saveAsExcelButton";
            this.saveAsExcelButton.Size = new System.Drawing.Size(110, 20);
            this.saveAsExcelButton.TabIndex = 8;
            this.saveAsExcelButton.Text = "Excel\'e Aktar";
            this.saveAsExcelButton.Click += new System.EventHandler(this.SaveAsExcel_Click);
            // 
            // comboAsGrouping
            // 
            this.comboAsGrouping.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.comboAsGrouping.EditValue = "Hayır";
            this.comboAsGrouping.Location = new System.Drawing.Point(1217, 5);
            this.comboAsGrouping.Name = "comboAsGrouping";
            this.comboAsGrouping.Properties.Items.AddRange(new object[] {
            "Evet",
            "Hayır"});
            this.comboAsGrouping.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboAsGrouping.Size = new System.Drawing.Size(80, 22);
            this.comboAsGrouping.TabIndex = 15;
            // 
            // comboLabelControl
            // 
            this.comboLabelControl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.comboLabelControl.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.comboLabelControl.Appearance.Options.UseFont = true;
            this.comboLabelControl.Location = new System.Drawing.Point(1088, 7);
            this.comboLabelControl.Name = "comboLabelControl";
            this.comboLabelControl.Size = new System.Drawing.Size(125, 17);
            this.comboLabelControl.TabIndex = 16;
            this.comboLabelControl.Text = "Gruplayarak Aktar";
            // 
            // comboInfolabelControl
            // 
            this.comboInfolabelControl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.comboInfolabelControl.Appearance.Font = new System.Drawing.Font("Tahoma", 7.25F, System.Drawing.FontStyle.Bold);
            this.comboInfolabelControl.Appearance.Options.UseFont = true;
            this.comboInfolabelControl.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("comboInfolabelControl.ImageOptions.Image")));
            this.comboInfolabelControl.Location = new System.Drawing.Point(1195, 6);
            this.comboInfolabelControl.Name = "comboInfolabelControl";
            this.comboInfolabelControl.Size = new System.Drawing.Size(16, 16);
            this.comboInfolabelControl.TabIndex = 17;
            this.comboInfolabelControl.ToolTip = "\'Evet\' seçimi yapıldığında gruplayarak aktarma işlemi Tarih, Fiş Türü alanlarına gö" +
    "re yapılır.";
            // 
            // AccountSummary
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1550, 560);
            this.Controls.Add(this.getDataButton);
            this.Controls.Add(this.dtStart);
            this.Controls.Add(this.dtEnd);
            this.Controls.Add(this.panel1);
            this.KeyPreview = true;
            this.Name = "AccountSummary";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = false;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.AccountSummary_FormClosed);
            this.Load += new System.EventHandler(this.AccountSummary_Load);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.AccountSummary_KeyUp);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.dtEnd, 0);
            this.Controls.SetChildIndex(this.dtStart, 0);
            this.Controls.SetChildIndex(this.getDataButton, 0);
            ((System.ComponentModel.ISupportInitialize)(this.dtStart.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtStart.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtEnd.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtEnd.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.getErpBankCodeRepoItemButtonEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.getErpCustomerCodeRepoItemButtonEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.getErpAccountingCodeRepoItemButtonEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.getBankAccountingCodeRepoItemButtonEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.getErpCreditCardNoRepoItemButtonEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.getProjectCodeRepoItemButtonEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.getDekontSeriNoRepoItemButtonEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.getMuhRefCodeRepoItemButtonEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.getPlasiyerCodeRepoItemButtonEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.getErpCheckBillNoRepoItemButtonEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.getOppositeCurrencyRepoItemButtonEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.getErpSafeDepositCodeRepoItemButtonEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.colDekontNoRepoItemTextEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdAccountSummary)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.accountSummaryDataBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxValidationProvider1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxValidationProvider2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxValidationProvider3)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboAsGrouping.Properties)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
