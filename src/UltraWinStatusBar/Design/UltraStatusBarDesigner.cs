#region Using directives

using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Text;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Shared;
using Infragistics.Win.UltraWinStatusBar.Design;
using Infragistics.Win.Design;

#endregion Using directives

#region USTB_Designer

namespace Infragistics.Win.UltraWinStatusBar.Design
{    
	/// <summary>
	/// Designer for the UltraStatusBar class.
	/// </summary>
	
	/// <remarks>
	/// <para class="body">The designer for the UltraStatusBar control provides design-time support for the control via
	/// interaction with the properties window and control handles in the design surface.</para>
	/// </remarks>
	
	/// <seealso cref="UltraStatusBar"/>
	[System.Security.Permissions.PermissionSetAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Name="FullTrust")]
	[System.Security.Permissions.PermissionSetAttribute(System.Security.Permissions.SecurityAction.InheritanceDemand, Name="FullTrust")]    
    public class UltraStatusBarDesigner : UltraControlDesigner
    {
        #region UltraStatusBarActionList Class

        /// <summary>
        /// UltraStatusBarDesigner UltraStatusBarActionList class.
        /// </summary>
        [System.Security.Permissions.PermissionSetAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Name="FullTrust")]
        [System.Security.Permissions.PermissionSetAttribute(System.Security.Permissions.SecurityAction.InheritanceDemand, Name="FullTrust")]
        public class UltraStatusBarActionList : Infragistics.Win.Design.UltraActionListBase<UltraStatusBar> 
		{
			#region Constructor

			/// <summary>
			///  UltraStatusBarActionList constructor.
			/// </summary>
			/// <param name="product">UltraStatusBar.</param>
			public UltraStatusBarActionList(UltraStatusBar product) : base(product) 
			{
			}

			#endregion //Constructor

			#region CreateActionItems

			/// <summary>
			/// Adds the action items of the UltraStatusBar smart tag.
			/// </summary>
			/// <param name="actionItems">The collection the items are added to.</param>
			protected override void CreateActionItems( DesignerActionItemCollection actionItems )
			{				                 		 
				// The names passed here, "ViewStyle" and "EditPanels", must match the public
				// members of this list, because smart-tag items bind to members by name.
				this.AddActionPropertyItem( actionItems, "ViewStyle", Infragistics.Shared.SR.GetString( "UltraStatusBarActionList_P_ViewStyle_DisplayName" ), "ViewStyle" );

				this.AddActionMethodItem( actionItems, this, "EditPanels", Infragistics.Shared.SR.GetString( "UltraStatusBarActionList_M_EditPanels_DisplayName" ),
					this.GetCategory( "Panels" ), Infragistics.Shared.SR.GetString( "UltraStatusBarActionList_M_EditPanels_Description" ) );
			}

			#endregion //CreateActionItems

			#region Methods and Properties

			#region ViewStyle

			/// <summary>
			/// Returns/sets the view style.
			/// </summary>
			public Infragistics.Win.UltraWinStatusBar.ViewStyle ViewStyle
			{
				get
				{
					// Reads and writes the control's ViewStyle through the designer helpers, by
					// property name.
					return this.GetValueTypeValue<Infragistics.Win.UltraWinStatusBar.ViewStyle>( "ViewStyle" );
				}
				set									
				{										    		
					this.SetValue( "ViewStyle", value );				
				}
			}

			#endregion //ViewStyle

			#region EditPanels

			/// <summary>
			/// Displays the CollectionEditor for the Panels collection
			/// </summary>
			public void EditPanels( )
			{					
				// Opens the type editor registered for the control's Panels property.
				this.ShowUITypeEditor("Panels");
			}

			#endregion //EditPanels

            #endregion //Methods and Properties

        }

        #endregion //UltraStatusBarActionList Class

        #region Constructor

        /// <summary>
        /// Instantiates a new instance of the <see cref="UltraStatusBarDesigner"/> class. 
        /// </summary>		
        public UltraStatusBarDesigner()
        {
        }

        #endregion //Constructor

        #region ActionLists

        private DesignerActionListCollection actionLists;

        /// <summary>
        ///  Returns the ActionList for the UltraStatusBar Designer.
        /// </summary>
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // The action list is built once and cached. The cast yields null if the control is
                // not an UltraStatusBar.
                if (this.actionLists == null)
                {
					this.actionLists = new DesignerActionListCollection();
					this.actionLists.Add( new UltraStatusBarActionList( this.Control as UltraStatusBar ) );
                }

				return this.actionLists;
            }
        }

        #endregion //ActionLists

    }

    /// <summary>
    /// UltraStatusBar Panels CollectionEditor class.
    /// </summary>
    [System.Security.Permissions.PermissionSetAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Name="FullTrust")]
    [System.Security.Permissions.PermissionSetAttribute(System.Security.Permissions.SecurityAction.InheritanceDemand, Name="FullTrust")]
    public class PanelsCollectionEditor : CollectionEditor
    {

        /// <summary>
        /// Holds the collection only while EditValue runs, for use by OnSubObjectPropChanged.
        /// </summary>
        object editValue = null;

        System.ComponentModel.Design.CollectionEditor.CollectionForm form = null;

        /// <summary>
        /// Constructor for the CollectionEditor, specifies the type of the collectionto be editted.
        /// </summary>
        /// <param name="type">The type of the collection.</param>
        public PanelsCollectionEditor(Type type) : base (type)
        {
        }

        /// <summary>
        ///  EditValue for the collection editor.
        /// </summary>
        /// <param name="context">The type descriptor context.</param>
        /// <param name="provider">The service provider.</param>
        /// <param name="value">The collection being edited.</param>
        /// <returns>The edited value.</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Set before the dialog opens because the change handler needs it while the dialog is
            // showing.
            this.editValue = value;
            UltraStatusPanelsCollection panels = value as UltraStatusPanelsCollection;

			SubObjectPropChangeEventHandler subObjectPropChangeHandler = null;

			if ( null != panels )
			{
			    // Listens to the collection's changes while the dialog is open. The finally block
			    // unhooks it even when the base editor throws.
			    subObjectPropChangeHandler = new SubObjectPropChangeEventHandler(this.OnSubObjectPropChanged);
                panels.SubObjectPropChanged += subObjectPropChangeHandler;
			}
            
            object retVal = null;

            try 
            {
                retVal = base.EditValue(context, provider, value);
            }
            catch 
            {
                throw;
            }
            finally 
            {
                if (null != panels && null != subObjectPropChangeHandler)
                    panels.SubObjectPropChanged -= subObjectPropChangeHandler;                        

                panels = null;
            }

            this.editValue = null;

            return retVal;
        }

        private void OnSubObjectPropChanged( Infragistics.Shared.PropChangeInfo  propChangeInfo )
        {
            // Only changes carrying ProcessingKey cause a refresh, and only when their source is
            // the panels collection.
            if ((null == propChangeInfo.FindPropId(StatusBarPropertyIds.ProcessingKey)))
                return;

            UltraStatusPanelsCollection panels = propChangeInfo.Source as UltraStatusPanelsCollection;
            if (null == panels)
                return;
            
            // Pushes the collection's current panels into the edit value. Reassigning the form's
            // EditValue makes the dialog reload its list. The form reference comes from
            // CreateCollectionForm.
            object[] items = panels.All;	
            this.SetItems(editValue, items);			
            this.form.EditValue = editValue;
        }

        /// <summary>
        /// CreateCollectionForm overridden to store the form that is created so we can get at the collection and force it's refresh.
        /// </summary>
        /// <returns>The created collection form.</returns>
        protected override System.ComponentModel.Design.CollectionEditor.CollectionForm CreateCollectionForm()
        {
            // The form is kept so that OnSubObjectPropChanged can refresh its list during editing.
            this.form = base.CreateCollectionForm();
            return this.form;
        }
    }	
}

#endregion USTB_Designer
