/*
 * Collection editor for editor buttons. It replaces the base editor's item type with a fixed list
 * of five button types that can be added.
 */
using System;

using System.ComponentModel.Design;

namespace Infragistics.Win.UltraWinEditors
{
	/// <summary>
	/// This class provides UI based editor for EditorButton objects.
	/// </summary>
	[ System.Security.Permissions.PermissionSetAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Name="FullTrust"),
	  System.Security.Permissions.PermissionSetAttribute(System.Security.Permissions.SecurityAction.InheritanceDemand, Name="FullTrust") ]
	public class EditorButtonsCollectionEditor : System.ComponentModel.Design.CollectionEditor
	{
		public EditorButtonsCollectionEditor(Type type) : base(type)
		{
		}
		
		protected override Type[] CreateNewItemTypes()
		{
			// The order of this array sets the order of the Add choices; the first type is the one
			// the plain Add button creates.
			return new Type[] { 
							typeof(Infragistics.Win.UltraWinEditors.EditorButton),
							typeof(Infragistics.Win.UltraWinEditors.DropDownEditorButton),
							typeof(Infragistics.Win.UltraWinEditors.AutoRepeatEditorButton),
							typeof(Infragistics.Win.UltraWinEditors.SpinEditorButton),
							typeof(Infragistics.Win.UltraWinEditors.StateEditorButton) };
		}
	}
}
