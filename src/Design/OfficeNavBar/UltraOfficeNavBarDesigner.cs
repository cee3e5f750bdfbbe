#region Using directives

using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.ComponentModel;
using System.Windows.Forms.Design.Behavior;

using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinOfficeNavBar;
using Infragistics.Win.Design;

#endregion // Using directives


namespace Infragistics.Win.Design.OfficeNavBar
{
	/// <summary>
	/// Provides custom design-time support for the <see cref="UltraOfficeNavBar"/> control.
	/// </summary>
	[ System.Security.Permissions.PermissionSetAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Name="FullTrust"),
	  System.Security.Permissions.PermissionSetAttribute(System.Security.Permissions.SecurityAction.InheritanceDemand, Name="FullTrust") ]
	public class UltraOfficeNavBarDesigner : UltraControlDesigner
	{
		#region members
		/// <summary>
		/// Created on first read of ActionLists and reused after that.
		/// </summary>
		private DesignerActionListCollection actionLists = null;
		
		#endregion //members

		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		public UltraOfficeNavBarDesigner()
		{
		}

		#endregion Constructor
	
		#region ActionLists
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				if (this.actionLists == null)
				{
					this.actionLists = new DesignerActionListCollection();
					// The action list gets null when Control is not an UltraOfficeNavBar.
					this.actionLists.Add(new UltraOfficeNavBarActionList(this.Control as UltraOfficeNavBar));
				}
				return this.actionLists;
			}
		}

		#region UltraOfficeNavBarActionList

		[ System.Security.Permissions.PermissionSetAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Name="FullTrust"),
		  System.Security.Permissions.PermissionSetAttribute(System.Security.Permissions.SecurityAction.InheritanceDemand, Name="FullTrust") ]
		
		public class UltraOfficeNavBarActionList : Design.UltraActionListBase<UltraOfficeNavBar> 
		{
			/// <summary>
			/// One constant serves as the property name, the member name and part of the resource
			/// key. For "Style" the key becomes "UltraOfficeNavBarActionList_P_Style_DisplayName".
			/// </summary>
			private const string memberName_Style = "Style";

			#region Constructor

			public UltraOfficeNavBarActionList(UltraOfficeNavBar OfficeNavBar) : base(OfficeNavBar)
			{
			}

			#endregion // Constructor

			#region CreateActionItems

			protected override void CreateActionItems(DesignerActionItemCollection actionItems)
			{
				// *Style
				//
				this.AddActionPropertyItem(actionItems, memberName_Style, SR.GetString(string.Format("UltraOfficeNavBarActionList_P_{0}_DisplayName", memberName_Style)), memberName_Style, memberName_Style );
				
				
				// "EditItems" must match the public EditItems method below. The item is bound to
				// it by name.
				base.AddActionMethodItem(actionItems, this, "EditItems", SR.GetString("UltraOfficeNavBarActionList_M_Items_DisplayName"), base.GetCategory("Items"), SR.GetString("UltraOfficeNavBarActionList_M_Items_Description"));
			}

			#endregion // CreateActionItems

			#region Properties

			private UltraOfficeNavBar OfficeNavBar { get { return this.Component as UltraOfficeNavBar; } }

			public NavBarStyle Style
			{
				get { return this.GetValueTypeValue<NavBarStyle>(memberName_Style); }
				set { this.SetValue(memberName_Style, value); }
			}

			#endregion // Properties

			#region EditItems

			public void EditItems()
			{
				// Opens the type editor of the control's "Items" property.
				this.ShowUITypeEditor("Items");
			}

			#endregion // EditItems
		}
	
		#endregion //UltraOfficeNavBarActionList

		#endregion //ActionLists
	}

	/// <summary>
	/// TypeConverter class created to filter out the controls that are not allowed to add to the UltraOfficeNavBarItem.
	/// </summary>
    [ System.Security.Permissions.PermissionSetAttribute(System.Security.Permissions.SecurityAction.InheritanceDemand, Name="FullTrust"),
	  System.Security.Permissions.PermissionSetAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Name="FullTrust") ]
    
    public class ControlPropertyTypeConverter : ReferenceConverter
	{
		/// <summary>
		/// Filters the reference list offered for a NavBarItem's control property.
		/// </summary>
		public ControlPropertyTypeConverter(Type type)
			: base(type)
		{
		}

		/// <summary>
		/// This method determines whether the control can be setable as a value to a UltraOfficeNavBarItem.
		/// </summary>
		/// <param name="context">IServiceProvider implementation that describes the clients targeted context can be used to get services.</param>
		/// <param name="value">The specified control instance.</param>
		/// <returns>True, if the control is valid to be set, else false.</returns>
		protected override bool IsValueAllowed(System.ComponentModel.ITypeDescriptorContext context, object value)
		{
			// Null is allowed, so the reference can be cleared.
			if (value == null)
				return true;

			Control control = value as Control;

			// Only Control instances can be assigned. Any other object is rejected.
			if (control == null)
				return false;

			//don't allow being set to any of these controls
			//since they will always disappear when the parent
			//NavBarItem is not visible
			if (value is Infragistics.Win.UltraWinDock.IDockingArea ||
				value is Form ||
				value is Infragistics.Win.UltraWinTabControl.UltraTabPageControl ||
				value is Infragistics.Win.Misc.UltraTile ||
				value is Infragistics.Win.Misc.TileContainerPanel ||
				value is Infragistics.Win.Misc.UltraPanelClientArea)

				return false;

			// Without a context the owning NavBarItem can't be found, so the value is rejected.
			if (context == null)
				return false;

			//Prevent a control from being set to its parent
			NavBarItem item = context.Instance as NavBarItem;
			// The check only applies when the edited instance is a NavBarItem. Otherwise the value
			// is rejected.
			if (item == null)
				return false;

			// Walks up from the item's current control. The value is rejected if it is that
			// control or any of its ancestors.
			Control parent = item.Control;
			while (parent != null)
			{
				if (parent == value)
					return false;

				// The loop ends when GetParent returns null at the top of the chain.
				parent = Infragistics.Win.Utilities.GetParent(parent);
			}

			return true;
		}

	}
}
