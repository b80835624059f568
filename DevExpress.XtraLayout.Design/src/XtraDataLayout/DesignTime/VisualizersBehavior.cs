using System.Drawing;

namespace DevExpress.XtraDataLayout.DesignTime {
	/// <summary>
	/// Base of the layout's glyph behaviors: the layout control's designer, and the control's place in the
	/// adorner window that the glyphs' coordinates are in.
	/// </summary>
	public class VisualizersBehavior : Behavior {
		protected internal DevExpress.XtraLayout.DesignTime.LayoutControlDesigner owner;
		public VisualizersBehavior(DevExpress.XtraLayout.DesignTime.LayoutControlDesigner owner) { this.owner = owner; }
		protected BehaviorService BehaviorService { get { return (BehaviorService)owner.Component.Site.GetService(typeof(BehaviorService)); } }
		protected Point ConvertToScreen(Point point) {
			Point origin = BehaviorService.ControlToAdornerWindow(owner.Component);
			return new Point(origin.X + point.X, origin.Y + point.Y);
		}
		public Rectangle OwnerRectInAdornerWindow() {
			return new Rectangle(ConvertToScreen(Point.Empty), owner.Component.Size);
		}
	}
}
