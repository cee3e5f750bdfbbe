/*
 * Makes small preview bitmaps of the carousel's predefined paths, opacity stops and scaling stops.
 * It draws each preset through a temporary UltraCarousel sized 64 x 48. It also compares two
 * paths, but only in the categories the caller names. Points are flattened into X,Y sequences and
 * stops into Percentage,Value sequences, and the sequences must match element by element within a
 * tolerance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Infragistics.Win.UltraWinCarousel;

namespace Infragistics.Win.Design.Carousel
{
	/// <summary>
	/// Helpers of the carousel designer: the preview images of the presets and the comparison of paths.
	/// </summary>
	internal static class CarouselDesignerUtilities
	{
		#region Preview images

		internal static Bitmap GetPathDataPreviewImage(PredefinedPath path)
		{
			return CarouselDesignerUtilities.GetPreviewImage(UltraCarousel.GetPredefinedPath(path));
		}

		internal static Bitmap GetPathOpacityStopsPreviewImage(PredefinedPathOpacityStops stops)
		{
			return CarouselDesignerUtilities.GetPreviewImage(UltraCarousel.GetPredefinedPathOpacityStops(stops, null));
		}

		internal static Bitmap GetPathScalingStopsPreviewImage(PredefinedPathScalingStops stops)
		{
			return CarouselDesignerUtilities.GetPreviewImage(UltraCarousel.GetPredefinedPathScalingStops(stops, null));
		}

		// A small carousel on the path, drawn into a bitmap.
		private static Bitmap GetPreviewImage(CarouselPath path)
		{
			// The caller owns the returned bitmap; the carousel exists only to draw it and is
			// disposed right after.
			Bitmap bitmap = new Bitmap(64, 48);

			using (UltraCarousel carousel = new UltraCarousel())
			{
				carousel.Size = bitmap.Size;
				carousel.ItemSize = new Size(12, 9);
				carousel.BackColor = SystemColors.Window;
				// Copies every category of the preset into the temporary carousel's path before it
				// is drawn.
				carousel.Path.InitializeFrom(path, PropertyCategories.All);
				carousel.DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));
			}

			return bitmap;
		}

		#endregion //Preview images

		#region IsSamePath

		/// <summary>
		/// Returns whether two paths have the same settings in the specified categories.
		/// </summary>
		internal static bool IsSamePath(CarouselPath path, CarouselPath other, PropertyCategories propertyCategories)
		{
			// A null on either side counts as different, even when both are null.
			if (path == null || other == null)
				return false;

			// Only categories in the mask are checked. A mask holding none of the three path
			// flags, such as Settings alone, returns true.
			if ((propertyCategories & PropertyCategories.Path_Locations) != 0 &&
				!CarouselDesignerUtilities.AreSame(path.Points.SelectMany(p => new[] { p.X, p.Y }), other.Points.SelectMany(p => new[] { p.X, p.Y })))
				return false;

			if ((propertyCategories & PropertyCategories.Path_Opacity) != 0 &&
				!CarouselDesignerUtilities.AreSame(CarouselDesignerUtilities.Values(path.OpacityStops), CarouselDesignerUtilities.Values(other.OpacityStops)))
				return false;

			if ((propertyCategories & PropertyCategories.Path_Scaling) != 0 &&
				!CarouselDesignerUtilities.AreSame(CarouselDesignerUtilities.Values(path.ScalingStops), CarouselDesignerUtilities.Values(other.ScalingStops)))
				return false;

			return true;
		}

		private static IEnumerable<float> Values(IEnumerable<PathStop> stops)
		{
			// Each stop adds two values, its percentage and then its value, so the order of the
			// stops matters.
			return stops.SelectMany(s => new[] { s.Percentage, s.Value });
		}

		private static bool AreSame(IEnumerable<float> values, IEnumerable<float> others)
		{
			float[] a = values.ToArray(), b = others.ToArray();
			// Counts must match and each pair must differ by less than 0.001. For example, 0.5 and
			// 0.5004 match, but 0.5 and 0.502 do not; two empty sequences match.
			return a.Length == b.Length && a.Zip(b, (x, y) => Math.Abs(x - y) < 0.001F).All(same => same);
		}

		#endregion //IsSamePath
	}
}
