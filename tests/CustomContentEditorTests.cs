/*
 * Drives CustomContentEditor with direct mouse and key calls and checks where its elements end up.
 * Content builds a medium custom-content tile inside a view, Initialize gives the editor a copy of
 * it, and At turns an element's location into a pointer position in the editor. The expected
 * positions follow from that pointer: the element's new location is the pointer's client position
 * less the offset at which it was grabbed, snapped to the grid while SnapToGrid is on. The last
 * test checks that the tile view draws the same elements.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.Design.LiveTileView;
using Infragistics.Win.UltraWinLiveTileView;
using Infragistics.Win.UltraWinLiveTileView.UIElements;
using Xunit;
using static Infragistics.Win.Design.Tests.LiveTileViewTests;

namespace Infragistics.Win.Design.Tests
{
	public class CustomContentEditorTests
	{
		// A medium live tile whose custom content has a text at (8, 8) and an image element at (40, 48).
		internal static LiveTileMediumCustomContent Content(UltraLiveTileView view)
		{
			var content = new LiveTileMediumCustomContent();
			content.Elements.Add(new LiveTileContentTextElement { Text = "Hello", Location = new Point(8, 8) });
			content.Elements.Add(new LiveTileContentImageElement { Location = new Point(40, 48) });
			var tile = new LiveTile();
			// The content goes on a new medium frame of the tile's default view, and the tile goes
			// into a new group, so each call adds one more group to the view.
			tile.DefaultView.MediumFrames.Add().Content = content;
			view.Groups.Add().Tiles.Add(tile);
			return content;
		}

		private static void Key(Control control, Keys key) => TestHost.Call(control, "OnKeyDown", new KeyEventArgs(key));

		// The editor's client area starts at (5, 5): a border of 2 and the tile view's state depiction margin of 3.
		private static Point At(LiveTileContentElementBase element, int dx = 5, int dy = 5) => new Point(5 + element.Location.X + dx, 5 + element.Location.Y + dy);

		[Fact]
		public void CustomContentEditorEditsACopyOfTheContentOnTheGrid()
		{
			using (var view = new UltraLiveTileView { Bounds = new Rectangle(0, 0, 400, 300) })
			using (var editor = new CustomContentEditor { Bounds = new Rectangle(420, 0, 170, 170) })
			using (Show(view, editor))
			{
				var content = Content(view);
				editor.Initialize(content);
				var text = (LiveTileContentTextElement)editor.Elements[0];
				var image = editor.Elements[1];
				Assert.NotSame(content.Elements[0], text);
				Assert.Equal(new Point(8, 8), text.Location);
				Assert.Equal(new Point(40, 48), image.Location);

				var active = new List<LiveTileContentElementBase>();
				var modified = new List<bool>();
				var gridPos = new List<Point>();
				var sources = new List<object>();
				editor.ActiveElementChanged += (s, e) => active.Add(e.Element);
				editor.ContentModified += (s, e) => modified.Add(e.First);
				editor.GridPosChanged += (s, e) => gridPos.Add(e.GridLocation);
				// Follows each change's Trigger chain, so a change nested below the view records
				// every source on the way up.
				view.PropertyChanged += (s, e) => { for (var info = e.ChangeInfo; info != null; info = info.Trigger) sources.Add(info.Source); };

				Mouse(editor, "OnMouseDown", At(text));
				Mouse(editor, "OnMouseUp", At(text));
				// The test treats (150, 150) as empty space: a click there clears the active
				// element, which is recorded as null.
				Mouse(editor, "OnMouseDown", new Point(150, 150));
				Mouse(editor, "OnMouseDown", At(text));
				Assert.Equal(new[] { text, null, text }, active);
				Assert.NotNull(Element<SelectorUIElement>(editor));

				// Dragging from the selector follows the pointer, snapped to the 8 x 8 grid.
				Mouse(editor, "OnMouseDown", At(text));
				Assert.True(editor.IsDragging);
				// The grab was at client (13, 13), 5 pixels into the text. At(text, 24, 16) is
				// (37, 29), which is client (32, 24); less the grab offset that gives (27, 19),
				// and the 8 x 8 grid snaps it to (24, 16).
				Mouse(editor, "OnMouseMove", At(text, 24, 16));
				Mouse(editor, "OnMouseUp", At(text, 24, 16));
				Assert.False(editor.IsDragging);
				Assert.Equal(new Point(24, 16), text.Location);
				// Only the first ContentModified carries First = true; the later moves below must
				// not report it again.
				Assert.Equal(new[] { true }, modified.Take(1));
				Assert.True(editor.Modified);
				// The move is reported through the view's PropertyChanged with the editor's
				// content in the trigger chain, while the original content stays at (8, 8).
				Assert.Contains(editor.Content, sources);
				Assert.Equal(new Point(8, 8), content.Elements[0].Location);

				Key(editor, Keys.Right);
				Key(editor, Keys.Up);
				// Each arrow key moves the element 5 pixels without snapping: Right takes 24 to
				// 29, and Up takes 16 to 11.
				Assert.Equal(new Point(29, 11), text.Location);
				Assert.DoesNotContain(true, modified.Skip(1));

				// No button is down, so this only tracks the pointer: client (17, 9) on an 8-pixel
				// grid is cell (17 / 8, 9 / 8) = (2, 1).
				Mouse(editor, "OnMouseMove", new Point(5 + 17, 5 + 9), MouseButtons.None);
				Assert.Equal(new Point(2, 1), gridPos.Last());

				// Delete removes the active text and leaves no element active.
				Key(editor, Keys.Delete);
				Assert.Equal(new[] { image }, editor.Elements);
				Assert.Null(editor.ActiveElement);

				// Reverting restores both elements at their original locations, undoing the move
				// and the deletion.
				editor.RevertContentChanges();
				Assert.Equal(new[] { "8, 8", "40, 48" }, editor.Elements.Select(e => e.Location.X + ", " + e.Location.Y));
			}
		}

		[Fact]
		public void EscapeCancelsADragAndTheGridSettingsAct()
		{
			using (var view = new UltraLiveTileView { Bounds = new Rectangle(0, 0, 400, 300) })
			using (var editor = new CustomContentEditor { Bounds = new Rectangle(420, 0, 170, 170) })
			using (Show(view, editor))
			{
				editor.Initialize(Content(view));
				var text = editor.Elements[0];
				var changed = new List<string>();
				editor.PropertyChanged += (s, name) => changed.Add(name);

				Mouse(editor, "OnMouseDown", At(text));
				// The first press activates the text, and the second grabs its selector and starts
				// the drag.
				Mouse(editor, "OnMouseDown", At(text));
				Mouse(editor, "OnMouseMove", At(text, 30, 30));
				// Escape puts the element back where the drag began. Later moves are ignored until
				// the button is released, and the release clears CanceledDrag.
				Key(editor, Keys.Escape);
				Assert.Equal(new Point(8, 8), text.Location);
				Assert.True(editor.CanceledDrag);
				Mouse(editor, "OnMouseMove", At(text, 50, 50));
				Assert.Equal(new Point(8, 8), text.Location);
				Mouse(editor, "OnMouseUp", At(text, 50, 50));
				Assert.False(editor.CanceledDrag);

				editor.SnapToGrid = false;
				Mouse(editor, "OnMouseDown", At(text));
				// Without snapping, the location follows the pointer exactly: (21, 25) is client
				// (16, 20), and less the grab offset of 5 that gives (11, 15).
				Mouse(editor, "OnMouseMove", At(text, 8, 12));
				Assert.Equal(new Point(11, 15), text.Location);

				editor.GridSize = new Size(10, 10);
				// With AutoAdjustSize on, a new grid size resizes the client area to whole cells;
				// turning it off lets an arbitrary width such as 173 stand.
				Assert.Equal(0, editor.ClientArea.Width % 10);
				editor.AutoAdjustSize = false;
				editor.Width = 173;
				Assert.Equal(173, editor.Width);
				editor.ShowGrid = false;
				// MarginColor notifications are filtered out; the remaining names must match the
				// four settings in the order they were changed.
				Assert.Equal(new[] { "SnapToGrid", "GridSize", "AutoAdjustSize", "ShowGrid" }, changed.Where(n => n != "MarginColor"));
			}
		}

		[Fact]
		public void TheTileViewDrawsCustomContentElements()
		{
			using (var view = new UltraLiveTileView { Bounds = new Rectangle(0, 0, 400, 300) })
			{
				Content(view);
				var tile = Element<TileUIElement>(view);
				var text = tile.ChildElements.OfType<TileTextUIElement>().Single();
				// The text element is drawn at its location inside the tile, 8 pixels right and
				// down from the tile's corner, in a 100 x 20 box.
				Assert.Equal(new Rectangle(tile.Rect.X + 8, tile.Rect.Y + 8, 100, 20), text.Rect);
				Assert.Single(tile.ChildElements.OfType<TileImageUIElement>());
			}
		}
	}
}
