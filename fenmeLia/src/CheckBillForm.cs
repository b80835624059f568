/*
 * Shows a multi-select grid of check or bill records and returns the rows the user picks through a
 * public list. The constructor stores the voucher type and the debit/credit string. Load turns
 * those two inputs into one record type, sets the caption and binds the grid. The grid's
 * data-source change then formats the two amount columns. Checking rows enables the select button,
 * and pressing it copies every selected row into the list and closes the form, so callers read the
 * list after the form has closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using NAF.Plugin.UI;
using fenmeLia.VeldaTia.Common;
using fenmeLia.Models;
using fenmeLia.Process;

namespace fenmeLia
{
    public class CheckBillForm : LogoBaseForm
    {
        /// <summary>
        /// Stays null until Load runs, which creates it empty; only the select button adds to it,
        /// so closing with the cancel button leaves it empty.
        /// </summary>
        public List<CheckBillModel> selectedCheckBills;
        /// <summary>
        /// Load compares this with the literals "Alacak" and "Credit"; any other value, including
        /// empty, selects the other type of the pair.
        /// </summary>
        string _debitOrCredit = String.Empty;

        /// <summary>
        /// Only Check and Bill change the record type in Load; any other value keeps the csMCEK
        /// default and leaves the caption unset.
        /// </summary>
        welriDor.Common.Models.Enums.TransactionVoucherType _voucherType;

        public DevExpress.XtraGrid.GridControl grdCheckBillForm;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private DevExpress.XtraGrid.Columns.GridColumn colCheckBillNo;
        private DevExpress.XtraGrid.Columns.GridColumn colDueDate;
        private DevExpress.XtraGrid.Columns.GridColumn colAmount;
        private DevExpress.XtraGrid.Columns.GridColumn colScVerenK;
        private DevExpress.XtraGrid.Columns.GridColumn colScAborclu;
        private DevExpress.XtraGrid.Columns.GridColumn colScVerilenK;
        private DevExpress.XtraGrid.Columns.GridColumn colPlasiyerCode;
        private DevExpress.XtraGrid.Columns.GridColumn colProjectCode;
        private DevExpress.XtraGrid.Columns.GridColumn colMuhRefCode;
        private DevExpress.XtraGrid.Columns.GridColumn colRaporKodu;
        private DevExpress.XtraGrid.Columns.GridColumn colRapKod;
        private DevExpress.XtraGrid.Columns.GridColumn colSeriNo;
        private DevExpress.XtraEditors.SimpleButton cancelButton;
        private System.Windows.Forms.Panel panel1;
        private DevExpress.XtraEditors.SimpleButton selectionButton;
        private DevExpress.XtraGrid.Columns.GridColumn colParaBirim;
        private DevExpress.XtraGrid.Columns.GridColumn colDovTutar;
        private DevExpress.XtraGrid.Columns.GridColumn colDovCins;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The select button starts disabled so nothing can be picked until the grid reports a
        /// selection.
        /// </summary>
        public CheckBillForm(string debitOrCredit,welriDor.Common.Models.Enums.TransactionVoucherType voucherType)
        {
            InitializeComponent();
            StartPosition = FormStartPosition.CenterScreen;
            _debitOrCredit = debitOrCredit;
            selectionButton.Enabled = false;
            _voucherType = voucherType;
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void selectionButton_Click(object sender, EventArgs e)
        {
            // Covers a click with no rows selected; the form stays open and shows a message asking
            // for at least one record.
            if (gridView.SelectedRowsCount == 0)
            {
                InfoMessage.Show("En az bir kayıt seçiniz");
            }
            else
            {
                int[] selectedRowHandles = gridView.GetSelectedRows();

                foreach (int rowHandle in selectedRowHandles)
                {
                    // Each row handle maps back to the bound CheckBillModel object, so the list
                    // holds the grid's own row objects.
                    selectedCheckBills.Add((CheckBillModel)gridView.GetRow(rowHandle));
                }
                this.Close();
            }
        }

        private void CheckBillForm_Load(object sender, EventArgs e)
        {
            selectedCheckBills = new List<CheckBillModel>();

            // This default is used when the voucher type is neither Check nor Bill.
            NetOpenX50.TCekSenType cekSenType = NetOpenX50.TCekSenType.csMCEK;

            if (_voucherType == welriDor.Common.Models.Enums.TransactionVoucherType.Check)
            {
                // Example: Check with "Credit" gives csMCEK and the first caption; Check with any
                // other string gives csBCEK and the second caption.
                cekSenType = (_debitOrCredit == "Alacak" || _debitOrCredit == "Credit" ? NetOpenX50.TCekSenType.csMCEK : NetOpenX50.TCekSenType.csBCEK);
                this.FormCaption = cekSenType == NetOpenX50.TCekSenType.csMCEK ? "Müşteri Çekleri" : "Borç Çekleri";            
            }
            if (_voucherType == welriDor.Common.Models.Enums.TransactionVoucherType.Bill)
            {
                // Same rule for bills: "Alacak" or "Credit" gives csMSEN, anything else gives
                // csBSEN.
                cekSenType = (_debitOrCredit == "Alacak" || _debitOrCredit == "Credit" ? NetOpenX50.TCekSenType.csMSEN : NetOpenX50.TCekSenType.csBSEN);
                this.FormCaption = cekSenType == NetOpenX50.TCekSenType.csMSEN ? "Müşteri Senetleri" : "Borç Senetleri";
            }
     
            // The grid sorts these rows by DueDate ascending, as configured in
            // InitializeComponent.
            grdCheckBillForm.DataSource = ProcessHelper.GetCheckBills(cekSenType);
        }

        private void gridView_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            // Keeps the select button enabled only while at least one row is checked.
            selectionButton.Enabled = gridView.SelectedRowsCount > 0;
        }
        private void gridView_DataSourceChanged(object sender, EventArgs e)
        {
            GridView detailView = sender as GridView;
            // "{0:0,0.00}" adds group separators and forces two decimals; in a culture that groups
            // with commas and uses a dot for decimals, 1234.5 shows as 1,234.50.
            var amount = detailView.Columns["Amount"];
            amount.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            amount.DisplayFormat.FormatString = "{0:0,0.00}";

            // The DovTutar column uses the same format as Amount.
            var dovTutar = detailView.Columns["DovTutar"];
            dovTutar.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            dovTutar.DisplayFormat.FormatString = "{0:0,0.00}";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Grid rows are selected through check boxes, every column is read-only, MuhRefCode is
        /// hidden, and the grid's selection and data-source events are wired to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.grdCheckBillForm = new DevExpress.XtraGrid.GridControl();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colCheckBillNo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSeriNo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDueDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAmount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colScVerenK = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colScAborclu = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colScVerilenK = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPlasiyerCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProjectCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMuhRefCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colRaporKodu = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colRapKod = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colParaBirim = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDovTutar = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDovCins = new DevExpress.XtraGrid.Columns.GridColumn();
            this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.selectionButton = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.grdCheckBillForm)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // grdCheckBillForm
            // 
            this.grdCheckBillForm.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdCheckBillForm.Location = new System.Drawing.Point(3, 3);
            this.grdCheckBillForm.MainView = this.gridView;
            this.grdCheckBillForm.Name = "grdCheckBillForm";
            this.grdCheckBillForm.Size = new System.Drawing.Size(498, 245);
            this.grdCheckBillForm.TabIndex = 2;
            this.grdCheckBillForm.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            // 
            // gridView
            // 
            this.gridView.Appearance.HeaderPanel.Options.UseTextOptions = true;
            this.gridView.Appearance.HeaderPanel.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colCheckBillNo,
            this.colSeriNo,
            this.colDueDate,
            this.colAmount,
            this.colScVerenK,
            this.colScAborclu,
            this.colScVerilenK,
            this.colPlasiyerCode,
            this.colProjectCode,
            this.colMuhRefCode,
            this.colRaporKodu,
            this.colRapKod,
            this.colParaBirim,
            this.colDovTutar,
            this.colDovCins});
            this.gridView.GridControl = this.grdCheckBillForm;
            this.gridView.Name = "gridView";
            this.gridView.OptionsSelection.MultiSelect = true;
            this.gridView.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CheckBoxRowSelect;
            this.gridView.OptionsView.BestFitMode = DevExpress.XtraGrid.Views.Grid.GridBestFitMode.Full;
            this.gridView.OptionsView.ShowAutoFilterRow = true;
            this.gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colDueDate, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.gridView.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.gridView_SelectionChanged);
            this.gridView.DataSourceChanged += new System.EventHandler(this.gridView_DataSourceChanged);
            // 
            // colCheckBillNo
            // 
            this.colCheckBillNo.FieldName = "CheckBillNo";
            this.colCheckBillNo.Name = "colCheckBillNo";
            this.colCheckBillNo.OptionsColumn.AllowEdit = false;
            this.colCheckBillNo.Visible = true;
            this.colCheckBillNo.VisibleIndex = 1;
            this.colCheckBillNo.Width = 130;
            // 
            // colSeriNo
            // 
            this.colSeriNo.FieldName = "SeriNo";
            this.colSeriNo.Name = "colSeriNo";
            this.colSeriNo.OptionsColumn.AllowEdit = false;
            this.colSeriNo.Visible = true;
            this.colSeriNo.VisibleIndex = 2;
            this.colSeriNo.Width = 100;
            // 
            // colDueDate
            // 
            this.colDueDate.FieldName = "DueDate";
            this.colDueDate.Name = "colDueDate";
            this.colDueDate.OptionsColumn.AllowEdit = false;
            this.colDueDate.Visible = true;
            this.colDueDate.VisibleIndex = 3;
            this.colDueDate.Width = 100;
            // 
            // colAmount
            // 
            this.colAmount.FieldName = "Amount";
            this.colAmount.Name = "colAmount";
            this.colAmount.OptionsColumn.AllowEdit = false;
            this.colAmount.Visible = true;
            this.colAmount.VisibleIndex = 4;
            this.colAmount.Width = 100;
            // 
            // colParaBirim
            // 
            this.colParaBirim.FieldName = "Currency";
            this.colParaBirim.MinWidth = 30;
            this.colParaBirim.Name = "colParaBirim";
            this.colParaBirim.OptionsColumn.AllowEdit = false;
            this.colParaBirim.Visible = true;
            this.colParaBirim.VisibleIndex = 5;
            this.colParaBirim.Width = 112;
            // 
            // colDovTutar
            // 
            this.colDovTutar.FieldName = "DovTutar";
            this.colDovTutar.MinWidth = 30;
            this.colDovTutar.Name = "colDovTutar";
            this.colDovTutar.OptionsColumn.AllowEdit = false;
            this.colDovTutar.Visible = true;
            this.colDovTutar.VisibleIndex = 6;
            this.colDovTutar.Width = 112;
            // 
            // colDovCins
            // 
            this.colDovCins.FieldName = "DovCinsi";
            this.colDovCins.MinWidth = 30;
            this.colDovCins.Name = "colDovCins";
            this.colDovCins.OptionsColumn.AllowEdit = false;
            this.colDovCins.Visible = true;
            this.colDovCins.VisibleIndex = 7;
            this.colDovCins.Width = 112;
            // 
            // colScVerenK
            // 
            this.colScVerenK.FieldName = "ScVerenK";
            this.colScVerenK.Name = "colScVerenK";
            this.colScVerenK.OptionsColumn.AllowEdit = false;
            this.colScVerenK.Visible = true;
            this.colScVerenK.VisibleIndex = 8;
            this.colScVerenK.Width = 100;
            // 
            // colScAborclu
            // 
            this.colScAborclu.FieldName = "ScAborclu";
            this.colScAborclu.Name = "colScAborclu";
            this.colScAborclu.OptionsColumn.AllowEdit = false;
            this.colScAborclu.Visible = true;
            this.colScAborclu.VisibleIndex = 9;
            this.colScAborclu.Width = 100;
            // 
            // colScVerilenK
            // 
            this.colScVerilenK.FieldName = "ScVerilenK";
            this.colScVerilenK.Name = "colScVerilenK";
            this.colScVerilenK.OptionsColumn.AllowEdit = false;
            this.colScVerilenK.Visible = true;
            this.colScVerilenK.VisibleIndex = 10;
            this.colScVerilenK.Width = 100;
            // 
            // colPlasiyerCode
            // 
            this.colPlasiyerCode.FieldName = "PlasiyerCode";
            this.colPlasiyerCode.Name = "colPlasiyerCode";
            this.colPlasiyerCode.OptionsColumn.AllowEdit = false;
            this.colPlasiyerCode.Visible = true;
            this.colPlasiyerCode.VisibleIndex = 11;
            this.colPlasiyerCode.Width = 100;
            // 
            // colProjectCode
            // 
            this.colProjectCode.FieldName = "ProjectCode";
            this.colProjectCode.Name = "colProjectCode";
            this.colProjectCode.OptionsColumn.AllowEdit = false;
            this.colProjectCode.Visible = true;
            this.colProjectCode.VisibleIndex = 12;
            this.colProjectCode.Width = 100;
            // 
            // colMuhRefCode
            // 
            this.colMuhRefCode.FieldName = "MuhRefCode";
            this.colMuhRefCode.Name = "colMuhRefCode";
            this.colMuhRefCode.OptionsColumn.AllowEdit = false;
            this.colMuhRefCode.Visible = false;
            // 
            // colRaporKodu
            // 
            this.colRaporKodu.FieldName = "RaporKodu";
            this.colRaporKodu.MinWidth = 30;
            this.colRaporKodu.Name = "colRaporKodu";
            this.colRaporKodu.OptionsColumn.AllowEdit = false;
            this.colRaporKodu.Visible = true;
            this.colRaporKodu.VisibleIndex = 14;
            this.colRaporKodu.Width = 112;
            // 
            // colRapKod
            // 
            this.colRapKod.FieldName = "RapKod";
            this.colRapKod.MinWidth = 30;
            this.colRapKod.Name = "colRapKod";
            this.colRapKod.OptionsColumn.AllowEdit = false;
            this.colRapKod.Visible = true;
            this.colRapKod.VisibleIndex = 15;
            this.colRapKod.Width = 112;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.Location = new System.Drawing.Point(426, 293);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 20);
            this.cancelButton.TabIndex = 6;
            this.cancelButton.Text = "Kapat";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.selectionButton);
            this.panel1.Controls.Add(this.cancelButton);
            this.panel1.Controls.Add(this.grdCheckBillForm);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(5, 26);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(504, 322);
            this.panel1.TabIndex = 8;
            // 
            // selectionButton
            // 
            this.selectionButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.selectionButton.Location = new System.Drawing.Point(281, 293);
            this.selectionButton.Name = "selectionButton";
            this.selectionButton.Size = new System.Drawing.Size(128, 20);
            this.selectionButton.TabIndex = 10;
            this.selectionButton.Text = "Seç";
            this.selectionButton.Click += new System.EventHandler(this.selectionButton_Click);
            // 
            // CheckBillForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1200, 500);
            this.Controls.Add(this.panel1);
            this.KeyPreview = true;
            this.Name = "CheckBillForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = false;
            this.Load += new System.EventHandler(this.CheckBillForm_Load);
            this.Controls.SetChildIndex(this.panel1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.grdCheckBillForm)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
