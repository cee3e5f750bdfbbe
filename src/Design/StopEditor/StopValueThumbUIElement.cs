using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.Design.StopEditor
{
	/// <summary>
	/// A thumb of a <see cref="FloatStopEditorControl"/>, placed above a stop at the height of the stop's value;
	/// dragging it up or down changes the value.
	/// </summary>
	internal class StopValueThumbUIElement : UIElement
	{
		#region Private Members
		private bool isDragging;
		#endregion //Private Members

		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		public StopValueThumbUIElement(UIElement parent, int index)
			: base(parent)
		{
			this.Index = index;
		}
		#endregion //Constructor

		#region Index
		/// <summary>
		/// Gets the index of the stop whose value the thumb shows.
		/// </summary>
		public int Index { get; private set; }
		#endregion //Index

		#region Base class overrides

		#region DrawForeground
		/// <summary>
		/// Draws the thumb as a circle.
		/// </summary>
		protected override void DrawForeground(ref UIElementDrawParams drawParams)
		{
			StopEditorControl control = this.Control as StopEditorControl;
			if (control == null)
				return;

			Rectangle rect = new Rectangle(this.Rect.X, this.Rect.Y, this.Rect.Width - 1, this.Rect.Height - 1);
			using (Brush brush = new SolidBrush(control.ThumbBackColor))
				drawParams.Graphics.FillEllipse(brush, rect);
			using (Pen pen = new Pen(control.ThumbBorderColor))
				drawParams.Graphics.DrawEllipse(pen, rect);
		}
		#endregion //DrawForeground

		#region OnMouseDown
		/// <summary>
		/// Starts dragging the thumb.
		/// </summary>
		protected internal override bool OnMouseDown(MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement)
		{
			if (e.Button != MouseButtons.Left || !(this.Control is FloatStopEditorControl))
				return false;

			this.isDragging = true;
			captureMouseForElement = this;
			return true;
		}
		#endregion //OnMouseDown

		#region OnMouseMove
		/// <summary>
		/// Sets the stop's value from the height of the pointer and shows it in the tooltip.
		/// </summary>
		protected internal override bool OnMouseMove(MouseEventArgs e)
		{
			FloatStopEditorControl control = this.Control as FloatStopEditorControl;
			if (control == null || !this.isDragging)
				return false;

			UIElement area = control.controlElement.GetDescendant(typeof(StopAreaUIElement));
			float value = StopAreaUIElement.ValueFromPoint(e.Location, area.Rect, control, Orientation.Vertical);

			float oldValue;
			if (!control.TryGetStopValue(control.Stops[this.Index], out oldValue) || value != oldValue)
				control.SetStopValue(this.Index, value, true);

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
	}
}
