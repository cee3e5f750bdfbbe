using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;

using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Windows.Forms.Design;


using Infragistics.Win;
using Infragistics.Win.Design;



namespace Infragistics.Win.DataVisualization.Design
{
	#region DVBaseControlDesigner Class
    /// <summary>
    /// A designer for the <see cref="DVBaseControl"/> class
    /// </summary>
    public class DVBaseControlDesigner : Infragistics.Win.UltraControlDesigner
	{
        #region Member Variables
		/// <summary>
		/// Registry subkey path; the verbatim string keeps the backslashes literal.
		/// </summary>
		internal const string DESIGNER_REG_KEY = @"Software\Infragistics\DVBaseControl";
        #endregion
        #region ActionLists
        /// <summary>
        /// Built on first access and then cached, so the designer surface always gets the same
        /// collection instance.
        /// </summary>
        DesignerActionListCollection actionLists;

        /// <summary>
        /// Returns the designer action list collection
        /// </summary>
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                if ( actionLists == null )
                {
                    actionLists = new DesignerActionListCollection( );
                    // The cast yields null when the designed control is not a DVBaseControl; the
                    // action list is still added.
                    actionLists.Add( new DVBaseControlActionList( this.Control as DVBaseControl ) );
                }

                return actionLists;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Initializes the new component on the designer surface
        /// </summary>
        /// <param name="defaultValues"></param>
        public override void InitializeNewComponent( IDictionary defaultValues )
        {
            // Defers entirely to the base; no extra default values are applied here.
            base.InitializeNewComponent( defaultValues );
        }

        /// <summary>
        /// Disposes this designer
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose( bool disposing )
        {

            base.Dispose( disposing );
        }

        /// <summary>
        /// Filters out unwanted properties
        /// </summary>
        /// <param name="properties"></param>
        protected override void PostFilterProperties( IDictionary properties )
        {
            base.PostFilterProperties( properties );
        }

        /// <summary>
        /// Unsubscribes itself on the first TransactionClosing, so it runs at most once per
        /// subscription.
        /// </summary>
        void designerHost_TransactionClosing( object sender, DesignerTransactionCloseEventArgs e )
        {
            IDesignerHost host = this.GetService( typeof( IDesignerHost ) ) as IDesignerHost;

            // Without a host service nothing is detached.
            if ( host != null )
                host.TransactionClosing -= designerHost_TransactionClosing;

        } 
        #endregion
        #region DVBaseControlActionList Class

        /// <summary>
        /// A actionlist on top of the designer
        /// </summary>
        public class DVBaseControlActionList : UltraActionListBase<DVBaseControl>
        {
            #region Constructor
            /// <summary>
            /// Initializes a new <see cref="DVBaseControlActionList"/>
            /// </summary>
            /// <param name="product"><see cref="DVBaseControl"/> object</param>
            public DVBaseControlActionList( DVBaseControl product )
                : base( product )
            {
            } 
            #endregion
            #region Overrides

            #region CreateActionItems

            /// <summary>
            /// Creates the action items that will be stored in this action list.
            /// </summary>
            /// <param name="actionItems"></param>
            protected override void CreateActionItems( System.ComponentModel.Design.DesignerActionItemCollection actionItems )
            {
                // The last argument names the action list property below and must stay equal to
                // "Dock"; the display text comes from a shared resource key.
                this.AddActionPropertyItem( actionItems, "Dock", Infragistics.Shared.SR.GetString( "UltraTreeActionList_P_Dock_DisplayName" ), "Dock" ); 
            }
            #endregion

            #endregion
            #region Properties

            /// <summary>
            /// Gets or sets the Dock property of the control.
            /// </summary>
            [SuppressMessage( "Microsoft.Performance", "CA1804:RemoveUnusedLocals" )]
            public DockStyle Dock
            {
                // The string key "Dock" identifies the property on the product and has to match
                // the member name for both get and set.
                get { return this.GetValueTypeValue<DockStyle>( "Dock" ); }
                set { this.SetValue( "Dock", value ); }
            }
            #endregion //Properties

        }
        #endregion
    }
    #endregion 
}
