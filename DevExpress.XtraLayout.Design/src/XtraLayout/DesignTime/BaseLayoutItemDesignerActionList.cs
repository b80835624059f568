/*
 * Builds the smart-tag action list for a layout item, offering one command that toggles the owning
 * LayoutControl's customization form. GetSortedActionItems first checks
 * AllowShowCustomizationAction, then asks CanShowCustomization which of the two method items to
 * add. Invoking either item calls the owner and then hides the smart-tag panel, so the panel shows
 * the opposite command when it is next opened.
 */
using System.ComponentModel.Design;

namespace DevExpress.XtraLayout.DesignTime {
	public class BaseLayoutItemDesignerActionList:DesignerActionList {
		public BaseLayoutItemDesignerActionList(System.ComponentModel.IComponent component):base(component) {
		}
		public BaseLayoutItem BaseLayoutItem { get { return (BaseLayoutItem)Component; } }
		public override DesignerActionItemCollection GetSortedActionItems() {
			DesignerActionItemCollection items = new DesignerActionItemCollection();
			if(Component == null) return items;
			if (AllowShowCustomizationAction) {
				if (this.CanShowCustomization) {
					// The string must equal a public method name on this class, because the
					// designer invokes ShowCustomization and HideCustomization by name; renaming
					// either method breaks its item.
					items.Add(new DesignerActionMethodItem(this, "ShowCustomization", "Show Customization Form", true));
				}
				else {
					items.Add(new DesignerActionMethodItem(this, "HideCustomization", "Hide Customization Form", true));
				}
			}
			return items;
		}
		protected virtual bool CanShowCustomization {
			get {
				ILayoutControl control = BaseLayoutItem != null ? BaseLayoutItem.Owner : null;
				// Reached from GetSortedActionItems only after AllowShowCustomizationAction has
				// confirmed an owner; true when no form exists yet or the form is hidden.
				return (control.CustomizationForm == null) || (!control.CustomizationForm.Visible);
			}
		}
		public virtual bool AllowShowCustomizationAction { get { return BaseLayoutItem != null && BaseLayoutItem.Owner != null && BaseLayoutItem.Owner is LayoutControl; } }
		public void ShowCustomization() {
			BaseLayoutItem.Owner.ShowCustomizationForm();
			(Component.Site.GetService(typeof(DesignerActionUIService)) as DesignerActionUIService)?.HideUI(Component);
		}
		public void HideCustomization() {
			BaseLayoutItem.Owner.HideCustomizationForm();
			(Component.Site.GetService(typeof(DesignerActionUIService)) as DesignerActionUIService)?.HideUI(Component);
		}
	}
}
