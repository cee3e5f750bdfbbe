/*
 * Tests the stop editor controls: a plain editor of positions from 0 to 1, and a float variant
 * that also keeps a value per stop. Mouse handlers are called directly on a control shown on a
 * form, with points worked out from the stop area's fixed geometry. Thumbs are found by their
 * Index among the control element's children. Other tests use the stops collection and rounding
 * without a form, checking order, uniqueness, range checks and change events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.Design.StopEditor;
using Xunit;

namespace Infragistics.Win.Design.Tests
{
	public class StopEditorTests
	{
		// A stop editor of 300 x 120 pixels on a shown form; its stop area lies at (7, 1, 286, 105).
		private static T Show<T>(Form form) where T : StopEditorControl, new()
		{
			var control = new T { Bounds = new Rectangle(10, 10, 300, 120) };
			form.StartPosition = FormStartPosition.Manual;
			form.Bounds = new Rectangle(200, 300, 340, 180);
			form.Controls.Add(control);
			form.Show();
			return control;
		}

		private static void Mouse(Control control, string method, MouseButtons button, Point point)
			=> TestHost.Call(control, method, new MouseEventArgs(button, 1, point.X, point.Y, 0));

		/// <summary>
		/// Leaves the button down; the caller releases it or keeps moving, depending on what it
		/// checks next.
		/// </summary>
		private static void Drag(Control control, Point from, Point to)
		{
			Mouse(control, "OnMouseDown", MouseButtons.Left, from);
			Mouse(control, "OnMouseMove", MouseButtons.Left, to);
		}

		// The x of a stop position on the area, and the centres of the thumbs of stop i.
		private static int X(float position) => 7 + (int)(286 * position) + 1;

		private static Point Thumb<T>(StopEditorControl control, int index) where T : UIElement
		{
			// Single throws unless exactly one thumb of type T has that index.
			Rectangle rect = control.controlElement.ChildElements.OfType<T>().Single(e => (int)TestHost.Call(e, "Index") == index).Rect;
			return new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
		}

		private static float[] Stops(StopEditorControl control) => Enumerable.Range(0, control.Stops.Count).Select(i => control.Stops[i]).ToArray();

		private static float Value(FloatStopEditorControl control, int index)
		{
			// Fails the test if the stop has no value.
			Assert.True(control.TryGetStopValue(control.Stops[index], out float value));
			return value;
		}

		[Fact]
		public void StopEditorAddsMovesAndRemovesStopsWithTheMouse()
		{
			using (var form = new Form())
			{
				var control = Show<StopEditorControl>(form);
				var activated = new List<int>();
				control.ThumbActivated += (s, e) => activated.Add(e.Index);

				Mouse(control, "OnMouseDown", MouseButtons.Left, new Point(X(0.42f), 40));
				Mouse(control, "OnMouseDown", MouseButtons.Left, new Point(X(0.8f), 40));
				// 0.42 is stored as 0.4, matching the default rounding to 0.05 shown in the
				// rounding test.
				Assert.Equal(new[] { 0.4f, 0.8f }, Stops(control));

				// The drag ends at y 100, below where it started; only x sets the new position.
				Drag(control, Thumb<StopThumbUIElement>(control, 0), new Point(X(0.6f), 100));
				Assert.Equal(new[] { 0.6f, 0.8f }, Stops(control));
				Assert.Equal(new[] { 0 }, activated);
				Assert.True(control.ToolTip.IsVisible);
				Assert.Equal("60%", control.ToolTip.ToolTipText);

				// A stop stays between its neighbours.
				Mouse(control, "OnMouseMove", MouseButtons.Left, new Point(X(0.95f), 100));
				Assert.Equal(new[] { 0.6f, 0.8f }, Stops(control));
				Mouse(control, "OnMouseUp", MouseButtons.Left, new Point(X(0.95f), 100));
				Assert.False(control.ToolTip.IsVisible);

				// A right press on a thumb enables remove for that stop. A right press on empty
				// area disables it but still offers remove all.
				Mouse(control, "OnMouseDown", MouseButtons.Right, Thumb<StopThumbUIElement>(control, 1));
				Assert.True(control.ContextMenu.MenuItems["remove"].Enabled);
				control.ContextMenu.MenuItems["remove"].PerformClick();
				Assert.Equal(new[] { 0.6f }, Stops(control));

				Mouse(control, "OnMouseDown", MouseButtons.Right, new Point(X(0.2f), 40));
				Assert.False(control.ContextMenu.MenuItems["remove"].Enabled);
				control.ContextMenu.MenuItems["remove_all"].PerformClick();
				Assert.Empty(Stops(control));
			}
		}

		[Fact]
		public void FloatStopEditorKeepsAValuePerStop()
		{
			using (var form = new Form())
			{
				var control = Show<FloatStopEditorControl>(form);
				var changes = new List<StopValueChangedEventArgs>();
				control.StopValueChanged += (s, e) => changes.Add(e);

				// The first stop takes the value of the height clicked: its value thumb is centred there.
				Mouse(control, "OnMouseDown", MouseButtons.Left, new Point(X(0.5f), 46));
				Assert.Equal(0.5f, Value(control, 0));
				Assert.Equal(46, Thumb<StopValueThumbUIElement>(control, 0).Y);

				Mouse(control, "OnMouseDown", MouseButtons.Left, new Point(X(0.9f), 20));
				// The second stop lies right of the only stop, so it copies that stop's value of
				// 0.5 whatever height was clicked.
				Assert.Equal(0.5f, Value(control, 1));

				// Dragging far above the area clamps the value at 1.
				Drag(control, Thumb<StopValueThumbUIElement>(control, 1), new Point(X(0.9f), -30));
				Mouse(control, "OnMouseUp", MouseButtons.Left, new Point(X(0.9f), -30));
				Assert.Equal(1f, Value(control, 1));
				var change = changes.Last();
				Assert.Equal((1, 0.5f, 1f), (change.Index, change.OldValue, change.NewValue));

				// A stop at 0.7 lies halfway between 0.5 (value 0.5) and 0.9 (value 1), so it gets
				// 0.75. One at 0.1, left of all the others, copies the first value, 0.5.
				Mouse(control, "OnMouseDown", MouseButtons.Left, new Point(X(0.7f), 20));
				Assert.Equal(0.75, Value(control, 1), 3);
				Mouse(control, "OnMouseDown", MouseButtons.Left, new Point(X(0.1f), 20));
				Assert.Equal(0.5f, Value(control, 0));
				// Index 2 is now the 0.7 stop, after 0.1 and 0.5.
				Assert.Contains("Value: 75%", control.GetToolTipText(2));

				Drag(control, Thumb<StopThumbUIElement>(control, 2), new Point(X(0.8f), 100));
				// The 0.7 stop moves to 0.8 and keeps its value of 0.75.
				Assert.Equal(new[] { 0.1f, 0.5f, 0.8f, 0.9f }, Stops(control));
				Assert.Equal(0.75, Value(control, 2), 3);
				Mouse(control, "OnMouseUp", MouseButtons.Left, new Point(X(0.8f), 100));

				// Values run from the area's top (1) to half a thumb above its bottom (106): 0 is centred at 86, and 46 stands for 40/79.
				control.Tick = 0;
				Drag(control, Thumb<StopValueThumbUIElement>(control, 0), new Point(X(0.1f), 86));
				Assert.Equal((0f, 86), (Value(control, 0), Thumb<StopValueThumbUIElement>(control, 0).Y));
				Mouse(control, "OnMouseMove", MouseButtons.Left, new Point(X(0.1f), 46));
				Assert.Equal(0.51f, Value(control, 0));
			}
		}

		[Fact]
		public void StopsStayUniqueAndSortedAndReportEachChange()
		{
			using (var control = new StopEditorControl())
			{
				var changes = new List<(StopsChangedType, float, float)>();
				control.StopsChanged += (s, e) => changes.Add((e.Change, e.OldValue, e.NewValue));
				StopsCollection stops = control.Stops;

				Assert.Equal(new[] { 0, 0, 2, 1 }, new[] { stops.Add(0.5f), stops.Add(0.2f), stops.Add(0.8f), stops.Add(0.5f) });
				Assert.Throws<ArgumentOutOfRangeException>(() => stops.Add(1.5f));
				Assert.Throws<ArgumentOutOfRangeException>(() => stops.Add(float.NaN));

				stops[0] = 0.9f;
				Assert.Equal(new[] { 0.5f, 0.8f, 0.9f }, Stops(control));
				Assert.Throws<ArgumentException>(() => stops[0] = 0.8f);

				stops.RemoveAt(1);
				stops.Clear();
				// LastIndex is -1 on an empty collection.
				Assert.Equal(-1, stops.LastIndex);
				Assert.Equal(new[]
				{
					(StopsChangedType.Add, float.NaN, 0.5f), (StopsChangedType.Add, float.NaN, 0.2f), (StopsChangedType.Add, float.NaN, 0.8f),
					(StopsChangedType.ValueChange, 0.2f, 0.9f), (StopsChangedType.Remove, 0.8f, float.NaN), (StopsChangedType.Clear, float.NaN, float.NaN),
				}, changes);
			}
		}

		[Fact]
		public void TickAndPrecisionRoundPositions()
		{
			using (var control = new StopEditorControl())
			{
				Assert.Equal(new[] { 0.35f, 1f }, new[] { control.Round(0.37), control.Round(0.999) });

				control.Tick = 0.1f;
				// Initialize accepts positions in any order: 0.37 becomes 0.4 and 0.12 becomes
				// 0.1, stored sorted.
				control.Initialize(new[] { 0.37, 0.12 });
				Assert.Equal(new[] { 0.1f, 0.4f }, Stops(control));

				control.Tick = 0;
				control.Precision = 3;
				Assert.Equal(0.123f, control.Round(0.1234));

				Assert.Throws<ArgumentOutOfRangeException>(() => control.Tick = 1.5f);
				Assert.Throws<ArgumentOutOfRangeException>(() => control.Precision = 1);
			}
		}
	}
}
