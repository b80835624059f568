/*
 * Provides a wizard page where the user reviews and edits how each data member will become a
 * layout item. A tree list shows the binding entries, with combo editors for editor type and bound
 * property, and a spin editor sets the column count. SetOwner must run first: it stores the
 * designer that Manager and RefreshInfo rely on, builds toolbox images and seeds the editor-type
 * combo. InvalidatePage builds the binding info on first use, the combo lists are refilled when an
 * editor opens, and WizardFinish applies the info to the designer. MyTreeList swaps in a painter
 * that adds column separators to the filter panel.
 */
using DevExpress.Utils.MVVM;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Design;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraLayout.Utils;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Painter;
using Image = System.Drawing.Image;

namespace DevExpress.XtraDataLayout.DesignTime {
	public class WizardPageStep2 : LayoutBasedWizardPage {
		ImageCollection editorTypeImages;
		IContainer components;
		/// <summary>
		/// Type each combo was last filled for, so reopening an editor on a row of the same type
		/// skips rebuilding its item list.
		/// </summary>
		Type dataInfoType;
		Type editorType;
		LabelControl labelControl;
		DataLayoutDesigner ownerCore;
		internal LayoutElementsBindingInfo info;
		TreeListColumn colDataMember;
		internal LayoutControlItem labelLCI;
		TreeListColumn colCaption;

		public WizardPageStep2() {
			InitializeComponent();
		}

		/// <summary>
		/// The spin editor is limited to 1..10; WizardFinish treats any value above 1 as a
		/// multi-column layout.
		/// </summary>
		void spinEdit1_EditValueChanged(object sender, EventArgs e) {
			info.ColumnCount = (int)spinEdit1.Value;
		}

		/// <summary>
		/// Empty non-caption cells of rows with no owner, or with nested bindings, are marked
		/// handled so their default drawing is skipped.
		/// </summary>
		void treeList1_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e) {
			if(e.Column != colCaption && string.IsNullOrEmpty(e.CellText)) {
				var wrapper = treeList1.GetDataRecordByNode(e.Node) as LayoutElementBindingInfoTreeListWrapper;
				var info = wrapper.owner;
				if(info == null || info.InnerLayoutElementsBindingInfo != null)
					e.Handled = true;
			}
		}

		/// <summary>
		/// Rows with no owner or with nested bindings cannot be edited; for other rows the matching
		/// combo is refilled only when its cached type differs.
		/// </summary>
		void treeList1_ShowingEditor(object sender, CancelEventArgs e) {
			var wrapper = treeList1.GetDataRecordByNode(treeList1.FocusedNode) as LayoutElementBindingInfoTreeListWrapper;
			var info = wrapper.owner;
			if(info == null || info.InnerLayoutElementsBindingInfo != null) {
				e.Cancel = true;
				return;
			}
			if(treeList1.FocusedColumn == colEditorType) {
				if(dataInfoType == info.DataInfo.Type)
					return;
				UpdateEditorTypeComboBox(info);
			}
			if(treeList1.FocusedColumn == colBoundPropertyName) {
				if(editorType == info.EditorType)
					return;
				UpdateBindableNameComboBox(info);
			}
		}

		void UpdateBindableNameComboBox(LayoutElementBindingInfo info) {
			repComboBoxBoundProperty.Items.Clear();
			var propertyList = ControlBindingHelper.GetBindablePropertyList(info.EditorType);
			repComboBoxBoundProperty.Items.AddRange(propertyList);
			editorType = info.EditorType;
		}

		void UpdateEditorTypeComboBox(LayoutElementBindingInfo info) {
			// Suggested controls are listed first; for command types only those appear, otherwise
			// the remaining controls follow.
			var suggested = Manager.GetSuggestedControls(info.DataInfo.Type);
			repComboBoxEditorType.Items.Clear();
			foreach(var control in suggested)
				repComboBoxEditorType.Items.Add(control.Name, control.Name, GetEditorTypeImageIndex(control));

			if(!CommandHelper.IsCommand(info.DataInfo.Type)) {
				var other = Manager.GetOtherControls(suggested);
				foreach(var control in other)
					repComboBoxEditorType.Items.Add(control.Name, control.Name, GetEditorTypeImageIndex(control));
			}
			dataInfoType = info.DataInfo.Type;
		}

		ControlsManager Manager {
			get { return ownerCore.Component.ControlsManager; }
		}

		/// <summary>
		/// Replaces info entirely: it is created, filled with suggestions and corrected before
		/// being wrapped for the tree list.
		/// </summary>
		protected internal void RefreshInfo() {
			var worker = new LayoutElementsBindingInfoHelper(ownerCore.Component);
			info = worker.CreateDataLayoutElementsBindingInfo();
			worker.FillWithSuggestedValues(info);
			worker.CorrectLayoutElementsBindingInfo(info);
			treeList1.DataSource = ControlBindingHelper.GenerateBindingList(Manager, ownerCore, info);
			treeList1.ExpandAll();
		}
		public void InvalidatePage() {
			if(info == null)
				RefreshInfo();
			// Column count is hidden whenever any binding has nested info; the tree item's bottom
			// padding is switched between -2 and 0 to match.
			if(info.GetAllBindings().Any(q=> q.InnerLayoutElementsBindingInfo != null)) {
				columnCountItem.Visibility = LayoutVisibility.Never;
				var padding = layoutControlItem1.Padding;
				padding.Bottom = -2;
				layoutControlItem1.Padding = padding;
			} else {
				columnCountItem.Visibility = LayoutVisibility.Always;
				var padding = layoutControlItem1.Padding;
				padding.Bottom = 0;
				layoutControlItem1.Padding = padding;
			}
		}
		public void SetOwner(DataLayoutDesigner owner) {
			ownerCore = owner;
			editorTypeImages = new ImageCollection();
			var controls = Manager.GetOtherControls(Type.EmptyTypes);
			foreach(var control in controls) {
				// Controls without a ToolboxBitmapAttribute are skipped, so they get neither an
				// image nor a combo item here.
				var toolboxBitmap = System.Reflection.CustomAttributeExtensions.GetCustomAttribute(control, typeof(ToolboxBitmapAttribute)) as ToolboxBitmapAttribute;
				if(toolboxBitmap == null)
					continue;
				var image = toolboxBitmap.GetImage(control);
				editorTypeImages.AddImage(image, control.Name);

				repComboBoxEditorType.Items.Add(control.Name, control.Name, GetEditorTypeImageIndex(control));
			}
			repComboBoxEditorType.SmallImages = editorTypeImages;
		}
		/// <summary>
		/// Images are keyed by control type name as added in SetOwner, so this turns a type into
		/// the index the combo items use.
		/// </summary>
		int GetEditorTypeImageIndex(Type type) {
			return editorTypeImages.Images.IndexOf(editorTypeImages.Images[type.Name]);
		}
		/// <summary>
		/// Any exception is shown as full text in a message box rather than rethrown, and the steps
		/// after the failing call are skipped.
		/// </summary>
		public void WizardFinish() {
			try {
				ownerCore.UpdateLayout(info, info.ColumnCount > 1, false);
				ownerCore.Component.BestFit();
				treeList1.Dispose();
			} catch(Exception ex) {
				XtraDesignMessageBox.Show(LookAndFeel, ex.ToString(), "Exception", MessageBoxButtons.OK);
			}
		}
		void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardPageStep2));
			this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
			this.labelControl = new DevExpress.XtraEditors.LabelControl();
			this.spinEdit1 = new DevExpress.XtraEditors.SpinEdit();
			this.treeList1 = new MyTreeList();
			this.colCaption = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.colDataMember = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.colEditorType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repComboBoxEditorType = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
			this.colBoundPropertyName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repComboBoxBoundProperty = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.layoutElementBindingInfoTreeListWrapperBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
			this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
			this.columnCountItem = new DevExpress.XtraLayout.LayoutControlItem();
			this.labelLCI = new DevExpress.XtraLayout.LayoutControlItem();
			((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
			this.layoutControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.spinEdit1.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repComboBoxEditorType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repComboBoxBoundProperty)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutElementBindingInfoTreeListWrapperBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.columnCountItem)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.labelLCI)).BeginInit();
			this.SuspendLayout();
			// 
			// layoutControl1
			// 
			this.layoutControl1.AllowCustomization = false;
			this.layoutControl1.AutoScroll = false;
			this.layoutControl1.Controls.Add(this.labelControl);
			this.layoutControl1.Controls.Add(this.spinEdit1);
			this.layoutControl1.Controls.Add(this.treeList1);
			this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.layoutControl1.Location = new System.Drawing.Point(0, 0);
			this.layoutControl1.Name = "layoutControl1";
			this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(-724, 175, 650, 400);
			this.layoutControl1.OptionsView.UseParentAutoScaleFactor = true;
			this.layoutControl1.Root = this.layoutControlGroup1;
			this.layoutControl1.Size = new System.Drawing.Size(568, 353);
			this.layoutControl1.TabIndex = 0;
			this.layoutControl1.Text = "layoutControl1";
			// 
			// labelControl
			// 
			this.labelControl.AllowHtmlString = true;
			this.labelControl.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			this.labelControl.Appearance.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.labelControl.Appearance.Options.UseFont = true;
			this.labelControl.Appearance.Options.UseImage = true;
			this.labelControl.Appearance.Options.UseImageAlign = true;
			this.labelControl.Appearance.Options.UseTextOptions = true;
			this.labelControl.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
			this.labelControl.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.labelControl.Location = new System.Drawing.Point(22, 18);
			this.labelControl.Name = "labelControl";
			this.labelControl.Size = new System.Drawing.Size(466, 66);
			this.labelControl.StyleController = this.layoutControl1;
			this.labelControl.TabIndex = 6;
			this.labelControl.Text = resources.GetString("labelControl.Text");
			// 
			// spinEdit1
			// 
			this.spinEdit1.EditValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.spinEdit1.Location = new System.Drawing.Point(117, 317);
			this.spinEdit1.Name = "spinEdit1";
			this.spinEdit1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.spinEdit1.Properties.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.spinEdit1.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.spinEdit1.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.spinEdit1.Size = new System.Drawing.Size(115, 20);
			this.spinEdit1.StyleController = this.layoutControl1;
			this.spinEdit1.TabIndex = 5;
			this.spinEdit1.EditValueChanged += new System.EventHandler(this.spinEdit1_EditValueChanged);
			// 
			// treeList1
			// 
			this.treeList1.CheckBoxFieldName = "Visible";
			this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.colCaption,
            this.colDataMember,
            this.colEditorType,
            this.colBoundPropertyName});
			this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
			this.treeList1.DataSource = this.layoutElementBindingInfoTreeListWrapperBindingSource;
			this.treeList1.Location = new System.Drawing.Point(-1, 113);
			this.treeList1.Name = "treeList1";
			this.treeList1.OptionsBehavior.AllowRecursiveNodeChecking = true;
			this.treeList1.OptionsBehavior.PopulateServiceColumns = true;
			this.treeList1.OptionsCustomization.AllowBandMoving = false;
			this.treeList1.OptionsCustomization.AllowBandResizing = false;
			this.treeList1.OptionsCustomization.AllowColumnMoving = false;
			this.treeList1.OptionsCustomization.AllowFilter = false;
			this.treeList1.OptionsCustomization.AllowQuickHideColumns = false;
			this.treeList1.OptionsCustomization.ShowBandsInCustomizationForm = false;
			this.treeList1.OptionsFilter.AllowFilterEditor = false;
			this.treeList1.OptionsFind.AlwaysVisible = true;
			this.treeList1.OptionsMenu.EnableColumnMenu = false;
			this.treeList1.OptionsMenu.EnableFooterMenu = false;
			this.treeList1.OptionsMenu.ShowAutoFilterRowItem = false;
			this.treeList1.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.treeList1.OptionsView.CheckBoxStyle = DevExpress.XtraTreeList.DefaultNodeCheckBoxStyle.Check;
			this.treeList1.OptionsView.ShowHorzLines = false;
			this.treeList1.OptionsView.ShowIndicator = false;
			this.treeList1.OptionsView.ShowVertLines = false;
			this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repComboBoxEditorType,
            this.repComboBoxBoundProperty});
			this.treeList1.Size = new System.Drawing.Size(570, 188);
			this.treeList1.TabIndex = 4;
			this.treeList1.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(this.treeList1_CustomDrawNodeCell);
			this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
			// 
			// colCaption
			// 
			this.colCaption.Caption = "Caption";
			this.colCaption.FieldName = "Caption";
			this.colCaption.MinWidth = 34;
			this.colCaption.Name = "colCaption";
			this.colCaption.OptionsColumn.AllowEdit = false;
			this.colCaption.OptionsColumn.AllowFocus = false;
			this.colCaption.OptionsColumn.ReadOnly = true;
			this.colCaption.Visible = true;
			this.colCaption.VisibleIndex = 0;
			// 
			// colDataMember
			// 
			this.colDataMember.Caption = "Data Member";
			this.colDataMember.FieldName = "DataMember";
			this.colDataMember.MinWidth = 34;
			this.colDataMember.Name = "colDataMember";
			this.colDataMember.OptionsColumn.AllowEdit = false;
			this.colDataMember.OptionsColumn.AllowFocus = false;
			this.colDataMember.OptionsColumn.ReadOnly = true;
			this.colDataMember.Visible = true;
			this.colDataMember.VisibleIndex = 1;
			// 
			// colEditorType
			// 
			this.colEditorType.ColumnEdit = this.repComboBoxEditorType;
			this.colEditorType.FieldName = "EditorType";
			this.colEditorType.Name = "colEditorType";
			this.colEditorType.Visible = true;
			this.colEditorType.VisibleIndex = 2;
			// 
			// repComboBoxEditorType
			// 
			this.repComboBoxEditorType.AutoHeight = false;
			this.repComboBoxEditorType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repComboBoxEditorType.ImmediatePopup = true;
			this.repComboBoxEditorType.Name = "repComboBoxEditorType";
			this.repComboBoxEditorType.PopupResizeMode = DevExpress.XtraEditors.Controls.ResizeMode.FrameResize;
			this.repComboBoxEditorType.PopupSizeable = true;
			// 
			// colBoundPropertyName
			// 
			this.colBoundPropertyName.ColumnEdit = this.repComboBoxBoundProperty;
			this.colBoundPropertyName.FieldName = "BoundPropertyName";
			this.colBoundPropertyName.Name = "colBoundPropertyName";
			this.colBoundPropertyName.Visible = true;
			this.colBoundPropertyName.VisibleIndex = 3;
			// 
			// repComboBoxBoundProperty
			// 
			this.repComboBoxBoundProperty.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this.repComboBoxBoundProperty.AutoHeight = false;
			this.repComboBoxBoundProperty.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repComboBoxBoundProperty.ImmediatePopup = true;
			this.repComboBoxBoundProperty.Name = "repComboBoxBoundProperty";
			this.repComboBoxBoundProperty.PopupResizeMode = DevExpress.XtraEditors.Controls.ResizeMode.FrameResize;
			this.repComboBoxBoundProperty.PopupSizeable = true;
			this.repComboBoxBoundProperty.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			// 
			// layoutElementBindingInfoTreeListWrapperBindingSource
			// 
			this.layoutElementBindingInfoTreeListWrapperBindingSource.DataSource = typeof(DevExpress.XtraDataLayout.DesignTime.LayoutElementBindingInfoTreeListWrapper);
			// 
			// layoutControlGroup1
			// 
			this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
			this.layoutControlGroup1.GroupBordersVisible = false;
			this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem1,
            this.columnCountItem,
            this.labelLCI});
			this.layoutControlGroup1.Name = "Root";
			this.layoutControlGroup1.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
			this.layoutControlGroup1.Size = new System.Drawing.Size(568, 353);
			this.layoutControlGroup1.TextVisible = false;
			// 
			// layoutControlItem1
			// 
			this.layoutControlItem1.Control = this.treeList1;
			this.layoutControlItem1.Location = new System.Drawing.Point(0, 113);
			this.layoutControlItem1.Name = "layoutControlItem1";
			this.layoutControlItem1.Padding = new DevExpress.XtraLayout.Utils.Padding(-1, -1, 0, 0);
			this.layoutControlItem1.Size = new System.Drawing.Size(568, 188);
			this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
			this.layoutControlItem1.TextVisible = false;
			// 
			// columnCountItem
			// 
			this.columnCountItem.Control = this.spinEdit1;
			this.columnCountItem.ControlAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			this.columnCountItem.FillControlToClientArea = false;
			this.columnCountItem.Location = new System.Drawing.Point(0, 301);
			this.columnCountItem.MaxSize = new System.Drawing.Size(234, 52);
			this.columnCountItem.MinSize = new System.Drawing.Size(200, 52);
			this.columnCountItem.Name = "columnCountItem";
			this.columnCountItem.Padding = new DevExpress.XtraLayout.Utils.Padding(22, 2, 16, 16);
			this.columnCountItem.Size = new System.Drawing.Size(568, 52);
			this.columnCountItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
			this.columnCountItem.Text = "Column Count:       ";
			this.columnCountItem.TextSize = new System.Drawing.Size(92, 13);
			// 
			// labelLCI
			// 
			this.labelLCI.Control = this.labelControl;
			this.labelLCI.Location = new System.Drawing.Point(0, 0);
			this.labelLCI.Name = "labelLCI";
			this.labelLCI.Padding = new DevExpress.XtraLayout.Utils.Padding(22, 80, 18, 29);
			this.labelLCI.Size = new System.Drawing.Size(568, 113);
			this.labelLCI.TextSize = new System.Drawing.Size(0, 0);
			this.labelLCI.TextVisible = false;
			// 
			// WizardPageStep2
			// 
			this.Controls.Add(this.layoutControl1);
			this.Name = "WizardPageStep2";
			this.Size = new System.Drawing.Size(568, 353);
			((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
			this.layoutControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.spinEdit1.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repComboBoxEditorType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repComboBoxBoundProperty)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutElementBindingInfoTreeListWrapperBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.columnCountItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.labelLCI)).EndInit();
			this.ResumeLayout(false);

		}
		TreeListColumn colEditorType;
		TreeListColumn colBoundPropertyName;
		BindingSource layoutElementBindingInfoTreeListWrapperBindingSource;
		LayoutControl layoutControl1;
		SpinEdit spinEdit1;
		MyTreeList treeList1;
		LayoutControlGroup layoutControlGroup1;
		LayoutControlItem layoutControlItem1;
		RepositoryItemComboBox repComboBoxBoundProperty;
		RepositoryItemImageComboBox repComboBoxEditorType;
		internal LayoutControlItem columnCountItem;
	}
	 
	public class MyTreeList : TreeList {
		public MyTreeList() {
		}

		protected override TreeListPainter CreatePainter() {
			return new MyTreeListPainter();
		}
	}
	public class MyTreeListPainter : TreeListPainter {
		public MyTreeListPainter() {
		}

		/// <summary>
		/// Draws a one-pixel vertical line at each column's right edge across the full height,
		/// stopping before the last column.
		/// </summary>
		protected override void DrawFilterPanel() {
			base.DrawFilterPanel();
			foreach(var column in DrawInfo.ViewInfo.ColumnsInfo.Columns) {
				if(column == DrawInfo.ViewInfo.ColumnsInfo.LastColumnInfo)
					return;
				DrawInfo.ViewInfo.PaintAppearance.HorzLine.FillRectangle(
					DrawInfo.Cache, new Rectangle(column.Bounds.Right, 0, 1, DrawInfo.Bounds.Height));
			}
		}
	}
}
