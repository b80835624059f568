/*
 * Shows a designer message box instead of a collection editor, and returns the tabbed group
 * collection value unchanged.
 */
using System;
using System.ComponentModel;
using DevExpress.Utils.Design;
using System.ComponentModel.Design;

namespace DevExpress.XtraLayout.Design {
	public class TabbedGroupCollectionEditor : DXCollectionEditor {
		public TabbedGroupCollectionEditor(Type type) : base(type) { }
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
			XtraDesignMessageBox.Show("Drag group groups into tab headers area to change this collection");
			return value;
		}
	}
}
