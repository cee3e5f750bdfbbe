using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.Design.StopEditor
{
	/// <summary>
	/// Calculates the layout of the parts of a <see cref="StopEditorControl"/>.
	/// </summary>
	internal class Metrics
	{
		#region Private Members
		private readonly StopEditorControl control;
		#endregion //Private Members

		#region Constructor
		internal Metrics(StopEditorControl control)
		{
			this.control = control;
		}
		#endregion //Constructor

		#region GetStopAreaBounds
		/// <summary>
		/// Returns the bounds of the stop area: the specified rectangle less the control's gutter and the padding.
		/// </summary>
		internal Rectangle GetStopAreaBounds(Rectangle rect, int padding)
		{
			Padding gutter = this.control.Gutter;
			Rectangle area = new Rectangle(rect.X + gutter.Left, rect.Y + gutter.Top, rect.Width - gutter.Horizontal, rect.Height - gutter.Vertical);
			area.Inflate(-padding, -padding);
			return area;
		}
		#endregion //GetStopAreaBounds
	}
}
