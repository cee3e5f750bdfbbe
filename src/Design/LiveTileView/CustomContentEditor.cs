/*
 * Provides a designer surface for editing a custom live tile's content. It works on a cloned copy
 * of that content, keeps a second clone as the snapshot for reverting, and draws the copy over a
 * snap grid inside a margin and border. Mouse presses hit-test the UI element tree to pick the
 * active content element, mouse moves report grid cell changes, and arrow or Delete keys nudge or
 * remove the active element. Changes to the content are detected through the owning tile view
 * control's PropertyChanged chain, which sets the Modified flag and raises ContentModified.
 * Initialize must be called before editing, because until then there is no content, element
 * collection or control subscription.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.ComponentModel;

using Infragistics.Shared;
using Infragistics.Win.UltraWinLiveTileView;
using Infragistics.Win.UltraWinLiveTileView.Internal;
using DrawingRectangle = System.Drawing.Rectangle;
using Infragistics.Win.UltraWinLiveTileView.UIElements;
using UIElement = Infragistics.Win.UIElement;

namespace Infragistics.Win.Design.LiveTileView
{
    #region CustomContentEditor Class

    [ToolboxItem( false )]
    class CustomContentEditor : UltraControlBase
    {
        #region Constants

        /// <summary>
        /// Default cell size in pixels for the snap grid; GridSize starts from this and can be
        /// changed later.
        /// </summary>
        internal static readonly Size GridSizeDefault = new Size( 8, 8 );
        /// <summary>
        /// Padding used by the constructor only; Initialize replaces the margin with the tile's
        /// state depiction thickness.
        /// </summary>
        internal static readonly int GridMargin = 8;
        /// <summary>
        /// Pixels of border inside the control bounds, applied before the margin in every
        /// client-area and grid calculation.
        /// </summary>
        internal const int BorderWidth = 2;

        #endregion // Constants

        #region Members

        /// <summary>
        /// Root UI element, created lazily by ControlUIElement and reused for every hit test and
        /// repaint.
        /// </summary>
        CustomContentEditorUIElement controlElement;

        /// <summary>
        /// Working copy of the content that the editor displays and changes.
        /// </summary>
        LiveTileContentBase content;
        /// <summary>
        /// Untouched clone taken at Initialize; RevertContentChanges copies it back into the
        /// working copy.
        /// </summary>
        LiveTileContentBase originalContent;
        LiveTileContentElementBase activeElement;
        Size gridSize = CustomContentEditor.GridSizeDefault;
        bool showGrid = true;
        /// <summary>
        /// Color.Empty means "not computed yet"; GridLineColor fills it on first read and
        /// OnBackColorChanged clears it.
        /// </summary>
        Color gridLineColor = Color.Empty;
        Color marginColor = Color.DarkGray;
        /// <summary>
        /// Starts outside any reachable cell, so the first move inside the client area always
        /// raises GridPosChanged.
        /// </summary>
        Point lastGridPos = new Point( -1, -1 );
        bool autoAdjustSize = true;
        bool canceledDrag;
        bool isDragging;
        bool snapToGrid = true;
        /// <summary>
        /// Pixels moved per arrow key press, on each axis.
        /// </summary>
        Size locationAdjustmentIncrement = new Size( 5, 5 );
        /// <summary>
        /// Set by content property changes and cleared by Initialize and RevertContentChanges.
        /// </summary>
        bool modified;

        DefaultImages images;

        #endregion // Members

        #region Construction

        public CustomContentEditor()
        {
            this.BackColor = Color.Gray;
            // Temporary margin; Initialize sets the real one once a tile is known.
            this.Margin = new Padding( CustomContentEditor.GridMargin );
            this.AllowDrop = true;
        }

        #endregion // Construction

        #region Overrides

        #region ControlUIElement

        protected override ControlUIElementBase ControlUIElement
        {
            get
            {
                // Created on first access, so any early hit test or DirtyView builds the element
                // tree on demand.
                if ( this.controlElement == null )
                    this.controlElement = new CustomContentEditorUIElement( null, this );

                return this.controlElement;
            }
        }

        #endregion // ControlUIElement

        #endregion // Overrides

        #region Properties

        #region public Properties

        /// <summary>
        /// True once any content change has been seen since the last Initialize or
        /// RevertContentChanges.
        /// </summary>
        public bool Modified
        {
            get { return this.modified; }
        }

        #endregion // Public Properties

        #region internal Properties
        
        internal bool IsDragging
        {
            get { return this.isDragging; }
            set { this.isDragging = value; }
        }

        internal bool CanceledDrag
        {
            get { return this.canceledDrag; }
            set { this.canceledDrag = value; }
        }

        internal ITileContent Content
        {
            get { return this.content; }
        }

        #endregion // internal Properties

        #endregion // Properties

        #region public

        #region Properties

        public LiveTileContentElementsCollection Elements
        {
            get
            {
                // Only the three custom content sizes expose an element collection; any other
                // content, or none, gives null.
                if ( this.content is LiveTileMediumCustomContent )
                    return ( (LiveTileMediumCustomContent)this.content ).Elements;

                if ( this.content is LiveTileWideCustomContent )
                    return ( (LiveTileWideCustomContent)this.content ).Elements;

                if ( this.content is LiveTileLargeCustomContent )
                    return ( (LiveTileLargeCustomContent)this.content ).Elements;

                return null;
            }
        }

        public LiveTileContentBase LiveTileContent
        {
            get
            {
                // Each link may be missing, so the chain content, tile, control is followed with
                // null checks.
                TileBase tile = this.content != null ? this.content.Tile : null;
                UltraLiveTileView control = tile != null ? tile.Control : null;

                ICustomTileContent customTileContent = control != null ? this.content as ICustomTileContent : null;

                if (customTileContent != null)
                {
                    // Before handing out the content, its design metrics are refreshed from the
                    // control's current resolution scale, so the small tile size and spacing match
                    // what the control uses now.
                    ContentDesignerMetrics metrics = customTileContent.DesignMetrics;

                    metrics.ResolutionScale = control.ResolutionScale;
                    metrics.TileSizeSmall = control.Metrics[control.ResolutionScale].TileSizeSmall;
                    metrics.TileSpacing = control.Metrics[control.ResolutionScale].TileSpacing;
                }

                return this.content;
            }
        }

        public LiveTileContentElementBase ActiveElement
        {
            get { return this.activeElement; }
            set { this.Activate( value ); }
        }

        /// <summary>
        /// Makes element the active one; null clears the selection, and an element not in Elements
        /// is refused with false.
        /// </summary>
        bool Activate( LiveTileContentElementBase element )
        {
            var elements = this.Elements;

            if ( element != null && !elements.Contains( element ) )
                return false;

            LiveTileContentElementBase oldActiveElement = this.activeElement;

            this.activeElement = element;

            // The view is dirtied even when the same element is chosen again, so selection visuals
            // are rebuilt on every call.
            this.DirtyView();

            // ActiveElementChanged is raised only when the reference actually changes.
            if ( !LiveTileContentElementBase.ReferenceEquals( oldActiveElement, this.activeElement ) )
                this.OnActiveElementChanged( new ActiveElementChangedEventArgs( this.activeElement ) );

            return true;
        }

        #endregion // Properties
        
        #region ClientArea && GetClientArea

        internal DrawingRectangle ClientArea
        {
            get { return this.GetClientArea( this.Size ); }
        }

        internal DrawingRectangle GetClientArea( int width, int height )
        {
            return this.GetClientArea( new Size( width, height ) );
        }

        /// <summary>
        /// Removes the border from each side, then the margin. Example: size 200x100, margin 8 on
        /// all sides, border 2 gives (10, 10, 180, 80), since Margin.Size is left plus right and
        /// top plus bottom.
        /// </summary>
        internal DrawingRectangle GetClientArea( Size size )
        {
            Padding margin = this.Margin;
            DrawingRectangle rect = new DrawingRectangle( Point.Empty, size );

            rect.Inflate( -CustomContentEditor.BorderWidth, -CustomContentEditor.BorderWidth );

            rect.X += margin.Left;
            rect.Y += margin.Top;

            rect.Width -= margin.Size.Width;
            rect.Height -= margin.Size.Height;

            return rect;
        }
        #endregion // ClientArea && GetClientArea

        #region GridLineColor

        public Color GridLineColor
        {
            get
            {
                // Computed once from the resolved back color and cached: a dark background
                // (luminance below 0.5) gets white grid lines, a light one black.
                if ( this.gridLineColor.IsEmpty )
                {
                    AppearanceData appearance = new AppearanceData();
                    AppearancePropFlags flags = AppearancePropFlags.BackColor;

                    this.ResolveAppearance( ref appearance, ref flags );

                    Color backColor = appearance.BackColor;
                    float luminance = TileViewUtilities.GetLuminance( backColor );

                    this.gridLineColor =
                        luminance < 0.5f ?
                            Color.White :
                            Color.Black;
                }

                return this.gridLineColor;
            }
        }

        public Color MarginColor
        {
            get { return this.marginColor; }
            set
            {
                // Notification, and the repaint in OnPropertyChanged, happen only on a real
                // change.
                if ( value != this.marginColor )
                {
                    this.marginColor = value;
                    this.OnPropertyChanged( "MarginColor" );
                }
            }
        }

        #endregion // GridLineColor

        #region GridSize
        public Size GridSize
        {
            get { return this.gridSize; }
            set
            {
                // Each dimension is clamped to at least 1, so later divisions by the grid size
                // cannot divide by zero; (0, -3) becomes (1, 1).
                value.Width = Math.Max( value.Width, 1 );
                value.Height = Math.Max( value.Height, 1 );

                if ( value != this.gridSize )
                {
                    this.gridSize = value;
                    // OnPropertyChanged also re-applies the bounds so an auto-sized editor snaps
                    // to the new grid.
                    this.OnPropertyChanged( "GridSize" );
                }
            }
        }
        #endregion // GridSize

        #region ShowGrid

        public bool ShowGrid
        {
            get { return this.showGrid; }
            set
            {
                if ( value != this.showGrid )
                {
                    this.showGrid = value;
                    this.OnPropertyChanged( "ShowGrid" );
                }
            }
        }

        #endregion // ShowGrid

        #region AutoAdjustSize

        /// <summary>
        /// When true, SetBoundsCore trims the requested size so the client area is a whole number
        /// of grid cells.
        /// </summary>
        public bool AutoAdjustSize
        {
            get { return this.autoAdjustSize; }
            set
            {
                if ( value != this.autoAdjustSize )
                {
                    this.autoAdjustSize = value;
                    this.OnPropertyChanged( "AutoAdjustSize" );
                }
            }
        }

        #endregion // AutoAdjustSize

        #region SnapToGrid

        /// <summary>
        /// When true, GridLocationFromPoint moves the adjusted location back to the top-left corner
        /// of its cell.
        /// </summary>
        public bool SnapToGrid
        {
            get { return this.snapToGrid; }
            set
            {
                if ( value != this.snapToGrid )
                {
                    this.snapToGrid = value;
                    this.OnPropertyChanged( "SnapToGrid" );
                }
            }
        }

        #endregion // SnapToGrid

        #region LocationAdjustmentIncrement
        /// <summary>
        /// Read at each arrow-key nudge, so a new value applies from the next key press.
        /// </summary>
        public Size LocationAdjustmentIncrement
        {
            get { return this.locationAdjustmentIncrement; }
            set { this.locationAdjustmentIncrement = value; }
        } 
        #endregion // LocationAdjustmentIncrement
        
        #endregion // public

        #region internal

        #region Properties

        #region Images

        internal DefaultImages Images
        {
            get
            {
                // Created on first use and disposed, then cleared, in Dispose.
                if ( images == null )
                    images = new DefaultImages();

                return images;
            }
        }

        #endregion // Images

        #endregion // Properties

        #region Methods

        #region Initialize

        /// <summary>
        /// Throws on null. Only content implementing ICustomTileContent is edited; for any other
        /// content both copies stay null.
        /// </summary>
        public void Initialize( LiveTileContentBase content )
        {
            if ( content == null )
                throw new ArgumentNullException( "content" );

            this.SetModified( false );

            ICustomTileContent customTileContent = content as ICustomTileContent;
            // The working copy is initialized with the source's owner so that it resolves its tile
            // and control like the original.
            this.content = customTileContent != null ? customTileContent.Clone() as LiveTileContentBase : null;
            if ( this.content != null )
                this.content.Initialize( content.Owner );

            // A second, separate clone, so edits to the working copy never reach the snapshot used
            // for reverting.
            this.originalContent = customTileContent != null ? customTileContent.Clone() as LiveTileContentBase : null;

            TileBase parentTile = this.content != null ? this.content.Tile : null;
            UltraLiveTileView control = parentTile != null ? parentTile.Control : null;

            if ( control != null )
            {
                PropertyChangedEventHandler handler = new PropertyChangedEventHandler( this.OnLiveTileViewControlPropertyChanged );

                // Removing before adding keeps one subscription when Initialize runs again on the
                // same control, since a new delegate for the same method and target compares
                // equal.
                control.PropertyChanged -= handler;
                control.PropertyChanged += handler;
            }

            // The margin matches the thickness of the tile's state depiction border, and the grid
            // is laid out inside it.
            this.Margin = new Padding( StateDepictionUIElement.GetThickness( control ) );

            this.MarginColor = AppearanceManager.Colors.TileBorderColorHotTracking;
        }

        /// <summary>
        /// Clears the modified flag and copies the snapshot back into the working copy; nothing is
        /// restored when Initialize saw non-custom content.
        /// </summary>
        public void RevertContentChanges()
        {
            this.SetModified( false );

            ICustomTileContent customContent = this.content as ICustomTileContent;

            if ( this.originalContent != null && customContent != null )
                customContent.InitializeFrom( this.originalContent );
        }

        #endregion // Initialize

        #region GetElementFrom

        /// <summary>
        /// Hit-tests to the deepest element, then walks up through Parent and returns the first
        /// element whose type is, or derives from, any entry of types; null if none matches.
        /// </summary>
        UIElement ElementFromPoint( Point location, Type[] types )
        {
            UIElement element = this.ControlUIElement.ElementFromPoint( location );

            while ( element != null )
            {
                Type elementType = element.GetType();
                
                foreach ( Type type in types )
                {
                    if ( elementType == type || elementType.IsSubclassOf( type ) )
                        return element;
                }
                
                element = element.Parent;
            }

            return null;
        }

        public LiveTileContentElementBase ContentElementFromPoint( Point location )
        {
            UIElement element = this.ControlUIElement.ElementFromPoint( location );

            // Asks the deepest element at the point for its content element context, so a point
            // over any part of an element's visuals maps to that element.
            return element != null ? element.GetContext( typeof( LiveTileContentElementBase ) ) as LiveTileContentElementBase : null;
        } 
        #endregion // GetElementFrom

        #region CopyElement
        /// <summary>
        /// Creates a new element copied from source; only text and image elements are handled, and
        /// any other type, or null, yields null.
        /// </summary>
        public LiveTileContentElementBase CopyElement( LiveTileContentElementBase source )
        {
            if ( source == null )
                return null;

            LiveTileContentTextElement sourceTextElement = source as LiveTileContentTextElement;
            // Text is checked first, so the image cast is attempted only when source is not a text
            // element.
            LiveTileContentImageElement sourceImageElement = sourceTextElement == null ? source as LiveTileContentImageElement : null;
            LiveTileContentElementBase newElement = null;

            if ( sourceTextElement != null )
            {
                LiveTileContentTextElement newTextElement = new LiveTileContentTextElement();

                newTextElement.InitializeFrom( sourceTextElement );
                newElement = newTextElement;
            }
            else if ( sourceImageElement != null )
            {
                LiveTileContentImageElement newImageElement = new LiveTileContentImageElement();

                newImageElement.InitializeFrom( sourceImageElement );
                newElement = newImageElement;
            }

            return newElement;
        }
        #endregion // CopyElement

        #region Dispose

        protected override void Dispose( bool disposing )
        {
            // The base control is disposed first; managed cleanup below runs only for an explicit
            // Dispose.
            base.Dispose( disposing );

            if ( !disposing )
                return;

            if ( this.images != null )
            {
                this.images.Dispose();
                this.images = null;
            }

            if ( this.content != null )
            {
                TileBase tile = this.content.Tile;
                UltraLiveTileView control = tile != null ? tile.Control : null;

                if ( control != null )
                {
                    // An equal delegate is built so -= removes the subscription that Initialize
                    // added.
                    PropertyChangedEventHandler handler = new PropertyChangedEventHandler( this.OnLiveTileViewControlPropertyChanged );

                    control.PropertyChanged -= handler;
                }
            }
        }
        #endregion // Dispose
        
        #region OnEvents

        protected override void OnBackColorChanged( EventArgs e )
        {
            // Clearing the cache makes the next GridLineColor read recompute from the resolved
            // appearance.
            this.gridLineColor = Color.Empty;

            base.OnBackColorChanged( e );

            this.OnPropertyChanged( "BackColor" );
        }

        protected override void OnResize( EventArgs e )
        {
            base.OnResize( e );

            this.DirtyView();
        }

        /// <summary>
        /// With AutoAdjustSize, the remainder of the client size divided by the grid size is cut
        /// from the requested size. Example: width 205, margin 8, border 2 gives client width 185;
        /// 185 mod 8 is 1, so width becomes 204 and the client holds 23 whole cells.
        /// </summary>
        protected override void SetBoundsCore( int x, int y, int width, int height, BoundsSpecified specified )
        {
            if ( this.AutoAdjustSize )
            {
                Size gridSize = this.GridSize;
                DrawingRectangle clientArea = this.GetClientArea( width, height );

                int clientWidth = clientArea.Width;
                int clientHeight = clientArea.Height;

                // No trimming while the client area would be empty or negative, such as during
                // early layout at tiny sizes.
                if ( clientWidth > 0 && clientHeight > 0 )
                {
                    int adjustment = 0;

                    Math.DivRem( clientWidth, gridSize.Width, out adjustment );
                    width -= adjustment;

                    Math.DivRem( clientHeight, gridSize.Height, out adjustment );
                    height -= adjustment;
                }
            }

            base.SetBoundsCore( x, y, width, height, specified );
        }

        protected override void OnMouseUp( MouseEventArgs e )
        {
            // Every mouse release clears the canceled-drag state, so the next drag starts fresh.
            this.canceledDrag = false;

            base.OnMouseUp( e );
        }

        protected override void OnMouseDown( MouseEventArgs e )
        {
            base.OnMouseDown( e );

            // Only the left button changes the selection.
            if ( e.Button != MouseButtons.Left )
                return;

            LiveTileContentElementBase newActiveElement = null;

            Type[] types = new Type[]
            {
                typeof( TileTextUIElement ),
                typeof( TileImageUIElement ),
                typeof( SelectorUIElement ),
            };

            // The nearest text, image or selector element under the pointer, climbing parents from
            // the deepest hit.
            UIElement element = this.ElementFromPoint( e.Location, types );

            if ( element != null )
            {
                if ( element is TileTextUIElement )
                {
                    newActiveElement = element.GetContext( typeof( LiveTileContentTextElement ) ) as LiveTileContentTextElement;
                }
                else if ( element is TileImageUIElement )
                {
                    newActiveElement = element.GetContext( typeof( LiveTileContentImageElement ) ) as LiveTileContentImageElement;
                }
                else if ( element is SelectorUIElement )
                {
                    // Clicking the selector around the active element keeps that element, so a
                    // press on its handles does not drop the selection.
                    newActiveElement = this.activeElement;
                }
            }

            this.DirtyView();

            // Any press that hits none of the three types passes null and clears the selection.
            this.Activate( newActiveElement );
        }

        protected override void OnMouseMove( MouseEventArgs e )
        {
            base.OnMouseMove( e );

            Size gridSize = this.GridSize;
            DrawingRectangle clientArea = this.ClientArea;
            Point location = e.Location;

            // Grid tracking happens only inside the client area, which keeps the computed cells
            // non-negative.
            if ( clientArea.Contains( location ) )
            {
                Point gridPos = this.GridLocationFromPoint( location );

                if ( gridPos != this.lastGridPos )
                {
                    // Client-relative pixel position of the cell's top-left corner; cell (3, 2)
                    // with an 8x8 grid gives (24, 16).
                    Point clientPos = new Point( gridPos.X * gridSize.Width, gridPos.Y * gridSize.Height );
                    GridPosChangedEventArgs moveArgs = new GridPosChangedEventArgs( e, gridPos, clientPos );

                    this.OnGridPosChanged( moveArgs );

                    this.lastGridPos = gridPos;
                }
            }

            // While the left button is held, the view is rebuilt on every move so drag feedback
            // follows the pointer.
            if ( e.Button == MouseButtons.Left)
            {
                this.DirtyView();
            }
        }

        #endregion // OnEvents
        
        #region GridLocationFromPoint

        public Point GridLocationFromPoint( Point location )
        {
            Point adjust = Point.Empty;
            return this.GridLocationFromPoint( location, out adjust );
        }

        /// <summary>
        /// Subtracts margin plus border, then divides by the grid size. Example: margin 8, border
        /// 2, grid 8x8, point (35, 27) becomes (25, 17) and cell (3, 2); with snapping on,
        /// adjustedLocation is (34, 26), otherwise it stays (35, 27).
        /// </summary>
        public Point GridLocationFromPoint( Point location, out Point adjustedLocation )
        {
            adjustedLocation = location;

            Padding margins = this.Margin;
            Size sizeMargin = new Size( margins.Left + CustomContentEditor.BorderWidth, margins.Top + CustomContentEditor.BorderWidth );
            
            location.Offset( sizeMargin.Width * -1, sizeMargin.Height * -1 );

            int remainder = 0;
            // Math.DivRem truncates toward zero, so points up to one cell left of or above the
            // client origin also map to cell 0.
            int x = Math.DivRem( location.X, this.gridSize.Width, out remainder );
            int y = Math.DivRem( location.Y, this.gridSize.Height, out remainder );

            Point gridCoordsMin = new Point( x, y );

            if ( this.SnapToGrid )
            {
                adjustedLocation.X = sizeMargin.Width + ( x * this.gridSize.Width );
                adjustedLocation.Y = sizeMargin.Height + ( y * this.gridSize.Height );
            }

            return gridCoordsMin;
        }

        /// <summary>
        /// Converts control coordinates to client coordinates by removing border and left and top
        /// margin, without snapping; (35, 27) becomes (25, 17) with margin 8.
        /// </summary>
        public Point ClientLocationFromPoint( Point location )
        {
            Padding padding = this.Margin;
            int edge = CustomContentEditor.BorderWidth;
            Point clientLocation = location;
            clientLocation.Offset( edge * -1, edge * -1 );
            clientLocation.Offset( padding.Left * -1, padding.Top * -1 );

            return clientLocation;
        }
        #endregion // GridLocationFromPoint
        #endregion // Methods

        #endregion // internal

        #region Private

        private void OnLiveTileViewControlPropertyChanged( object sender, Infragistics.Win.PropertyChangedEventArgs e )
        {
            // Any change on the control repaints the editor, whether or not it concerns the
            // content.
            this.DirtyView();
            
            // Walks the change chain from the reported change back through each trigger, so a
            // nested change inside the content is still traced to it.
            for ( PropChangeInfo info = e.ChangeInfo; info != null; info = info.Trigger )
            {
                if ( info.Source is LiveTileContentBase )
                {
                    // First is true only for the first content change since the flag was last
                    // cleared, letting listeners react once per editing session.
                    bool first = !this.modified;

                    this.SetModified( true );
                    
                    this.OnContentModified( new ContentModifiedEventArgs( first ) );
                }
            }
        }

        private void SetModified( bool value )
        {
            this.modified = value;
        }

        /// <summary>
        /// With a control, the content's own default-state appearance is merged first, then the
        /// control resolves the tile appearance. Without one, fixed fallback colors are used.
        /// </summary>
        internal void ResolveAppearance( ref AppearanceData appearance, ref AppearancePropFlags flags )
        {
            LiveTile parentTile = this.content != null ? this.content.Tile as LiveTile : null;
            UltraLiveTileView control = parentTile != null ? parentTile.Control : null;

            if ( control != null )
            {
                this.ResolveContentAppearance( this.content, State.Default, ref appearance, ref flags );

                ICustomTileContent tileContent = this.content as ICustomTileContent;

                // Appearance lookup uses the content this copy was cloned from, so the control
                // resolves against the content it actually knows.
                LiveTileContentBase contentForAppearanceLookup = tileContent != null ? tileContent.ClonedFrom : this.content;

                control.AppearanceManager.ResolveTileAppearance( ref appearance, ref flags, parentTile, contentForAppearanceLookup, UIStates.Default );
                return;
            }

            appearance.BackColor = SystemColors.ControlLight;
            appearance.BackGradientStyle = GradientStyle.Vertical;
            appearance.BorderColor = Color.White;
            appearance.BorderColor = Color.Black;
        }

        internal void ResolveContentAppearance( LiveTileContentBase content, State state, ref AppearanceData appearance, ref AppearancePropFlags flags )
        {
            AppearanceSetBase appearanceSet = content != null ? content.Appearance : null;
            // The state's appearance is used only when the set reports a value for that state.
            AppearanceBase contentAppearance = appearanceSet != null && appearanceSet.ShouldSerialize( state ) ? appearanceSet[state] : null;

            if ( contentAppearance != null )
                contentAppearance.MergeData( ref appearance, ref flags );
        }

        /// <summary>
        /// Marks child elements dirty; verify rebuilds them at once, and update forces a
        /// synchronous repaint.
        /// </summary>
        internal void DirtyView( bool verify = true, bool update = false )
        {
            UIElement element = this.ControlUIElement;

            if (element == null)
                return;

            element.DirtyChildElements();

            if ( verify )
                element.VerifyChildElements();

            if ( update )
                this.Update();
        }

        /// <summary>
        /// Returning true lets the key reach OnKeyDown instead of being used as a dialog key, such
        /// as arrows moving focus.
        /// </summary>
        protected override bool IsInputKey( Keys keyData )
        {
            switch ( keyData )
            {
                case Keys.Escape:
                    // Escape is claimed only while an element is active and a drag is running.
                    return this.activeElement != null && this.IsDragging;
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                case Keys.Delete:
                    // Arrows and Delete are claimed only when there is an active element to act
                    // on.
                    return this.activeElement != null;
            }

            return base.IsInputKey( keyData );
        }

        protected override void OnKeyDown( KeyEventArgs e )
        {
            base.OnKeyDown( e );

            // The key action runs only when base handling or subscribers did not already mark the
            // key handled.
            if ( !e.Handled )
                e.Handled = this.PerformAction( e.KeyCode );

            // Escape during a drag is always marked handled, so it is not passed on.
            if ( this.IsDragging && e.KeyCode == Keys.Escape )
                e.Handled = true;
        }

        #region PerformAction
        
        /// <summary>
        /// Arrow keys move the active element and report false; Delete removes it and reports true.
        /// </summary>
        private bool PerformAction( Keys key )
        {
            bool handled = false;

            switch ( key )
            {
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                    this.NudgeActiveElement( key );
                    break;
                // Deletion of a tile element via the shortcut key.
                case Keys.Delete:
                    this.RemoveActiveElement();
                    handled = true;
                    break;
            }

            return handled;
        }

        /// <summary>
        /// Removes the active element from the collection that owns it, then clears the selection
        /// through the ActiveElement setter so ActiveElementChanged fires; false when nothing is
        /// active.
        /// </summary>
        public bool RemoveActiveElement()
        {
            if ( this.activeElement == null )
                return false;

            LiveTileContentElementsCollection elements = this.activeElement.Collection as LiveTileContentElementsCollection;

            elements.Remove( this.activeElement );
            this.ActiveElement = null;

            return true;
        }
        #endregion // PerformAction
           
        #region NudgeActiveElement
        private void NudgeActiveElement( Keys keyCode )
        {
            if ( this.activeElement == null )
                return;

            Size size = this.LocationAdjustmentIncrement;

            // Right adds the increment width and Left subtracts it; with a 5x5 increment, Right
            // gives (+5, 0) and Up gives (0, -5).
            int moveX = keyCode == Keys.Right ? size.Width : keyCode == Keys.Left ? size.Width * -1 : 0;
            int moveY = keyCode == Keys.Down ? size.Height : keyCode == Keys.Up ? size.Height * -1 : 0;

            if ( moveX != 0 || moveY != 0 )
            {
                // The location is read, offset and assigned back as a whole, so the element's own
                // setter sees the change.
                Point destination = this.activeElement.Location;

                destination.Offset( moveX, moveY );
                this.activeElement.Location = destination;
            }
        }
        #endregion // NudgeActiveElement

        #region Event Hooks

        #region PropertyChanged

        internal event SimplePropChangeHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the named setting, then repaints; the repaint happens for
        /// every name.
        /// </summary>
        void OnPropertyChanged( string propName )
        {
            if ( this.PropertyChanged != null )
                this.PropertyChanged( this, propName );

            switch ( propName )
            {
                case "GridSize":
                    {
                        // Re-applies the current bounds so SetBoundsCore trims the size to the new
                        // grid when AutoAdjustSize is on.
                        this.SetBoundsCore(
                            this.Location.X,
                            this.Location.Y,
                            this.Width,
                            this.Height,
                            BoundsSpecified.Size );
                    }
                    break;
            }

            this.DirtyView();
        }

        #endregion // PropertyChanged

        #region GridPosChanged

        /// <summary>
        /// Raised from OnMouseMove only when the pointer enters a different grid cell inside the
        /// client area.
        /// </summary>
        public event GridPosChangedHandler GridPosChanged;

        private void OnGridPosChanged( GridPosChangedEventArgs args )
        {
            if ( this.GridPosChanged != null )
                this.GridPosChanged( this, args );
        }

        #endregion // GridPosChanged

        #region ActiveElementChanged

        public event ActiveElementChangedHandler ActiveElementChanged;

        private void OnActiveElementChanged( ActiveElementChangedEventArgs args )
        {
            if ( this.ActiveElementChanged != null )
                this.ActiveElementChanged( this, args );
        }
 
        #endregion // ActiveElementChanged

        #region ContentModified
        /// <summary>
        /// Raised once for each content link in a control change chain, with First showing whether
        /// this started the modified state.
        /// </summary>
        public event ContentModifiedHandler ContentModified;

        private void OnContentModified( ContentModifiedEventArgs args )
        {
            if ( this.ContentModified != null )
                this.ContentModified( this, args );
        }
        #endregion // ContentModified

        #endregion //  Event Hooks
        
        #endregion // Private
    }
    #endregion // CustomContentEditor Class

    #region EventHandler Classes

    #region GridPosChanged

    /// <summary>
    /// Carries the mouse event plus the cell coordinates and that cell's client-relative pixel
    /// origin.
    /// </summary>
    class GridPosChangedEventArgs : EventArgs
    {
        MouseEventArgs mouseArgs;
        private Point gridLocation = Point.Empty;
        private Point clientLocation = Point.Empty;

        internal GridPosChangedEventArgs( MouseEventArgs mouseArgs, Point gridLocation, Point clientLocation )
        {
            this.mouseArgs = mouseArgs;
            this.gridLocation = gridLocation;
            this.clientLocation = clientLocation;
        }

        public Point GridLocation
        {
            get { return this.gridLocation; }
        }

        public Point ClientLocation
        {
            get { return this.clientLocation; }
        }

        public Point Location
        {
            get { return this.mouseArgs.Location; }
        }

        /// <summary>
        /// True when the left button was held during the move that caused the event.
        /// </summary>
        public bool IsDragging
        {
            get { return this.mouseArgs.Button == MouseButtons.Left; }
        }
    }

    #endregion // GridPosChanged

    #region ActiveElementChanged

    /// <summary>
    /// Carries the newly active element, which is null when the selection was cleared.
    /// </summary>
    class ActiveElementChangedEventArgs : EventArgs
    {
        internal ActiveElementChangedEventArgs( LiveTileContentElementBase element )
        {
            this.Element = element;
        }

        public LiveTileContentElementBase Element { get; private set; }
    }

    #endregion // ActiveElementChanged

    #region ContentModified

    /// <summary>
    /// First is true only for the change that switched the editor from unmodified to modified.
    /// </summary>
    class ContentModifiedEventArgs : EventArgs
    {
        internal ContentModifiedEventArgs( bool first )
        {
            this.First = first;
        }

        public bool First { get; private set; }
    }

    #endregion // ContentModified

    #endregion // EventHandler Classes
}
