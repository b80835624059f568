/*
 * Drives the layout designer library's parts against a designed form that Stage builds: smart-tag
 * actions, dialogs, property-grid wrappers, collection editors, adorner glyphs and their
 * behaviors, and the design-time bar and popup menu helpers. Dialogs are answered by registering a
 * callback with Stage.WhenDialogOpens before the call that shows them, because ShowDialog blocks
 * until the callback closes the form. Glyph tests add an adorner and then hit-test, send mouse
 * events or paint through Stage.Adorners, in adorner-window coordinates that At works out.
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
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.DesignTime;
using LayoutDesignerExample;
using Xunit;

namespace fenmeLia.Tests.Designer {
	/// <summary>
	/// The layout designer library's jobs, each from its entry type on the example's designed form (the IDE's
	/// part), under Xvfb: dialogs are answered as a user would.
	/// </summary>
	public class LayoutDesignerTests : IDisposable {
		/// <summary>
		/// xUnit makes a new instance for each test, so every test starts from its own Stage, and
		/// Dispose tears it down afterwards.
		/// </summary>
		readonly Stage stage = new Stage();
		public void Dispose() { stage.Dispose(); }

		/// <summary>
		/// The first action list of the layout control's designer serves as its smart tag, through
		/// which the RenameItems, DeleteUnusedItems and customization actions run.
		/// </summary>
		LayoutControlDesignerActionList SmartTag { get { return (LayoutControlDesignerActionList)stage.LayoutDesigner.ActionLists[0]; } }
		/// <summary>
		/// Adds the layout control's offset in the adorner window to a point on the layout; with an
		/// offset of (3, 4), the point (20, 5) becomes (23, 9).
		/// </summary>
		Point At(int x, int y) { var o = stage.Adorners.ControlToAdornerWindow(stage.Layout); return new Point(o.X + x, o.Y + y); }
		/// <summary>
		/// The glyphs are wrapped in a new adorner and registered, so that hit-testing, mouse
		/// events and painting reach them; the adorner is returned so its state can be checked.
		/// </summary>
		DevExpress.Adorner Adorner(params DevExpress.Glyph[] glyphs) {
			var adorner = new DevExpress.Adorner();
			adorner.Glyphs.AddRange(glyphs);
			stage.Adorners.Adorners.Add(adorner);
			return adorner;
		}
		/// <summary>
		/// The layout's whole surface from the origin, passed to each glyph constructor next to the
		/// item's bounds.
		/// </summary>
		Rectangle Client { get { return new Rectangle(Point.Empty, stage.Layout.Size); } }

		/// <summary>
		/// The answer is registered first because ShowDialog blocks; only an OK result goes on to
		/// Stage.ApplyBinding, so any other result leaves the editor's bindings as they were.
		/// </summary>
		DialogResult EditBinding(LayoutControlItem item, Action<Form> answer) {
			Stage.WhenDialogOpens(answer);
			using(var form = new EditBindingForm(stage.LayoutDesigner, item)) {
				var result = form.ShowDialog();
				if(result == DialogResult.OK) stage.ApplyBinding(item, form);
				return result;
			}
		}

		[Fact]
		public void EditBinding_OffersTheItemsBindingThenBindsTheChosenFieldOrUnbinds() {
			string preselected = null;
			// The focused node of the dialog's tree shows which field is preselected; the node
			// whose data member is Age is then selected before OK.
			EditBinding(stage.CityItem, dialog => {
				var tree = Stage.Find<DevExpress.XtraTreeList.TreeList>(dialog, "boundPropertyTreeList");
				preselected = ((LayoutElementBindingInfoTreeListWrapper)tree.GetDataRecordByNode(tree.FocusedNode)).DataMember;
				tree.Items[tree.Nodes.ToList().FindIndex(n => ((LayoutElementBindingInfoTreeListWrapper)tree.GetDataRecordByNode(n)).DataMember == "Age")].Selected = true;
				Stage.Press(dialog, "okButton");
			});
			Assert.Equal("City", preselected);
			Assert.Equal("EditValue", stage.CityEdit.DataBindings[0].PropertyName);
			Assert.Equal("Age", stage.CityEdit.DataBindings[0].BindingMemberInfo.BindingMember);
			// Pressing the unbound button should leave the editor with no bindings.
			EditBinding(stage.CityItem, dialog => Stage.Press(dialog, "unboundButton"));
			Assert.Empty(stage.CityEdit.DataBindings);
		}

		[Fact]
		public void DataSourceDeleteDialog_AnswersYesOrNo() {
			// The delete dialog runs twice: Yes is reached by pressing simpleButton2 and No by
			// pressing closeButton, and each ShowDialog must return the matching result.
			foreach(var answer in new[] { DialogResult.Yes, DialogResult.No }) {
				Stage.WhenDialogOpens(dialog => Stage.Press(dialog, answer == DialogResult.Yes ? "simpleButton2" : "closeButton"));
				using(var dialog = new DataSourceDeleteDialog(stage.LayoutDesigner))
					Assert.Equal(answer, dialog.ShowDialog());
			}
		}

		[Fact]
		public void Wizard_BuildsTheCheckedFieldsWithTheirEditorsInTheChosenColumns() {
			// The second wizard page sits in a shown form so that its controls exist; SetOwner
			// ties it to the designer and InvalidatePage builds its tree before the tree is
			// searched.
			using(var window = new Form { ClientSize = new Size(568, 353) })
			using(var page = new WizardPageStep2 { Dock = DockStyle.Fill }) {
				window.Controls.Add(page);
				window.Show();
				page.SetOwner(stage.LayoutDesigner);
				page.InvalidatePage();
				var tree = Stage.Find<MyTreeList>(page, "treeList1");
				// The editor column has a single image combo, which offers SpinEdit and then
				// CheckEdit by description.
				var editors = tree.RepositoryItems.OfType<RepositoryItemImageComboBox>().Single();
				Assert.Equal(new[] { "SpinEdit", "CheckEdit" }, editors.Items.Cast<DevExpress.XtraEditors.Controls.ImageComboBoxItem>().Select(i => i.Description));
				Func<string, DevExpress.XtraTreeList.Nodes.TreeListNode> node = member => tree.FindNode(n => ((LayoutElementBindingInfoTreeListWrapper)tree.GetDataRecordByNode(n)).DataMember == member);
				// Active is unchecked so that no item is built for it, Age's editor is set to
				// TextEdit through its focused cell, and two columns are chosen before
				// WizardFinish builds the layout.
				tree.SetNodeChecked(node("Active"), false);
				tree.FocusedNode = node("Age");
				tree.FocusedColumn = tree.Columns.Single(c => c.FieldName == "EditorType");
				Assert.True(tree.SetFocusedCellValue("TextEdit"));
				Stage.Find<SpinEdit>(page, "spinEdit1").Value = 2;
				page.WizardFinish();
			}
			// The four built items keep the field order and alternate between the left column (X
			// of 0) and the second one; Age is bound to its field through the TextEdit chosen for
			// it.
			var items = stage.Layout.Root.Items.Cast<LayoutControlItem>().ToList();
			Assert.Equal(new[] { "First Name", "City", "Age", "Since" }, items.Select(i => i.Text));
			Assert.Equal(new[] { "TextEdit", "TextEdit", "TextEdit", "DateEdit" }, items.Select(i => i.Control.GetType().Name));
			Assert.Equal(new[] { 0, 1, 0, 1 }, items.Select(i => i.Location.X == 0 ? 0 : 1));
			Assert.Equal("Age", items[2].Control.DataBindings[0].BindingMemberInfo.BindingMember);
		}

		[Fact]
		public void DataSettings_PassFromThePropertyGridToTheControl() {
			// Values are set through TypeDescriptor as a property grid would set them, and each
			// one must reach the wrapped layout control; DataSourceUpdateMode is expected not to
			// be serialized.
			var wrapper = new DataLayoutControlDesignTimeWrapper(stage.Layout);
			var properties = TypeDescriptor.GetProperties(wrapper);
			properties["AllowGeneratingNestedGroups"].SetValue(wrapper, DevExpress.Utils.DefaultBoolean.True);
			properties["DataSource"].SetValue(wrapper, null);
			Assert.Equal(DevExpress.Utils.DefaultBoolean.True, stage.Layout.AllowGeneratingNestedGroups);
			Assert.Null(stage.Layout.DataSource);
			Assert.False(properties["DataSourceUpdateMode"].ShouldSerializeValue(wrapper));
		}

		[Fact]
		public void RenameItems_NamesEachControlsItemByPrefixControlAndSuffix() {
			// With the suffix Item, each control's item is named from the lci prefix, the
			// control's name and the suffix, for example lciFirstNameEditItem; the tab group keeps
			// its own name.
			Stage.WhenDialogOpens(dialog => { Stage.Find<TextBox>(dialog, "suffixEdit").Text = "Item"; Stage.Press(dialog, "applyButton"); });
			Stage.RunSmartTag(SmartTag, "RenameItems");
			Assert.Equal(new[] { "lciFirstNameEditItem", "lciCityEditItem", "lciAgeEditItem", "tabbedControlGroup1" },
				stage.Layout.Root.Items.Cast<BaseLayoutItem>().Select(i => i.Site.Name));
		}

		[Fact]
		public void RenameItems_WithNoPrefixOrSuffix_CannotApply() {
			bool applyEnabled = true;
			string preview = null;
			// With no prefix and no suffix there is nothing to add, so Apply must be disabled and
			// the preview shows only a control name; Cancel then leaves every item name unchanged.
			Stage.WhenDialogOpens(dialog => {
				Stage.Find<TextBox>(dialog, "prefixEdit").Text = "";
				applyEnabled = Stage.Find<Button>(dialog, "applyButton").Enabled;
				preview = Stage.Find<Label>(dialog, "preview").Text;
				Stage.Press(dialog, "cancelButton");
			});
			Stage.RunSmartTag(SmartTag, "RenameItems");
			Assert.False(applyEnabled);
			Assert.Equal("TextEdit", preview);
			Assert.Equal("layoutControlItem1", stage.FirstNameItem.Site.Name);
		}

		[Fact]
		public void DeleteUnusedItems_DeletesOnYesTheItemsNoLayoutHolds() {
			// The action is offered only while an unused item exists: No keeps the item, while Yes
			// deletes it (its Site becomes null) and leaves the laid-out items and the tab pages,
			// after which the action is gone.
			Assert.True(Stage.HasSmartTag(SmartTag, "DeleteUnusedItems"));
			Stage.WhenDialogOpens(dialog => Stage.Press(dialog, "No"));
			Stage.RunSmartTag(SmartTag, "DeleteUnusedItems");
			Assert.NotNull(stage.UnusedItem.Site);
			Stage.WhenDialogOpens(dialog => Stage.Press(dialog, "Yes"));
			Stage.RunSmartTag(SmartTag, "DeleteUnusedItems");
			Assert.Null(stage.UnusedItem.Site);
			Assert.NotNull(stage.CityItem.Site);
			Assert.NotNull(stage.Tabs.TabPages[0].Site);
			Assert.False(Stage.HasSmartTag(SmartTag, "DeleteUnusedItems"));
		}

		[Fact]
		public void CustomizationForm_ShowsAndHidesFromTheLayoutsAndTheItemsSmartTags() {
			// The layout's smart tag stops offering Show once the form is visible; an item's smart
			// tag toggles the same form, and the unused item is expected to offer no actions at
			// all.
			Stage.RunSmartTag(SmartTag, "ShowCustomization");
			Assert.True(stage.Layout.CustomizationForm.Visible);
			Assert.False(Stage.HasSmartTag(SmartTag, "ShowCustomization"));
			Stage.RunSmartTag(SmartTag, "HideCustomization");
			Assert.False(stage.Layout.CustomizationForm.Visible);
			var item = (BaseLayoutItemDesignerActionList)stage.Designer<ComponentDesigner>(stage.FirstNameItem).ActionLists[0];
			Stage.RunSmartTag(item, "ShowCustomization");
			Assert.True(stage.Layout.CustomizationForm.Visible);
			Stage.RunSmartTag(item, "HideCustomization");
			Assert.False(stage.Layout.CustomizationForm.Visible);
			Assert.Empty(((BaseLayoutItemDesignerActionList)stage.Designer<ComponentDesigner>(stage.UnusedItem).ActionLists[0]).GetSortedActionItems());
		}

		[Fact]
		public void Dock_IsSetFromTheSmartTag() {
			// Setting Dock through the smart tag's property descriptor must reach the layout
			// control, which then fills the window's client area.
			TypeDescriptor.GetProperties(SmartTag)["Dock"].SetValue(SmartTag, DockStyle.Fill);
			Assert.Equal(DockStyle.Fill, stage.Layout.Dock);
			Assert.Equal(stage.Window.ClientSize, stage.Layout.Size);
		}

		[Fact]
		public void Designers_AssociateAGroupsItemsTabPagesAndAnEditItemsEditor() {
			// A group's designer associates its items, a tab group's designer its tab pages, and
			// an edit item's designer only its editor, in that order.
			Assert.Equal(stage.Layout.Root.Items.Cast<object>(), stage.Designer<ComponentDesigner>(stage.Layout.Root).AssociatedComponents.Cast<object>());
			Assert.Equal(stage.Tabs.TabPages.Cast<object>(), stage.Designer<ComponentDesigner>(stage.Tabs).AssociatedComponents.Cast<object>());
			Assert.Equal(new object[] { stage.AgeEdit }, stage.Designer<ComponentDesigner>(stage.AgeItem).AssociatedComponents.Cast<object>());
		}

		[Fact]
		public void Converter_HasItsSmartTag() {
			// The converter's designer exposes exactly one action list, of the converter's list
			// type and tied to the converter itself.
			var list = stage.Designer<ComponentDesigner>(stage.Converter).ActionLists.Cast<DesignerActionList>().Single();
			Assert.IsType<LayoutConverterDesignerActionList>(list);
			Assert.Same(stage.Converter, list.Component);
		}

		[Fact]
		public void CollectionEditors_ShowAHintAndKeepTheCollection() {
			// Each collection editor shows a message dialog whose text holds the hint; after OK,
			// the property still holds the very same collection object.
			foreach(var (component, property, hint) in new (object, string, string)[] { (stage.Layout.Root, "Items", "Use drag group"), (stage.Tabs, "TabPages", "tab headers") }) {
				string shown = null;
				Stage.WhenDialogOpens(dialog => { shown = Stage.Find<Label>(dialog, "text").Text; Stage.Press(dialog, "OK"); });
				var before = TypeDescriptor.GetProperties(component)[property].GetValue(component);
				Assert.Same(before, new Stage.EditorService(stage, component, property).Edit());
				Assert.Contains(hint, shown);
			}
		}

		[Fact]
		public void RepositoryItemEditor_EditsTheEditItemsEditorSettings() {
			string title = null;
			// The dialog is titled with the repository item's name and shows that item in a
			// property grid; setting MaxValue there and then closing must change the Age editor's
			// own Properties, which Edit returns.
			Stage.WhenDialogOpens(dialog => {
				title = dialog.Text;
				var grid = dialog.Controls.OfType<PropertyGrid>().Single();
				TypeDescriptor.GetProperties(grid.SelectedObject)["MaxValue"].SetValue(grid.SelectedObject, 120m);
				dialog.Close();
			});
			Assert.Same(stage.AgeEdit.Properties, new Stage.EditorService(stage, stage.AgeItem, "RepositoryItem").Edit());
			Assert.Equal("ageEditProperties", title);
			Assert.Equal(120m, stage.AgeEdit.Properties.MaxValue);
		}

		[Fact]
		public void BindingGlyph_PaintsItsCaptionTagAtTheItemsRightEnd() {
			var item = stage.FirstNameItem;
			// The caption tag sits at the item's right end: a point 5 pixels in from the right
			// edge shows the hand cursor, while a point near the left edge hits no glyph; the
			// tag's fill colour is checked one pixel lower.
			Adorner(new BindingGlyph(new VisualizersBehavior(stage.LayoutDesigner), item.Bounds, Client, "FirstName", item));
			var tag = At(item.Bounds.Right - 5, item.Location.Y + 3);
			Assert.Equal(Cursors.Hand, stage.Adorners.GlyphAt(tag).GetHitTest(tag));
			Assert.Null(stage.Adorners.GlyphAt(At(item.Location.X + 5, item.Location.Y + 3)));
			using(var picture = new Bitmap(stage.Window.ClientSize.Width, stage.Window.ClientSize.Height)) {
				using(var g = Graphics.FromImage(picture)) stage.Adorners.Paint(g);
				Assert.Equal(Color.FromArgb(202, 228, 174).ToArgb(), picture.GetPixel(tag.X, tag.Y + 1).ToArgb());
			}
		}

		[Fact]
		public void DragWidget_DragsTheItemToWhereTheMouseIsReleased() {
			var item = stage.FirstNameItem;
			var adorner = Adorner(new DragWidgetGlyph(new DragBehavior(stage.LayoutDesigner), item.Bounds, Client));
			// A one-pixel move should not shift the item; a longer move starts the drag, with the
			// mouse captured and the adorner enabled, and the release moves the item by the
			// distance moved, to (20, 5).
			var widget = At(item.Location.X + 3 + 8, item.Location.Y + 18 + 8);
			stage.Adorners.MouseDown(widget, MouseButtons.Left);
			stage.Adorners.MouseMove(new Point(widget.X + 1, widget.Y + 1), MouseButtons.Left);
			Assert.Equal(Point.Empty, item.Location);
			stage.Adorners.MouseMove(new Point(widget.X + 20, widget.Y + 5), MouseButtons.Left);
			Assert.True(stage.Layout.Capture);
			Assert.True(adorner.Enabled);
			stage.Adorners.MouseUp(new Point(widget.X + 20, widget.Y + 5), MouseButtons.Left);
			Assert.Equal(new Point(20, 5), item.Location);
			// The editor moves with its item, to 20 + 5 + 75 = 100 across and 5 + 5 = 10 down.
			Assert.Equal(new Point(20 + 5 + 75, 5 + 5), stage.FirstNameEdit.Location);
		}

		[Fact]
		public void RightButton_OpensTheCustomizationMenuWhereItIsPressed() {
			var item = stage.CityItem;
			Adorner(new RightButtonGlyph(new RightButtonBehavior(stage.LayoutDesigner), item.Bounds, Client));
			// A left press on the glyph opens the customization menu at that point and marks the
			// selection for clearing; DoEvents lets the menu show before it is checked, and the
			// menu's first entry opens the customization form.
			var button = At(item.Location.X + 20 + 8, item.Location.Y + 18 + 8);
			Assert.True(stage.Adorners.MouseDown(button, MouseButtons.Left));
			Application.DoEvents();
			var menu = stage.Layout.CustomizationMenuManager.Menu;
			Assert.True(menu.Visible);
			Assert.True(stage.LayoutDesigner.ShouldClearSelection);
			menu.Items[0].PerformClick();
			Assert.True(stage.Layout.CustomizationForm.Visible);
		}

		[Fact]
		public void EditItemGlyph_AClickOnTheEditorSelectsItsRepositoryItem() {
			var item = stage.AgeItem;
			Adorner(new LayoutEditItemDrawGlyph(new LayoutEditItemBehavior(stage.LayoutDesigner), item.Bounds, Client, false));
			// A click on the item's label selects nothing, while a press inside the editor's
			// client area selects the editor's repository item.
			var label = At(item.Location.X + 10, item.Location.Y + 10);
			stage.Adorners.MouseDown(label, MouseButtons.Left);
			stage.Adorners.MouseUp(label, MouseButtons.Left);
			Assert.Null(stage.LayoutDesigner.SelectionService.PrimarySelection);
			var editor = At(item.ClientArea.X + 10, item.ClientArea.Y + 5);
			Assert.True(stage.Adorners.MouseDown(editor, MouseButtons.Left));
			Assert.Same(stage.AgeEdit.Properties, stage.LayoutDesigner.SelectionService.PrimarySelection);
		}

		[Fact]
		public void EditItemGlyph_WhenSelected_DrawsABorderJustOutsideTheItem() {
			var item = stage.AgeItem;
			// When selected, the glyph paints a border one pixel outside the item's bottom-right
			// corner and along the bottom edge, while the pixel just inside the corner stays
			// transparent.
			Adorner(new LayoutEditItemDrawGlyph(new VisualizersBehavior(stage.LayoutDesigner), item.Bounds, Client, true));
			using(var picture = new Bitmap(stage.Window.ClientSize.Width, stage.Window.ClientSize.Height)) {
				using(var g = Graphics.FromImage(picture)) stage.Adorners.Paint(g);
				var corner = At(item.Bounds.Right + 1, item.Bounds.Bottom + 1);
				Assert.NotEqual(0, picture.GetPixel(corner.X, corner.Y).A);
				Assert.NotEqual(0, picture.GetPixel(corner.X - 300, corner.Y).A);
				Assert.Equal(0, picture.GetPixel(corner.X - 1, corner.Y - 1).A);
			}
		}

		[Fact]
		public void EmptyPaddingGlyph_ShowsTheResizeCursorAndHoldsTheMouseWhileOverIt() {
			var item = stage.CityItem;
			// The strip is the item's right-most 3 pixels: hovering over it gives the horizontal
			// resize cursor and captures the mouse, and moving 100 pixels to its left releases the
			// capture.
			var strip = new Rectangle(item.Bounds.Right - 3, item.Location.Y, 3, item.Size.Height);
			Adorner(new ResizeEmptyPaddingGlyph(new ResizeEmptyPaddingBehavior(stage.LayoutDesigner), strip, Client));
			var over = At(strip.X + 1, strip.Y + 5);
			Assert.Equal(Cursors.SizeWE, stage.Adorners.GlyphAt(over).GetHitTest(over));
			stage.Adorners.MouseMove(over, MouseButtons.None);
			Assert.True(stage.Layout.Capture);
			stage.Adorners.MouseMove(At(strip.X - 100, strip.Y + 5), MouseButtons.None);
			Assert.False(stage.Layout.Capture);
		}

		[Fact]
		public void SelectionAndImageGlyphs_PaintAHatchAndACentredImage() {
			// The city rectangle is already in adorner coordinates, and the hatch makes two
			// neighbouring pixels at its corner differ; the 16×16 red image is centred on the Age
			// item, so the pixel 8 up and 8 left of the centre is red and the one 9 left is not.
			var city = new Rectangle(At(stage.CityItem.Location.X, stage.CityItem.Location.Y), stage.CityItem.Size);
			var image = new Bitmap(16, 16);
			using(var g = Graphics.FromImage(image)) g.Clear(Color.Red);
			Adorner(new SelectionDrawGlyph(new VisualizersBehavior(stage.LayoutDesigner), city),
				new CenterConstraintsGlyphWithImage(new VisualizersBehavior(stage.LayoutDesigner), stage.AgeItem.Bounds, Client, image));
			using(var picture = new Bitmap(stage.Window.ClientSize.Width, stage.Window.ClientSize.Height)) {
				using(var g = Graphics.FromImage(picture)) stage.Adorners.Paint(g);
				Assert.NotEqual(picture.GetPixel(city.X, city.Y).ToArgb(), picture.GetPixel(city.X + 1, city.Y).ToArgb());
				var centre = At(stage.AgeItem.Bounds.X + stage.AgeItem.Size.Width / 2, stage.AgeItem.Bounds.Y + stage.AgeItem.Size.Height / 2);
				Assert.Equal(Color.Red.ToArgb(), picture.GetPixel(centre.X - 8, centre.Y - 8).ToArgb());
				Assert.NotEqual(Color.Red.ToArgb(), picture.GetPixel(centre.X - 9, centre.Y).ToArgb());
			}
		}

		[Fact]
		public void DesignTimeBarManager_RunsItsMenusAsAtRuntimeOnTheDesignedForm() {
			// Of two managers created through the designer host, the plain one reports design mode
			// while the layout's own one does not, so its menus act as they would at runtime; its
			// internal manager is of the same layout type.
			var bars = (LayoutDesignTimeBarManager)stage.Host.CreateComponent(typeof(LayoutDesignTimeBarManager));
			var plain = (DevExpress.XtraBars.BarManager)stage.Host.CreateComponent(typeof(DevExpress.XtraBars.BarManager));
			Assert.True(plain.IsDesignMode);
			Assert.False(bars.IsDesignMode);
			Assert.False(bars.IsCustomizing);
			Assert.IsType<LayoutDesignTimeBarManager>(bars.InternalManager);
		}

		[Fact]
		public void PopupMenuInfo_IsActiveUntilTheMenuClosesUp() {
			// The info counts as active while its menu is shown; once the menu has closed and the
			// message loop has run, it reports inactive and drops its menu.
			var info = new LayoutPopupMenuInfo();
			var menu = new DXPopupMenu();
			info.PopupMenu = menu;
			menu.Show(stage.Layout, new Point(10, 10));
			Assert.True(info.IsPopupActive);
			menu.Close();
			Application.DoEvents();
			Assert.False(info.IsPopupActive);
			Assert.Null(info.PopupMenu);
		}
	}
}
