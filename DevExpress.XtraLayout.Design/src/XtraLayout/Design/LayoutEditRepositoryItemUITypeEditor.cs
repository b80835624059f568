/*
 * Opens the repository item's property editor through PropertiesEditorActionList instead of
 * offering a selection list; it does so only when the host provides the Windows Forms editor
 * service, and it returns the value itself.
 */
namespace DevExpress.XtraLayout.Design {
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing.Design;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using DevExpress.Utils.Design;
	using DevExpress.XtraEditors.Repository;

	public class LayoutEditRepositoryItemUITypeEditor : ObjectSelectorEditor {
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
			if(provider != null) {
				IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if(edSvc != null) {
					RepositoryItem item = value as RepositoryItem;
					// A value that is not a RepositoryItem yields null rather than the value
					// passed in.
					if(item == null) return null;
					PropertiesEditorActionList.EditProperties(item, item.Site, item.Site.Name);
				}
			}
			return value;
		}
	}
}
