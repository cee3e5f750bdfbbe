/*
 * Provides design-time support for UltraLiveTileView. A designer verb and a smart-tag method both
 * open a LiveTileViewDesignerForm as a modal dialog through the designer's private ShowDesigner
 * handler. The verb is added to the base verb collection behind a one-time flag. The action list
 * collection is built on first request and then reused. The action list also exposes
 * ImageTransparentColor for editing. A separate type descriptor adapter exposes only a fixed list
 * of property names.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.ComponentModel;

using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinLiveTileView;

#endregion // Using directives

namespace Infragistics.Win.Design.LiveTileView
{
	#region UltraLiveTileViewDesigner class

	/// <summary>
	/// Provides custom design-time support for the <see cref="UltraLiveTileView"/> component.
	/// </summary>
	[ System.Security.Permissions.PermissionSetAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Name="FullTrust"),
	  System.Security.Permissions.PermissionSetAttribute(System.Security.Permissions.SecurityAction.InheritanceDemand, Name="FullTrust") ]
	public class UltraLiveTileViewDesigner : UltraControlDesigner
	{
		/// <summary>
		/// Set after the Verbs getter has run its add step, so that step runs at most once per
		/// designer instance.
		/// </summary>
		private bool verbsAdded = false;
		/// <summary>
		/// Built by the ActionLists getter on first read and returned unchanged after that.
		/// </summary>
		private DesignerActionListCollection actionLists = null;

		#region Constructor

		/// <summary>
		/// Creates a new instance of <see cref="UltraLiveTileViewDesigner"/>
		/// </summary>
		public UltraLiveTileViewDesigner()
		{
		}

		#endregion Constructor

		#region Overridden Methods

		#region Verbs

		/// <summary>
		/// Returns the design-time verbs supported by the component.
		/// </summary>
		public override DesignerVerbCollection Verbs
		{
			get
			{
				DesignerVerbCollection verbs = base.Verbs;

				// A null base collection leaves the flag false, so a later read can still add the
				// verb.
				if ( false == this.verbsAdded &&
					null != verbs )
				{
					// If the component is some other type, no verb is added, but the flag is still
					// set and this check is not repeated.
					if ( this.Component is UltraLiveTileView )
					{
						verbs.Add( new DesignerVerb( SR.GetString( "UltraLiveTileViewDesignerVerb" ), new EventHandler( this.ShowDesigner ) ) );
					}

					this.verbsAdded = true;
				}

				return verbs;
			}
		}

		private void ShowDesigner( object sender, EventArgs e )
		{
			UltraLiveTileView ultraLiveTileView = this.Component as UltraLiveTileView;
			LiveTileViewDesignerForm ultraLiveTileViewDesignerForm = null;

			// Any exception from building or showing the form is swallowed, so the verb or smart
			// tag just returns.
			try
			{
				ultraLiveTileViewDesignerForm = new LiveTileViewDesignerForm( ultraLiveTileView, this );

				// When the host offers IUIService, the dialog is shown in the host environment's
				// context; otherwise the form shows itself.
				IUIService service = this.GetService( typeof( IUIService ) ) as IUIService;

				if ( null != service )
					service.ShowDialog( ultraLiveTileViewDesignerForm );
				else
					ultraLiveTileViewDesignerForm.ShowDialog();
			}
			catch ( System.Exception )
			{
			}
			finally
			{
				// Runs whether or not showing succeeded; the null check covers the case where the
				// form's constructor threw.
				if ( null != ultraLiveTileViewDesignerForm )
					ultraLiveTileViewDesignerForm.Dispose();
				ultraLiveTileViewDesignerForm = null;
			}
		}

		#endregion // Verbs
		#region ActionLists

		/// <summary>
		/// Returns the DesignerActionList collection containing UltraLiveTileViewActionList for this control.
		/// </summary>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				// The single action list is bound to this.Control cast to UltraLiveTileView, which
				// is null if the control is another type.
				if ( this.actionLists == null )
				{
					this.actionLists = new DesignerActionListCollection();
					this.actionLists.Add(new UltraLiveTileViewActionList(this.Control as UltraLiveTileView));
				}
				return this.actionLists;
			}
		}

		#endregion // ActionLists

		#endregion // Overridden Methods

		#region UltraLiveTileViewActionList class

		/// <summary>
		/// Set of smart tags used to configure the UltraLiveTileView functionality.
		/// </summary>
		[ System.Security.Permissions.PermissionSetAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Name="FullTrust"),
		  System.Security.Permissions.PermissionSetAttribute(System.Security.Permissions.SecurityAction.InheritanceDemand, Name="FullTrust") ]
		public class UltraLiveTileViewActionList : Design.UltraActionListBase<UltraLiveTileView>
		{
			#region Constructor

			/// <summary>
			/// Initializes a new <see cref="UltraLiveTileViewActionList"/>
			/// </summary>
			/// <param name="product"></param>
			public UltraLiveTileViewActionList(UltraLiveTileView product)
				: base(product)
			{
			}

			#endregion // Constructor

			#region CreateActionItems

			/// <summary>
			/// Populates the <see cref="DesignerActionItemCollection"/> with the set of supported options for the target <see cref="UltraLiveTileView"/>.
			/// </summary>
			/// <param name="actionItems"></param>
			protected override void CreateActionItems(DesignerActionItemCollection actionItems)
			{
				// Smart-tag items are bound by member name, so these strings must match the public
				// ImageTransparentColor property and ShowDesigner method of this class.
				this.AddActionPropertyItem(actionItems, "ImageTransparentColor", SR.GetString("UltraLiveTileViewActionList_P_ImageTransparentColor_DisplayName"), "ImageTransparentColor");
				base.AddActionMethodItem( actionItems, this, "ShowDesigner", SR.GetString( "UltraLiveTileViewActionList_M_LiveTileViewDesigner_DisplayName" ), base.GetCategory( "Groups" ), SR.GetString( "UltraLiveTileViewActionList_M_LiveTileViewDesigner_Description" ) );
			}
			#endregion CreateActionItems

			#region Properties

			/// <summary>
			/// Returns or sets the color of the image that should be treated as transparent
			/// </summary>
			/// <seealso cref="UltraLiveTileView.ImageTransparentColor"/>
			public System.Drawing.Color ImageTransparentColor
			{
				// Reads and writes go through base helpers keyed by the control's property name,
				// not through a field on this list.
				get { return this.GetValueTypeValue<System.Drawing.Color>("ImageTransparentColor"); }
				set
				{
					this.SetValue("ImageTransparentColor", value);
				}
			}

			#endregion // Properties

			#region Implemented members

			/// <summary>
			/// Shows the designer dialog for the target control.
			/// </summary>
			public void ShowDesigner()
			{
				try
				{
					// If Designer is not an UltraLiveTileViewDesigner, the method does nothing.
					UltraLiveTileViewDesigner ultraLiveTileViewDesigner = this.Designer as UltraLiveTileViewDesigner;

					if (ultraLiveTileViewDesigner != null)
					{
						// The action list is passed as sender; the handler uses neither sender nor
						// args.
						ultraLiveTileViewDesigner.ShowDesigner( this, EventArgs.Empty );
					}
				}
				catch (System.Exception)
				{
				}
			}

			#endregion // Implemented members
		}

		#endregion // UltraLiveTileViewActionList class
	}

	#endregion // UltraLiveTileViewDesigner class

	#region UltraLiveTileViewProxy class

	internal class UltraLiveTileViewProxy : CustomTypeDescriptorAdapter
	{
		#region Constructor

		public UltraLiveTileViewProxy( UltraLiveTileView ultraLiveTileView )
			: base( ultraLiveTileView )
		{
		}

		#endregion Constructor

		#region ShouldIncludeProperty

		/// <summary>
		/// Returns true only for the listed names and false for every other property. For example,
		/// "Appearance" is kept and "Text" is filtered out.
		/// </summary>
		protected override bool ShouldIncludeProperty( System.ComponentModel.PropertyDescriptor  propertyDescriptor, System.Attribute[] attributes )
		{
			string propertyName = propertyDescriptor.Name;

			switch ( propertyName )
			{
				case "PreferredMaxTileRows":
				case "Appearances":
				case "Appearance":
				case "GroupAppearance":
				case "TileAppearance":
				case "Metrics":
				case "ResolutionScale":
				case "HighContrast":
				case "ImageTransparentColor":
				case "ScrollBarLook":
				case "CultureName":
				case "ExpandButtonVisibility":
				case "CollapseButtonVisibility":
				case "DpiAware":
				case "ImageScaling":
				case "TileSizing":
					return true;
                // Gets the same result as the cases above.
                case "SelectionCheckmarkColor":
                    return true;
                default:
					break;
			}
            

			return false;
		}

		#endregion // ShouldIncludeProperty
	}

	#endregion // UltraLiveTileViewProxy class
}
