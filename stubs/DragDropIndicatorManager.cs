// Stand-in for the drag indicator of the maker's runtime library (Infragistics.Win.DragDropIndicatorManager):
// a small borderless, partly transparent window that shows the dragged image at the pointer plus an offset.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
	public class DragDropIndicatorManager : IDisposable
	{
		private readonly Point offset;
		private readonly double opacity;
		private Form window;

		public DragDropIndicatorManager(Point offset, UIElement[] elements, Orientation orientation, Control control, double opacity)
		{
			this.offset = offset;
			this.opacity = opacity;
		}

		public bool IsDragIndicatorVisible => this.window != null && this.window.Visible;

		public void InitializeDragIndicator(Image image)
		{
			this.window?.Dispose();
			this.window = new Form
			{
				FormBorderStyle = FormBorderStyle.None, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual, TopMost = true,
				Opacity = this.opacity, ClientSize = image.Size, BackgroundImage = image, BackgroundImageLayout = ImageLayout.None,
			};
		}

		public void ShowDragIndicator(Point screenPoint)
		{
			this.window.Location = new Point(screenPoint.X + this.offset.X, screenPoint.Y + this.offset.Y);
			if (!this.window.Visible)
				this.window.Show();
		}

		public void HideDragIndicator() => this.window?.Hide();

		public void Dispose() => this.window?.Dispose();
	}
}
