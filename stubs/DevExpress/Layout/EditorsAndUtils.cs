// Stands in for the DevExpress editor and Utils types that the layout designer library calls and that the
// shared editor part of this stand-in (Editors/, Utils/) does not hold: the alignment enums, image
// collection, cursors, description attribute and graphics info, the look and feel, form, panel and message
// box icon, the spin, text and check edits, and the image combo box and spin edit repository items.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.Utils {
	public enum VertAlignment { Default, Top, Center, Bottom }
	public enum WordWrap { Default, Wrap, NoWrap }
	public enum Trimming { Default, EllipsisCharacter }
	public enum Locations { Default, Top, Left }
	public class ImageCollection {
		public ImageCollectionImages Images { get; } = new ImageCollectionImages();
		public void AddImage(Image image, string key) { Images.Add(key, image); }
	}
	public class ImageCollectionImages : System.Collections.Generic.List<Image> {
		readonly System.Collections.Generic.List<string> keys = new System.Collections.Generic.List<string>();
		public Image this[string key] { get { int i = keys.IndexOf(key); return i < 0 ? null : this[i]; } }
		internal void Add(string key, Image image) { keys.Add(key); Add(image); }
	}
	public static class DXCursors {
		public static Cursor GetCursor(Cursor cursor) { return cursor; }
	}
	[AttributeUsage(AttributeTargets.All)]
	public class DXDescriptionAttribute : DescriptionAttribute {
		public DXDescriptionAttribute(string key) : base(key) { }
	}
}
namespace DevExpress.Utils.Drawing {
	// One graphics at a time, as the glyphs take and release it around each measure or paint.
	public class GraphicsInfo {
		public static GraphicsInfo Default { get; } = new GraphicsInfo();
		Bitmap screen;
		public GraphicsCache Cache { get; private set; }
		public void AddGraphics(Graphics graphics) { Cache = new GraphicsCache(graphics); }
		public GraphicsCache AddGraphicsCache() {
			screen = new Bitmap(1, 1);
			AddGraphics(Graphics.FromImage(screen));
			return Cache;
		}
		public void ReleaseGraphics() {
			if(screen != null) { Cache.Graphics.Dispose(); screen.Dispose(); screen = null; }
			Cache = null;
		}
	}
}
namespace DevExpress.LookAndFeel {
	public class UserLookAndFeel {
		public string SkinName { get; set; }
		public bool UseDefaultLookAndFeel { get; set; } = true;
	}
}
namespace DevExpress.XtraEditors {
	public interface IStyleController { }
	public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }
	public enum ImageAlignToText { None, LeftCenter }
	public class XtraForm : Form {
		public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel();
	}
	public class PanelControl : Panel, ISupportInitialize {
		public int BorderThickness { get; set; } = 1;
		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { }
	}
	public static class XtraMessageBox {
		public static Icon MessageBoxIconToIcon(MessageBoxIcon icon) {
			return icon == MessageBoxIcon.Warning ? SystemIcons.Warning : icon == MessageBoxIcon.Error ? SystemIcons.Error : SystemIcons.Information;
		}
	}
	public class TextEdit : BaseEdit { }
	[ToolboxBitmap(typeof(CheckBox))]
	public class CheckEdit : BaseEdit { }
	[ToolboxBitmap(typeof(NumericUpDown))]
	public class SpinEdit : BaseEdit {
		public RepositoryItemSpinEdit Properties { get; } = new RepositoryItemSpinEdit();
		public decimal Value {
			get { return Convert.ToDecimal(EditValue ?? 0m); }
			set { EditValue = Math.Min(Math.Max(value, Properties.MinValue), Properties.MaxValue); }
		}
	}
}
namespace DevExpress.XtraEditors.Repository {
	public class RepositoryItemImageComboBox : RepositoryItemComboBox {
		public new ImageComboBoxItemCollection Items { get; } = new ImageComboBoxItemCollection();
		public object SmallImages { get; set; }
	}
	public class RepositoryItemSpinEdit : RepositoryItemButtonEdit {
		/// <summary>
		/// The limits default to the decimal extremes, so Value is clamped only once they are set;
		/// DevExpress defaults both to zero and treats two zero limits as no limit at all.
		/// </summary>
		public decimal MinValue { get; set; } = decimal.MinValue;
		public decimal MaxValue { get; set; } = decimal.MaxValue;
	}
}
namespace DevExpress.XtraEditors.Controls {
	public enum ResizeMode { Default, FrameResize }
	public class ImageComboBoxItem {
		public ImageComboBoxItem(string description, object value, int imageIndex) { Description = description; Value = value; ImageIndex = imageIndex; }
		public string Description { get; }
		public object Value { get; }
		public int ImageIndex { get; }
	}
	public class ImageComboBoxItemCollection : CollectionBase {
		public ImageComboBoxItem this[int index] { get { return (ImageComboBoxItem)List[index]; } }
		public void Add(string description, object value, int imageIndex) { List.Add(new ImageComboBoxItem(description, value, imageIndex)); }
	}
}
