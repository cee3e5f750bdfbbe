using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.Design.StopEditor
{
	/// <summary>
	/// A draggable thumb that stands for one stop of a <see cref="StopEditorControl"/>.
	/// </summary>
	internal class StopThumbUIElement : UIElement
	{
		#region Private Members
		private bool isDragging;
		#endregion //Private Members

		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		public StopThumbUIElement(UIElement parent, int index)
			: base(parent)
		{
			this.Initialize(index);
		}
		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Gets the index of the stop the thumb stands for.
		/// </summary>
		public int Index { get; private set; }

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Associates a recycled thumb with the stop at the specified index.
		/// </summary>
		public void Initialize(int index)
		{
			this.Index = index;
		}

		#endregion //Methods

		#region Base class overrides

		#region DrawForeground
		/// <summary>
		/// Draws the thumb, pointing up at the stop area, and marks the active thumb.
		/// </summary>
		protected override void DrawForeground(ref UIElementDrawParams drawParams)
		{
			StopEditorControl control = this.Control as StopEditorControl;
			if (control == null)
				return;

			Rectangle rect = this.Rect;
			int shoulder = rect.Top + rect.Width / 2;
			Point[] outline = new Point[]
			{
				new Point(rect.Left + rect.Width / 2, rect.Top),
				new Point(rect.Right - 1, shoulder),
				new Point(rect.Right - 1, rect.Bottom - 1),
				new Point(rect.Left, rect.Bottom - 1),
				new Point(rect.Left, shoulder)
			};

			using (Brush brush = new SolidBrush(control.ThumbBackColor))
				drawParams.Graphics.FillPolygon(brush, outline);
			using (Pen pen = new Pen(control.ThumbBorderColor))
				drawParams.Graphics.DrawPolygon(pen, outline);

			if (control.ActiveThumb == this.Index)
			{
				using (Brush brush = new SolidBrush(control.ThumbBorderColor))
					drawParams.Graphics.FillRectangle(brush, rect.Left + 3, shoulder + 2, rect.Width - 6, rect.Bottom - shoulder - 5);
			}
		}
		#endregion //DrawForeground

		#region OnMouseDown
		/// <summary>
		/// Activates the thumb and starts dragging it.
		/// </summary>
		protected internal override bool OnMouseDown(MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement)
		{
			StopEditorControl control = this.Control as StopEditorControl;
			if (control == null || e.Button != MouseButtons.Left)
				return false;

			control.ActiveThumb = this.Index;
			this.isDragging = true;
			captureMouseForElement = this;
			this.ShowToolTip(control, e.Location);
			return true;
		}
		#endregion //OnMouseDown

		#region OnMouseMove
		/// <summary>
		/// Moves the stop to the rounded position under the pointer, between its neighbours.
		/// </summary>
		protected internal override bool OnMouseMove(MouseEventArgs e)
		{
			StopEditorControl control = this.Control as StopEditorControl;
			if (control == null || !this.isDragging)
				return false;

			UIElement area = control.controlElement.GetDescendant(typeof(StopAreaUIElement));
			float value = StopAreaUIElement.ValueFromPoint(e.Location, area.Rect, control, Orientation.Horizontal);

			StopsCollection stops = control.Stops;
			int index = this.Index;
			if ((index == 0 || value > stops[index - 1]) && (index == stops.LastIndex || value < stops[index + 1]))
				stops[index] = value;

			this.ShowToolTip(control, e.Location);
			return true;
		}
		#endregion //OnMouseMove

		#region OnMouseUp
		/// <summary>
		/// Ends dragging and hides the tooltip.
		/// </summary>
		protected internal override bool OnMouseUp(MouseEventArgs e)
		{
			if (!this.isDragging)
				return false;

			this.isDragging = false;
			((StopEditorControl)this.Control).HideToolTip();
			return true;
		}
		#endregion //OnMouseUp

		#endregion //Base class overrides

		#region ShowToolTip
		private void ShowToolTip(StopEditorControl control, Point mouseLocation)
		{
			control.ShowToolTip(this.Index, control.ShowToolTipNearThumb ? this.Rect.Location : mouseLocation);
		}
		#endregion //ShowToolTip
	}
}
