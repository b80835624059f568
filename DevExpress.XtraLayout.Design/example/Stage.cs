using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DevExpress.XtraDataLayout;
using DevExpress.XtraDataLayout.DesignTime;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Converter;

namespace LayoutDesignerExample {
	public class Customer {
		public string FirstName { get; set; }
		public string City { get; set; }
		public int Age { get; set; }
		public bool Active { get; set; }
		public DateTime Since { get; set; }
	}

	/// <summary>
	/// The IDE's part: a design surface holding a form with a data layout control over a list of customers.
	/// The layout has a First Name item and a City item (text edits) and an Age edit item (a spin edit) in
	/// its root, and a tabbed group; an item that no layout holds stays in the container. The form is shown
	/// in a window, and the glyphs' adorner service covers it.
	/// </summary>
	public class Stage : IDisposable {
		public readonly IdeSurface Surface = new IdeSurface();
		public class IdeSurface : DesignSurface {
			public void AddService(Type type, object service) { ServiceContainer.AddService(type, service); }
			// Mono's selection service casts each selected component to a control; the IDE selects any component.
			public void ReplaceSelection() {
				ServiceContainer.RemoveService(typeof(ISelectionService));
				ServiceContainer.AddService(typeof(ISelectionService), new Selection());
			}
		}
		class Selection : ISelectionService {
			ICollection selected = new object[0];
			public object PrimarySelection { get { return selected.Cast<object>().FirstOrDefault(); } }
			public int SelectionCount { get { return selected.Count; } }
			public event EventHandler SelectionChanged, SelectionChanging;
			public bool GetComponentSelected(object component) { return selected.Cast<object>().Contains(component); }
			public ICollection GetSelectedComponents() { return selected; }
			public void SetSelectedComponents(ICollection components) { SetSelectedComponents(components, SelectionTypes.Replace); }
			public void SetSelectedComponents(ICollection components, SelectionTypes selectionType) {
				SelectionChanging?.Invoke(this, EventArgs.Empty);
				selected = components.Cast<object>().ToArray();
				SelectionChanged?.Invoke(this, EventArgs.Empty);
			}
		}
		public readonly IDesignerHost Host;
		public readonly Form Window = new Form { Text = "Layout designer example", ClientSize = new Size(640, 480), StartPosition = FormStartPosition.Manual, Location = new Point(10, 10) };
		public readonly DataLayoutControl Layout;
		public readonly BindingSource Customers = new BindingSource { DataSource = new List<Customer> { new Customer { FirstName = "Ada", City = "Izmir", Age = 36, Active = true, Since = new DateTime(2020, 5, 1) } } };
		public readonly TextEdit FirstNameEdit, CityEdit;
		public readonly SpinEdit AgeEdit;
		public readonly LayoutControlItem FirstNameItem, CityItem, UnusedItem;
		public readonly LayoutEditItem AgeItem;
		public readonly TabbedControlGroup Tabs;
		public readonly LayoutConverter Converter;
		public readonly DevExpress.BehaviorService Adorners;

		public Stage() {
			Surface.BeginLoad(typeof(Form));
			Host = (IDesignerHost)Surface.GetService(typeof(IDesignerHost));
			Surface.ReplaceSelection();
			var root = (Form)Host.RootComponent;
			root.ClientSize = Window.ClientSize;
			Layout = Create<DataLayoutControl>("dataLayoutControl1");
			Layout.Bounds = new Rectangle(0, 0, 600, 400);
			Layout.DataSource = Customers;
			Layout.Root = Create<LayoutControlGroup>("layoutControlGroup1");
			FirstNameEdit = Create<TextEdit>("firstNameEdit");
			CityEdit = Create<TextEdit>("cityEdit");
			AgeEdit = Create<SpinEdit>("ageEdit");
			Host.Container.Add(AgeEdit.Properties, "ageEditProperties");
			FirstNameEdit.DataBindings.Add("EditValue", Customers, "FirstName");
			CityEdit.DataBindings.Add("EditValue", Customers, "City");
			FirstNameItem = Item(Create<LayoutControlItem>("layoutControlItem1"), "First Name", FirstNameEdit, 0);
			CityItem = Item(Create<LayoutControlItem>("layoutControlItem2"), "City", CityEdit, 1);
			AgeItem = (LayoutEditItem)Item(Create<LayoutEditItem>("layoutEditItem1"), "Age", AgeEdit, 2);
			AgeItem.RepositoryItem = AgeEdit.Properties;
			Tabs = Create<TabbedControlGroup>("tabbedControlGroup1");
			Tabs.TabPages.Add(Create<LayoutControlGroup>("layoutControlGroup2"));
			Tabs.Location = new Point(0, 120);
			Tabs.Size = new Size(600, 60);
			Layout.Root.Items.Add(Tabs);
			UnusedItem = Create<LayoutControlItem>("layoutControlItem3");
			Converter = Create<LayoutConverter>("layoutConverter1");
			root.Controls.Add(Layout);
			root.TopLevel = false;
			root.Visible = true;
			Window.Controls.Add(root);
			Adorners = new DevExpress.BehaviorService(Window);
			Surface.AddService(typeof(DevExpress.BehaviorService), Adorners);
			Window.Show();
			Layout.PerformLayout();
			Application.DoEvents();
		}
		T Create<T>(string name) where T : IComponent { return (T)Host.CreateComponent(typeof(T), name); }
		LayoutControlItem Item(LayoutControlItem item, string text, Control control, int row) {
			item.Text = text;
			item.Control = control;
			item.TextSize = new Size(70, 13);
			item.Location = new Point(0, row * 40);
			item.Size = new Size(600, 40);
			Layout.Root.Items.Add(item);
			return item;
		}
		public T Designer<T>(IComponent component) where T : class { return Host.GetDesigner(component) as T; }
		public DataLayoutDesigner LayoutDesigner { get { return Designer<DataLayoutDesigner>(Layout); } }

		/// <summary>
		/// The smart tag panel: runs the action list's method item of that name (by its member, as Mono's
		/// DesignerActionMethodItem.Invoke is not implemented).
		/// </summary>
		public static void RunSmartTag(DesignerActionList list, string method) {
			var item = list.GetSortedActionItems().OfType<DesignerActionMethodItem>().Single(i => i.MemberName == method);
			list.GetType().GetMethod(item.MemberName).Invoke(list, null);
		}
		public static bool HasSmartTag(DesignerActionList list, string method) {
			return list.GetSortedActionItems().OfType<DesignerActionMethodItem>().Any(i => i.MemberName == method);
		}

		/// <summary>
		/// Plays the user at the next dialog that opens: the action gets the dialog once it is shown.
		/// </summary>
		public static void WhenDialogOpens(Action<Form> answer) {
			var open = Application.OpenForms.Cast<Form>().ToList();
			var timer = new Timer { Interval = 50 };
			timer.Tick += (s, e) => {
				var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !open.Contains(f) && f.Visible);
				if(dialog == null) return;
				timer.Dispose();
				answer(dialog);
			};
			timer.Start();
		}
		public static T Find<T>(Control parent, string name) where T : Control { return (T)parent.Controls.Find(name, true).Single(); }
		public static void Press(Form dialog, string button) { Find<Button>(dialog, button).PerformClick(); }

		/// <summary>
		/// What the IDE does with the Edit Binding dialog's answer: the item's control (an edit item itself) is
		/// bound to the chosen field, or unbound when no field is chosen.
		/// </summary>
		public void ApplyBinding(LayoutControlItem item, DevExpress.XtraDataLayout.DesignTime.EditBindingForm form) {
			IBindableComponent bindable = item is LayoutEditItem ? (IBindableComponent)item : item.Control;
			bindable.DataBindings.Clear();
			if(form.SelectedWrapper != null)
				bindable.DataBindings.Add(form.BoundPropertyName, Customers, form.SelectedWrapper.DataMember);
		}

		/// <summary>
		/// The property grid's editor service, for type editors run from a property.
		/// </summary>
		public class EditorService : IServiceProvider, IWindowsFormsEditorService, ITypeDescriptorContext {
			readonly Stage stage;
			readonly object instance;
			readonly PropertyDescriptor property;
			public EditorService(Stage stage, object instance, string property) {
				this.stage = stage;
				this.instance = instance;
				this.property = TypeDescriptor.GetProperties(instance)[property];
			}
			public object GetService(Type serviceType) { return serviceType == typeof(IWindowsFormsEditorService) ? this : stage.Host.GetService(serviceType); }
			public void CloseDropDown() { }
			public void DropDownControl(Control control) { }
			public DialogResult ShowDialog(Form dialog) { return dialog.ShowDialog(); }
			public IContainer Container { get { return stage.Host.Container; } }
			public object Instance { get { return instance; } }
			public PropertyDescriptor PropertyDescriptor { get { return property; } }
			public void OnComponentChanged() { }
			public bool OnComponentChanging() { return true; }
			public object Edit() {
				var editor = (System.Drawing.Design.UITypeEditor)property.GetEditor(typeof(System.Drawing.Design.UITypeEditor));
				return editor.EditValue(this, this, property.GetValue(instance));
			}
		}

		public void Dispose() {
			Window.Dispose();
			Surface.Dispose();
		}
	}
}
