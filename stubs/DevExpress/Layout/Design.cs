// Stands in for the DevExpress design-time infrastructure the layout designer library builds on: the
// designer and collection editor bases, the editor form with its panels, the designer message box, the
// property editor dialog, transactions and property changes through the designer host, and the type helpers.
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;

namespace DevExpress.Utils.Design {
	public class BaseComponentDesigner : ComponentDesigner {
		protected virtual bool AllowDesigner { get { return Component != null; } }
		protected virtual void RegisterActionLists(DesignerActionListCollection list) { }
		public override DesignerActionListCollection ActionLists {
			get {
				var list = new DesignerActionListCollection();
				RegisterActionLists(list);
				return list;
			}
		}
	}
	public class DXCollectionEditor : CollectionEditor {
		public DXCollectionEditor(Type type) : base(type) { }
	}
	public static class EditorContextHelper {
		public static DesignerTransaction CreateTransaction(IDesignerHost host, string description) { return host.CreateTransaction(description); }
		// Sets the property through its descriptor, so the designer host hears of the change.
		public static void SetPropertyValue(IDesigner designer, object component, string name, object value) {
			TypeDescriptor.GetProperties(component)[name].SetValue(component, value);
		}
	}
	public static class PropertiesEditorActionList {
		// A dialog with a property grid over the object, titled by its name.
		public static void EditProperties(object component, IServiceProvider provider, string name) {
			using(var form = new Form { Text = name, ShowInTaskbar = false, Size = new Size(400, 500), StartPosition = FormStartPosition.CenterScreen })
			using(var grid = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = component, Site = provider as ISite }) {
				form.Controls.Add(grid);
				form.ShowDialog();
			}
		}
	}
	public class ScaleHelper {
		readonly Control owner;
		internal ScaleHelper(Control owner) { this.owner = owner; }
		public Size ScaleSize(Size size) {
			using(var g = owner.CreateGraphics()) return new Size((int)(size.Width * g.DpiX / 96), (int)(size.Height * g.DpiY / 96));
		}
	}
	// A designer dialog: its content in pnlFrame, a bottom panel with a product label and the buttons.
	public class DesignTimeEditorForm : XtraForm {
		protected PanelControl btnsPanel = new PanelControl { Dock = DockStyle.Right };
		protected PanelControl pnlBottom = new PanelControl { Dock = DockStyle.Bottom };
		protected Panel pnlMainForm = new Panel { Dock = DockStyle.Fill };
		protected PanelControl pnlFrame = new PanelControl { Dock = DockStyle.Fill };
		protected SimpleButton closeButton = new SimpleButton { Dock = DockStyle.Right, Name = "closeButton" };
		protected LabelControl productLabel = new LabelControl { Dock = DockStyle.Left };
		public DesignTimeEditorForm() {
			btnsPanel.Controls.Add(closeButton);
			pnlBottom.Controls.Add(btnsPanel);
			pnlBottom.Controls.Add(productLabel);
			pnlMainForm.Controls.Add(pnlFrame);
			pnlMainForm.Controls.Add(pnlBottom);
			Controls.Add(pnlMainForm);
			ScaleHelper = new ScaleHelper(this);
		}
		protected ScaleHelper ScaleHelper { get; }
	}
}
namespace DevExpress.XtraLayout {
	// The designer's message box: the text and the buttons asked for; Show answers the button pressed.
	public class XtraDesignMessageBox : Form {
		XtraDesignMessageBox(string text, string caption, MessageBoxButtons buttons) {
			Text = caption;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			Size = new Size(400, 160);
			var label = new Label { Text = text, Dock = DockStyle.Fill, Name = "text" };
			var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
			foreach(var result in buttons == MessageBoxButtons.YesNo ? new[] { DialogResult.No, DialogResult.Yes } : new[] { DialogResult.OK })
				panel.Controls.Add(new Button { Text = result.ToString(), DialogResult = result, Name = result.ToString() });
			Controls.Add(label);
			Controls.Add(panel);
		}
		public static DialogResult Show(string text) { return Show(text, "", MessageBoxButtons.OK); }
		public static DialogResult Show(UserLookAndFeel lookAndFeel, string text, string caption, MessageBoxButtons buttons) { return Show(text, caption, buttons); }
		public static DialogResult Show(string text, string caption, MessageBoxButtons buttons) {
			using(var box = new XtraDesignMessageBox(text, caption, buttons)) return box.ShowDialog();
		}
	}
}
namespace DevExpress.XtraLayout.Design {
	// System.Design's ObjectSelectorEditor, which Mono's System.Design lacks: a drop-down type editor.
	public class ObjectSelectorEditor : UITypeEditor {
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) { return UITypeEditorEditStyle.DropDown; }
	}
}
namespace DevExpress.Data.Design {
	// Names a data source as the designer shows it: its component name, else its type.
	public class DataSourceConverter : TypeConverter {
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) {
			if(destinationType == typeof(string) && value != null)
				return (value as IComponent)?.Site?.Name ?? value.GetType().Name;
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
namespace DevExpress.Data.Internal {
	public static class SafeTypeResolver {
		public static Type GetKnownType(System.Reflection.Assembly assembly, string typeName, bool throwOnError, bool? ignoreCase) {
			return assembly.GetType(typeName, throwOnError, ignoreCase ?? false);
		}
	}
}
namespace DevExpress.Utils.MVVM {
	public static class CommandHelper {
		// A command type: something a button can run (System.Windows.Input.ICommand by its name).
		public static bool IsCommand(Type type) {
			return type != null && Array.Exists(type.GetInterfaces(), i => i.FullName == "System.Windows.Input.ICommand");
		}
	}
}
namespace DevExpress.XtraBars {
	// The bar manager of a form's menus: design mode while its form is designed, with an internal manager
	// for its own menus.
	public class BarManager : Component {
		BarManager internalManager;
		protected virtual bool ForceFocusMenu { get { return false; } }
		public virtual bool IsCustomizing { get { return IsDesignMode; } }
		public virtual bool IsDesignMode { get { return Site != null && Site.DesignMode; } }
		protected virtual BarManager CreateInternalManagerCore() { return new BarManager(); }
		public BarManager InternalManager { get { return internalManager ?? (internalManager = CreateInternalManagerCore()); } }
	}
}
