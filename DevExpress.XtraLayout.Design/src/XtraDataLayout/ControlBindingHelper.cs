/*
 * Flattens a tree of layout binding infos into a list of tree-list wrappers, each with its own ID
 * and its parent's ID, under one root row captioned with the designer's data source. It also lists
 * the writable properties of a control type that can be offered for binding.
 */
namespace DevExpress.XtraDataLayout {
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using DevExpress.XtraDataLayout.DesignTime;

	public class ControlBindingHelper {
		/// <summary>
		/// Depth-first walk: each binding takes the current index as its ID, and its inner bindings
		/// use index - 1 (the row just added) as parent. Returns the next free index, e.g. root 0,
		/// A 1, A's child 2 (parent 1), A's sibling 3 (parent 0).
		/// </summary>
		static int GenerateBindingListCore(List<LayoutElementBindingInfoTreeListWrapper> bindingList, int index, int parentID, LayoutElementsBindingInfo infoLocal, ControlsManager manager) {
			List<LayoutElementBindingInfo> list = infoLocal.GetAllBindings();
			for(int i = 0; i < list.Count; i++) {
				bindingList.Add(new LayoutElementBindingInfoTreeListWrapper(list[i], manager, index, parentID));
				index++;
				if(list[i].InnerLayoutElementsBindingInfo != null) {
					index = GenerateBindingListCore(bindingList, index, index - 1, list[i].InnerLayoutElementsBindingInfo, manager);
				}
			}
			return index;
		}
		public static List<LayoutElementBindingInfoTreeListWrapper> GenerateBindingList(ControlsManager manager, DataLayoutDesigner designer, LayoutElementsBindingInfo rootInfo) {
			List<LayoutElementBindingInfoTreeListWrapper> bindingList = new List<LayoutElementBindingInfoTreeListWrapper>();
			var converter = new DevExpress.Data.Design.DataSourceConverter();
			bindingList.Add(new LayoutElementBindingInfoTreeListWrapper(null, manager, 0, -1) { fakeCaption = converter.ConvertToString(designer.Component.DataSource).ToString() });
			GenerateBindingListCore(bindingList, 1, 0, rootInfo, manager);
			return bindingList;
		}
		public static List<string> GetBindablePropertyList(Type controlType) {
			List<string> list = new List<string>();
			PropertyDescriptorCollection descriptions = TypeDescriptor.GetProperties(controlType);
			for(int i = 0; i < descriptions.Count; i++) {
				if(descriptions[i].IsReadOnly) continue;
				BindableAttribute bindableAttribute = (BindableAttribute)descriptions[i].Attributes[typeof(BindableAttribute)];
				BrowsableAttribute browsableAttribute = (BrowsableAttribute)descriptions[i].Attributes[typeof(BrowsableAttribute)];
				if(browsableAttribute == null || browsableAttribute.Browsable || (bindableAttribute != null && bindableAttribute.Bindable)) {
					// Bindable properties are inserted at the front, so they come first, in
					// reverse descriptor order.
					if(bindableAttribute != null && bindableAttribute.Bindable) list.Insert(0, descriptions[i].Name);
					else list.Add(descriptions[i].Name);
				}
			}
			return list;
		}
	}
}
