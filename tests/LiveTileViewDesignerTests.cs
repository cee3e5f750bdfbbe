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
				Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Modal && match(f));
				if (form == null)
					return;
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
				WhenShown(f => f is LiveTileViewDesignerForm, f => { opened++; f.Close(); });
				designer.Verbs.Cast<DesignerVerb>().Single(v => v.Text == "Live Tile View Designer").Invoke();
				var list = (UltraLiveTileViewDesigner.UltraLiveTileViewActionList)designer.ActionLists[0];
				WhenShown(f => f is LiveTileViewDesignerForm, f => { opened++; f.Close(); });
				// Mono's DesignerActionMethodItem.Invoke is not implemented; the host calls the named method.
				list.GetType().GetMethod(list.GetSortedActionItems().OfType<DesignerActionMethodItem>().Single().MemberName).Invoke(list, null);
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
					Assert.NotSame(view.Groups[0].Tiles[0], live);

					Mouse(others, "OnMouseDoubleClick", Center(Element<UltraListViewItemUIElement>(others, e => e.Item.Key == "StaticTileMedium")));
					var dropped = new Picker.TileTemplateInfoEventArgs((Picker.TileTemplateTypeEntry)others.Items.Single(i => i.Key == "LiveTileSmall").Tag);
					TestHost.Call(preview, "OnDragDrop", new DragEventArgs(new DataObject(dropped), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
					var tiles = preview.Groups[0].Tiles;
					Assert.Equal(new[] { "LiveTile (Medium)", "StaticTile (Medium)", "LiveTile (Small)" }, tiles.Select(t => t.ToString()));

					ClickButton(preview, tiles[1], TileButtonType.Duplicate);
					Assert.Equal(4, tiles.Count);
					Assert.IsType<StaticTile>(tiles[2]);
					ClickButton(preview, tiles[2], TileButtonType.Delete);
					Assert.Equal(new[] { "LiveTile (Medium)", "StaticTile (Medium)", "LiveTile (Small)" }, tiles.Select(t => t.ToString()));

					// The picker lists no content under the stand-ins; its double-click gives the tile the content picked.
					var small = (LiveTile)tiles[2];
					WhenShown(f => f.Controls.OfType<Picker>().Any(), f => TestHost.Call(form, "contentPicker_TileTemplateDoubleClick", f.Controls[0],
						new Picker.TileTemplateInfoEventArgs(new Picker.TileTemplateTypeEntry(typeof(LiveTileWideCustomContent), null, TileSize.Wide))));
					ClickButton(preview, small, TileButtonType.Edit);
					Assert.IsType<LiveTileWideCustomContent>(small.DefaultView.WideFrames.Single().Content);
					Assert.Equal(TileSize.Wide, small.CurrentSize);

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
					Assert.Same(live, tileGrid.SelectedObject);
					TypeDescriptor.GetProperties(live)["CurrentSize"].SetValue(live, TileSize.Large);
					// Mono's PropertyGrid hands back the proxy's property owner as its selected object.
					TypeDescriptor.GetProperties(new UltraLiveTileViewProxy(preview))["ResolutionScale"].SetValue(Field<PropertyGrid>(form, "controlPropertyGrid").SelectedObject, ResolutionScale.Scale140Percent);

					Field<Button>(form, "btnOk").PerformClick();
				}

				var result = view.Groups[0].Tiles;
				Assert.Equal(new[] { "LiveTile (Large)", "StaticTile (Medium)", "LiveTile (Wide)" }, result.Select(t => t.ToString()));
				Assert.Equal(new Point(8, 8), content.Elements[0].Location);
				Assert.Equal(new Point(16, 24), ((LiveTileMediumCustomContent)((LiveTile)result[0]).DefaultView.MediumFrames[0].Content).Elements[0].Location);
				Assert.Equal(ResolutionScale.Scale140Percent, view.ResolutionScale);

				using (var form = new LiveTileViewDesignerForm(view, designer))
				{
					form.Show();
					Field<UltraLiveTileView>(form, "ultraLiveTileView1").Groups[0].Tiles.Clear();
					Field<Button>(form, "btnCancel").PerformClick();
				}
				Assert.Equal(3, view.Groups[0].Tiles.Count);
			}
		}
	}
}
