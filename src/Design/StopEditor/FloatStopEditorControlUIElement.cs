/*
 * Gives each stop thumb laid out by the base element a matching value thumb, placed vertically by
 * the value FloatStopEditorControl stores for that stop. The base PositionChildElements calls
 * OnThumbElementAdded after placing each stop thumb, passing the stop area bounds and the recycled
 * elements so value thumbs can be reused. A stop with no stored value gets no value thumb.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win;
using System.Drawing;


namespace Infragistics.Win.Design.StopEditor
{
	/// <summary>
	/// A StopEditorControlUIElement used for displaying StopValueThumbs.
	/// </summary>
    internal class FloatStopEditorControlUIElement : StopEditorControlUIElement
	{
		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		public FloatStopEditorControlUIElement(FloatStopEditorControl floatStopEditorControl)
			: base(floatStopEditorControl)
		{
		} 
		#endregion //Constructor

		#region OnThumbElementAdded
		internal override void OnThumbElementAdded(StopThumbUIElement thumbElement, Rectangle stopAreaRect, UIElementsCollection recycled)
		{
			base.OnThumbElementAdded(thumbElement, stopAreaRect, recycled);

			FloatStopEditorControl control = this.Control as FloatStopEditorControl;
			if (control == null)
				return;

			float stop = control.Stops[thumbElement.Index];

			float stopValue;
			bool success = control.TryGetStopValue(stop, out stopValue);
			if (success)
			{
				// Restore the StopValueThumbElement if it exists.
				StopValueThumbUIElement stopValueElement = Infragistics.Win.UIElement.ExtractExistingElement(recycled, typeof(StopValueThumbUIElement), true, stop) as StopValueThumbUIElement;
				// A recycled value thumb is reused only when one matches this stop position;
				// otherwise a new one is made.
				if (stopValueElement == null)
					stopValueElement = new StopValueThumbUIElement(this, thumbElement.Index);

				// The value thumb is placed vertically within the stop area according to the stop's value.
				Size valueThumbSize = new Size(control.ThumbSize.Width, control.ThumbSize.Width);
				int top = stopAreaRect.Top;
				int bottom = stopAreaRect.Bottom - valueThumbSize.Height;
				// The lowest position leaves room for the value thumb and half a stop thumb.
				bottom -= control.ThumbSize.Height / 2;

				int scale = bottom - top;
				// Value 0 sits at bottom and 1 at top; with top 10 and bottom 110, value 0.25
				// gives y = 110 - 25 = 85.
				float y = bottom - (scale * stopValue);

				y = control.Round(y);

				stopValueElement.Rect = new Rectangle(thumbElement.Rect.X, (int)y, valueThumbSize.Width, valueThumbSize.Height);
				
				this.ChildElements.Add(stopValueElement);
			}
		}
		#endregion //OnThumbElementAdded
	}
}
