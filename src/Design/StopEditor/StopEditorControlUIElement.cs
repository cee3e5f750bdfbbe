using System;
using System.Windows.Forms;
using Infragistics.Win;
using System.Drawing;

namespace Infragistics.Win.Design.StopEditor
{
	/// <summary>
	/// UIElement that contains a collection of elements that represent the stop positions.
	/// </summary>
	public class StopEditorControlUIElement : ControlUIElementBase
	{
		#region Private Members

		#endregion //Private Members

		#region Constructor
		internal StopEditorControlUIElement (StopEditorControl control)
			: base(control, control)
		{
			
		} 
		#endregion //Constructor

		#region Base class overrides

		#region PositionChildElements
        /// <summary>
        /// Positions elements the child elements
        /// </summary>
		protected override void PositionChildElements()
        {
            StopEditorControl stopControl = this.Control as StopEditorControl;
            if (stopControl == null)
                return;

            // The previous children become a pool of elements to reuse. Clearing the field lets
            // ChildElements start empty, so elements not taken from the pool are dropped.
            UIElementsCollection recycled = this.childElementsCollection;
            this.childElementsCollection = null;

			Rectangle rect = this.RectInsideBorders;
			int padding = 1;

			// Restore the StopAreaElement if it exists.
			StopAreaUIElement stopAreaUIElement = Infragistics.Win.UIElement.ExtractExistingElement(recycled, typeof(StopAreaUIElement), true) as StopAreaUIElement;
			if (stopAreaUIElement == null)
				stopAreaUIElement = new StopAreaUIElement(this);

			// The stop area keeps a 1 pixel padding inside the borders.
			Rectangle stopAreaRect = stopControl.Metrics.GetStopAreaBounds(rect, padding);
			stopAreaUIElement.Rect = stopAreaRect;
            this.ChildElements.Add(stopAreaUIElement);

            Size thumbSize = stopControl.ThumbSize;

			// The bottom of the thumb is always going to be the bottom vertically without the marging.  Horizontally
			// the space between each thumb is equal.
			int thumbBottom = rect.Bottom - thumbSize.Height - 2;
			int thumbLeft = rect.X + padding;
			// Stop positions 0 to 1 map onto this width, starting at thumbLeft. Example: a stop
			// area 202 wide gives 200, so a stop at 0.25 puts the thumb's left edge 50 pixels past
			// thumbLeft.
			int thumbWidth = stopAreaRect.Width - (padding * 2);

			StopsCollection stops = stopControl.Stops;
			int count = stops.Count;
            for( int i = 0; i < count; i++ )
            {
                float stop = stops[i];

				// Restore the StopThumbUIElement if it exists.
				StopThumbUIElement thumbElement = Infragistics.Win.UIElement.ExtractExistingElement(recycled, typeof(StopThumbUIElement), true) as StopThumbUIElement;
				// A reused thumb takes the index of the stop it now shows.
				if ( thumbElement == null )
					thumbElement = new StopThumbUIElement( this, i );
				else
					thumbElement.Initialize( i );

				int left = thumbLeft + (int)(thumbWidth * stop);

				Rectangle thumbRect = new Rectangle(left, thumbBottom, thumbSize.Width, thumbSize.Height);
                thumbElement.Rect = thumbRect;
                this.ChildElements.Add(thumbElement);

				// Called after the thumb is added so a derived element can place extras, such as
				// value thumbs, after it.
				this.OnThumbElementAdded(thumbElement, stopAreaRect, recycled);
            }
        }

		internal virtual void OnThumbElementAdded( StopThumbUIElement thumbElement, Rectangle stopAreaRect, UIElementsCollection recycled )
		{
		}
        #endregion //PositionChildElements

		#region InitAppearance

		/// <summary>
		/// Called when the merged appearance is initialized.
		/// </summary>
		/// <param name="appearance">The appearance object which has been initialized with property values from the style and resolution order appearances</param>
		/// <param name="requestedProps">Defines the set of properties for which a value is being requested. Flags not in this enumeration will be ignored.</param>
		protected override void InitAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			// Clearing the flag marks BackColor as supplied, so the transparent color is kept.
			appearance.BackColor = Color.Transparent;

			// This object only supports background color
			//
			requestedProps &= ~AppearancePropFlags.BackColor;
		} 

		#endregion //InitAppearance

		#endregion //Base class overrides

	}
}
