/*
 * Exercises the chart's design-time editors by driving them as a property grid would. GridContext
 * takes the grid's place: Edit looks up a property's UITypeEditor and calls EditValue with the
 * context as both context and service provider. When the editor asks for a drop-down, the control
 * is shown in a form while the test's callback clicks, keys or picks in it. The axis tests check
 * which axes are offered and what value comes back. The brush tests render previews into a bitmap
 * and round-trip settings through the brush selector. The last tests call collection editor and
 * smart-tag members directly.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Infragistics.Win.DataVisualization;
using Infragistics.Win.DataVisualization.Design;
using Xunit;
using Brush = Infragistics.Win.DataVisualization.Brush;
using Drawing2D = System.Drawing.Drawing2D;

namespace Infragistics.Win.Design.Tests
{
	public class ChartTests
	{
		// The context and editor service the property grid gives an editor; the test works the drop-down while it is shown.
		private sealed class GridContext : ITypeDescriptorContext, IWindowsFormsEditorService
		{
			/// <summary>
			/// Runs while the drop-down is shown; CloseDropDown does nothing, so DropDownControl
			/// returns only when this callback does.
			/// </summary>
			private readonly Action<Control> dropDown;

			public GridContext(object instance, string property, Action<Control> dropDown)
			{
				this.Instance = instance;
				// Looked up by name on the instance's properties; a wrong name gives null, and
				// Edit then fails when it asks for the editor.
				this.PropertyDescriptor = TypeDescriptor.GetProperties(instance)[property];
				this.dropDown = dropDown;
			}

			public IContainer Container => null;
			public object Instance { get; }
			public PropertyDescriptor PropertyDescriptor { get; }
			/// <summary>
			/// Only the editor service is offered, so an editor that asks for any other service
			/// gets null.
			/// </summary>
			public object GetService(Type serviceType) => serviceType == typeof(IWindowsFormsEditorService) ? this : null;
			public void OnComponentChanged() { }
			public bool OnComponentChanging() => true;
			public DialogResult ShowDialog(Form dialog) => DialogResult.None;
			public void CloseDropDown() { }

			public void DropDownControl(Control control)
			{
				// The form is sized to the control so the control has its own size and its items
				// get real rectangles for hit-testing.
				using (var form = new Form { ClientSize = control.Size })
				{
					form.Controls.Add(control);
					form.Show();
					this.dropDown(control);
					// Removed before the using block disposes the form, because disposing a form
					// also disposes the controls it still holds, which would take the editor's own
					// control with it.
					form.Controls.Remove(control);
				}
			}

			/// <summary>
			/// EditValue receives the property's current value, and the tests expect that value
			/// back when nothing is picked.
			/// </summary>
			public object Edit() => ((UITypeEditor)this.PropertyDescriptor.GetEditor(typeof(UITypeEditor))).EditValue(this, this, this.PropertyDescriptor.GetValue(this.Instance));
		}

		private static object Edit(object instance, string property, Action<Control> dropDown) => new GridContext(instance, property, dropDown).Edit();

		/// <summary>
		/// Reads the axes in the order the editor's list holds them, so the assertions check order
		/// as well as membership.
		/// </summary>
		private static Axis[] Listed(Control list) => ((AxisEditor.ListBox)list).Items.Cast<AxisEditor.ListBox.Item>().Select(i => i.Axis).ToArray();

		private static void Key(Control list, Keys key) => TestHost.Call(list, "OnKeyDown", new KeyEventArgs(key));

		[Fact]
		public void AxisEditorListsTheAxesOfTheSeriesPropertysTypeAndSetsThePickedOne()
		{
			var chart = new UltraDataChart();
			NumericXAxis x1 = new NumericXAxis(), x2 = new NumericXAxis();
			chart.Axes.Add(x1);
			chart.Axes.Add(new CategoryXAxis());
			chart.Axes.Add(new NumericYAxis());
			chart.Axes.Add(x2);
			var series = new ScatterSeries();
			chart.Series.Add(series);

			// Of the four axes only the two NumericXAxis instances are expected, in chart order; a
			// click two pixels inside the second item's rectangle picks x2.
			Assert.Same(x2, Edit(series, "XAxis", list =>
			{
				Assert.Equal(new Axis[] { x1, x2 }, Listed(list));
				Rectangle second = ((ListBox)list).GetItemRectangle(1);
				TestHost.Call(list, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, second.X + 2, second.Y + 2, 0));
			}));
			// The context does not assign the returned value, so this checks that the editor set
			// XAxis itself.
			Assert.Same(x2, series.XAxis);

			// Selecting by index and pressing Return is the keyboard route to the same kind of
			// choice.
			Assert.Same(x1, Edit(series, "XAxis", list => { ((ListBox)list).SelectedIndex = 0; Key(list, Keys.Return); }));
			Assert.Same(x1, series.XAxis);

			// A drop-down closed without a choice keeps the value, whatever was picked the time before.
			series.XAxis = x2;
			Assert.Same(x2, Edit(series, "XAxis", list => { }));
			// Put back to x1 so the Escape below, with x2 selected, can show that the selection is
			// thrown away.
			series.XAxis = x1;

			Assert.Same(x1, Edit(series, "XAxis", list => { ((ListBox)list).SelectedIndex = 1; Key(list, Keys.Escape); }));
			Assert.Same(x1, series.XAxis);
		}

		[Fact]
		public void AxisEditorLeavesOutCrossingChainsBackToTheEditedAxisAndReportsNoItems()
		{
			var chart = new UltraDataChart();
			Axis a = new NumericXAxis(), b = new NumericYAxis(), c = new CategoryXAxis(), d = new NumericYAxis();
			// b crosses a and c crosses b, so both b and c lead back to a through CrossingAxis;
			// with a itself also left out, only d is expected for a's own CrossingAxis.
			b.CrossingAxis = a;
			c.CrossingAxis = b;
			foreach (Axis axis in new[] { a, b, c, d })
				chart.Axes.Add(axis);

			Edit(a, "CrossingAxis", list => Assert.Equal(new[] { d }, Listed(list)));

			var series = new ColumnSeries();
			// c is the only CategoryXAxis; once it is gone, the column series' XAxis editor is
			// expected to throw instead of showing an empty list.
			chart.Axes.Remove(c);
			chart.Series.Add(series);
			var error = Assert.Throws<Exception>(() => Edit(series, "XAxis", list => { }));
			Assert.Equal("The chart has no axis that can be assigned to this property.", error.Message);
		}

		private static Color Pixel(Brush brush, int x)
		{
			// The preview is painted into a 40 x 10 bitmap and sampled on row 5, the middle of the
			// swatch.
			using (var bitmap = new Bitmap(40, 10))
			using (var graphics = Graphics.FromImage(bitmap))
			{
				new BrushEditor().PaintValue(new PaintValueEventArgs(null, brush, graphics, new Rectangle(0, 0, 40, 10)));
				return bitmap.GetPixel(x, 5);
			}
		}

		private static void Press(Control selector, string text) => selector.Controls.OfType<Button>().Single(b => b.Text == text).PerformClick();

		[Fact]
		public void BrushEditorPaintsThePreviewAndEditsTheBrushInTheBrushSelector()
		{
			var red = new SolidColorBrush { Color = Color.Red };
			Assert.Equal(Color.Red.ToArgb(), Pixel(red, 20).ToArgb());
			var gradient = new LinearGradientBrush { StartColor = Color.Blue, EndColor = Color.Yellow };
			// Strong blue at the left and almost none at the right show that the default gradient
			// runs from StartColor at the left to EndColor at the right; yellow has a blue
			// component of 0.
			Assert.True(Pixel(gradient, 1).B > 200 && Pixel(gradient, 38).B < 50);

			var series = new ScatterSeries { Brush = red };
			var edited = (LinearGradientBrush)Edit(series, "Brush", selector =>
			{
				selector.Controls.OfType<RadioButton>().Single(r => r.Text == "Linear gradient").Checked = true;
				selector.Controls.OfType<ListBox>().Single().SelectedItem = Drawing2D.LinearGradientMode.Vertical;
				// The end color is read from this button's BackColor, so setting it avoids opening
				// a color dialog.
				selector.Controls.OfType<Button>().Single(b => b.Text == "End color...").BackColor = Color.Green;
				Press(selector, "OK");
			});
			// StartColor keeps the solid brush's red, and Vertical maps to a start of (0, 0) and
			// an end of (0, 1), top to bottom in unit coordinates.
			Assert.Equal(new object[] { Color.Red, Color.Green, new PointF(0, 0), new PointF(0, 1) }, new object[] { edited.StartColor, edited.EndColor, edited.StartPoint, edited.EndPoint });

			// Cancel returns the very instance the property held, not a copy.
			Assert.Same(red, Edit(series, "Brush", selector =>
			{
				selector.Controls.OfType<RadioButton>().Single(r => r.Text == "Linear gradient").Checked = true;
				Press(selector, "Cancel");
			}));
		}

		[Fact]
		public void BrushSelectorKeepsEachGradientDirection()
		{
			foreach (Drawing2D.LinearGradientMode mode in Enum.GetValues(typeof(Drawing2D.LinearGradientMode)))
			{
				PointF start, end;
				// Each mode gives a start and an end point. Opening the selector on a brush with
				// those points and pressing OK must give them back unchanged, so every mode is
				// recognised on the way in.
				BrushEditor.FromLinearGradientMode(mode, out start, out end);
				var series = new ScatterSeries { Brush = new LinearGradientBrush { StartPoint = start, EndPoint = end } };
				var edited = (LinearGradientBrush)Edit(series, "Brush", selector => Press(selector, "OK"));
				Assert.Equal(new[] { start, end }, new[] { edited.StartPoint, edited.EndPoint });
			}
		}

		[Fact]
		public void BrushCollectionEditorOffersBothBrushKinds()
		{
			var axis = new NumericXAxis();
			var editor = TypeDescriptor.GetProperties(axis)["StripLineFillBrushes"].GetEditor(typeof(UITypeEditor));
			var types = (Type[])TestHost.Call(editor, "NewItemTypes");
			// The order of the offered types is checked too: the linear gradient comes before the
			// solid brush.
			Assert.Equal(new[] { typeof(LinearGradientBrush), typeof(SolidColorBrush) }, types);
			// The editor creates one instance of each offered type, and the whole array is written
			// into the axis's collection.
			TestHost.Call(editor, "SetItems", axis.StripLineFillBrushes, types.Select(t => TestHost.Call(editor, "CreateInstance", t)).ToArray());
			Assert.Equal(types, axis.StripLineFillBrushes.Select(b => b.GetType()));
		}

		[Fact]
		public void DVBaseControlDesignerSmartTagDocksTheChart()
		{
			using (var host = new TestHost())
			{
				var chart = host.Create<UltraDataChart>();
				// ActionLists[0] is the designer's smart-tag list, and its single sorted item is
				// the Dock property.
				var list = (DVBaseControlDesigner.DVBaseControlActionList)((DVBaseControlDesigner)host.Designer(chart)).ActionLists[0];
				var item = (DesignerActionPropertyItem)list.GetSortedActionItems().Cast<DesignerActionItem>().Single();
				Assert.Equal(new[] { "Dock", "Dock" }, new[] { item.MemberName, item.DisplayName });
				// Setting Dock on the action list passes through to the chart, and the list's
				// getter reads it back.
				list.Dock = DockStyle.Fill;
				Assert.Equal(DockStyle.Fill, chart.Dock);
				Assert.Equal(DockStyle.Fill, list.Dock);
			}
		}
	}
}
