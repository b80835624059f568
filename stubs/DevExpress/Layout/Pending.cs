// Stands in for the DevExpress editor and Utils types (labels, buttons, edits, repository items, appearance)
// that the layout designer library calls and that the shared editor part of this stand-in does not hold yet.
// Plain WinForms controls keeping the values they are given.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.Utils {
	public enum DefaultBoolean { True, False, Default }
	public enum HorzAlignment { Default, Near, Center, Far }
	public enum VertAlignment { Default, Top, Center, Bottom }
	public enum WordWrap { Default, Wrap, NoWrap }
	public enum Trimming { Default, EllipsisCharacter }
	public enum Locations { Default, Top, Left }
	public class TextOptions {
		public HorzAlignment HAlignment { get; set; }
		public VertAlignment VAlignment { get; set; }
		public WordWrap WordWrap { get; set; }
		public Trimming Trimming { get; set; }
	}
	public class AppearanceOptions {
		public bool UseTextOptions { get; set; }
		public bool UseFont { get; set; }
		public bool UseImage { get; set; }
		public bool UseImageAlign { get; set; }
	}
	public class AppearanceObject {
		public Font Font { get; set; } = Control.DefaultFont;
		public Color BackColor { get; set; }
		public Color BorderColor { get; set; }
		public Color ForeColor { get; set; }
		public Image Image { get; set; }
		public ContentAlignment ImageAlign { get; set; }
		public AppearanceOptions Options { get; } = new AppearanceOptions();
		public TextOptions TextOptions { get; } = new TextOptions();
		StringFormat Format {
			get {
				var format = new StringFormat { Trimming = TextOptions.Trimming == Trimming.EllipsisCharacter ? StringTrimming.EllipsisCharacter : StringTrimming.None };
				format.Alignment = TextOptions.HAlignment == HorzAlignment.Center ? StringAlignment.Center : TextOptions.HAlignment == HorzAlignment.Far ? StringAlignment.Far : StringAlignment.Near;
				format.LineAlignment = TextOptions.VAlignment == VertAlignment.Center ? StringAlignment.Center : TextOptions.VAlignment == VertAlignment.Bottom ? StringAlignment.Far : StringAlignment.Near;
				return format;
			}
		}
		public SizeF CalcTextSize(GraphicsCache cache, string text, int width) { return cache.Graphics.MeasureString(text, Font, width, Format); }
		public void DrawBackground(GraphicsCache cache, Rectangle bounds) { FillRectangle(cache, bounds); }
		public void FillRectangle(GraphicsCache cache, Rectangle bounds) {
			using(var brush = new SolidBrush(BackColor)) cache.Graphics.FillRectangle(brush, bounds);
		}
		public Pen GetBorderPen(GraphicsCache cache) { return new Pen(BorderColor); }
		public void DrawString(GraphicsCache cache, string text, Rectangle bounds) {
			using(var brush = new SolidBrush(ForeColor)) cache.Graphics.DrawString(text, Font, brush, bounds, Format);
		}
	}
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
	public class GraphicsCache {
		public GraphicsCache(Graphics graphics) { Graphics = graphics; }
		public Graphics Graphics { get; }
	}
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
	public class SimpleButton : Button { }
	public class PanelControl : Panel, ISupportInitialize {
		public int BorderThickness { get; set; } = 1;
		void ISupportInitialize.BeginInit() { }
		void ISupportInitialize.EndInit() { }
	}
	public class LabelControl : Label {
		public bool AllowHtmlString { get; set; }
		public AppearanceObject Appearance { get; } = new AppearanceObject();
		public new LabelAutoSizeMode AutoSizeMode { get; set; }
		public ImageAlignToText ImageAlignToText { get; set; }
		public int IndentBetweenImageAndText { get; set; }
		public IStyleController StyleController { get; set; }
	}
	public static class XtraMessageBox {
		public static Icon MessageBoxIconToIcon(MessageBoxIcon icon) {
			return icon == MessageBoxIcon.Warning ? SystemIcons.Warning : icon == MessageBoxIcon.Error ? SystemIcons.Error : SystemIcons.Information;
		}
	}
	// An edit control: keeps its value in EditValue and shows it as text.
	public class BaseEdit : TextBox {
		object editValue;
		public BaseEdit() { TextChanged += (s, e) => { if(!Equals(Text, Convert.ToString(editValue))) EditValue = Text; }; }
		[Bindable(true)]
		public object EditValue {
			get { return editValue; }
			set {
				if(Equals(editValue, value)) return;
				editValue = value;
				Text = Convert.ToString(value);
				EditValueChanged?.Invoke(this, EventArgs.Empty);
			}
		}
		public event EventHandler EditValueChanged;
		public IStyleController StyleController { get; set; }
		public RepositoryItem Properties { get { return PropertiesCore; } }
		protected virtual RepositoryItem PropertiesCore { get; } = new RepositoryItem();
	}
	public class TextEdit : BaseEdit { }
	public class CheckEdit : BaseEdit { }
	public class DateEdit : BaseEdit { }
	public class ComboBoxEdit : BaseEdit {
		readonly RepositoryItemComboBox properties = new RepositoryItemComboBox();
		public new RepositoryItemComboBox Properties { get { return properties; } }
		protected override RepositoryItem PropertiesCore { get { return properties; } }
	}
	public class SpinEdit : BaseEdit {
		readonly RepositoryItemSpinEdit properties = new RepositoryItemSpinEdit();
		public new RepositoryItemSpinEdit Properties { get { return properties; } }
		protected override RepositoryItem PropertiesCore { get { return properties; } }
		public decimal Value {
			get { return Convert.ToDecimal(EditValue ?? 0m); }
			set { EditValue = Math.Min(Math.Max(value, properties.MinValue), properties.MaxValue); }
		}
	}
}
namespace DevExpress.XtraEditors.Repository {
	public class RepositoryItem : Component, ISupportInitialize {
		public string Name { get; set; }
		public bool AutoHeight { get; set; } = true;
		public DefaultBoolean AllowNullInput { get; set; }
		public void BeginInit() { }
		public void EndInit() { }
	}
	public class RepositoryItemButtonEdit : RepositoryItem {
		public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
		public TextEditStyles TextEditStyle { get; set; }
	}
	public class RepositoryItemPopupBase : RepositoryItemButtonEdit {
		public bool ImmediatePopup { get; set; }
		public bool PopupSizeable { get; set; }
		public ResizeMode PopupResizeMode { get; set; }
	}
	public class RepositoryItemComboBox : RepositoryItemPopupBase {
		public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
	}
	public class RepositoryItemImageComboBox : RepositoryItemPopupBase {
		public ImageComboBoxItemCollection Items { get; } = new ImageComboBoxItemCollection();
		public object SmallImages { get; set; }
	}
	public class RepositoryItemSpinEdit : RepositoryItemButtonEdit {
		public decimal MinValue { get; set; } = decimal.MinValue;
		public decimal MaxValue { get; set; } = decimal.MaxValue;
	}
}
namespace DevExpress.XtraEditors.Controls {
	public enum ButtonPredefines { Combo, Ellipsis }
	public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
	public enum ResizeMode { Default, FrameResize }
	public class EditorButton {
		public EditorButton(ButtonPredefines kind) { Kind = kind; }
		public ButtonPredefines Kind { get; }
	}
	public class EditorButtonCollection : CollectionBase {
		public void AddRange(EditorButton[] buttons) { foreach(var button in buttons) List.Add(button); }
	}
	public class ComboBoxItemCollection : CollectionBase {
		public object this[int index] { get { return List[index]; } }
		public void Add(object item) { List.Add(item); }
		public void AddRange(ICollection items) { foreach(var item in items) List.Add(item); }
		public bool Contains(object item) { return List.Contains(item); }
	}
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
