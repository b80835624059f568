/*
 * Shows a designer message box instead of a collection editor, and returns the group collection
 * value unchanged.
 */
using System;
using System.ComponentModel;
using DevExpress.Utils.Design;
using System.ComponentModel.Design;

namespace DevExpress.XtraLayout.Design {
	public class GroupCollectionEditor : DXCollectionEditor {
		public GroupCollectionEditor(Type type) : base(type) { }
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
			XtraDesignMessageBox.Show("Use drag group to change this collection");
			return value;
		}
	}
}
