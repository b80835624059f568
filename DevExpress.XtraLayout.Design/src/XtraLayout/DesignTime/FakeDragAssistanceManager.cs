/*
 * Provides a drag assistance manager whose methods all do nothing, with OnMouseMove returning
 * Point.Empty. It also provides a glyph that covers a control in adorner-window coordinates but
 * neither paints nor supplies a cursor.
 */
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;
using System.Drawing.Drawing2D;

namespace DevExpress.XtraLayout.DesignTime {
	public class FakeDragAssistanceManager {
		public FakeDragAssistanceManager(LayoutControlDesigner provider, ArrayList list, bool flag) { }

		public void OnMouseUp() { }
		public Point OnMouseMove() {
			return Point.Empty;
		}
		public void OnMouseMove(Rectangle rect) {
			return;
		}
		public void EraseSnapLines() { }
	}

	public class DesignTimeCursorHelperGlyph : Glyph {
		public DesignTimeCursorHelperGlyph(System.Windows.Forms.Design.Behavior.BehaviorService behaviorSvc, System.Windows.Forms.Design.Behavior.Behavior behavior, Control control)
			: base(behavior) {
			this.control = control;
			this.behaviorSvc = behaviorSvc;
			// Bounds are fixed at construction: a 100x50 control whose origin maps to (10,20) in
			// the adorner window yields (10,20,100,50), and later moves or resizes of the control
			// are not reflected.
			controlBounds = Translate(new Rectangle(Point.Empty, control.Size));
		}
		private Rectangle Translate(Rectangle rect) {
			Point pt = behaviorSvc.ControlToAdornerWindow(control);
			return new Rectangle(new Point(pt.X+rect.X, pt.Y+rect.Y), rect.Size);
		}
		readonly Control control;
		readonly System.Windows.Forms.Design.Behavior.BehaviorService behaviorSvc;
		readonly Rectangle controlBounds;

		public override Cursor GetHitTest(Point p) {
			// Returning null means the behavior service never gets a cursor from this glyph for
			// any point.
			return null;
		}
		public override void Paint(PaintEventArgs pe) {
		}
		public override Rectangle Bounds {
			get {
				return controlBounds;
			}
		}
	}

}
