/*
 * Drives the layout designer library through one scripted session: Main builds a single Stage (a
 * design surface whose form holds a data layout control) and passes it to each routine in turn,
 * and each routine exercises one feature and writes what it saw to the console. All routines share
 * that Stage, so each one sees the layout, bindings and editor settings that earlier ones left
 * behind. Modal dialogs are answered by callbacks registered with Stage.WhenDialogOpens just
 * before the blocking call that shows them. Glyph checks shift layout coordinates into the adorner
 * window by the layout's origin before they hit-test, paint or send mouse events.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraDataLayout;
using DevExpress.XtraDataLayout.DesignTime;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.DesignTime;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace LayoutDesignerExample {
	/// <summary>
	/// Runs each job of the layout designer library from its entry type on the stage's form and prints what
	/// it did.
	/// </summary>
	static class Program {
		/// <summary>
		/// Windows Forms and its modal dialogs need a single-threaded apartment.
		/// </summary>
		[STAThread]
		static void Main() {
			Application.EnableVisualStyles();
			// The order below matters: for example, EditBinding leaves the City editor unbound and
			// Editors raises the age editor's maximum, and every later routine runs against that
			// state. Disposing the stage closes the window and the design surface.
			using(var stage = new Stage()) {
				EditBinding(stage);
				DeleteBinding(stage);
				DataSettings(stage);
				SmartTags(stage);
				Designers(stage);
				Editors(stage);
				Glyphs(stage);
				MenusAndBars(stage);
				RenameAndDelete(stage);
				Wizard(stage);
			}
		}

		static void EditBinding(Stage stage) {
			// This is registered before ShowDialog because ShowDialog blocks. The callback's timer
			// finds the new visible form, selects the Age field and presses OK.
			Stage.WhenDialogOpens(dialog => {
				var tree = Stage.Find<TreeList>(dialog, "boundPropertyTreeList");
				// The index of the node whose record has DataMember Age is found in tree.Nodes and
				// then used to index tree.Items, so the two collections are taken to list nodes in
				// the same order.
				tree.Items[tree.Nodes.ToList().FindIndex(n => ((LayoutElementBindingInfoTreeListWrapper)tree.GetDataRecordByNode(n)).DataMember == "Age")].Selected = true;
				Stage.Press(dialog, "okButton");
			});
			// ApplyBinding runs only on OK. For the City item, a plain LayoutControlItem, it
			// rebinds the item's editor rather than the item itself.
			using(var form = new EditBindingForm(stage.LayoutDesigner, stage.CityItem))
				if(form.ShowDialog() == DialogResult.OK) stage.ApplyBinding(stage.CityItem, form);
			// DataBindings[0] is the one binding that ApplyBinding added. Had the dialog not
			// returned OK, the original City binding from Stage would still sit there.
			Console.WriteLine("Edit binding: the City item's editor is bound to " + stage.CityEdit.DataBindings[0].BindingMemberInfo.BindingMember);
			// If Unbound closes the dialog with OK and no field selected, ApplyBinding clears the
			// bindings and adds none, so the count printed below is 0.
			Stage.WhenDialogOpens(dialog => Stage.Press(dialog, "unboundButton"));
			using(var form = new EditBindingForm(stage.LayoutDesigner, stage.CityItem))
				if(form.ShowDialog() == DialogResult.OK) stage.ApplyBinding(stage.CityItem, form);
			Console.WriteLine("Edit binding, Unbound: the City item's editor has " + stage.CityEdit.DataBindings.Count + " bindings");
		}

		static void DeleteBinding(Stage stage) {
			// Each iteration's lambda captures its own answer, since a foreach variable is fresh
			// on every pass. No presses closeButton and Yes presses simpleButton2, and the printed
			// DialogResult shows what each button returns.
			foreach(var answer in new[] { "No", "Yes" }) {
				Stage.WhenDialogOpens(dialog => Stage.Press(dialog, answer == "No" ? "closeButton" : "simpleButton2"));
				using(var dialog = new DataSourceDeleteDialog(stage.LayoutDesigner))
					Console.WriteLine("Delete binding dialog, pressing " + answer + ": " + dialog.ShowDialog());
			}
		}

		/// <summary>
		/// Hosts the wizard's second page in a throwaway window, drives its field tree the way a
		/// user would, and finishes. Only the generated layout outlives the using block.
		/// </summary>
		static void Wizard(Stage stage) {
			using(var window = new Form { ClientSize = new Size(568, 353), Text = "Data Layout Wizard" })
			using(var page = new WizardPageStep2 { Dock = DockStyle.Fill }) {
				window.Controls.Add(page);
				window.Show();
				// The page is given the layout designer before InvalidatePage refreshes it.
				page.SetOwner(stage.LayoutDesigner);
				page.InvalidatePage();
				var tree = Stage.Find<MyTreeList>(page, "treeList1");
				// Finds a field's node by the DataMember of the record behind it.
				Func<string, TreeListNode> node = member => tree.FindNode(n => ((LayoutElementBindingInfoTreeListWrapper)tree.GetDataRecordByNode(n)).DataMember == member);
				// Unchecks Active so that field is left out. Then it sets the Age field's
				// EditorType cell to TextEdit by focusing that row and column and writing the
				// focused cell.
				tree.SetNodeChecked(node("Active"), false);
				tree.FocusedNode = node("Age");
				tree.FocusedColumn = tree.Columns.Single(c => c.FieldName == "EditorType");
				tree.SetFocusedCellValue("TextEdit");
				Stage.Find<SpinEdit>(page, "spinEdit1").Value = 2;
				page.WizardFinish();
			}
			// Each root item prints as its text followed by (editor type name at X,Y), and the
			// items are joined with commas.
			Console.WriteLine("Wizard: the layout holds " + string.Join(", ", stage.Layout.Root.Items.Cast<LayoutControlItem>()
				.Select(i => i.Text + " (" + i.Control.GetType().Name + " at " + i.Location.X + "," + i.Location.Y + ")")));
		}

		/// <summary>
		/// Both properties are set through their property descriptors, as a property grid would set
		/// them, so the wrapper's own setters run. The line below reads the first one back from the
		/// control itself.
		/// </summary>
		static void DataSettings(Stage stage) {
			var wrapper = new DataLayoutControlDesignTimeWrapper(stage.Layout);
			TypeDescriptor.GetProperties(wrapper)["AllowGeneratingNestedGroups"].SetValue(wrapper, DevExpress.Utils.DefaultBoolean.True);
			TypeDescriptor.GetProperties(wrapper)["DataMember"].SetValue(wrapper, "");
			Console.WriteLine("Data settings: nested groups " + stage.Layout.AllowGeneratingNestedGroups + ", update mode " + wrapper.DataSourceUpdateMode);
		}

		static void SmartTags(Stage stage) {
			// BaseLayoutControlDesigner.ActionLists builds a new collection on each read holding
			// one LayoutControlDesignerActionList, so index 0 is that list.
			var actions = (LayoutControlDesignerActionList)stage.LayoutDesigner.ActionLists[0];
			// RunSmartTag finds the method item by its member name and calls that method by
			// reflection. Visible is read right after each call.
			Stage.RunSmartTag(actions, "ShowCustomization");
			Console.WriteLine("Smart tag, Show Customization Form: shown " + stage.Layout.CustomizationForm.Visible);
			Stage.RunSmartTag(actions, "HideCustomization");
			Console.WriteLine("Smart tag, Hide Customization Form: shown " + stage.Layout.CustomizationForm.Visible);
			// A layout item's designer has its own action list with the same show and hide
			// actions.
			var itemActions = (BaseLayoutItemDesignerActionList)stage.Designer<ComponentDesigner>(stage.FirstNameItem).ActionLists[0];
			Stage.RunSmartTag(itemActions, "ShowCustomization");
			Console.WriteLine("Item smart tag, Show Customization Form: shown " + stage.Layout.CustomizationForm.Visible);
			// The form is hidden again so that later routines start with the customization form
			// closed.
			Stage.RunSmartTag(itemActions, "HideCustomization");
			// Dock is set through the action list's property descriptor, then read from the layout
			// to show that the value reached the control.
			TypeDescriptor.GetProperties(actions)["Dock"].SetValue(actions, DockStyle.Fill);
			Console.WriteLine("Smart tag, Dock: " + stage.Layout.Dock);
		}

		/// <summary>
		/// Prints how many components each designer reports as associated with its component, and
		/// which action list the converter's designer offers.
		/// </summary>
		static void Designers(Stage stage) {
			Console.WriteLine("Group designer associates " + stage.Designer<ComponentDesigner>(stage.Layout.Root).AssociatedComponents.Count + " items");
			Console.WriteLine("Tabbed group designer associates " + stage.Designer<ComponentDesigner>(stage.Tabs).AssociatedComponents.Count + " pages");
			// Single requires the edit item's designer to report exactly one associated component,
			// and it throws on none or on several.
			Console.WriteLine("Edit item designer associates " + stage.Designer<ComponentDesigner>(stage.AgeItem).AssociatedComponents.Cast<object>().Single());
			Console.WriteLine("Converter's smart tag: " + stage.Designer<ComponentDesigner>(stage.Converter).ActionLists[0].GetType().Name);
		}

		/// <summary>
		/// Each EditorService stands in for the property grid for one property. Edit fetches the
		/// property's UITypeEditor and calls EditValue with the current value. Any dialog the
		/// editor opens goes through ShowDialog, so it is answered by the callback registered just
		/// before.
		/// </summary>
		static void Editors(Stage stage) {
			Stage.WhenDialogOpens(dialog => { Console.WriteLine("Group items editor says: " + Stage.Find<Label>(dialog, "text").Text); Stage.Press(dialog, "OK"); });
			new Stage.EditorService(stage, stage.Layout.Root, "Items").Edit();
			Stage.WhenDialogOpens(dialog => { Console.WriteLine("Tab pages editor says: " + Stage.Find<Label>(dialog, "text").Text); Stage.Press(dialog, "OK"); });
			new Stage.EditorService(stage, stage.Tabs, "TabPages").Edit();
			Stage.WhenDialogOpens(dialog => {
				var grid = dialog.Controls.OfType<PropertyGrid>().Single();
				Console.WriteLine("Repository item editor: " + dialog.Text);
				// MaxValue is written through the selected object's descriptor, as an edit to a
				// grid row would be. The m suffix makes 120 a decimal.
				TypeDescriptor.GetProperties(grid.SelectedObject)["MaxValue"].SetValue(grid.SelectedObject, 120m);
				dialog.Close();
			});
			new Stage.EditorService(stage, stage.AgeItem, "RepositoryItem").Edit();
			// Read from the age editor's properties, which is the object Stage also set as the Age
			// item's RepositoryItem.
			Console.WriteLine("Repository item editor: the age editor's maximum is " + stage.AgeEdit.Properties.MaxValue);
		}

		/// <summary>
		/// Each block below puts its glyphs on one adorner and drives them by painting or by
		/// synthetic mouse events. It then prints the outcome and clears the adorner, so later hit
		/// tests find only the next block's glyphs.
		/// </summary>
		static void Glyphs(Stage stage) {
			var designer = stage.LayoutDesigner;
			var client = new Rectangle(Point.Empty, stage.Layout.Size);
			var origin = stage.Adorners.ControlToAdornerWindow(stage.Layout);
			var adorner = new DevExpress.Adorner();
			stage.Adorners.Adorners.Add(adorner);
			// Shifts a point from layout coordinates by the layout's origin in the adorner window.
			// GlyphAt, the mouse calls and the bitmap pixels all use adorner coordinates.
			Func<Point, Point> at = p => new Point(origin.X + p.X, origin.Y + p.Y);
			var first = stage.FirstNameItem;

			adorner.Glyphs.Add(new BindingGlyph(new VisualizersBehavior(designer), first.Bounds, client, "FirstName", first));
			using(var picture = new Bitmap(stage.Window.ClientSize.Width, stage.Window.ClientSize.Height)) {
				using(var g = Graphics.FromImage(picture)) stage.Adorners.Paint(g);
				// With First Name still at (0,0) and 600 wide, as Stage placed it, this probes
				// (595,3) in layout terms: 5 pixels in from the right end and 3 down.
				var tag = stage.Adorners.GlyphAt(at(new Point(first.Bounds.Right - 5, first.Location.Y + 3)));
				// The pixel is read at the same point as the probe, because Location.X plus Width
				// equals Bounds.Right.
				Console.WriteLine("Binding glyph: the caption tag is at the item's right end: " + (tag is BindingGlyph)
					+ ", painted " + picture.GetPixel(at(first.Bounds.Location).X + first.Size.Width - 5, at(first.Bounds.Location).Y + 3));
			}
			adorner.Glyphs.Clear();

			adorner.Glyphs.Add(new DragWidgetGlyph(new DragBehavior(designer), first.Bounds, client));
			// Point is a struct, so start keeps the location from before the drag.
			var start = first.Location;
			// For an item at (0,0), this presses at (11,26) in layout terms. The drag then moves
			// 20 right and 5 down with the left button held before releasing.
			var widget = at(new Point(first.Location.X + 3 + 8, first.Location.Y + 18 + 8));
			stage.Adorners.MouseDown(widget, MouseButtons.Left);
			stage.Adorners.MouseMove(new Point(widget.X + 20, widget.Y + 5), MouseButtons.Left);
			stage.Adorners.MouseUp(new Point(widget.X + 20, widget.Y + 5), MouseButtons.Left);
			Console.WriteLine("Drag widget: the " + first.Text + " item moved from " + start + " to " + first.Location);
			adorner.Glyphs.Clear();

			adorner.Glyphs.Add(new RightButtonGlyph(new RightButtonBehavior(designer), stage.CityItem.Bounds, client));
			var button = at(new Point(stage.CityItem.Location.X + 20 + 8, stage.CityItem.Location.Y + 18 + 8));
			stage.Adorners.MouseDown(button, MouseButtons.Right);
			stage.Adorners.MouseUp(button, MouseButtons.Right);
			// Processes pending messages so that the menu opened by the right click is shown
			// before Visible is read.
			Application.DoEvents();
			Console.WriteLine("Right button: the customization menu is shown " + stage.Layout.CustomizationMenuManager.Menu.Visible);
			stage.Layout.CustomizationMenuManager.Menu.Close();
			adorner.Glyphs.Clear();

			adorner.Glyphs.Add(new LayoutEditItemDrawGlyph(new LayoutEditItemBehavior(designer), stage.AgeItem.Bounds, client, false));
			var editor = at(new Point(stage.AgeItem.ClientArea.X + 10, stage.AgeItem.ClientArea.Y + 5));
			stage.Adorners.MouseDown(editor, MouseButtons.Left);
			stage.Adorners.MouseUp(editor, MouseButtons.Left);
			// PrimarySelection is the first component of the last set passed to Stage's selection
			// service.
			Console.WriteLine("Edit item: selected " + designer.SelectionService.PrimarySelection);
			adorner.Glyphs.Clear();

			// A strip 3 pixels wide along City's right edge, at the item's full height. With City
			// at (0,40) and 600 by 40, it is (597,40,3,40).
			var strip = new Rectangle(stage.CityItem.Bounds.Right - 3, stage.CityItem.Location.Y, 3, stage.CityItem.Size.Height);
			adorner.Glyphs.Add(new ResizeEmptyPaddingGlyph(new ResizeEmptyPaddingBehavior(designer), strip, client));
			// Hovering with no button at (598,45) in layout terms prints the glyph's hit test and
			// whether the layout captured the mouse. The next move goes 100 pixels left of the
			// strip, outside it.
			stage.Adorners.MouseMove(at(new Point(strip.X + 1, strip.Y + 5)), MouseButtons.None);
			Console.WriteLine("Empty padding: cursor " + stage.Adorners.GlyphAt(at(new Point(strip.X + 1, strip.Y + 5))).GetHitTest(at(new Point(strip.X + 1, strip.Y + 5))) + ", capture " + stage.Layout.Capture);
			stage.Adorners.MouseMove(at(new Point(strip.X - 100, strip.Y + 5)), MouseButtons.None);
			Console.WriteLine("Empty padding, left: capture " + stage.Layout.Capture);
			adorner.Glyphs.Clear();

			// Unlike the other glyphs, the selection glyph takes a rectangle already in adorner
			// coordinates, so City's location goes through at().
			adorner.Glyphs.Add(new SelectionDrawGlyph(new VisualizersBehavior(designer), new Rectangle(at(stage.CityItem.Location), stage.CityItem.Size)));
			adorner.Glyphs.Add(new CenterConstraintsGlyphWithImage(new VisualizersBehavior(designer), stage.AgeItem.Bounds, client, SystemIcons.Information.ToBitmap()));
			adorner.Glyphs.Add(new LayoutEditItemDrawGlyph(new VisualizersBehavior(designer), stage.AgeItem.Bounds, client, true));
			using(var picture = new Bitmap(stage.Window.ClientSize.Width, stage.Window.ClientSize.Height)) {
				using(var g = Graphics.FromImage(picture)) stage.Adorners.Paint(g);
				var hatch = at(stage.CityItem.Location);
				// Centre of the Age item. With the item at (0,80) and 600 by 40, this is (300,100)
				// before the shift.
				var centre = at(new Point(stage.AgeItem.Bounds.X + stage.AgeItem.Size.Width / 2, stage.AgeItem.Bounds.Y + stage.AgeItem.Size.Height / 2));
				Console.WriteLine("Selection hatch: " + picture.GetPixel(hatch.X, hatch.Y) + " " + picture.GetPixel(hatch.X + 1, hatch.Y) + "; centred image: " + picture.GetPixel(centre.X, centre.Y));
				// Bounds.Right and Bounds.Bottom are exclusive, so (Right+1, Bottom+1) is two
				// pixels out from the last inside pixel, and one less on each axis is one pixel
				// out.
				var corner = at(new Point(stage.AgeItem.Bounds.Right + 1, stage.AgeItem.Bounds.Bottom + 1));
				Console.WriteLine("Edit item's selection border, two pixels out from its corner: " + picture.GetPixel(corner.X, corner.Y) + ", one pixel out: " + picture.GetPixel(corner.X - 1, corner.Y - 1));
			}
			adorner.Glyphs.Clear();
		}

		static void MenusAndBars(Stage stage) {
			// The info tracks the menu assigned to it. IsPopupActive is read once while the menu
			// is open and again after Close, with DoEvents letting the close be handled first.
			var info = new LayoutPopupMenuInfo();
			var menu = new DXPopupMenu();
			info.PopupMenu = menu;
			menu.Show(stage.Layout, new Point(10, 10));
			Console.WriteLine("Popup menu info: active " + info.IsPopupActive);
			menu.Close();
			Application.DoEvents();
			Console.WriteLine("Popup menu info, closed: active " + info.IsPopupActive);
			// Created through the designer host, so the bar manager is sited in the design
			// container.
			var bars = (LayoutDesignTimeBarManager)stage.Host.CreateComponent(typeof(LayoutDesignTimeBarManager));
			Console.WriteLine("Design-time bar manager: design mode " + bars.IsDesignMode + ", customizing " + bars.IsCustomizing + ", internal " + bars.InternalManager.GetType().Name);
		}

		static void RenameAndDelete(Stage stage) {
			var actions = (LayoutControlDesignerActionList)stage.LayoutDesigner.ActionLists[0];
			// applyButton is the name RenameItemsForm gives its Apply button, which applies the
			// view model and closes the dialog with OK.
			Stage.WhenDialogOpens(dialog => Stage.Press(dialog, "applyButton"));
			Stage.RunSmartTag(actions, "RenameItems");
			Console.WriteLine("Rename items: " + string.Join(", ", stage.Layout.Root.Items.Cast<BaseLayoutItem>().Select(i => i.Site.Name)));
			// Confirms the deletion. CanDeleteUnusedItems counts any item in the container with no
			// Owner as unused, and Stage never adds UnusedItem to a group.
			Stage.WhenDialogOpens(dialog => Stage.Press(dialog, "Yes"));
			Stage.RunSmartTag(actions, "DeleteUnusedItems");
			// Removing a component from its container clears its Site, so a null Site marks a
			// component that was deleted.
			Console.WriteLine("Delete unused items: the unused item is " + (stage.UnusedItem.Site == null ? "deleted" : "kept")
				+ ", the tab page in use is " + (stage.Tabs.TabPages[0].Site == null ? "deleted" : "kept"));
		}
	}
}
