// Stand-in for the chart of the maker's runtime library (Infragistics.Win.DataVisualization): the chart
// control with its axes and series, and the brushes; only what the chart editors and designer in src/ use.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Drawing2D = System.Drawing.Drawing2D;

namespace Infragistics.Win.DataVisualization
{
	[Designer("Infragistics.Win.DataVisualization.Design.DVBaseControlDesigner, Infragistics.Win.Design")]
	public class DVBaseControl : Control
	{
		public DVBaseControl() { this.BackColor = Color.White; }
	}

	public class SeriesViewer : DVBaseControl { }

	public class UltraDataChart : SeriesViewer
	{
		public UltraDataChart()
		{
			this.Axes = new AxesCollection(this);
			this.Series = new SeriesCollection(this);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor(typeof(ChartCollectionEditor), typeof(UITypeEditor))]
		public AxesCollection Axes { get; }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor(typeof(ChartCollectionEditor), typeof(UITypeEditor))]
		public SeriesCollection Series { get; }
	}

	// Items know the chart they belong to, as the editors find the chart through them.
	public class ChartCollection<T> : Collection<T> where T : class
	{
		private readonly SeriesViewer owner;
		internal ChartCollection(SeriesViewer owner) { this.owner = owner; }
		protected override void InsertItem(int index, T item) { base.InsertItem(index, item); this.Own(item, this.owner); }
		protected override void SetItem(int index, T item) { this.Own(this[index], null); base.SetItem(index, item); this.Own(item, this.owner); }
		protected override void RemoveItem(int index) { this.Own(this[index], null); base.RemoveItem(index); }
		protected override void ClearItems() { foreach (T item in this) this.Own(item, null); base.ClearItems(); }
		private void Own(T item, SeriesViewer viewer)
		{
			if (item is Axis axis) axis.SeriesViewer = viewer;
			if (item is Series series) series.SeriesViewer = viewer;
		}
	}

	public class AxesCollection : ChartCollection<Axis> { internal AxesCollection(SeriesViewer owner) : base(owner) { } }
	public class SeriesCollection : ChartCollection<Series> { internal SeriesCollection(SeriesViewer owner) : base(owner) { } }

	// Offers the concrete axis or series kinds when the chart's collections are filled in the property grid.
	public class ChartCollectionEditor : CollectionEditor
	{
		public ChartCollectionEditor(Type type) : base(type) { }
		protected override Type[] CreateNewItemTypes() => this.CollectionItemType == typeof(Axis)
			? new[] { typeof(NumericXAxis), typeof(NumericYAxis), typeof(CategoryXAxis) }
			: new[] { typeof(ScatterSeries), typeof(ColumnSeries) };
	}

	public abstract class Axis
	{
		[Browsable(false)]
		public SeriesViewer SeriesViewer { get; internal set; }

		[Editor("Infragistics.Win.DataVisualization.Design.AxisEditor, Infragistics.Win.Design", typeof(UITypeEditor))]
		public Axis CrossingAxis { get; set; }

		[Editor("Infragistics.Win.DataVisualization.Design.BrushEditor, Infragistics.Win.Design", typeof(UITypeEditor))]
		public Brush Stroke { get; set; }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor("Infragistics.Win.DataVisualization.BrushCollectionEditor, Infragistics.Win.Design", typeof(UITypeEditor))]
		public BrushCollection StripLineFillBrushes { get; } = new BrushCollection();

		public override string ToString() => this.GetType().Name;
	}

	public class NumericXAxis : Axis { }
	public class NumericYAxis : Axis { }
	public class CategoryXAxis : Axis { }

	public abstract class Series
	{
		[Browsable(false)]
		public SeriesViewer SeriesViewer { get; internal set; }

		[Editor("Infragistics.Win.DataVisualization.Design.BrushEditor, Infragistics.Win.Design", typeof(UITypeEditor))]
		public Brush Brush { get; set; }

		public void SetAxisProperty(string propertyName, Axis axis, bool validate)
		{
			var property = this.GetType().GetProperty(propertyName);
			if (validate && axis != null && !property.PropertyType.IsInstanceOfType(axis))
				throw new ArgumentException(propertyName);
			property.SetValue(this, axis);
		}

		public override string ToString() => this.GetType().Name;
	}

	public class ScatterSeries : Series
	{
		[Editor("Infragistics.Win.DataVisualization.Design.AxisEditor, Infragistics.Win.Design", typeof(UITypeEditor))]
		public NumericXAxis XAxis { get; set; }

		[Editor("Infragistics.Win.DataVisualization.Design.AxisEditor, Infragistics.Win.Design", typeof(UITypeEditor))]
		public NumericYAxis YAxis { get; set; }
	}

	public class ColumnSeries : Series
	{
		[Editor("Infragistics.Win.DataVisualization.Design.AxisEditor, Infragistics.Win.Design", typeof(UITypeEditor))]
		public CategoryXAxis XAxis { get; set; }

		[Editor("Infragistics.Win.DataVisualization.Design.AxisEditor, Infragistics.Win.Design", typeof(UITypeEditor))]
		public NumericYAxis YAxis { get; set; }
	}

	public abstract class Brush
	{
		public override string ToString() => this.GetType().Name;
	}

	public class BrushCollection : Collection<Brush> { }

	public class SolidColorBrush : Brush
	{
		public Color Color { get; set; } = Color.Black;
	}

	public class LinearGradientBrush : Brush
	{
		// Relative to the filled rectangle: (0,0) is its top left corner, (1,1) its bottom right one.
		public PointF StartPoint { get; set; } = new PointF(0, 0);
		public PointF EndPoint { get; set; } = new PointF(1, 0);
		public Color StartColor { get; set; } = Color.White;
		public Color EndColor { get; set; } = Color.Black;

		public static Drawing2D.LinearGradientBrush ToBrush(LinearGradientBrush brush, Rectangle rect)
		{
			PointF start = new PointF(rect.X + brush.StartPoint.X * rect.Width, rect.Y + brush.StartPoint.Y * rect.Height);
			PointF end = new PointF(rect.X + brush.EndPoint.X * rect.Width, rect.Y + brush.EndPoint.Y * rect.Height);
			return new Drawing2D.LinearGradientBrush(start, end, brush.StartColor, brush.EndColor);
		}
	}
}
