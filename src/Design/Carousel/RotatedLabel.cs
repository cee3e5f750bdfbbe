using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.Design.Carousel
{
	/// <summary>
	/// A label whose text is turned upright, reading from the bottom to the top.
	/// </summary>
	internal class RotatedLabel : Label
	{
		#region OnPaint
		/// <summary>
		/// Draws the text turned a quarter to the left, centred in the label.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.TranslateTransform(0, this.Height);
			e.Graphics.RotateTransform(-90);

			using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
			using (Brush brush = new SolidBrush(this.ForeColor))
				e.Graphics.DrawString(this.Text, this.Font, brush, new RectangleF(0, 0, this.Height, this.Width), format);
		}
		#endregion //OnPaint
	}
}
