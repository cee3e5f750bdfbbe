/*
 * Tests the live tile view's design-time surface: the designer's verb and smart tag, the property
 * proxy, and the designer dialog that edits tiles and their custom content. The nested dialogs are
 * modal, so WhenShown queues an action on Application.Idle that runs inside the dialog's message
 * loop and closes or drives it. That action has to be set up before the call that opens the
 * dialog. Inside the designer form, tiles are clicked through their UI elements, buttons are found
 * by their text, and private controls are reached by field name with Field. The tests check that
 * the dialog works on copies: OK writes them back to the view, and Cancel leaves the view as it
 * was.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.Design.LiveTileView;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win.UltraWinLiveTileView;
using Infragistics.Win.UltraWinLiveTileView.UIElements;
using Xunit;
using static Infragistics.Win.Design.Tests.LiveTileViewTests;
using Picker = Infragistics.Win.Design.LiveTileView.TemplatePickerUserControl;

namespace Infragistics.Win.Design.Tests
{
	public class LiveTileViewDesignerTests
	{
		// Acts on the first shown form that matches, from the (modal) message loop.
		private static void WhenShown(Func<Form, bool> match, Action<Form> act)
		{
			EventHandler idle = null;
			idle = (s, e) =>
			{
				// Only a visible modal form counts, so a designer form the test opens with Show is
				// never matched.
				Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Modal && match(f));
				if (form == null)
					return;
				// Detached before acting so the action runs only once, even if it opens another
				// dialog whose loop raises Idle again; until a match appears, the handler stays
				// attached.
				Application.Idle -= idle;
				act(form);
			};
			Application.Idle += idle;
		}

		[Fact]
		public void VerbAndSmartTagOpenTheDesignerAndSetTheTransparentColor()
		{
			using (var host = new TestHost())
			{
				var view = host.Create<UltraLiveTileView>();
				var designer = (UltraLiveTileViewDesigner)host.Designer(view);
				int opened = 0;
				// Registered before the verb is invoked, because the invocation blocks in the
				// dialog's loop until the form is closed.
				WhenShown(f => f is LiveTileViewDesignerForm, f => { opened++; f.Close(); });
				designer.Verbs.Cast<DesignerVerb>().Single(v => v.Text == "Live Tile View Designer").Invoke();
				var list = (UltraLiveTileViewDesigner.UltraLiveTileViewActionList)designer.ActionLists[0];
				WhenShown(f => f is LiveTileViewDesignerForm, f => { opened++; f.Close(); });
				// Mono's DesignerActionMethodItem.Invoke is not implemented; the host calls the named method.
				list.GetType().GetMethod(list.GetSortedActionItems().OfType<DesignerActionMethodItem>().Single().MemberName).Invoke(list, null);
				// One opening comes from the verb and one from the smart-tag method.
				Assert.Equal(2, opened);
				list.ImageTransparentColor = Color.Magenta;
				Assert.Equal(Color.Magenta, view.ImageTransparentColor);
			}
		}

		[Fact]
		public void ProxyShowsOnlyTheListedProperties()
		{
			using (var view = new UltraLiveTileView())
			{
				var names = TypeDescriptor.GetProperties(new UltraLiveTileViewProxy(view)).Cast<PropertyDescriptor>().Select(p => p.Name).OrderBy(n => n);
				// Sorted by name before comparing, so only the set of exposed properties is
				// checked, not their order.
				Assert.Equal(new[] { "ImageTransparentColor", "Metrics", "ResolutionScale" }, names);
			}
		}

		private static void Click(Control control, UIElement element)
		{
			Mouse(control, "OnMouseDown", Center(element));
			Mouse(control, "OnMouseUp", Center(element));
		}

		private static void ClickButton(UltraLiveTileView preview, TileBase tile, TileButtonType type)
		{
			// The tile is clicked first, which is expected to show its button strip; the button of
			// the requested type is then picked from that strip.
			Click(preview, Element<TileUIElement>(preview, e => e.Tile == tile));
			Click(preview, Element<TileButtonCreationFilter.TileButtonStripUIElement>(preview).ChildElements.Cast<TileButtonCreationFilter.TileButtonUIElement>().Single(b => b.TileButtonType == type));
		}

		[Fact]
		public void DesignerDialogEditsACopyThatOkCopiesBackAndCancelDiscards()
		{
			using (var host = new TestHost())
			{
				var view = host.Create<UltraLiveTileView>();
				var content = CustomContentEditorTests.Content(view);
				var designer = (UltraLiveTileViewDesigner)host.Designer(view);

				using (var form = new LiveTileViewDesignerForm(view, designer))
				{
					form.Show();
					var preview = Field<UltraLiveTileView>(form, "ultraLiveTileView1");
					var others = Field<UltraListView>(Field<Picker>(form, "templatePicker"), "ulvOthers");
					var live = (LiveTile)preview.Groups[0].Tiles[0];
					// The preview holds a copy of the view's tile, not the tile itself.
					Assert.NotSame(view.Groups[0].Tiles[0], live);

					// Double-clicking the StaticTileMedium entry appends a medium static tile.
					Mouse(others, "OnMouseDoubleClick", Center(Element<UltraListViewItemUIElement>(others, e => e.Item.Key == "StaticTileMedium")));
					var dropped = new Picker.TileTemplateInfoEventArgs((Picker.TileTemplateTypeEntry)others.Items.Single(i => i.Key == "LiveTileSmall").Tag);
					// Dropping the LiveTileSmall entry onto the preview appends a small live tile,
					// as a drag from the picker would.
					TestHost.Call(preview, "OnDragDrop", new DragEventArgs(new DataObject(dropped), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
					var tiles = preview.Groups[0].Tiles;
					Assert.Equal(new[] { "LiveTile (Medium)", "StaticTile (Medium)", "LiveTile (Small)" }, tiles.Select(t => t.ToString()));

					// Duplicate puts the copy right after the source tile, at index 2, and Delete
					// on that copy brings the list back to three tiles.
					ClickButton(preview, tiles[1], TileButtonType.Duplicate);
					Assert.Equal(4, tiles.Count);
					Assert.IsType<StaticTile>(tiles[2]);
					ClickButton(preview, tiles[2], TileButtonType.Delete);
					Assert.Equal(new[] { "LiveTile (Medium)", "StaticTile (Medium)", "LiveTile (Small)" }, tiles.Select(t => t.ToString()));

					// The content picker's double-click gives the tile the content picked.
					var small = (LiveTile)tiles[2];
					// Set up before Edit opens the content picker dialog; the form's handler is
					// called with a wide custom-content entry, as a double-click in the picker
					// would.
					WhenShown(f => f.Controls.OfType<Picker>().Any(), f => TestHost.Call(form, "contentPicker_TileTemplateDoubleClick", f.Controls[0],
						new Picker.TileTemplateInfoEventArgs(new Picker.TileTemplateTypeEntry(typeof(LiveTileWideCustomContent), null, TileSize.Wide))));
					ClickButton(preview, small, TileButtonType.Edit);
					// The tile gets a single wide frame holding the picked content and switches to
					// the wide size.
					Assert.IsType<LiveTileWideCustomContent>(small.DefaultView.WideFrames.Single().Content);
					Assert.Equal(TileSize.Wide, small.CurrentSize);

					// The same edit is made through OK and then through Cancel: OK moves the first
					// element to (16, 24), and Cancel's move to (0, 0) must be discarded.
					foreach (var button in new[] { "OK", "Cancel" })
					{
						WhenShown(f => f.Controls.OfType<CustomContentEditor>().Any(), f =>
						{
							f.Controls.OfType<CustomContentEditor>().Single().Elements[0].Location = button == "OK" ? new Point(16, 24) : new Point(0, 0);
							f.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
						});
						ClickButton(preview, live, TileButtonType.Edit);
					}
					Assert.Equal(new Point(16, 24), ((LiveTileMediumCustomContent)live.DefaultView.MediumFrames[0].Content).Elements[0].Location);

					var tileGrid = Field<PropertyGrid>(form, "tilePropertyGrid");
					// The tile property grid shows the tile edited last.
					Assert.Same(live, tileGrid.SelectedObject);
					// Changed on the preview's copy, which only OK carries over to the view.
					TypeDescriptor.GetProperties(live)["CurrentSize"].SetValue(live, TileSize.Large);
					// Mono's PropertyGrid hands back the proxy's property owner as its selected object.
					TypeDescriptor.GetProperties(new UltraLiveTileViewProxy(preview))["ResolutionScale"].SetValue(Field<PropertyGrid>(form, "controlPropertyGrid").SelectedObject, ResolutionScale.Scale140Percent);

					// OK copies the preview's tiles and settings back to the view.
					Field<Button>(form, "btnOk").PerformClick();
				}

				var result = view.Groups[0].Tiles;
				Assert.Equal(new[] { "LiveTile (Large)", "StaticTile (Medium)", "LiveTile (Wide)" }, result.Select(t => t.ToString()));
				// The content object built at the start still has (8, 8), so the view now holds
				// copies, not the objects it had before the dialog.
				Assert.Equal(new Point(8, 8), content.Elements[0].Location);
				Assert.Equal(new Point(16, 24), ((LiveTileMediumCustomContent)((LiveTile)result[0]).DefaultView.MediumFrames[0].Content).Elements[0].Location);
				Assert.Equal(ResolutionScale.Scale140Percent, view.ResolutionScale);

				using (var form = new LiveTileViewDesignerForm(view, designer))
				{
					form.Show();
					// Clearing every tile in a second dialog and then cancelling leaves the view's
					// three tiles in place.
					Field<UltraLiveTileView>(form, "ultraLiveTileView1").Groups[0].Tiles.Clear();
					Field<Button>(form, "btnCancel").PerformClick();
				}
				Assert.Equal(3, view.Groups[0].Tiles.Count);
			}
		}

		[Fact]
		public void PickerListsTheCustomContentTemplatesWhoseTilesOpenTheContentEditor()
		{
			using (var host = new TestHost())
			{
				var view = host.Create<UltraLiveTileView>();
				using (var form = new LiveTileViewDesignerForm(view, (UltraLiveTileViewDesigner)host.Designer(view)))
				{
					form.Show();
					var picker = Field<Picker>(form, "templatePicker");
					// Each of the medium, wide and large lists holds exactly one entry, of the
					// matching custom-content type.
					Assert.Equal(new[] { typeof(LiveTileMediumCustomContent), typeof(LiveTileWideCustomContent), typeof(LiveTileLargeCustomContent) },
						new[] { "ulvMedium", "ulvWide", "ulvLarge" }.Select(name => ((Picker.TileTemplateTypeEntry)Field<UltraListView>(picker, name).Items.Single().Tag).Type));

					var medium = Field<UltraListView>(picker, "ulvMedium");
					// Double-clicking the medium entry adds a tile whose only medium frame carries
					// that content type.
					Mouse(medium, "OnMouseDoubleClick", Center(Element<UltraListViewItemUIElement>(medium)));
					var preview = Field<UltraLiveTileView>(form, "ultraLiveTileView1");
					var tile = (LiveTile)preview.Groups[0].Tiles.Single();
					Assert.IsType<LiveTileMediumCustomContent>(tile.DefaultView.MediumFrames.Single().Content);

					bool opened = false;
					WhenShown(f => f.Controls.OfType<CustomContentEditor>().Any(), f => { opened = true; f.Close(); });
					// Edit on a custom-content tile opens the content editor dialog.
					ClickButton(preview, tile, TileButtonType.Edit);
					Assert.True(opened);
				}
			}
		}

		[Fact]
		public void ContentDialogAddsElementsEditsTheActiveOneAndOkKeepsWhatCancelReverts()
		{
			using (var host = new TestHost())
			{
				var view = host.Create<UltraLiveTileView>();
				CustomContentEditorTests.Content(view);
				using (var form = new LiveTileViewDesignerForm(view, (UltraLiveTileViewDesigner)host.Designer(view)))
				{
					form.Show();
					var preview = Field<UltraLiveTileView>(form, "ultraLiveTileView1");
					var live = (LiveTile)preview.Groups[0].Tiles[0];
					string gridPos = null;
					foreach (var button in new[] { "OK", "Cancel" })
					{
						WhenShown(f => f.Controls.OfType<CustomContentEditor>().Any(), f =>
						{
							var editor = f.Controls.OfType<CustomContentEditor>().Single();
							var grid = f.Controls.OfType<PropertyGrid>().Single();
							// The new text element becomes active and is selected in the dialog's
							// property grid.
							f.Controls.OfType<Button>().Single(b => b.Text == "Add Text").PerformClick();
							var text = (LiveTileContentTextElement)grid.SelectedObject;
							Assert.Same(editor.ActiveElement, text);
							// Set through its property descriptor, as the grid would set it.
							TypeDescriptor.GetProperties(text)["Text"].SetValue(text, "Hi");
							f.Controls.OfType<Button>().Single(b => b.Text == "Add Image").PerformClick();
							Assert.IsType<LiveTileContentImageElement>(grid.SelectedObject);

							// A text at (0, 0) under the image's (0, 0) to (40, 40): activate it, then drag its selector.
							foreach (var method in new[] { "OnMouseDown", "OnMouseUp", "OnMouseDown" })
								Mouse(editor, method, new Point(65, 7));
							// Moving the pointer by (24, 16) moves the new text from (0, 0) to
							// (24, 16), a whole number of 8-pixel cells.
							Mouse(editor, "OnMouseMove", new Point(89, 23));
							Mouse(editor, "OnMouseUp", new Point(89, 23));
							Assert.Same(text, grid.SelectedObject);
							// Read while the dialog is still open; both passes make the same
							// moves, so the value kept is the same either way.
							gridPos = f.Controls.OfType<Label>().Single().Text;
							f.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
						});
						ClickButton(preview, live, TileButtonType.Edit);
					}
					Assert.Equal("Grid position: 10, 2", gridPos);
					Field<Button>(form, "btnOk").PerformClick();
				}

				var elements = ((LiveTileMediumCustomContent)((LiveTile)view.Groups[0].Tiles[0]).DefaultView.MediumFrames[0].Content).Elements;
				// The two original elements come through unchanged, followed by the text "Hi" at
				// (24, 16) and the image at (0, 0) from the OK pass only; an image has no Text, so
				// its entry starts with a space.
				Assert.Equal(new[] { "Hello 8, 8", " 40, 48", "Hi 24, 16", " 0, 0" },
					elements.Select(e => (e as LiveTileContentTextElement)?.Text + " " + e.Location.X + ", " + e.Location.Y));
			}
		}
	}
}
