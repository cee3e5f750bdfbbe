/*
 * Exercises the live tile view's design-time template picker and the tile button creation filter
 * by building real controls, showing them on a form and feeding them mouse events. Small helpers
 * read private fields by reflection, pass a one-click MouseEventArgs to a named mouse handler,
 * find the first UI element of a type among the root's children and grandchildren, and show
 * controls on a 1000 x 700 form at the screen origin. Element refreshes child elements before it
 * searches, so a test can query right after a click. Show pumps messages once, so layout has run
 * before any element rectangle is read.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win.Design.LiveTileView;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win.UltraWinLiveTileView;
using Infragistics.Win.UltraWinLiveTileView.UIElements;
using Xunit;
using Picker = Infragistics.Win.Design.LiveTileView.TemplatePickerUserControl;

namespace Infragistics.Win.Design.Tests
{
	public class LiveTileViewTests
	{
		/// <summary>
		/// Looks the field up only on the runtime type, so a private field declared on a base class
		/// is not found. A missing name makes GetField return null, and GetValue then throws a
		/// NullReferenceException.
		/// </summary>
		internal static T Field<T>(object target, string name)
			=> (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

		/// <summary>
		/// Sends a click count of 1 and a wheel delta of 0. The point is in the control's client
		/// coordinates, as the handler would receive it.
		/// </summary>
		internal static void Mouse(Control control, string method, Point point, MouseButtons button = MouseButtons.Left)
			=> TestHost.Call(control, method, new MouseEventArgs(button, 1, point.X, point.Y, 0));

		/// <summary>
		/// Uses integer halving: a rect at (10, 20) sized 31 x 11 gives (25, 25).
		/// </summary>
		internal static Point Center(UIElement element) => new Point(element.Rect.X + element.Rect.Width / 2, element.Rect.Y + element.Rect.Height / 2);

		/// <summary>
		/// Searches only two levels: each direct child of the root element, then that child's own
		/// children, so deeper elements are never found. Returns null when nothing matches. A null
		/// match accepts the first element of type T.
		/// </summary>
		internal static T Element<T>(Control control, Func<T, bool> match = null) where T : UIElement
		{
			UIElement root = ((UltraControlBase)control).UIElement;
			// Brings the child elements up to date before they are walked, so elements added or
			// removed by the last mouse event are seen.
			root.VerifyChildElements(true);
			return root.ChildElements.SelectMany(e => new[] { e }.Concat(e.ChildElements)).OfType<T>().FirstOrDefault(e => match == null || match(e));
		}

		internal static Form Show(params Control[] controls)
		{
			// The manual start position keeps the form at (0, 0), so the screen points taken later
			// from PointToScreen follow from the layout.
			var form = new Form { StartPosition = FormStartPosition.Manual, Bounds = new Rectangle(0, 0, 1000, 700) };
			form.Controls.AddRange(controls);
			form.Show();
			// One message pump, so the form and its controls are created and laid out before
			// elements are searched.
			Application.DoEvents();
			return form;
		}

		/// <summary>
		/// Builds a picker for a view and checks its groups, the three Others items and the ten
		/// scale choices. It then checks that a chosen scale carries over to the next picker of the
		/// same view, and that a double-click or a drag on an item raises an event carrying the
		/// item's Tag.
		/// </summary>
		[Fact]
		public void TemplatePickerListsPreviewsScalesAndRaisesDoubleClickAndDrag()
		{
			using (var view = new UltraLiveTileView())
			{
				var picker = new Picker(view) { Bounds = new Rectangle(0, 0, 340, 600) };
				var bar = Field<UltraExplorerBar>(picker, "ultraExplorerBar1");
				var others = Field<UltraListView>(picker, "ulvOthers");
				var scale = Field<UltraComboEditor>(picker, "cmbScale");
				Assert.Equal(new[] { "Medium", "Wide", "Large", "Others" }, bar.Groups.Select(g => g.Text));
				Assert.Equal(new[] { "Static Medium 150", "Static Small 70", "Live Small 70" },
					others.Items.Select(i => i.Group.Text + " " + i.Value + " " + i.Appearance.Image.Width));
				Assert.Equal(10, scale.Items.Count);
				Assert.Equal(new[] { "100%", "10%" }, new[] { scale.Items[0].DisplayText, scale.Items[9].DisplayText });

				// At half scale the 150-pixel image becomes 75 x 75 in the icon view.
				scale.Value = 0.5f;
				Assert.Equal(new Size(75, 75), others.ViewSettingsIcons.ImageSize);
				// The first picker is disposed before the second is made, so the 0.5 read back
				// must come from the view and not from a live picker.
				picker.Dispose();
				using (var again = new Picker(view))
				{
					Assert.Equal(0.5f, again.Scale);
					Assert.Equal(new Size(75, 75), Field<UltraListView>(again, "ulvOthers").ViewSettingsIcons.ImageSize);
					// Puts the scale back to 1 before the third picker is built.
					Field<UltraComboEditor>(again, "cmbScale").Value = 1f;
				}

				picker = new Picker(view) { Bounds = new Rectangle(0, 0, 340, 600) };
				others = Field<UltraListView>(picker, "ulvOthers");
				using (Show(picker))
				{
					bar = Field<UltraExplorerBar>(picker, "ultraExplorerBar1");
					// Selecting the Others group and pumping messages makes its list view visible,
					// so its item elements exist.
					bar.Groups["Others"].Selected = true;
					Application.DoEvents();
					var item = Element<UltraListViewItemUIElement>(others, e => e.Item.Group.Key == "Live");
					Picker.TileTemplateInfoEventArgs doubleClicked = null, dragged = null;
					picker.TileTemplateDoubleClick += (s, e) => doubleClicked = e;
					picker.TileTemplateDragStarted += (s, e) => dragged = e;

					// A double-click at the item's centre raises TileTemplateDoubleClick with the
					// item's Tag as the template info.
					Mouse(others, "OnMouseDoubleClick", Center(item));
					Assert.Same(item.Item.Tag, doubleClicked.TileTemplateInfo);
					Assert.Equal(typeof(LiveTile), doubleClicked.TileTemplateInfo.Type);

					// The drag runs until the (real) button is released.
					Point screen = others.PointToScreen(Center(item));
					// xdotool presses the real left button at the item's screen point. The thread
					// below releases it after 700 ms, which ends the drag loop started by the move
					// further down.
					Process.Start("xdotool", $"mousemove {screen.X} {screen.Y} mousedown 1").WaitForExit();
					new Thread(() => { Thread.Sleep(700); Process.Start("xdotool", "mouseup 1").WaitForExit(); }).Start();
					Mouse(others, "OnMouseDown", Center(item));
					// A press followed by a 20-pixel diagonal move starts the drag, and
					// TileTemplateDragStarted fires before the handler returns.
					Mouse(others, "OnMouseMove", Center(item) + new Size(20, 20));
					Assert.Same(item.Item.Tag, dragged.TileTemplateInfo);
				}
			}
		}

		/// <summary>
		/// A picker built for a tile, instead of a view, preselects the group named after the
		/// tile's current size. The tile is first added to a group of a view.
		/// </summary>
		[Fact]
		public void TemplatePickerForATileSelectsTheGroupOfItsSize()
		{
			using (var view = new UltraLiveTileView())
			{
				var tile = new LiveTile { CurrentSize = TileSize.Wide };
				view.Groups.Add().Tiles.Add(tile);
				using (var picker = new Picker(tile))
					Assert.True(Field<UltraExplorerBar>(picker, "ultraExplorerBar1").Groups["Wide"].Selected);
			}
		}

		/// <summary>
		/// Builds an unshown 600 x 400 view with one group: a static tile with text A, then a wide
		/// live tile with one wide frame. The filter becomes the view's creation filter, so it can
		/// add button elements to the tiles.
		/// </summary>
		private static UltraLiveTileView TileView(TileButtonCreationFilter filter, out StaticTile first, out LiveTile second)
		{
			var view = new UltraLiveTileView { Bounds = new Rectangle(0, 0, 600, 400), CreationFilter = filter };
			first = new StaticTile();
			first.DefaultView.Text = "A";
			second = new LiveTile { CurrentSize = TileSize.Wide };
			second.DefaultView.WideFrames.Add();
			view.Groups.Add().Tiles.Add(first);
			view.Groups[0].Tiles.Add(second);
			return view;
		}

		/// <summary>
		/// With the edit button and tile tips on, a click selects the first tile and shows Delete,
		/// Edit and Duplicate. A click on Duplicate raises TileButtonClicked once and keeps the
		/// selection. Tooltips describe both buttons and tiles.
		/// </summary>
		[Fact]
		public void TileButtonsShowOnTheSelectedTileRaiseClicksAndGiveTips()
		{
			var filter = new TileButtonCreationFilter { ShowEditButton = true, ShowTileTips = true };
			var clicks = new System.Collections.Generic.List<TileButtonCreationFilter.TileButtonClickEventArgs>();
			filter.TileButtonClicked += (s, e) => clicks.Add(e);
			using (var view = TileView(filter, out StaticTile first, out LiveTile second))
			using (Show(view))
			{
				// Before any click no tile is selected, so no button element exists.
				Assert.Null(Element<TileButtonCreationFilter.TileButtonUIElement>(view));
				Mouse(view, "OnMouseDown", Center(Element<TileUIElement>(view, e => e.Tile == first)));
				Mouse(view, "OnMouseUp", Center(Element<TileUIElement>(view, e => e.Tile == first)));
				Assert.Equal(TileState.IsSelected, first.State);
				var strip = Element<TileButtonCreationFilter.TileButtonStripUIElement>(view);
				var buttons = strip.ChildElements.Cast<TileButtonCreationFilter.TileButtonUIElement>().ToArray();
				Assert.Equal(new[] { TileButtonType.Delete, TileButtonType.Edit, TileButtonType.Duplicate }, buttons.Select(b => b.TileButtonType).ToArray());

				Mouse(view, "OnMouseDown", Center(buttons[2]));
				Mouse(view, "OnMouseUp", Center(buttons[2]));
				Assert.Same(first, clicks.Single().Tile);
				Assert.Equal(TileButtonType.Duplicate, clicks.Single().TileButtonType);
				Assert.Equal(TileState.IsSelected, first.State);

				// A local function that asks the element's tooltip item for its text at the
				// element's centre.
				string Tip(UIElement e) => e.ToolTipItem.GetToolTipInfo(Center(e), e, null, null).ToolTipText;
				Assert.Equal("Delete this tile", Tip(buttons[0]));
				Assert.Equal("StaticTile (Medium): A", Tip(Element<TileUIElement>(view, e => e.Tile == first)));
				// The live tile's tip counts frames per size: the one wide frame added in TileView
				// gives 1 wide.
				Assert.Equal("LiveTile (Wide): 0 medium, 1 wide and 0 large frames", Tip(Element<TileUIElement>(view, e => e.Tile == second)));
			}
		}

		/// <summary>
		/// Pressing the second tile shows a strip of two buttons, since this filter keeps its
		/// default settings. Moving onto the first tile starts a drag and removes the strip.
		/// Releasing there ends the drag, puts the dragged tile before the drop target and brings
		/// the strip back.
		/// </summary>
		[Fact]
		public void DraggingATileHidesTheButtonsAndMovesItBeforeTheTileItIsDroppedOn()
		{
			var filter = new TileButtonCreationFilter();
			using (var view = TileView(filter, out StaticTile first, out LiveTile second))
			using (Show(view))
			{
				Point from = Center(Element<TileUIElement>(view, e => e.Tile == second)), to = Center(Element<TileUIElement>(view, e => e.Tile == first));
				Mouse(view, "OnMouseDown", from);
				Assert.Equal(2, Element<TileButtonCreationFilter.TileButtonStripUIElement>(view).ChildElements.Count);
				Mouse(view, "OnMouseMove", to);
				Assert.True(view.DragManager.IsDragging());
				Assert.Null(Element<TileButtonCreationFilter.TileButtonStripUIElement>(view));
				Mouse(view, "OnMouseUp", to);
				Assert.False(view.DragManager.IsDragging());
				// Dropped on the first tile, the second tile moves in front of it.
				Assert.Equal(new TileBase[] { second, first }, view.Groups[0].Tiles);
				Assert.NotNull(Element<TileButtonCreationFilter.TileButtonStripUIElement>(view));
			}
		}
	}
}
