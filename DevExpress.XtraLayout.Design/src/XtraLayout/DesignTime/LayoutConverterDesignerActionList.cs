using System.ComponentModel.Design;
using DevExpress.XtraLayout.Converter;

namespace DevExpress.XtraLayout.DesignTime {
	/// <summary>
	/// The layout converter's smart tag.
	/// </summary>
	public class LayoutConverterDesignerActionList : DesignerActionList {
		public LayoutConverterDesignerActionList(LayoutConverter converter) : base(converter) { }
	}
}
