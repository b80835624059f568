/*
 * Builds the smart-tag panel for a LayoutControl designer: a Dock property item, a toggle to show
 * or hide the customization form, a rename dialog, and removal of layout items that have no owner.
 * The method items call back into this list by name, so those public method names must stay in
 * step with the strings passed to DesignerActionMethodItem.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using DevExpress.XtraLayout.Design;
using System.Collections.Generic;

namespace DevExpress.XtraLayout.DesignTime {
	public class LayoutControlDesignerActionList : DesignerActionList {
		BaseLayoutControlDesigner designer;
		public LayoutControlDesignerActionList(BaseLayoutControlDesigner designer) : base(designer.Component) { this.designer = designer; }
		public override DesignerActionItemCollection GetSortedActionItems() {
			var items = new DesignerActionItemCollection();
			if(designer == null || designer.Component == null) return items;
			items.Add(new DesignerActionPropertyItem("Dock", "Choose DockStyle"));
			// Only one of Show or Hide is listed, depending on whether the designer reports that
			// customization can currently be shown.
			if(designer.CanShowCustomization())
				items.Add(new DesignerActionMethodItem(this, "ShowCustomization", "Show Customization Form", true));
			else
				items.Add(new DesignerActionMethodItem(this, "HideCustomization", "Hide Customization Form", true));
			if(Control != null)
				items.Add(new DesignerActionMethodItem(this, "RenameItems", "Rename items..."));
			if(designer.CanDeleteUnusedItems())
				items.Add(new DesignerActionMethodItem(this, "DeleteUnusedItems", "Delete unused items..."));
			return items;
		}
		public void RenameItems() {
			using(var form = new RenameItemsForm(Control, designer.DesignerHost)) {
				form.ShowDialog();
			}
		}
		public void DeleteUnusedItems() {
			var result = XtraDesignMessageBox.Show("Do you want to delete items that have no owner?", "Warning", System.Windows.Forms.MessageBoxButtons.YesNo);
			if (result != System.Windows.Forms.DialogResult.Yes)
				return;
			// Ownerless items are gathered first and destroyed afterwards, so the container's
			// component collection does not change while it is being enumerated.
			var itemsToDelete = new List<BaseLayoutItem>();
			foreach (var item in designer.DesignerHost.Container.Components) {
				var layoutItem = item as BaseLayoutItem;
				// Only BaseLayoutItem components whose Owner is null are removed; every other
				// component in the container is left alone.
				if (layoutItem == null || layoutItem.Owner != null)
					continue;
				itemsToDelete.Add(layoutItem);
			}
			foreach (var item in itemsToDelete)
				designer.DesignerHost.DestroyComponent(item);
		}
		public void ShowCustomization() {
			designer.ShowCustomization(true);
			var actionUIService = designer.DesignerHost.GetService<DesignerActionUIService>();
			// After the customization form is toggled, the smart-tag panel is closed so that its
			// stale Show or Hide entry is not left on screen.
			if(actionUIService != null)
				actionUIService.HideUI(Component);
		}
		public void HideCustomization() {
			designer.ShowCustomization(false);
			var actionUIService = designer.DesignerHost.GetService<DesignerActionUIService>();
			if(actionUIService != null)
				actionUIService.HideUI(Component);
		}
		public LayoutControl Control { get { return designer.Component; } }
		public System.Windows.Forms.DockStyle Dock {
			get { return Control == null ? System.Windows.Forms.DockStyle.None : Control.Dock; }
			set {
				// The Dock value is written through the designer helper rather than assigned to
				// the control directly.
				DevExpress.Utils.Design.EditorContextHelper.SetPropertyValue(designer, Control, "Dock", value);
			}
		}
	}
	/// <summary>
	/// GetService&lt;T&gt; returns null both when the service is absent and when the returned
	/// service is not a T.
	/// </summary>
	internal static class ExtensionMethods {
		internal static T GetService<T>(this IServiceProvider host) where T : class {
			return host.GetService(typeof(T)) as T;
		}
	}
}
