// Stand-in for the carousel of the maker's runtime library (Infragistics.Win.UltraWinCarousel): UltraCarousel,
// CarouselPath with its opacity and scaling stops, the predefined paths and stop sets, PropertyCategories,
// Internal.Constants and CarouselUtilities' cached images, plus DrawUtility.UseGDIPlusTextRendering. The
// carousel paints its path, its item slots (sized and faded by the stops) and the designer markers asked for,
// reports each change, and saves and loads its settings as XML or binary by category.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Infragistics.Shared;
using Infragistics.Win.UltraWinCarousel.Internal;

namespace Infragistics.Win
{
	public static partial class DrawUtility
	{
		public static bool UseGDIPlusTextRendering { get; set; } = true;
	}
}

namespace Infragistics.Win.UltraWinCarousel.Internal
{
	public static class Constants
	{
		public static readonly Size Default_ItemSize = new Size(60, 40);
		public const int Default_PathThickness = 1;
	}
}

namespace Infragistics.Win.UltraWinCarousel
{
	[Flags]
	public enum PropertyCategories
	{
		None = 0,
		Path_Locations = 1,
		Path_Opacity = 2,
		Path_Scaling = 4,
		Settings = 8,
		Data = Path_Locations,
		OpacityKeyFrames = Path_Opacity,
		ScaleKeyFrames = Path_Scaling,
		All = 15,
	}

	public enum PredefinedPath { Ellipse, Arc, Line, Diagonal, Wave, Valley }
	public enum PredefinedPathOpacityStops { None, FadeEnds, FadeIn, FadeOut }
	public enum PredefinedPathScalingStops { None, LargeCenter, GrowIn, ShrinkOut }

	[Flags]
	public enum CarouselDesignerMarkers { None = 0, PathStart = 1, PathEnd = 2, PathPoints = 4, ItemSlots = 8, OpacityStops = 16, ScalingStops = 32 }

	public enum CachedImages { PathStartPoint, PathEndPoint, PathPoint, Slot, OpacityStop, ScalingStop }

	public static class CarouselUtilities
	{
		private static readonly Color[] Colors = { Color.LimeGreen, Color.Red, Color.DarkOrange, Color.RoyalBlue, Color.Purple, Color.Teal };
		private static readonly Dictionary<CachedImages, Image> Images = new Dictionary<CachedImages, Image>();

		// A placeholder: a 12 x 12 square of the image's own colour.
		public static Image GetCachedImage(CachedImages image)
		{
			if (!Images.TryGetValue(image, out Image bitmap))
			{
				bitmap = new Bitmap(12, 12);
				using (Graphics g = Graphics.FromImage(bitmap))
					g.Clear(Colors[(int)image]);
				Images[image] = bitmap;
			}
			return bitmap;
		}
	}

	public class PathStop
	{
		public float Percentage { get; set; }
		public float Value { get; set; }
	}

	public class PathOpacityStop : PathStop { }
	public class PathScalingStop : PathStop { }

	public class PathStopsCollection<T> : Collection<T> where T : PathStop, new()
	{
		internal Action Changed;

		public void Add(float percentage, float value) => this.Add(new T { Percentage = percentage, Value = value });

		protected override void InsertItem(int index, T item)
		{
			base.InsertItem(index, item);
			this.Changed();
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			this.Changed();
		}

		// The value at a place along the path, interpolated between the stops around it; 1 without stops.
		internal float ValueAt(float percentage)
		{
			T[] stops = this.OrderBy(s => s.Percentage).ToArray();
			if (stops.Length == 0)
				return 1;
			int next = Array.FindIndex(stops, s => s.Percentage >= percentage);
			if (next <= 0)
				return next == 0 ? stops[0].Value : stops[stops.Length - 1].Value;
			T a = stops[next - 1], b = stops[next];
			return a.Value + (b.Value - a.Value) * (percentage - a.Percentage) / (b.Percentage - a.Percentage);
		}

		internal string Format() => string.Join(";", this.Select(s => CarouselPath.Invariant(s.Percentage) + " " + CarouselPath.Invariant(s.Value)));

		internal void Parse(string text)
		{
			this.Clear();
			foreach (float[] pair in CarouselPath.ParsePairs(text))
				this.Add(pair[0], pair[1]);
		}
	}

	public class PathOpacityStopsCollection : PathStopsCollection<PathOpacityStop> { }
	public class PathScalingStopsCollection : PathStopsCollection<PathScalingStop> { }

	// A path through the unit square, drawn as a curve through its points, with stops along it.
	public class CarouselPath : SubObjectBase
	{
		private string name = string.Empty;
		private int itemSlots = 5;
		private PointF[] points = PredefinedPoints(PredefinedPath.Ellipse);

		public CarouselPath()
		{
			this.OpacityStops = new PathOpacityStopsCollection { Changed = () => this.NotifyPropChange("OpacityStops") };
			this.ScalingStops = new PathScalingStopsCollection { Changed = () => this.NotifyPropChange("ScalingStops") };
		}

		public string Name { get => this.name; set => this.Set(ref this.name, value, "Name"); }
		public int ItemSlots { get => this.itemSlots; set => this.Set(ref this.itemSlots, value, "ItemSlots"); }
		public PointF[] Points { get => this.points; set => this.Set(ref this.points, value, "Points"); }
		public PathOpacityStopsCollection OpacityStops { get; }
		public PathScalingStopsCollection ScalingStops { get; }

		private void Set<T>(ref T field, T value, string propId)
		{
			if (Equals(field, value))
				return;
			field = value;
			this.NotifyPropChange(propId);
		}

		public void Reset(PropertyCategories categories) => this.InitializeFrom(new CarouselPath(), categories);

		public void InitializeFrom(CarouselPath source, PropertyCategories categories)
		{
			if ((categories & PropertyCategories.Path_Locations) != 0)
			{
				this.Points = (PointF[])source.Points.Clone();
				this.Name = source.Name;
			}
			if ((categories & PropertyCategories.Path_Opacity) != 0)
				this.OpacityStops.Parse(source.OpacityStops.Format());
			if ((categories & PropertyCategories.Path_Scaling) != 0)
				this.ScalingStops.Parse(source.ScalingStops.Format());
			if ((categories & PropertyCategories.Settings) != 0)
				this.ItemSlots = source.ItemSlots;
		}

		public void Transform(Matrix matrix)
		{
			PointF[] transformed = (PointF[])this.points.Clone();
			matrix.TransformPoints(transformed);
			this.Points = transformed;
		}

		public void Reverse() => this.Points = this.points.Reverse().ToArray();

		internal static PointF[] PredefinedPoints(PredefinedPath path)
		{
			Func<int, Func<double, PointF>, PointF[]> sample = (n, f) => Enumerable.Range(0, n + 1).Select(i => f((double)i / n)).ToArray();
			switch (path)
			{
				case PredefinedPath.Ellipse:
					return sample(12, t => new PointF((float)(0.5 + 0.5 * Math.Sin(2 * Math.PI * t)), (float)(0.5 + 0.5 * Math.Cos(2 * Math.PI * t))));
				case PredefinedPath.Arc:
					return sample(6, t => new PointF((float)(0.5 - 0.5 * Math.Cos(Math.PI * t)), (float)(1 - Math.Sin(Math.PI * t))));
				case PredefinedPath.Line:
					return new[] { new PointF(0, 0.5f), new PointF(1, 0.5f) };
				case PredefinedPath.Diagonal:
					return new[] { new PointF(0, 1), new PointF(1, 0) };
				case PredefinedPath.Wave:
					return sample(8, t => new PointF((float)t, (float)(0.5 - 0.5 * Math.Sin(2 * Math.PI * t))));
				default:
					return new[] { new PointF(0, 0), new PointF(0.5f, 1), new PointF(1, 0) };
			}
		}

		internal string FormatPoints() => string.Join(";", this.points.Select(p => Invariant(p.X) + " " + Invariant(p.Y)));

		internal static string Invariant(float value) => value.ToString("R", CultureInfo.InvariantCulture);

		internal static IEnumerable<float[]> ParsePairs(string text)
			=> text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(pair => pair.Split(' ').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray());
	}

	[Designer("Infragistics.Win.Design.Carousel.UltraCarouselDesigner, Infragistics.Win.Design")]
	public class UltraCarousel : UltraControlBase
	{
		private Size itemSize = Constants.Default_ItemSize;
		private bool showPath = true;
		private Color pathColor = Color.DimGray;
		private int pathThickness = Constants.Default_PathThickness;
		private CarouselDesignerMarkers designerMarkers;

		public UltraCarousel()
		{
			this.Path = new CarouselPath();
			this.Path.SubObjectPropChanged += change => this.OnChanged("Path", change);
		}

		/// <summary>
		/// This stub builds no UI element tree, and the control paints itself in OnPaint. The
		/// library's carousel builds its display from UI elements.
		/// </summary>
		protected override ControlUIElementBase ControlUIElement => null;

		[Browsable(false)]
		public CarouselPath Path { get; }
		public Size ItemSize { get => this.itemSize; set => this.Set(ref this.itemSize, value, "ItemSize"); }
		public bool ShowPath { get => this.showPath; set => this.Set(ref this.showPath, value, "ShowPath"); }
		public Color PathColor { get => this.pathColor; set => this.Set(ref this.pathColor, value, "PathColor"); }
		public int PathThickness { get => this.pathThickness; set => this.Set(ref this.pathThickness, value, "PathThickness"); }

		// While set, changes are not reported to the designer's component change service.
		[Browsable(false)]
		public bool DesignerChangeNotificationsDisabled { get; set; }

		[Browsable(false)]
		public CarouselDesignerMarkers DesignerMarkers
		{
			get => this.designerMarkers;
			set
			{
				this.designerMarkers = value;
				this.Invalidate();
			}
		}

		private void Set<T>(ref T field, T value, string propId)
		{
			if (Equals(field, value))
				return;
			field = value;
			this.OnChanged(propId, null);
		}

		private void OnChanged(string propId, PropChangeInfo trigger)
		{
			this.NotifyPropChange(propId, trigger);
			if (!this.DesignerChangeNotificationsDisabled)
				(this.Site?.GetService(typeof(IComponentChangeService)) as IComponentChangeService)?.OnComponentChanged(this, null, null, null);
			this.Invalidate();
		}

		#region Predefined paths and stops

		public static CarouselPath GetPredefinedPath(PredefinedPath path)
			=> new CarouselPath { Name = path.ToString(), Points = CarouselPath.PredefinedPoints(path) };

		public static CarouselPath GetPredefinedPathOpacityStops(PredefinedPathOpacityStops stops, CarouselPath path)
		{
			path = path ?? new CarouselPath();
			path.OpacityStops.Parse(new[] { "", "0 0.2;0.5 1;1 0.2", "0 0.2;1 1", "0 1;1 0.2" }[(int)stops]);
			return path;
		}

		public static CarouselPath GetPredefinedPathScalingStops(PredefinedPathScalingStops stops, CarouselPath path)
		{
			path = path ?? new CarouselPath();
			path.ScalingStops.Parse(new[] { "", "0 0.5;0.5 1;1 0.5", "0 0.4;1 1", "0 1;1 0.4" }[(int)stops]);
			return path;
		}

		#endregion

		#region Save and load

		// Each setting: its name, its category, and how it is written and read as invariant text.
		private IEnumerable<(string Name, PropertyCategories Category, Func<string> Get, Action<string> Set)> Settings => new (string, PropertyCategories, Func<string>, Action<string>)[]
		{
			("ItemSize", PropertyCategories.Settings, () => this.ItemSize.Width + " " + this.ItemSize.Height, v => { float[] s = CarouselPath.ParsePairs(v).First(); this.ItemSize = new Size((int)s[0], (int)s[1]); }),
			("ItemSlots", PropertyCategories.Settings, () => this.Path.ItemSlots.ToString(CultureInfo.InvariantCulture), v => this.Path.ItemSlots = int.Parse(v, CultureInfo.InvariantCulture)),
			("ShowPath", PropertyCategories.Settings, () => this.ShowPath.ToString(), v => this.ShowPath = bool.Parse(v)),
			("PathColor", PropertyCategories.Settings, () => this.PathColor.ToArgb().ToString(CultureInfo.InvariantCulture), v => this.PathColor = Color.FromArgb(int.Parse(v, CultureInfo.InvariantCulture))),
			("PathThickness", PropertyCategories.Settings, () => this.PathThickness.ToString(CultureInfo.InvariantCulture), v => this.PathThickness = int.Parse(v, CultureInfo.InvariantCulture)),
			("Name", PropertyCategories.Path_Locations, () => this.Path.Name, v => this.Path.Name = v),
			("Points", PropertyCategories.Path_Locations, this.Path.FormatPoints, v => this.Path.Points = CarouselPath.ParsePairs(v).Select(p => new PointF(p[0], p[1])).ToArray()),
			("OpacityStops", PropertyCategories.Path_Opacity, this.Path.OpacityStops.Format, this.Path.OpacityStops.Parse),
			("ScalingStops", PropertyCategories.Path_Scaling, this.Path.ScalingStops.Format, this.Path.ScalingStops.Parse),
		};

		private void Load(Dictionary<string, string> values, PropertyCategories categories)
		{
			foreach (var setting in this.Settings)
				if ((setting.Category & categories) != 0 && values.TryGetValue(setting.Name, out string value))
					setting.Set(value);
		}

		public void SaveAsXml(Stream stream) => this.SaveAsXml(stream, PropertyCategories.All);

		public void SaveAsXml(string fileName, PropertyCategories categories)
		{
			using (Stream stream = File.Create(fileName))
				this.SaveAsXml(stream, categories);
		}

		private void SaveAsXml(Stream stream, PropertyCategories categories)
			=> new XElement("UltraCarousel", this.Settings.Where(s => (s.Category & categories) != 0).Select(s => new XAttribute(s.Name, s.Get()))).Save(stream);

		public void LoadFromXml(Stream stream) => this.LoadFromXml(stream, PropertyCategories.All);

		public void LoadFromXml(string fileName, PropertyCategories categories)
		{
			using (Stream stream = File.OpenRead(fileName))
				this.LoadFromXml(stream, categories);
		}

		private void LoadFromXml(Stream stream, PropertyCategories categories)
			=> this.Load(XElement.Load(stream).Attributes().ToDictionary(a => a.Name.LocalName, a => a.Value), categories);

		public void SaveAsBinary(string fileName, PropertyCategories categories)
		{
			var settings = this.Settings.Where(s => (s.Category & categories) != 0).ToArray();
			using (BinaryWriter writer = new BinaryWriter(File.Create(fileName)))
			{
				writer.Write(settings.Length);
				foreach (var setting in settings)
				{
					writer.Write(setting.Name);
					writer.Write(setting.Get());
				}
			}
		}

		public void LoadFromBinary(string fileName, PropertyCategories categories)
		{
			var values = new Dictionary<string, string>();
			using (BinaryReader reader = new BinaryReader(File.OpenRead(fileName)))
				for (int count = reader.ReadInt32(); count > 0; count--)
					values[reader.ReadString()] = reader.ReadString();
			this.Load(values, categories);
		}

		#endregion

		#region Painting

		/// <summary>
		/// Only a coloured rectangle is drawn for each slot in this stub. The library's carousel
		/// lays its actual items out along the path.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			g.SmoothingMode = SmoothingMode.AntiAlias;

			// The path's unit square is mapped inside the client area, half an item from its edges.
			Rectangle area = Rectangle.Inflate(this.ClientRectangle, -this.itemSize.Width / 2 - 2, -this.itemSize.Height / 2 - 2);
			PointF[] points = this.Path.Points.Select(p => new PointF(area.X + p.X * area.Width, area.Y + p.Y * area.Height)).ToArray();
			if (points.Length < 2 || area.Width <= 0 || area.Height <= 0)
				return;

			using (GraphicsPath curve = new GraphicsPath())
			{
				curve.AddCurve(points, 0.5f);
				if (this.showPath)
					using (Pen pen = new Pen(this.pathColor, this.pathThickness))
						g.DrawPath(pen, curve);
				curve.Flatten();
				PointF[] polyline = curve.PathPoints;

				for (int i = 0; i < this.Path.ItemSlots; i++)
				{
					float percentage = (i + 0.5f) / this.Path.ItemSlots;
					PointF at = PointAt(polyline, percentage);
					float scale = this.Path.ScalingStops.ValueAt(percentage);
					int alpha = (int)(255 * Math.Max(0, Math.Min(1, this.Path.OpacityStops.ValueAt(percentage))));
					RectangleF item = new RectangleF(at.X - this.itemSize.Width * scale / 2, at.Y - this.itemSize.Height * scale / 2, this.itemSize.Width * scale, this.itemSize.Height * scale);
					using (Brush brush = new SolidBrush(Color.FromArgb(alpha, Color.SteelBlue)))
					using (Pen pen = new Pen(Color.FromArgb(alpha, Color.Navy)))
					{
						g.FillRectangle(brush, item);
						g.DrawRectangle(pen, item.X, item.Y, item.Width, item.Height);
					}
					this.DrawMarker(g, CarouselDesignerMarkers.ItemSlots, CachedImages.Slot, at);
				}

				foreach (PointF point in points)
					this.DrawMarker(g, CarouselDesignerMarkers.PathPoints, CachedImages.PathPoint, point);
				foreach (PathStop stop in this.Path.OpacityStops)
					this.DrawMarker(g, CarouselDesignerMarkers.OpacityStops, CachedImages.OpacityStop, PointAt(polyline, stop.Percentage));
				foreach (PathStop stop in this.Path.ScalingStops)
					this.DrawMarker(g, CarouselDesignerMarkers.ScalingStops, CachedImages.ScalingStop, PointAt(polyline, stop.Percentage));
				this.DrawMarker(g, CarouselDesignerMarkers.PathStart, CachedImages.PathStartPoint, points[0]);
				this.DrawMarker(g, CarouselDesignerMarkers.PathEnd, CachedImages.PathEndPoint, points[points.Length - 1]);
			}
		}

		private void DrawMarker(Graphics g, CarouselDesignerMarkers marker, CachedImages image, PointF at)
		{
			if ((this.designerMarkers & marker) != 0)
				g.DrawImage(CarouselUtilities.GetCachedImage(image), at.X - 6, at.Y - 6, 12, 12);
		}

		// The point at a share of the polyline's length.
		private static PointF PointAt(PointF[] polyline, float percentage)
		{
			float[] lengths = new float[polyline.Length];
			for (int i = 1; i < polyline.Length; i++)
				lengths[i] = lengths[i - 1] + (float)Math.Sqrt(Math.Pow(polyline[i].X - polyline[i - 1].X, 2) + Math.Pow(polyline[i].Y - polyline[i - 1].Y, 2));
			float target = lengths[lengths.Length - 1] * percentage;
			int j = Array.FindIndex(lengths, l => l >= target);
			j = j < 0 ? lengths.Length - 1 : Math.Max(1, j);
			float part = lengths[j] > lengths[j - 1] ? (target - lengths[j - 1]) / (lengths[j] - lengths[j - 1]) : 0;
			return new PointF(polyline[j - 1].X + (polyline[j].X - polyline[j - 1].X) * part, polyline[j - 1].Y + (polyline[j].Y - polyline[j - 1].Y) * part);
		}

		#endregion
	}
}
