// Stands in for the DevExpress data layout runtime (DataLayoutControl, its editors manager and the binding
// info that a layout is generated from): the fields of the data source, each with an editor type and the
// editor property bound to it, nested groups for complex fields when allowed.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;

namespace DevExpress.XtraDataLayout {
	[Designer("DevExpress.XtraDataLayout.DesignTime.DataLayoutDesigner, DevExpress.XtraLayout.Design")]
	public class DataLayoutControl : LayoutControl {
		public object DataSource { get; set; }
		public string DataMember { get; set; } = "";
		public DefaultBoolean AllowGeneratingNestedGroups { get; set; }
		public DefaultBoolean AllowGeneratingCollectionProperties { get; set; }
		public ControlsManager ControlsManager { get; } = new ControlsManager();
	}
	// The editors a field's type suggests, first the best one.
	public class ControlsManager {
		static readonly Type[] all = { typeof(TextEdit), typeof(SpinEdit), typeof(CheckEdit), typeof(DateEdit), typeof(ComboBoxEdit) };
		public Type[] GetSuggestedControls(Type dataType) {
			var type = Nullable.GetUnderlyingType(dataType) ?? dataType;
			if(type == typeof(bool)) return new[] { typeof(CheckEdit) };
			if(type == typeof(DateTime)) return new[] { typeof(DateEdit) };
			if(type.IsEnum) return new[] { typeof(ComboBoxEdit) };
			if(type.IsPrimitive || type == typeof(decimal)) return new[] { typeof(SpinEdit), typeof(TextEdit) };
			return new[] { typeof(TextEdit) };
		}
		public Type[] GetOtherControls(Type[] suggested) { return all.Except(suggested).ToArray(); }
	}
	public class DataInfo {
		public DataInfo(Type type) { Type = type; }
		public Type Type { get; }
	}
	public class LayoutElementBindingInfo {
		public LayoutElementBindingInfo(string dataMember, string name, Type type) { DataMember = dataMember; Name = name; DataInfo = new DataInfo(type); }
		public string DataMember { get; }
		public string Name { get; }
		public DataInfo DataInfo { get; }
		public Type EditorType { get; set; }
		public string BoundPropertyName { get; set; }
		public bool Visible { get; set; } = true;
		public LayoutElementsBindingInfo InnerLayoutElementsBindingInfo { get; set; }
		// "FirstName" reads "First Name".
		public string GetCaption() { return Regex.Replace(Name, "(?<=[a-z])(?=[A-Z])", " "); }
	}
	public class LayoutElementsBindingInfo {
		readonly List<LayoutElementBindingInfo> bindings = new List<LayoutElementBindingInfo>();
		public int ColumnCount { get; set; } = 1;
		public List<LayoutElementBindingInfo> GetAllBindings() { return bindings; }
	}
	public class LayoutElementsBindingInfoHelper {
		readonly DataLayoutControl control;
		public LayoutElementsBindingInfoHelper(DataLayoutControl control) { this.control = control; }
		public LayoutElementsBindingInfo CreateDataLayoutElementsBindingInfo() {
			return Create(TypeDescriptor.GetProperties(ItemType(control.DataSource)), "");
		}
		// The type of a list's rows: a binding source's data source, a list's element type or a type itself.
		static Type ItemType(object source) {
			if(source is BindingSource binding) return ItemType(binding.DataSource);
			if(source is Type type) return type;
			var list = source?.GetType().GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IList<>));
			return list?.GetGenericArguments()[0] ?? source?.GetType() ?? typeof(object);
		}
		LayoutElementsBindingInfo Create(PropertyDescriptorCollection properties, string prefix) {
			var info = new LayoutElementsBindingInfo();
			foreach(PropertyDescriptor property in properties) {
				var binding = new LayoutElementBindingInfo(prefix + property.Name, property.Name, property.PropertyType);
				if(control.AllowGeneratingNestedGroups == DefaultBoolean.True && IsComplex(property.PropertyType))
					binding.InnerLayoutElementsBindingInfo = Create(TypeDescriptor.GetProperties(property.PropertyType), binding.DataMember + ".");
				info.GetAllBindings().Add(binding);
			}
			return info;
		}
		static bool IsComplex(Type type) { return type.IsClass && type != typeof(string) && !typeof(System.Collections.IEnumerable).IsAssignableFrom(type); }
		// Each field gets its best editor, bound through its EditValue.
		public void FillWithSuggestedValues(LayoutElementsBindingInfo info) {
			foreach(var binding in info.GetAllBindings()) {
				binding.EditorType = control.ControlsManager.GetSuggestedControls(binding.DataInfo.Type)[0];
				binding.BoundPropertyName = "EditValue";
				if(binding.InnerLayoutElementsBindingInfo != null) FillWithSuggestedValues(binding.InnerLayoutElementsBindingInfo);
			}
		}
		// A bound property that the editor type does not have falls back to the editor's Text.
		public void CorrectLayoutElementsBindingInfo(LayoutElementsBindingInfo info) {
			foreach(var binding in info.GetAllBindings()) {
				if(binding.EditorType != null && TypeDescriptor.GetProperties(binding.EditorType)[binding.BoundPropertyName ?? ""] == null)
					binding.BoundPropertyName = "Text";
				if(binding.InnerLayoutElementsBindingInfo != null) CorrectLayoutElementsBindingInfo(binding.InnerLayoutElementsBindingInfo);
			}
		}
	}
}
