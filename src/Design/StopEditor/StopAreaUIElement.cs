using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.Design.StopEditor
{
	/// <summary>
	/// The area of a <see cref="StopEditorControl"/> along which the stops are placed. A click adds a stop.
	/// </summary>
	internal class StopAreaUIElement : UIElement
	{
		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		public StopAreaUIElement(UIElement parent)
			: base(parent)
		{
			this.BorderStyle = UIElementBorderStyle.Solid;
		}
		#endregion //Constructor

		#region Base class overrides

		#region InitAppearance
		/// <summary>
		/// Resolves the back color and the control's border color.
		/// </summary>
		protected override void InitAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			StopEditorControl control = this.Control as StopEditorControl;
			appearance.BackColor = SystemColors.Window;
			appearance.BorderColor = control != null ? control.BorderColor : SystemColors.ControlDarkDark;
			requestedProps &= ~(AppearancePropFlags.BackColor | AppearancePropFlags.BorderColor);
		}
		#endregion //InitAppearance

		#region DrawBackColor
		/// <summary>
		/// Lets the control's StopAreaDrawCallback paint the background; draws the default one when it does not.
		/// </summary>
		protected override void DrawBackColor(ref UIElementDrawParams drawParams)
		{
			StopEditorControl control = this.Control as StopEditorControl;
			Func<UIElementDrawParams, bool> callback = control != null ? control.StopAreaDrawCallback : null;

			if (callback == null || !callback(drawParams))
				base.DrawBackColor(ref drawParams);
		}
		#endregion //DrawBackColor

		#region OnMouseDown
		/// <summary>
		/// Adds a stop at the clicked position unless one is there already.
		/// </summary>
		protected internal override bool OnMouseDown(MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement)
		{
			StopEditorControl control = this.Control as StopEditorControl;
			if (control == null || e.Button != MouseButtons.Left)
				return false;

			float value = StopAreaUIElement.ValueFromPoint(e.Location, this.Rect, control, Orientation.Horizontal);
			if (control.Stops.IndexOf(value) < 0)
				control.AddNewStopViaMouse(value, e);

			return true;
		}
		#endregion //OnMouseDown

		#endregion //Base class overrides

		#region ValueFromPoint
		/// <summary>
		/// Returns the value between 0 and 1, rounded by the control, that a point stands for in the stop area:
		/// horizontally a stop position (left to right), vertically a stop value (bottom to top, where the
		/// value thumbs are placed).
		/// </summary>
		internal static float ValueFromPoint(Point point, Rectangle stopAreaRect, StopEditorControl control, Orientation orientation)
		{
			float value;
			if (orientation == Orientation.Horizontal)
			{
				value = (point.X - stopAreaRect.X) / (float)stopAreaRect.Width;
			}
			else
			{
				int valueThumbHeight = control.ThumbSize.Width;
				int bottom = stopAreaRect.Bottom - valueThumbHeight - control.ThumbSize.Height / 2;
				int thumbTop = point.Y - valueThumbHeight / 2;
				value = (bottom - thumbTop) / (float)(bottom - stopAreaRect.Top);
			}

			return control.Round(Math.Max(0F, Math.Min(1F, value)));
		}
		#endregion //ValueFromPoint
	}
}
