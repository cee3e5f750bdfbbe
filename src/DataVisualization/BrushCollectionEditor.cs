using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Security.Permissions;
using System.Collections;
using System.ComponentModel;

namespace Infragistics.Win.DataVisualization
{
	/// <summary>
	/// Editor for the Axis.StripLineFillBrushes property.
	/// </summary>
	[PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
	[PermissionSet(SecurityAction.InheritanceDemand, Name = "FullTrust")]
	public class BrushCollectionEditor : CollectionEditor
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BrushCollectionEditor"/> class.
		/// </summary>
		/// <param name="type">The collection type for this editor to edit. This type must implement the <see cref="T:System.Collections.IList"></see> interface.</param>
		public BrushCollectionEditor(Type type): base(type)
		{
		}

		/// <summary>
		/// Gets the data types that this collection editor can contain.
		/// </summary>
		/// <returns>
		/// An array of the required data types.
		/// </returns>
		protected override Type[] CreateNewItemTypes()
		{
			// LinearGradientBrush is listed first, so it is the type the Add button creates by
			// default. Only these two types can be added.
			return new Type[] { typeof(LinearGradientBrush), typeof(SolidColorBrush) };
		}
	}
}
