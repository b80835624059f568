/*
 * Bar manager for design-time menus that always reports it is neither customizing nor in design
 * mode and forces menu focus. It creates internal managers of its own type, so they carry the same
 * overrides.
 */
using DevExpress.XtraBars;
namespace DevExpress.XtraLayout.DesignTime {

	public class LayoutDesignTimeBarManager : BarManager {
		protected override bool ForceFocusMenu { get { return true; } }
		public override bool IsCustomizing { get { return false; } }
		public override bool IsDesignMode { get { return false; } }
		protected override BarManager CreateInternalManagerCore() {
			return new LayoutDesignTimeBarManager();
		}
	}
}
