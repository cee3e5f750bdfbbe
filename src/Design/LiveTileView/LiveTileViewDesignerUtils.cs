using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Infragistics.Win.Design.LiveTileView
{
    #region CachedImages

    /// <summary>
    /// The images the live tile view designer draws; a name that ends in a size (e.g. Medium150x150) is an image of that size.
    /// </summary>
    internal enum CachedImages
    {
        DeleteButtonSmall, DeleteButtonSmallHotTracked, DeleteButtonMedium, DeleteButtonMediumHotTracked, DeleteButtonLarge, DeleteButtonLargeHotTracked,
        DuplicateButtonSmall, DuplicateButtonSmallHotTracked, DuplicateButtonMedium, DuplicateButtonMediumHotTracked, DuplicateButtonLarge, DuplicateButtonLargeHotTracked,
        EditButtonSmall, EditButtonSmallHotTracked, EditButtonMedium, EditButtonMediumHotTracked, EditButtonLarge, EditButtonLargeHotTracked,
        TemplatesMedium, TemplatesWide, TemplatesLarge, TemplatesOthers,
        IG60x60,
        ImageCollectionMain120x120, ImageCollectionMain150x150, ImageCollectionMain210x210, ImageCollectionMain270x270,
        Medium120x120, Medium150x150, Medium210x210, Medium270x270,
        Wide248x120, Wide310x150, Wide434x210, Wide558x270,
        Large248x248, Large310x310, Large434x434, Large558x558,
        Small32x32_1, Small32x32_2, Small32x32_3, Small40x40_1, Small40x40_2, Small40x40_3,
        Small56x56_1, Small56x56_2, Small56x56_3, Small72x72_1, Small72x72_2, Small72x72_3,
        Small60x60_1, Small60x60_2, Small60x60_3, Small60x60_4, Small60x60_5,
        Small75x75_1, Small75x75_2, Small75x75_3, Small75x75_4, Small75x75_5,
        Small105x105_1, Small105x105_2, Small105x105_3, Small105x105_4, Small105x105_5,
        Small135x135_1, Small135x135_2, Small135x135_3, Small135x135_4, Small135x135_5,
    }

    #endregion // CachedImages

    #region TileButtonType

    /// <summary>
    /// The buttons shown on a selected tile in the designer.
    /// </summary>
    internal enum TileButtonType
    {
        Delete,
        Duplicate,
        Edit,
    }

    #endregion // TileButtonType

    #region LiveTileViewDesignerUtils

    /// <summary>
    /// Helpers of the live tile view designer.
    /// </summary>
    internal static class LiveTileViewDesignerUtils
    {
        #region Members

        private static readonly Dictionary<CachedImages, Bitmap> images = new Dictionary<CachedImages, Bitmap>();

        #endregion // Members

        #region GetCachedImage

        /// <summary>
        /// Returns the placeholder image of the given kind, created once: a plain fill of the size the name gives
        /// (16 x 16 for the template groups; 16, 24 or 32 square for small, medium and large tile buttons).
        /// </summary>
        internal static Bitmap GetCachedImage(CachedImages imageType)
        {
            Bitmap image;

            if (images.TryGetValue(imageType, out image))
                return image;

            string name = imageType.ToString();
            Match match = Regex.Match(name, @"(\d+)x(\d+)");
            Size size = match.Success ? new Size(int.Parse(match.Groups[1].Value), int.Parse(match.Groups[2].Value))
                : name.Contains("Button") ? new Size(name.Contains("Small") ? 16 : name.Contains("Medium") ? 24 : 32, 0)
                : new Size(16, 16);

            if (size.Height == 0)
                size.Height = size.Width;

            Color color = name.StartsWith("Delete") ? Color.Firebrick : name.StartsWith("Duplicate") ? Color.RoyalBlue : name.StartsWith("Edit") ? Color.SeaGreen
                : Color.FromArgb(255, 90 + (name.Length * 37) % 150, 90 + (name.Length * 53) % 150, 90 + (name.Length * 71) % 150);

            if (name.EndsWith("HotTracked"))
                color = ControlPaint.Light(color);

            image = new Bitmap(size.Width, size.Height);

            using (Graphics graphics = Graphics.FromImage(image))
            {
                graphics.Clear(color);
                graphics.DrawRectangle(Pens.White, 0, 0, size.Width - 1, size.Height - 1);
            }

            images[imageType] = image;
            return image;
        }

        #endregion // GetCachedImage

        #region ScaleSize

        /// <summary>
        /// Returns the size multiplied by the scale.
        /// </summary>
        internal static Size ScaleSize(Size size, float scale)
        {
            return new Size((int)(size.Width * scale), (int)(size.Height * scale));
        }

        #endregion // ScaleSize
    }

    #endregion // LiveTileViewDesignerUtils
}
