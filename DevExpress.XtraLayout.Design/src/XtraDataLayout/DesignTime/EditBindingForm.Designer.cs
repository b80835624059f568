namespace DevExpress.XtraDataLayout.DesignTime {
    partial class EditBindingForm {
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.SimpleButton okButton;
        private System.Windows.Forms.BindingSource layoutElementBindingInfoTreeListWrapperBindingSource;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colCaption;
        private DevExpress.XtraEditors.SimpleButton unboundButton;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraEditors.ComboBoxEdit bindingPropertyComboBox;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private XtraTreeList.Columns.TreeListColumn colDataMember;
        private XtraTreeList.TreeList boundPropertyTreeList;


        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.okButton = new DevExpress.XtraEditors.SimpleButton();
            this.boundPropertyTreeList = new DevExpress.XtraTreeList.TreeList();
            this.colCaption = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colDataMember = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.layoutElementBindingInfoTreeListWrapperBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.unboundButton = new DevExpress.XtraEditors.SimpleButton();
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.bindingPropertyComboBox = new DevExpress.XtraEditors.ComboBoxEdit();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.btnsPanel)).BeginInit();
            this.btnsPanel.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.pnlMainForm.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlFrame)).BeginInit();
            this.pnlFrame.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.boundPropertyTreeList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutElementBindingInfoTreeListWrapperBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingPropertyComboBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            this.SuspendLayout();
            // 
            // btnsPanel
            // 
            this.btnsPanel.Controls.Add(this.okButton);
            this.btnsPanel.Location = new System.Drawing.Point(92, 14);
            this.btnsPanel.Size = new System.Drawing.Size(380, 29);
            this.btnsPanel.Controls.SetChildIndex(this.okButton, 0);
            this.btnsPanel.Controls.SetChildIndex(this.closeButton, 0);
            // 
            // productLabel
            // 
            this.productLabel.Location = new System.Drawing.Point(12, 14);
            this.productLabel.Visible = false;
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.unboundButton);
            this.pnlBottom.Location = new System.Drawing.Point(0, 406);
            this.pnlBottom.Padding = new System.Windows.Forms.Padding(12, 13, 12, 12);
            this.pnlBottom.Size = new System.Drawing.Size(484, 55);
            this.pnlBottom.Controls.SetChildIndex(this.btnsPanel, 0);
            this.pnlBottom.Controls.SetChildIndex(this.unboundButton, 0);
            this.pnlBottom.Controls.SetChildIndex(this.productLabel, 0);
            // 
            // closeButton
            // 
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeButton.Location = new System.Drawing.Point(290, 0);
            this.closeButton.Size = new System.Drawing.Size(90, 29);
            this.closeButton.Text = "Cancel";
            this.closeButton.KeyDown += new System.Windows.Forms.KeyEventHandler(this.control_KeyDown);
            // 
            // pnlMainForm
            // 
            this.pnlMainForm.Size = new System.Drawing.Size(484, 461);
            // 
            // pnlFrame
            // 
            this.pnlFrame.Controls.Add(this.layoutControl1);
            this.pnlFrame.Padding = new System.Windows.Forms.Padding(0);
            this.pnlFrame.Size = new System.Drawing.Size(484, 406);
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(195, 0);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(90, 29);
            this.okButton.TabIndex = 6;
            this.okButton.Text = "OK";
            this.okButton.KeyDown += new System.Windows.Forms.KeyEventHandler(this.control_KeyDown);
            // 
            // boundPropertyTreeList
            // 
            this.boundPropertyTreeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.colCaption,
            this.colDataMember});
            this.boundPropertyTreeList.DataSource = this.layoutElementBindingInfoTreeListWrapperBindingSource;
            this.boundPropertyTreeList.Location = new System.Drawing.Point(12, 76);
            this.boundPropertyTreeList.Name = "boundPropertyTreeList";
            this.boundPropertyTreeList.OptionsBehavior.PopulateServiceColumns = true;
            this.boundPropertyTreeList.OptionsCustomization.AllowBandMoving = false;
            this.boundPropertyTreeList.OptionsCustomization.AllowBandResizing = false;
            this.boundPropertyTreeList.OptionsCustomization.AllowColumnMoving = false;
            this.boundPropertyTreeList.OptionsCustomization.AllowFilter = false;
            this.boundPropertyTreeList.OptionsCustomization.AllowQuickHideColumns = false;
            this.boundPropertyTreeList.OptionsCustomization.ShowBandsInCustomizationForm = false;
            this.boundPropertyTreeList.OptionsFilter.AllowFilterEditor = false;
            this.boundPropertyTreeList.OptionsFind.AlwaysVisible = true;
            this.boundPropertyTreeList.OptionsMenu.EnableColumnMenu = false;
            this.boundPropertyTreeList.OptionsMenu.EnableFooterMenu = false;
            this.boundPropertyTreeList.OptionsMenu.ShowAutoFilterRowItem = false;
            this.boundPropertyTreeList.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.boundPropertyTreeList.OptionsView.ShowHorzLines = false;
            this.boundPropertyTreeList.OptionsView.ShowIndentAsRowStyle = true;
            this.boundPropertyTreeList.OptionsView.ShowIndicator = false;
            this.boundPropertyTreeList.OptionsView.ShowVertLines = false;
            this.boundPropertyTreeList.Size = new System.Drawing.Size(460, 318);
            this.boundPropertyTreeList.TabIndex = 0;
            this.boundPropertyTreeList.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.boundPropertyTreeList_FocusedNodeChanged);
            // 
            // colCaption
            // 
            this.colCaption.Caption = "Caption";
            this.colCaption.FieldName = "Caption";
            this.colCaption.Name = "colCaption";
            this.colCaption.OptionsColumn.AllowEdit = false;
            this.colCaption.OptionsColumn.AllowFocus = false;
            this.colCaption.OptionsColumn.AllowMove = false;
            this.colCaption.Visible = true;
            this.colCaption.VisibleIndex = 0;
            // 
            // colDataMember
            // 
            this.colDataMember.Caption = "Data Member";
            this.colDataMember.FieldName = "DataMember";
            this.colDataMember.Name = "colDataMember";
            this.colDataMember.OptionsColumn.AllowEdit = false;
            this.colDataMember.OptionsColumn.AllowFocus = false;
            this.colDataMember.OptionsColumn.AllowMove = false;
            this.colDataMember.Visible = true;
            this.colDataMember.VisibleIndex = 1;
            // 
            // layoutElementBindingInfoTreeListWrapperBindingSource
            // 
            this.layoutElementBindingInfoTreeListWrapperBindingSource.DataSource = typeof(DevExpress.XtraDataLayout.DesignTime.LayoutElementBindingInfoTreeListWrapper);
            // 
            // unboundButton
            // 
            this.unboundButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.unboundButton.Dock = System.Windows.Forms.DockStyle.Left;
            this.unboundButton.Location = new System.Drawing.Point(92, 14);
            this.unboundButton.Name = "unboundButton";
            this.unboundButton.Size = new System.Drawing.Size(90, 29);
            this.unboundButton.TabIndex = 2;
            this.unboundButton.Text = "Unbound";
            this.unboundButton.Click += new System.EventHandler(this.unboundButton_Click);
            // 
            // layoutControl1
            // 
            this.layoutControl1.AllowCustomization = false;
            this.layoutControl1.Controls.Add(this.bindingPropertyComboBox);
            this.layoutControl1.Controls.Add(this.boundPropertyTreeList);
            this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl1.Location = new System.Drawing.Point(0, 0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.Root = this.layoutControlGroup1;
            this.layoutControl1.Size = new System.Drawing.Size(484, 406);
            this.layoutControl1.TabIndex = 1;
            this.layoutControl1.Text = "layoutControl1";
            // 
            // bindingPropertyComboBox
            // 
            this.bindingPropertyComboBox.Location = new System.Drawing.Point(12, 28);
            this.bindingPropertyComboBox.Name = "bindingPropertyComboBox";
            this.bindingPropertyComboBox.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.bindingPropertyComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.bindingPropertyComboBox.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.bindingPropertyComboBox.Size = new System.Drawing.Size(460, 20);
            this.bindingPropertyComboBox.StyleController = this.layoutControl1;
            this.bindingPropertyComboBox.TabIndex = 4;
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem1,
            this.layoutControlItem2});
            this.layoutControlGroup1.Name = "layoutControlGroup1";
            this.layoutControlGroup1.Size = new System.Drawing.Size(484, 406);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.boundPropertyTreeList;
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 40);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 10, 2);
            this.layoutControlItem1.Size = new System.Drawing.Size(464, 346);
            this.layoutControlItem1.Text = "Data source field";
            this.layoutControlItem1.TextLocation = DevExpress.Utils.Locations.Top;
            this.layoutControlItem1.TextSize = new System.Drawing.Size(81, 13);
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.bindingPropertyComboBox;
            this.layoutControlItem2.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Size = new System.Drawing.Size(464, 40);
            this.layoutControlItem2.Text = "Bound property";
            this.layoutControlItem2.TextLocation = DevExpress.Utils.Locations.Top;
            this.layoutControlItem2.TextSize = new System.Drawing.Size(81, 13);
            // 
            // EditBindingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 461);
            this.LookAndFeel.SkinName = "Visual Studio 2013 Light";
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.MinimumSize = new System.Drawing.Size(500, 500);
            this.Name = "EditBindingForm";
            this.Text = "Edit Binding";
            this.Controls.SetChildIndex(this.pnlMainForm, 0);
            ((System.ComponentModel.ISupportInitialize)(this.btnsPanel)).EndInit();
            this.btnsPanel.ResumeLayout(false);
            this.pnlBottom.ResumeLayout(false);
            this.pnlBottom.PerformLayout();
            this.pnlMainForm.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlFrame)).EndInit();
            this.pnlFrame.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.boundPropertyTreeList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutElementBindingInfoTreeListWrapperBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bindingPropertyComboBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
