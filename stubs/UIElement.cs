// Stand-in for the element framework of the maker's runtime library (Infragistics.Win): UIElement,
// UIElementsCollection, ControlUIElementBase, the creation/draw/cursor filter interfaces, the draw
// parameters and AppearanceData, written from their callers in src/. Elements lay out their children
// lazily, hit-test, and draw their resolved appearance, then their children.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
	public abstract class UIElement
	{
		protected UIElementsCollection childElementsCollection;
		private Rectangle rect;
		private bool childElementsDirty = true;

		protected UIElement(UIElement parent) { this.Parent = parent; }

		public UIElement Parent { get; set; }
		public object PrimaryContext { get; set; }
		public IToolTipItem ToolTipItem { get; set; }
		public virtual UIElementBorderStyle BorderStyle { get; set; } = UIElementBorderStyle.None;
		public virtual Border3DSide BorderSides => Border3DSide.All;

		public virtual Control Control => this.Parent?.Control;

		public ControlUIElementBase ControlElement => this as ControlUIElementBase ?? this.Parent?.ControlElement;

		public Rectangle Rect
		{
			get => this.rect;
			set
			{
				if (value == this.rect)
					return;
				this.rect = value;
				this.childElementsDirty = true;
			}
		}

		public Rectangle RectInsideBorders
		{
			get
			{
				UIElementBorderWidths widths = DrawUtility.CalculateBorderWidths(this.BorderStyle, this.BorderSides);
				Rectangle r = this.rect;
				return new Rectangle(r.X + widths.Left, r.Y + widths.Top, Math.Max(0, r.Width - widths.Left - widths.Right), Math.Max(0, r.Height - widths.Top - widths.Bottom));
			}
		}

		public UIElementsCollection ChildElements => this.childElementsCollection ?? (this.childElementsCollection = new UIElementsCollection());

		protected virtual void PositionChildElements() { }

		protected virtual void InitAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps) { }

		public object GetContext(Type type)
		{
			for (UIElement element = this; element != null; element = element.Parent)
				if (type.IsInstanceOfType(element.PrimaryContext))
					return element.PrimaryContext;
			return null;
		}

		public UIElement GetAncestor(Type type)
		{
			for (UIElement element = this.Parent; element != null; element = element.Parent)
				if (type.IsInstanceOfType(element))
					return element;
			return null;
		}

		public UIElement GetDescendant(Type type)
		{
			if (this.childElementsCollection == null)
				return null;
			foreach (UIElement child in this.childElementsCollection)
				if (type.IsInstanceOfType(child))
					return child;
			foreach (UIElement child in this.childElementsCollection)
			{
				UIElement found = child.GetDescendant(type);
				if (found != null)
					return found;
			}
			return null;
		}

		// The deepest element under the point; later children lie on top of earlier ones.
		public UIElement ElementFromPoint(Point point)
		{
			if (!this.rect.Contains(point))
				return null;
			this.VerifyChildElements();
			UIElementsCollection children = this.childElementsCollection;
			for (int i = (children?.Count ?? 0) - 1; i >= 0; i--)
			{
				UIElement found = children[i].ElementFromPoint(point);
				if (found != null)
					return found;
			}
			return this;
		}

		public void DirtyChildElements() => this.DirtyChildElements(true);

		public void DirtyChildElements(bool dirtyChildElementsOfChildren)
		{
			this.childElementsDirty = true;
			if (dirtyChildElementsOfChildren && this.childElementsCollection != null)
				foreach (UIElement child in this.childElementsCollection)
					child.DirtyChildElements(true);
			this.Control?.Invalidate(this.rect);
		}

		public void VerifyChildElements() => this.VerifyChildElements(false);

		public void VerifyChildElements(bool recursive)
		{
			if (this.childElementsDirty)
			{
				this.childElementsDirty = false;
				IUIElementCreationFilter filter = this.ControlElement?.UltraControl?.CreationFilter;
				if (filter == null || !filter.BeforeCreateChildElements(this))
					this.PositionChildElements();
				filter?.AfterCreateChildElements(this);
			}
			if (recursive && this.childElementsCollection != null)
				foreach (UIElement child in this.childElementsCollection)
					child.VerifyChildElements(true);
		}

		// Takes the first element of the exact type (and context, unless ignored) out of the collection.
		public static UIElement ExtractExistingElement(UIElementsCollection elements, Type type, bool ignoreContext)
			=> ExtractExistingElement(elements, type, ignoreContext, null);

		public static UIElement ExtractExistingElement(UIElementsCollection elements, Type type, bool ignoreContext, object context)
		{
			for (int i = 0; elements != null && i < elements.Count; i++)
			{
				UIElement element = elements[i];
				if (element.GetType() == type && (ignoreContext || Equals(element.PrimaryContext, context)))
				{
					elements.RemoveAt(i);
					return element;
				}
			}
			return null;
		}

		#region Drawing

		public void Draw(Graphics graphics, Rectangle invalidRectangle, bool doubleBuffer, AlphaBlendMode alphaBlendMode)
		{
			if (!this.rect.IntersectsWith(invalidRectangle))
				return;
			this.VerifyChildElements();

			AppearanceData appearance = new AppearanceData();
			AppearancePropFlags flags = AppearancePropFlags.AllRender;
			this.InitAppearance(ref appearance, ref flags);

			UIElementDrawParams drawParams = new UIElementDrawParams
			{
				Element = this,
				Graphics = graphics,
				AppearanceData = appearance,
			};
			IUIElementDrawFilter filter = this.ControlElement?.UltraControl?.DrawFilter;
			DrawPhase phases = filter != null ? filter.GetPhasesToFilter(ref drawParams) : DrawPhase.None;
			bool Filtered(DrawPhase phase, ref UIElementDrawParams p) => (phases & phase) != 0 && filter.DrawElement(phase, ref p);

			if (Filtered(DrawPhase.BeforeDrawElement, ref drawParams))
				return;
			if (!Filtered(DrawPhase.BeforeDrawBackColor, ref drawParams))
				this.DrawBackColor(ref drawParams);
			if (!Filtered(DrawPhase.BeforeDrawImageBackground, ref drawParams))
				this.DrawImageBackground(ref drawParams);
			if (!Filtered(DrawPhase.BeforeDrawBorders, ref drawParams))
				this.DrawBorders(ref drawParams);
			if (!Filtered(DrawPhase.BeforeDrawImage, ref drawParams))
				this.DrawImage(ref drawParams);
			Filtered(DrawPhase.AfterDrawImage, ref drawParams);
			if (!Filtered(DrawPhase.BeforeDrawForeground, ref drawParams))
				this.DrawForeground(ref drawParams);
			if (!Filtered(DrawPhase.BeforeDrawChildElements, ref drawParams) && this.childElementsCollection != null)
				foreach (UIElement child in this.childElementsCollection)
					child.Draw(graphics, invalidRectangle, doubleBuffer, alphaBlendMode);
			Filtered(DrawPhase.AfterDrawElement, ref drawParams);
		}

		protected virtual void DrawBackColor(ref UIElementDrawParams drawParams)
		{
			AppearanceData a = drawParams.AppearanceData;
			if (a.BackColor.IsEmpty)
				return;
			int alpha = a.BackColorAlpha == Alpha.UseAlphaLevel ? a.AlphaLevel : 255;
			using (Brush brush = new SolidBrush(Color.FromArgb(alpha * a.BackColor.A / 255, a.BackColor)))
				drawParams.Graphics.FillRectangle(brush, this.rect);
		}

		protected virtual void DrawImageBackground(ref UIElementDrawParams drawParams)
		{
			if (drawParams.AppearanceData.ImageBackground != null)
				drawParams.Graphics.DrawImage(drawParams.AppearanceData.ImageBackground, this.RectInsideBorders);
		}

		protected virtual void DrawBorders(ref UIElementDrawParams drawParams)
		{
			Rectangle r = this.rect;
			Border3DSide sides = this.BorderSides;
			switch (this.BorderStyle)
			{
				case UIElementBorderStyle.Solid:
					Color color = drawParams.AppearanceData.BorderColor.IsEmpty ? SystemColors.ControlDark : drawParams.AppearanceData.BorderColor;
					using (Pen pen = new Pen(color))
					{
						if ((sides & Border3DSide.Left) != 0) drawParams.Graphics.DrawLine(pen, r.Left, r.Top, r.Left, r.Bottom - 1);
						if ((sides & Border3DSide.Top) != 0) drawParams.Graphics.DrawLine(pen, r.Left, r.Top, r.Right - 1, r.Top);
						if ((sides & Border3DSide.Right) != 0) drawParams.Graphics.DrawLine(pen, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);
						if ((sides & Border3DSide.Bottom) != 0) drawParams.Graphics.DrawLine(pen, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
					}
					break;
				case UIElementBorderStyle.Raised:
					ControlPaint.DrawBorder3D(drawParams.Graphics, r, Border3DStyle.Raised, sides);
					break;
			}
		}

		protected virtual void DrawImage(ref UIElementDrawParams drawParams)
		{
			Image image = drawParams.AppearanceData.Image;
			if (image == null)
				return;
			Rectangle inside = this.RectInsideBorders, imageRect = new Rectangle(inside.Location, image.Size);
			DrawUtility.AdjustHAlign(HAlign.Center, ref imageRect, inside);
			DrawUtility.AdjustVAlign(VAlign.Middle, ref imageRect, inside);
			drawParams.Graphics.DrawImage(image, imageRect);
		}

		protected virtual void DrawForeground(ref UIElementDrawParams drawParams) { }

		#endregion

		#region Mouse

		protected internal virtual bool OnMouseDown(MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement) => false;
		protected internal virtual bool OnMouseMove(MouseEventArgs e) => false;
		protected internal virtual bool OnMouseUp(MouseEventArgs e) => false;
		protected internal virtual void OnMouseEnter() { }
		protected internal virtual void OnMouseLeave() { }
		protected internal virtual void OnClick() { }

		#endregion
	}

	// Enumerating tolerates elements added meanwhile (creation filters add to the collection they walk).
	public class UIElementsCollection : IEnumerable<UIElement>
	{
		private readonly List<UIElement> elements = new List<UIElement>();

		public int Count => this.elements.Count;
		public UIElement this[int index] => this.elements[index];
		public void Add(UIElement element) => this.elements.Add(element);
		public void RemoveAt(int index) => this.elements.RemoveAt(index);

		public IEnumerator<UIElement> GetEnumerator()
		{
			for (int i = 0; i < this.elements.Count; i++)
				yield return this.elements[i];
		}

		IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
	}

	public abstract class ControlUIElementBase : UIElement
	{
		private readonly Control control;

		protected ControlUIElementBase(Control control, IUltraControl ultraControl) : base(null)
		{
			this.control = control;
			this.UltraControl = ultraControl;
		}

		public override Control Control => this.control;
		public IUltraControl UltraControl { get; }
	}

	public class UIElementEventArgs : EventArgs
	{
	}

	public interface IUIElementCreationFilter
	{
		void AfterCreateChildElements(UIElement parent);
		bool BeforeCreateChildElements(UIElement parent);
	}

	public interface IUIElementDrawFilter
	{
		DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams);
		bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams);
	}

	public interface IUIElementCursorFilter
	{
		Cursor BeforeSetCursor(UIElement element);
	}

	public interface IToolTipItem
	{
		ToolTipInfo GetToolTipInfo(Point mousePosition, UIElement element, UIElement previousToolTipElement, ToolTipInfo toolTipInfoDefault);
	}

	public class ToolTipInfo
	{
		public ToolTipInfo(Point location) { }
		public ToolTipDisplayStyle DisplayStyle { get; set; }
		public string ToolTipText { get; set; }
	}

	public struct UIElementDrawParams
	{
		public AppearanceData AppearanceData;
		public UIElement Element { get; set; }
		public Graphics Graphics { get; set; }
	}

	[Flags]
	public enum DrawPhase
	{
		None = 0,
		BeforeDrawElement = 1,
		BeforeDrawBackColor = 2,
		BeforeDrawImageBackground = 4,
		BeforeDrawBorders = 8,
		BeforeDrawImage = 16,
		AfterDrawImage = 32,
		BeforeDrawForeground = 64,
		BeforeDrawChildElements = 128,
		AfterDrawElement = 256,
	}

	public struct AppearanceData
	{
		public Color BackColor { get; set; }
		public GradientStyle BackGradientStyle { get; set; }
		public Alpha BackColorAlpha { get; set; }
		public int AlphaLevel { get; set; }
		public Color ForeColor { get; set; }
		public Color BorderColor { get; set; }
		public Image Image { get; set; }
		public Image ImageBackground { get; set; }
	}

	[Flags]
	public enum AppearancePropFlags
	{
		BackColor = 1,
		BackColorAlpha = 8,
		AlphaLevel = 16,
		ForeColor = 32,
		BorderColor = 64,
		Image = 128,
		ImageBackground = 256,
		AllRender = 511,
	}

	public struct UIElementBorderWidths
	{
		public int Left { get; set; }
		public int Top { get; set; }
		public int Right { get; set; }
		public int Bottom { get; set; }
	}

	public enum UIElementBorderStyle { None, Solid, Raised }
	public enum GradientStyle { None, Vertical }
	public enum Alpha { Opaque, UseAlphaLevel }
	public enum AlphaBlendMode { Standard }
	public enum HAlign { Center }
	public enum VAlign { Top, Middle, Bottom }
}
