using System.Drawing;

namespace Infragistics.Win.Design.Carousel
{
	#region ToolbarsManagerElementFilter
	/// <summary>
	/// Draws the backgrounds of the toolbars' elements flat, in their first colour.
	/// </summary>
	internal class ToolbarsManagerElementFilter : IUIElementDrawFilter
	{
		public DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams)
		{
			return DrawPhase.BeforeDrawBackColor;
		}

		public bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
		{
			drawParams.AppearanceData.BackGradientStyle = GradientStyle.None;
			return false;
		}
	}
	#endregion //ToolbarsManagerElementFilter

	#region TabControlElementFilter
	/// <summary>
	/// Draws the borders of the tab control's elements as one solid line.
	/// </summary>
	internal class TabControlElementFilter : IUIElementDrawFilter
	{
		public DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams)
		{
			return DrawPhase.BeforeDrawBorders;
		}

		public bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
		{
			Rectangle rect = drawParams.Element.Rect;
			using (Pen pen = new Pen(SystemColors.ControlDark))
				drawParams.Graphics.DrawRectangle(pen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);

			return true;
		}
	}
	#endregion //TabControlElementFilter

	#region DockManagerElementFilter
	/// <summary>
	/// Keeps the child elements of the dock manager's elements inside their parent's borders.
	/// </summary>
	internal class DockManagerElementFilter : IUIElementCreationFilter
	{
		public bool BeforeCreateChildElements(UIElement parent)
		{
			return false;
		}

		public void AfterCreateChildElements(UIElement parent)
		{
			foreach (UIElement child in parent.ChildElements)
				child.Rect = Rectangle.Intersect(child.Rect, parent.RectInsideBorders);
		}
	}
	#endregion //DockManagerElementFilter

	#region EditorsElementFilter
	/// <summary>
	/// Draws the editors' borders as one solid line and keeps their child elements inside them.
	/// </summary>
	internal class EditorsElementFilter : DockManagerElementFilter, IUIElementDrawFilter
	{
		private readonly TabControlElementFilter borderFilter = new TabControlElementFilter();

		public DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams)
		{
			return this.borderFilter.GetPhasesToFilter(ref drawParams);
		}

		public bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
		{
			return this.borderFilter.DrawElement(drawPhase, ref drawParams);
		}
	}
	#endregion //EditorsElementFilter
}
