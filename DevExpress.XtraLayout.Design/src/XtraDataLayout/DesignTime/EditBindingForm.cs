/*
 * Dialog in which the designer user picks the data source field a layout item binds to and the
 * property it binds through. The constructor builds binding info for the designer's data layout
 * control, fills it with suggestions and flattens it into tree wrappers shown in the tree list. It
 * then preselects the item's existing binding, or a default property when there is none. Tree
 * focus changes and the Unbound button both go through SelectedWrapper, which BoundPropertyName
 * accompanies as the exposed choice.
 */
namespace DevExpress.XtraDataLayout.DesignTime {
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Collections.Generic;

    using DevExpress.Utils;
    using DevExpress.Utils.Design;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraLayout;
    using System.Linq;
    using DevExpress.XtraTreeList.Nodes;

    public partial class EditBindingForm : DesignTimeEditorForm {
        List<LayoutElementBindingInfoTreeListWrapper> bindingList;
        DataLayoutDesigner ownerCore;
        LayoutElementBindingInfoTreeListWrapper selectedWrapper;
        internal LayoutElementsBindingInfo info;
        EditBindingForm() {
            Visible = false;
            TopMost = true;
            this.ShowInTaskbar = false;
            this.MinimizeBox = false;
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.StartPosition = FormStartPosition.CenterScreen;
            InitializeComponent();
        }
        public EditBindingForm(DataLayoutDesigner owner, LayoutControlItem layoutControlItem)
            : this() {
            ownerCore = owner;
            // Order matters here: the info is created, then filled with suggested values, then
            // corrected, and only then does GenerateBindingList turn it into the wrapper list
            // bound to the tree.
            LayoutElementsBindingInfoHelper provider = new LayoutElementsBindingInfoHelper(ownerCore.Component);
            this.info = provider.CreateDataLayoutElementsBindingInfo();
            provider.FillWithSuggestedValues(info);
            provider.CorrectLayoutElementsBindingInfo(info);
            bindingList = ControlBindingHelper.GenerateBindingList(Manager, ownerCore, info);
            layoutElementBindingInfoTreeListWrapperBindingSource.DataSource = bindingList;
            IBindableComponent bindable = null;
            // An editor item is bound on the layout item itself and only through EditValue, so the
            // combo is locked to that single entry. Any other item binds through its hosted
            // control and offers that control type's bindable properties.
            if(layoutControlItem is LayoutEditItem) {
                bindingPropertyComboBox.Enabled = false;
                bindingPropertyComboBox.Properties.Items.Add("EditValue");
                bindable = layoutControlItem;
            } else {
                bindable = layoutControlItem.Control;
                bindingPropertyComboBox.Properties.Items.AddRange(ControlBindingHelper.GetBindablePropertyList(bindable.GetType()));
            }
            boundPropertyTreeList.ExpandAll();
            // Only the first existing binding is read. Its BindingMember is matched against each
            // wrapper's DataMember, skipping placeholder wrappers that have no owner. If nothing
            // matches, the selection becomes null.
            if(bindable.DataBindings.Count > 0) {
                LayoutElementBindingInfoTreeListWrapper item = bindingList.FirstOrDefault(e => e.owner != null && e.owner.DataMember == bindable.DataBindings[0].BindingMemberInfo.BindingMember);
                SelectedWrapper = item;
                bindingPropertyComboBox.EditValue = bindable.DataBindings[0].PropertyName;
            } else
                bindingPropertyComboBox.EditValue = FindDefaultBindablePropertyName(bindingPropertyComboBox.Properties.Items);
        }
        void unboundButton_Click(object sender, EventArgs e) {
            SelectedWrapper = null;
        }
        /// <summary>
        /// Escape pressed while the OK or Cancel button has focus closes the form; the form's own
        /// OnKeyDown handles the same key.
        /// </summary>
        void control_KeyDown(object sender, KeyEventArgs e) {
            if(e.KeyData == Keys.Escape)
                Close();
        }
        /// <summary>
        /// Prefers EditValue, then DataSource, then Text, otherwise the first entry; for example, a
        /// control offering Text and Tag gets Text.
        /// </summary>
        object FindDefaultBindablePropertyName(ComboBoxItemCollection items) {
            if(items.Contains("EditValue"))
                return "EditValue";
            if(items.Contains("DataSource"))
                return "DataSource";
            if(items.Contains("Text"))
                return "Text";
            return items[0];
        }
        void boundPropertyTreeList_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e) {
            // A null node, for example when focus is cleared, leaves the previous selection in
            // place.
            if(e.Node == null) return;
            SelectedWrapper = boundPropertyTreeList.GetRow(e.Node.Id) as LayoutElementBindingInfoTreeListWrapper;
        }
        ControlsManager Manager { get { return ownerCore.Component.ControlsManager; } }
        /// <summary>
        /// Sends service requests to the designer host when one exists, so components on this form
        /// get the design-time services.
        /// </summary>
        protected override object GetService(Type service) {
            if(this.ownerCore != null && this.ownerCore.DesignerHost != null)
                return this.ownerCore.DesignerHost.GetService(service);
            return base.GetService(service);
        }
        protected override void OnKeyDown(KeyEventArgs e) {
            base.OnKeyDown(e);
            if(e.KeyData == Keys.Escape)
                Close();
        }
        public string BoundPropertyName {
            get { return bindingPropertyComboBox.EditValue as string; }
        }
        public LayoutElementBindingInfoTreeListWrapper SelectedWrapper {
            get { return selectedWrapper; }
            set {
                selectedWrapper = value;
                // Focused-row highlighting is switched off for a null selection, so Unbound looks
                // unselected even though the tree still has a focused node.
                boundPropertyTreeList.OptionsSelection.EnableAppearanceFocusedRow = value != null;
                if(value != null) {
                    // Finds the node whose row is this exact wrapper instance by reference
                    // comparison, so the value must come from bindingList to be focused.
                    boundPropertyTreeList.FocusedNode = boundPropertyTreeList.FindNode(e => boundPropertyTreeList.GetRow(e.Id) == value);
                }
            }
        }
    }
}
