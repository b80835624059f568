// Stands in for System.Design's adorner types (Behavior, Glyph, Adorner, BehaviorService): Mono's System.Design
// declares them but leaves them unimplemented (their constructors throw NotImplementedException). Declared in
// the DevExpress namespace, so the layout designer's glyphs and behaviors find them before the
// System.Windows.Forms.Design.Behavior types they import. The service hit-tests the glyphs of its enabled
// adorners and hands each mouse event to the glyph's behavior, as the design surface does. Beside Glyph, as
// the layout designer's edit item glyph looks it up by name in Glyph's assembly, System.Design's DesignerUtils
// with the selection border it draws.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace DevExpress {
	public abstract class Behavior {
		public virtual bool OnMouseDown(Glyph g, MouseButtons button, Point mouseLoc) { return false; }
		public virtual bool OnMouseMove(Glyph g, MouseButtons button, Point mouseLoc) { return false; }
		public virtual bool OnMouseUp(Glyph g, MouseButtons button) { return false; }
		public virtual bool OnMouseEnter(Glyph g) { return false; }
		public virtual bool OnMouseLeave(Glyph g) { return false; }
	}
	public abstract class Glyph {
		protected Glyph(Behavior behavior) { Behavior = behavior; }
		public Behavior Behavior { get; }
		public virtual Rectangle Bounds { get { return Rectangle.Empty; } }
		public abstract Cursor GetHitTest(Point p);
		public abstract void Paint(PaintEventArgs pe);
	}
	public class Adorner {
		public bool Enabled { get; set; } = true;
		public List<Glyph> Glyphs { get; } = new List<Glyph>();
	}
	public class BehaviorService {
		readonly Control adornerWindow;
		Glyph hover, pressed;
		public BehaviorService(Control adornerWindow) { this.adornerWindow = adornerWindow; }
		public List<Adorner> Adorners { get; } = new List<Adorner>();
		public Point ControlToAdornerWindow(Control control) { return adornerWindow.PointToClient(control.PointToScreen(Point.Empty)); }
		public Glyph GlyphAt(Point p) { return Adorners.Where(a => a.Enabled).SelectMany(a => a.Glyphs).LastOrDefault(g => g.GetHitTest(p) != null); }
		public void Paint(Graphics graphics) {
			foreach(var glyph in Adorners.Where(a => a.Enabled).SelectMany(a => a.Glyphs))
				glyph.Paint(new PaintEventArgs(graphics, new Rectangle(Point.Empty, adornerWindow.Size)));
		}
		public bool MouseDown(Point p, MouseButtons button) {
			pressed = GlyphAt(p);
			return pressed != null && pressed.Behavior.OnMouseDown(pressed, button, p);
		}
		public bool MouseMove(Point p, MouseButtons button) {
			var glyph = pressed ?? GlyphAt(p);
			if(glyph != hover) {
				hover?.Behavior.OnMouseLeave(hover);
				hover = glyph;
				hover?.Behavior.OnMouseEnter(hover);
			}
			return glyph != null && glyph.Behavior.OnMouseMove(glyph, button, p);
		}
		// A control that holds the mouse capture gets the release itself, as the window system does.
		public bool MouseUp(Point p, MouseButtons button) {
			var glyph = pressed ?? GlyphAt(p);
			pressed = null;
			var captured = Descendants(adornerWindow).FirstOrDefault(c => c.Capture);
			if(captured != null) {
				var local = captured.PointToClient(adornerWindow.PointToScreen(p));
				typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(captured, new object[] { new MouseEventArgs(button, 1, local.X, local.Y, 0) });
			}
			return glyph != null && glyph.Behavior.OnMouseUp(glyph, button);
		}
		static IEnumerable<Control> Descendants(Control parent) {
			return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
		}
	}
}
namespace System.Windows.Forms.Design {
	internal static class DesignerUtils {
		// A one-pixel frame on the rectangle's edge: the glyph passes its item inflated by two and clips the item
		// inflated by one away, so the frame shows just outside it.
		public static void DrawSelectionBorder(Graphics graphics, Rectangle bounds) {
			using(var pen = new Pen(SystemColors.ControlDarkDark))
				graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
		}
	}
}
