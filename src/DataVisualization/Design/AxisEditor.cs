/*
 * Provides a drop-down property editor for choosing one of the chart's axes for an axis-typed
 * property. EditValue finds the edited Series or Axis and its chart through DecodeContext. It then
 * fills a reused nested ListBox with axes that fit the property type and would not form a
 * crossing-axis loop, and shows the list through the editor service. The list box records a choice
 * only on a mouse hit or Enter, so any other way of closing keeps the old value.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Collections.Generic;
using Infragistics.Shared;
namespace Infragistics.Win.DataVisualization.Design
{
	/// <summary>
	/// UI Type Editor used to select an axis.
	/// </summary>
	public class AxisEditor : System.Drawing.Design.UITypeEditor
	{
		/// <summary>
		/// Created on first use, then re-initialized for each later edit.
		/// </summary>
		ListBox listBox;
		///<summary>
		/// Gets the editor string style used by the Properties window.
		/// </summary>
		/// <param name="context">
		/// An ITypeDescriptorContext that can be used to gain additional context information.
		/// </param>
		/// <returns>
		/// A System.Drawing.Design.UITypeEditorEditStyle value. The default implementation of this method returns System.Drawing.Design.UITypeEditorEditStyle.None. 
		/// </returns>
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		/// <summary>
		/// Sets at most one of series and axis, and series wins when the instance is a Series.
		/// Returns the owning viewer, or null when the context is null or the instance is neither
		/// type.
		/// </summary>
		private static SeriesViewer DecodeContext(ITypeDescriptorContext context, out Series series, out Axis axis)
		{
			series = context == null ? null : context.Instance as Series;
			axis = context == null ? null : series == null ? context.Instance as Axis : null;
			return series != null ? series.SeriesViewer : axis != null ? axis.SeriesViewer : null;
		}

		/// <summary>
		/// Displays the UI value editor.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that can be used to gain additional context information.</param>
		/// <param name="provider">A service provider that the editor can use to communicate with the visual designer.</param>
		/// <param name="value">The object value to edit.</param>
		/// <returns>
		/// The new value of the object.
		/// </returns>
		/// <exception cref="T:System.Exception">thrown when no selectable item is found.</exception>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService svc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
			Series series; Axis axis;
			SeriesViewer sv = DecodeContext(context, out series, out axis);
			UltraDataChart udc = sv as UltraDataChart;
			AxesCollection axes = udc != null ? udc.Axes : null;

			// A null context or a viewer that is not an UltraDataChart ends up here. That keeps
			// the PropertyDescriptor access below from ever seeing a null context.
			if (axes == null)
				return value;

			Type propertyType = context.PropertyDescriptor.PropertyType;

			if (listBox == null)
				listBox = new ListBox(svc, axis, axes, propertyType);
			else
				listBox.Initialize(svc, axis, axes, propertyType);

			// An empty list means no axis is both type-compatible and free of a crossing loop, so
			// an exception is thrown instead of showing an empty drop-down.
			if (!listBox.HasItems)
			{
				throw new Exception(SR.GetString("AxisEditor.NoItems"));
			}

			// Blocks until the list box calls CloseDropDown or the drop-down is dismissed.
			svc.DropDownControl(listBox);

			Axis newAxis = listBox.Axis;
			// For a series, the choice is also applied by property name. For an edited axis, only
			// the return value carries it.
			if (newAxis != null && series != null)
				series.SetAxisProperty(context.PropertyDescriptor.Name, newAxis, true);

			if (newAxis == null)
				return value;

			return newAxis;
		}

		private static List<Axis> GetList(ITypeDescriptorContext context)
		{
			Series series; Axis axis;
			SeriesViewer sv = DecodeContext(context, out series, out axis);
			UltraDataChart udc = sv as UltraDataChart;
			AxesCollection axes = udc != null ? udc.Axes : null;
			return GetList(axes, context.PropertyDescriptor.PropertyType, axis);
		}

		/// <summary>
		/// Returns null rather than an empty list when nothing matches, and stops at the first null
		/// entry. For example, a property typed Axis accepts every non-null axis up to that entry.
		/// </summary>
		private static List<Axis> GetList(AxesCollection axes, Type propertyType, Axis filterOut)
		{
			List<Axis> list = null;
			foreach (Axis axis in axes)
			{
				Type axisType = axis != null ? axis.GetType() : null;
				if (axisType == null)
					break;
				if (propertyType.IsAssignableFrom(axisType))
				{
					if (filterOut == null || !IsCircularReference(axis, filterOut))
					{
						if (list == null)
							list = new List<Axis>();
						list.Add(axis);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// True when axis is target itself or appears anywhere in target's CrossingAxis chain. For
		/// example, if the edited axis is A and candidate B crosses A, B is excluded.
		/// </summary>
		private static bool IsCircularReference(Axis target, Axis axis)
		{
			if (target == null || axis == null)
				return false;

			if (object.ReferenceEquals(axis, target))
				return true;

			for (Axis crossingAxis = target.CrossingAxis; crossingAxis != null; crossingAxis = crossingAxis.CrossingAxis)
			{
				if (object.ReferenceEquals(crossingAxis, axis))
					return true;
			}

			return false;
		}

		internal class ListBox : System.Windows.Forms.ListBox
		{
			IWindowsFormsEditorService svc;
			/// <summary>
			/// Null means no committed choice, and Axis then returns null.
			/// </summary>
			int? selectedIndex;

			internal ListBox(IWindowsFormsEditorService svc, Axis filterOut, AxesCollection axes, Type propertyType)
			{
				Initialize(svc, filterOut, axes, propertyType);
			}

			internal bool HasItems
			{
				get { return Items.Count > 0; }
			}

			internal void Initialize(IWindowsFormsEditorService svc, Axis filterOut, AxesCollection axes, Type propertyType)
			{
				this.svc = svc;
				// Cleared so a choice from an earlier drop-down is not reused.
				this.selectedIndex = null;
				Items.Clear();
				List<Axis> list = GetList(axes, propertyType, filterOut);
				if (list == null)
					return;

				foreach (Axis axis in list)
					Items.Add(new Item(axis));
			}

			protected override void OnMouseClick(System.Windows.Forms.MouseEventArgs e)
			{
				base.OnMouseClick(e);
				int index = IndexFromPoint(e.Location);
				// IndexFromPoint gives a negative index when the click misses every item. Only a
				// hit commits and closes.
				this.selectedIndex = index < 0 ? null : (int?)index;
				if (this.selectedIndex != null && svc != null)
					svc.CloseDropDown();
			}

			protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
			{
				bool close = false;
				switch (e.KeyData)
				{					
					case System.Windows.Forms.Keys.Return:
						// Enter commits the highlighted item but stays open if none is
						// highlighted. Escape always clears the choice and closes.
						selectedIndex = this.SelectedIndex < 0 ? null : (int?)this.SelectedIndex;
						close = selectedIndex != null;
						break;
					case System.Windows.Forms.Keys.Escape:
						selectedIndex = null;
						close = true; break;
				}
				
				base.OnKeyDown(e);

				if (close && svc != null)
					svc.CloseDropDown();
			}

			public Axis Axis
			{
				get
				{
					// The range check returns null instead of indexing with a stale value.
					Item item = selectedIndex != null && selectedIndex >= 0 && selectedIndex < Items.Count ? Items[(int)selectedIndex] as Item : null;
					if (item == null)
						return null;
					return item.Axis;
				}
			}

			internal class Item
			{
				internal Item(Axis axis)
				{
					this.Axis = axis;
				}

				public Axis Axis
				{
					get;
					private set;
				}

				public override string ToString()
				{
					// Items show the runtime type name, so two axes of the same type look alike.
					return this.Axis == null ? string.Empty : this.Axis.GetType().Name;
				}
			}
		}
	}
}
