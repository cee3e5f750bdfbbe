using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel;
using Drawing2D = System.Drawing.Drawing2D;
using WinForms = System.Windows.Forms;
using System.Windows.Forms;

namespace Infragistics.Win.DataVisualization.Design
{
	/// <summary>
	/// UI Type Editor used to configure a chart Brush instance.
	/// </summary>
	public class BrushEditor : System.Drawing.Design.UITypeEditor
	{
		BrushSelector brushSelector;

		/// <summary>
		/// Gets the editor string style used by the Properties window.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that can be used to gain additional context information.</param>
		/// <returns>
		/// A System.Drawing.Design.UITypeEditorEditStyle value. The default implementation of this method returns System.Drawing.Design.UITypeEditorEditStyle.None. 
		/// </returns>
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}
		/// <summary>
		/// Renders a thumbnail preview into the provided graphics region.
		/// </summary>
		/// <param name="e">The event data.</param>
		public override void PaintValue(System.Drawing.Design.PaintValueEventArgs e)
		{
			SolidColorBrush scb = e.Value as SolidColorBrush;
			LinearGradientBrush lgb = scb == null ? e.Value as LinearGradientBrush : null;

			if (scb != null)
			{
				
					// Each paint creates a new GDI brush and disposes of it afterwards.
					using (SolidBrush b = new SolidBrush(scb.Color))
					e.Graphics.FillRectangle(b, e.Bounds);
			}
			else if (lgb != null)
			{
				using (System.Drawing.Brush b = ToGdiBrush(lgb, e.Bounds))
					e.Graphics.FillRectangle(b, e.Bounds);
			}
			else
				base.PaintValue(e);
		}

		/// <summary>
		/// Indicates whether the editor can paint a representation of the specified object.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that can be used to gain additional context information.</param>
		/// <returns>
		/// true if System.Drawing.Design.UITypeEditor.PaintValue(System.Object,System.Drawing.Graphics,System.Drawing.Rectangle) 
		/// 	is implemented; otherwise, false.
		/// </returns>
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// Edits the specified object's value using the editor style indicated by the System.Drawing.Design.UITypeEditor.GetEditStyle method.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that can be used to gain additional context information.</param>
		/// <param name="provider">A service provider object through which editing services may be obtained.</param>
		/// <param name="value">An instance of the value being edited.</param>
		/// <returns>
		/// The new value of the object. If the value of the object has not changed, this should return the same object it was passed. 
		/// </returns>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService svc = provider.GetService(typeof(WinForms.Design.IWindowsFormsEditorService)) as IWindowsFormsEditorService;

			// The selector is reused across edits, and Initialize resets it to the current value.
			if (brushSelector == null)
				brushSelector = new BrushSelector();
			
			brushSelector.Initialize(value as Brush, svc);

			svc.DropDownControl(brushSelector);

			object brush = value;
			// Only an OK result replaces the value. Cancel and any other result return the value
			// that was passed in.
			switch (brushSelector.Result)
			{
				case DialogResult.OK:
					brush = brushSelector.Brush;
					break;
				case DialogResult.Cancel:
					break;
				default:
					break;
			}

			return brush;
		}

		internal static Drawing2D.LinearGradientBrush ToGdiBrush(LinearGradientBrush lgb, Rectangle rect)
		{
			return LinearGradientBrush.ToBrush(lgb, rect);
		}

		internal static Drawing2D.LinearGradientMode? ToLinearGradientMode(Point start, Point end)
		{
			Drawing2D.LinearGradientMode? mode = null;
			// The diagonal tests must come before the axis tests. Start (0,0) and end (1,1) would
			// also satisfy the Vertical test, which checks only the Y values.
			if (start.X == 0.0 && start.Y == 0.0 && end.X == 1.0 && end.Y == 1.0)
				mode = Drawing2D.LinearGradientMode.ForwardDiagonal;
			else if (start.X == 0.0 && start.Y == 1.0 && end.X == 1.0 && end.Y == 0.0)
				mode = Drawing2D.LinearGradientMode.BackwardDiagonal;
			else if (start.Y == 0.0 && end.Y == 1.0)
				mode = Drawing2D.LinearGradientMode.Vertical;
			else if(start.X == 0.0 && end.X == 1.0)
				mode = Drawing2D.LinearGradientMode.Horizontal;
			// Null means the points match none of the four patterns.
			return mode;
		}

		internal static void FromLinearGradientMode(Drawing2D.LinearGradientMode? mode, out PointF start, out PointF end)
		{
			// The defaults are Horizontal, from (0,0) to (1,0). They apply to a null mode, and
			// Horizontal itself reaches the default case.
			start = PointF.Empty;
			end = new PointF(1.0f, 0.0f);

			if (mode == null)
				return;

			switch(mode.Value)
			{
				case Drawing2D.LinearGradientMode.Vertical:
					start = new PointF(0.0f, 0.0f);
					end = new PointF(0.0f, 1.0f);
					break;
				case Drawing2D.LinearGradientMode.ForwardDiagonal:
					start = new PointF(0.0f, 0.0f);
					end = new PointF(1.0f, 1.0f);
					break;
				case Drawing2D.LinearGradientMode.BackwardDiagonal:
					start = new PointF(0.0f, 1.0f);
					end = new PointF(1.0f, 0.0f);
					break;
				default:
					start = new PointF(0.0f, 0.0f);
					end = new PointF(1.0f, 0.0f);
					break;
			}
		}
	}
}
