/*
 * Draws and edits a tile's custom content. The control element places one child per content
 * element at its Location offset by the editor's ClientArea. Round the active element it adds a
 * selector frame, widened by Thickness. It paints the margin, a dotted grid and a placeholder for
 * each image element without an image. On mouse down the selector records the start location and
 * grab offset, sets IsDragging and listens to the editor's KeyDown. Mouse moves then reposition
 * the element. Mouse up or Escape ends the drag and stops listening; Escape also restores the
 * location and sets CanceledDrag. DefaultImages lazily creates and owns the placeholder bitmap.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Infragistics.Win.UltraWinLiveTileView;
using Infragistics.Win.UltraWinLiveTileView.UIElements;

namespace Infragistics.Win.Design.LiveTileView
{
    #region Delegates

    internal delegate void GridPosChangedHandler( object sender, GridPosChangedEventArgs e );
    internal delegate void ActiveElementChangedHandler( object sender, ActiveElementChangedEventArgs e );
    internal delegate void ContentModifiedHandler( object sender, ContentModifiedEventArgs e );
    internal delegate void SimplePropChangeHandler( object sender, string propName );

    #endregion // Delegates

    #region CustomContentEditorUIElement Class

    /// <summary>
    /// The control element of the <see cref="CustomContentEditor"/>: the content's background inside a border and
    /// margin, the grid, the content's elements at their locations and a selector round the active element.
    /// </summary>
    internal class CustomContentEditorUIElement : ControlUIElementBase
    {
        #region Constructor

        /// <summary>
        /// The parent argument is not passed on; the base receives the editor and null.
        /// </summary>
        internal CustomContentEditorUIElement( UIElement parent, CustomContentEditor editor )
            : base( editor, null )
        {
        }

        #endregion // Constructor

        #region Properties

        private CustomContentEditor Editor
        {
            get { return (CustomContentEditor)this.Control; }
        }

        #endregion // Properties

        #region Overrides

        protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
        {
            // The editor resolves this element's appearance.
            this.Editor.ResolveAppearance( ref appearance, ref requestedProps );
        }

        protected override void PositionChildElements()
        {
            // The collection is replaced on each layout, so all children are rebuilt from the
            // current elements; the early return below leaves it empty.
            this.childElementsCollection = new UIElementsCollection();

            CustomContentEditor editor = this.Editor;
            // Without Content, Elements is not read, and no children are made, not even a
            // selector.
            LiveTileContentElementsCollection elements = editor.Content != null ? editor.Elements : null;

            if ( elements == null )
                return;

            foreach ( LiveTileContentElementBase element in elements )
            {
                Rectangle rect = this.GetElementRect( element );

                // Every element that is not a text element must be an image element, since the
                // cast below throws for any other kind.
                if ( element is LiveTileContentTextElement )
                    this.ChildElements.Add( new TileTextUIElement( this, (LiveTileContentTextElement)element ) { Rect = rect } );
                else
                    this.ChildElements.Add( new TileImageUIElement( this, (LiveTileContentImageElement)element ) { Rect = rect } );
            }

            if ( editor.ActiveElement != null )
            {
                Rectangle selectorRect = this.GetElementRect( editor.ActiveElement );
                // For example, an element at (10,10) sized 40 x 20 gets a selector of (7,7) sized
                // 46 x 26, a frame three pixels wide round it.
                selectorRect.Inflate( SelectorUIElement.Thickness, SelectorUIElement.Thickness );
                this.ChildElements.Add( new SelectorUIElement( this, editor.ActiveElement ) { Rect = selectorRect } );
            }
        }

        /// <summary>
        /// Draws the border and margin, the grid and placeholders for image elements that have no image.
        /// </summary>
        protected override void DrawForeground( ref UIElementDrawParams drawParams )
        {
            CustomContentEditor editor = this.Editor;
            Rectangle clientArea = editor.ClientArea;
            Graphics graphics = drawParams.Graphics;

            // The margin is this element's rectangle minus the client area, filled with
            // MarginColor.
            using ( Region margin = new Region( this.Rect ) )
            using ( Brush brush = new SolidBrush( editor.MarginColor ) )
            {
                margin.Exclude( clientArea );
                graphics.FillRegion( brush, margin );
            }

            if ( editor.ShowGrid )
            {
                Size gridSize = editor.GridSize;

                using ( Pen pen = new Pen( editor.GridLineColor ) { DashStyle = DashStyle.Dot } )
                {
                    // Lines start at the client area's left and top edges and step by the grid
                    // size. For example, a client area 100 wide with a grid 30 wide gets lines at
                    // offsets 0, 30, 60 and 90. Each line ends one pixel short, so it stays inside
                    // the area.
                    for ( int x = clientArea.Left; x < clientArea.Right; x += gridSize.Width )
                        graphics.DrawLine( pen, x, clientArea.Top, x, clientArea.Bottom - 1 );

                    for ( int y = clientArea.Top; y < clientArea.Bottom; y += gridSize.Height )
                        graphics.DrawLine( pen, clientArea.Left, y, clientArea.Right - 1, y );
                }
            }

            // The grid is drawn even without content, but the elements need it.
            if ( editor.Content == null )
                return;

            foreach ( LiveTileContentElementBase element in editor.Elements )
            {
                LiveTileContentImageElement imageElement = element as LiveTileContentImageElement;

                // The placeholder is stretched to fill the element's rectangle.
                if ( imageElement != null && imageElement.Image == null )
                    graphics.DrawImage( editor.Images.NoImage, this.GetElementRect( element ) );
            }
        }

        #endregion // Overrides

        #region GetElementRect

        internal Rectangle GetElementRect( LiveTileContentElementBase element )
        {
            Rectangle clientArea = this.Editor.ClientArea;

            // Location is relative to the client area. For example, a client area at (8,8) and an
            // element at (20,5) sized 40 x 20 give (28,13,40,20).
            return new Rectangle( clientArea.X + element.Location.X, clientArea.Y + element.Location.Y, element.Size.Width, element.Size.Height );
        }

        #endregion // GetElementRect
    }

    #endregion // CustomContentEditorUIElement Class

    #region SelectorUIElement Class

    /// <summary>
    /// The frame round the active element. A mouse down on it starts dragging the element, which follows the
    /// pointer (snapped to the grid when the editor snaps); Escape puts the element back and mouse up ends the drag.
    /// </summary>
    internal class SelectorUIElement : UIElement
    {
        #region Members

        internal const int Thickness = 3;

        /// <summary>
        /// The pointer's distance from the element's top-left corner when dragging began, so the
        /// element keeps the same spot under the pointer.
        /// </summary>
        private Size dragOffset;
        private Point originalLocation;

        #endregion // Members

        #region Constructor

        internal SelectorUIElement( UIElement parent, LiveTileContentElementBase element )
            : base( parent )
        {
            this.PrimaryContext = element;
        }

        #endregion // Constructor

        #region Properties

        private CustomContentEditor Editor
        {
            get { return (CustomContentEditor)this.Control; }
        }

        private LiveTileContentElementBase Element
        {
            get { return (LiveTileContentElementBase)this.PrimaryContext; }
        }

        #endregion // Properties

        #region Overrides

        protected override void DrawBorders( ref UIElementDrawParams drawParams )
        {
            Rectangle rect = this.Rect;

            // A one-pixel dashed frame; Width - 1 and Height - 1 keep it inside Rect.
            using ( Pen pen = new Pen( this.Editor.GridLineColor, 1 ) { DashStyle = DashStyle.Dash } )
                drawParams.Graphics.DrawRectangle( pen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1 );
        }

        protected internal override bool OnMouseDown( MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement )
        {
            // Only the left button starts a drag; returning false leaves other buttons to other
            // handling.
            if ( e.Button != MouseButtons.Left )
                return false;

            Rectangle clientArea = this.Editor.ClientArea;

            this.originalLocation = this.Element.Location;
            // For example, with the client area at (8,8), the element at (20,10) and a click at
            // (35,25), the offset is (7,7).
            this.dragOffset = new Size( e.X - clientArea.X - this.originalLocation.X, e.Y - clientArea.Y - this.originalLocation.Y );
            this.Editor.IsDragging = true;
            // Subscribed on every drag start and removed in EndDrag, so Escape is only heard
            // during a drag.
            this.Editor.KeyDown += new KeyEventHandler( this.OnEditorKeyDown );

            // Capturing the mouse sends the following moves and the mouse up here even when the
            // pointer leaves the frame.
            captureMouseForElement = this;
            return true;
        }

        protected internal override bool OnMouseMove( MouseEventArgs e )
        {
            CustomContentEditor editor = this.Editor;

            // After Escape or mouse up IsDragging is false, so further moves no longer shift the
            // element.
            if ( !editor.IsDragging || e.Button != MouseButtons.Left )
                return false;

            Point adjustedLocation;
            // The pointer minus the grab offset is where the element's corner should go, in
            // control coordinates. The editor adjusts that point, and ClientLocationFromPoint
            // converts the result before it is stored as the client-relative Location.
            editor.GridLocationFromPoint( e.Location - this.dragOffset, out adjustedLocation );

            this.Element.Location = editor.ClientLocationFromPoint( adjustedLocation );
            return true;
        }

        protected internal override bool OnMouseUp( MouseEventArgs e )
        {
            this.EndDrag();
            return false;
        }

        #endregion // Overrides

        #region Private Methods

        private void OnEditorKeyDown( object sender, KeyEventArgs e )
        {
            // Escape only acts while dragging; the handler stays attached only between mouse down
            // and EndDrag.
            if ( e.KeyCode != Keys.Escape || !this.Editor.IsDragging )
                return;

            // The location is restored before EndDrag. CanceledDrag is set on the editor and is
            // not reset here.
            this.Element.Location = this.originalLocation;
            this.Editor.CanceledDrag = true;
            this.EndDrag();
        }

        private void EndDrag()
        {
            this.Editor.IsDragging = false;
            // A new delegate for the same instance and method equals the one added in OnMouseDown,
            // so this detaches it; a second removal does nothing.
            this.Editor.KeyDown -= new KeyEventHandler( this.OnEditorKeyDown );
        }

        #endregion // Private Methods
    }

    #endregion // SelectorUIElement Class

    #region DefaultImages Class

    /// <summary>
    /// The placeholder images the custom content editor draws, e.g. for an image element without an image.
    /// </summary>
    internal class DefaultImages : IDisposable
    {
        #region Members

        private Bitmap noImage;

        #endregion // Members

        #region NoImage

        /// <summary>
        /// A 32 x 32 placeholder: a light fill with a cross.
        /// </summary>
        internal Image NoImage
        {
            get
            {
                // Created on first read and reused afterwards; callers must not dispose it,
                // because Dispose here releases it.
                if ( this.noImage == null )
                {
                    this.noImage = new Bitmap( 32, 32 );

                    using ( Graphics graphics = Graphics.FromImage( this.noImage ) )
                    {
                        graphics.Clear( Color.Gainsboro );
                        // The frame and both diagonals run to 31, the last pixel of the 32 x 32
                        // bitmap.
                        graphics.DrawRectangle( Pens.DimGray, 0, 0, 31, 31 );
                        graphics.DrawLine( Pens.DimGray, 0, 0, 31, 31 );
                        graphics.DrawLine( Pens.DimGray, 31, 0, 0, 31 );
                    }
                }

                return this.noImage;
            }
        }

        #endregion // NoImage

        #region Dispose

        /// <summary>
        /// Releases the images.
        /// </summary>
        public void Dispose()
        {
            // After Dispose, the next read of NoImage creates a fresh bitmap.
            if ( this.noImage != null )
            {
                this.noImage.Dispose();
                this.noImage = null;
            }
        }

        #endregion // Dispose
    }

    #endregion // DefaultImages Class
}
