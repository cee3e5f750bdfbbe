/*
 * Adds hover controls to the tiles of a live tile view by hooking the UI element creation pass:
 * after a tile area has built its children, a strip of delete, duplicate and optional edit buttons
 * is laid over each selected tile, and tiles can be given balloon tooltips. The strip sizes its
 * width from the largest button image and stacks the buttons vertically inside its own rectangle,
 * using a padding that depends on the tile size. A click goes from TileButtonUIElement.OnClick to
 * the strip's handler and then to this filter's handler, which raises TileButtonClicked with the
 * tile and the button type. The ShowEditButton and ShowTileTips settings are read only when child
 * elements are created, so changing them affects the next element pass.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using System.Drawing;
using Infragistics.Win.UltraWinLiveTileView;
using Infragistics.Win.UltraWinLiveTileView.UIElements;

namespace Infragistics.Win.Design.LiveTileView
{
    /// <summary>
    /// Implements the creation filter interface so it can be attached to a live tile view; only the
    /// after-children hook does work, and the before hook leaves default creation alone.
    /// </summary>
    internal class TileButtonCreationFilter : IUIElementCreationFilter, IDisposable
    {
        #region Private Common Vars

        /// <summary>
        /// Passed to each new button strip at creation time; strips already built keep the value
        /// they were given.
        /// </summary>
        private bool showEditButton;
        /// <summary>
        /// Checked on every after-children pass; when false, a tile's existing ToolTipItem is left
        /// as it is.
        /// </summary>
        private bool showTileTips;

        #endregion // Private Common Vars

        #region Events

        /// <summary>
        /// Raised for a click on any button of any strip this filter created; the sender is the
        /// button element, not the strip or the filter.
        /// </summary>
        public event EventHandler<TileButtonClickEventArgs> TileButtonClicked;
        
        #endregion // Events

        #region Public Properties

        /// <summary>
        /// Setting an equal value returns early; the new value is only used when the next strip is
        /// built.
        /// </summary>
        public bool ShowEditButton
        {
            get { return this.showEditButton; }
            set
            {
                if (this.showEditButton == value)
                    return;
                this.showEditButton = value;
            }
        }

        /// <summary>
        /// Same early return on an equal value; read each time a tile element creates its children.
        /// </summary>
        public bool ShowTileTips
        {
            get { return this.showTileTips; }
            set
            {
                if (this.showTileTips == value)
                    return;
                this.showTileTips = value;
            }
        }
        #endregion //Public Properties

        #region Private Methods
        #region tileButton_Click
        /// <summary>
        /// Delegates the Click event from the TileButton
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tileButtonStripUIElement_TileButtonClicked(object sender, TileButtonCreationFilter.TileButtonClickEventArgs e)
        {
            // Forwards the strip's event unchanged, so subscribers receive the original button
            // element as sender and the args carrying tile and button type.
            this.TileButtonClicked(sender, e);
        }
        #endregion //tileButton_Click

        #endregion Private Methods

        #region IUIElementCreationFilter Members

        /// <summary>
        /// The dispose method to get rid of this creation filter.
        /// </summary>
        public void Dispose()
        {
            
        }

        /// <summary>
        /// Occurs after an element has created its child elements
        /// </summary>
        /// <param name="parent"></param>
        void IUIElementCreationFilter.AfterCreateChildElements(Infragistics.Win.UIElement parent)
        {
            // A TileUIElement receives a fresh TileToolTipItem each time it rebuilds its children
            // while tips are on.
            if (this.ShowTileTips)
            {
                TileUIElement tileUIElement = parent as TileUIElement;
                if (tileUIElement != null)
                {
                    tileUIElement.ToolTipItem = new TileToolTipItem();
                }
            }

            // Button strips are only added at the tile area level, where the state depiction
            // elements of all tiles are children.
            TileAreaUIElement areaUIElement = parent as TileAreaUIElement;
            if (areaUIElement != null)
            {
                UltraLiveTileView liveTileView = parent.Control as UltraLiveTileView;

                //don't show tile buttons if the tile is being moved/dragged
                Infragistics.Win.UltraWinLiveTileView.Internal.DragManager dragManager = liveTileView.DragManager;
                // While a drag is in progress the method returns before any strip is added, so no
                // tile in the area shows buttons during the drag.
                if (dragManager != null)
                {
                    if (dragManager.IsDragging())
                    {
                        return;
                    }
                }

                // Scans the area's existing children; these were created by the default pass,
                // because BeforeCreateChildElements returns false.
                foreach (UIElement element in areaUIElement.ChildElements)
                {
                    StateDepictionUIElement stateDepiction = element as StateDepictionUIElement;
                    if (stateDepiction != null)
                    {

                        TileBase tile = stateDepiction.GetContext(typeof(TileBase)) as TileBase;
                        // Tests the IsSelected bit of the tile's state flags, so other state bits
                        // set alongside it do not stop the strip from being added.
                        if (tile != null 
                            && (tile.State & Infragistics.Win.UltraWinLiveTileView.UIElements.TileState.IsSelected) == Infragistics.Win.UltraWinLiveTileView.UIElements.TileState.IsSelected)
                        {
                            // Inflating by -8 moves the left and top edges in by 8 and reduces
                            // width and height by 16; for a 120x120 depiction at (0,0) this gives
                            // (8,8) 104x104.
                            Rectangle stateDepictionRect = stateDepiction.Rect;
                            //shrink the rect for the button... better visually
                            stateDepictionRect.Inflate(-8, -8);

                            // The strip takes the area as parent and the tile as its context; the
                            // current ShowEditButton value is copied in here.
                            TileButtonStripUIElement tileButtonStripUIElement = new TileButtonStripUIElement(parent, tile, this.ShowEditButton);
                            tileButtonStripUIElement.TileButtonClicked += new EventHandler<TileButtonCreationFilter.TileButtonClickEventArgs>(tileButtonStripUIElement_TileButtonClicked);

                            // Only the width is replaced, so the strip stays at the shrunk
                            // rectangle's left edge and keeps its shrunk height; with the 104x104
                            // example and a preferred width of 34 the strip is (8,8) 34x104.
                            Rectangle tileButtonsRect = stateDepictionRect;
                            //set the width to the calculated width (from a item element)
                            tileButtonsRect.Width = tileButtonStripUIElement.PreferredWidth;
                            tileButtonStripUIElement.Rect = tileButtonsRect;
                            // The Rect is set before the strip is added, so its buttons are
                            // positioned when the rectangle is assigned.
                            parent.ChildElements.Add(tileButtonStripUIElement);
                        }
                    }
                }
            }
        }

        #endregion

        #region IUIElementCreationFilter Members


        /// <summary>
        /// Occurs before an element has created its child elements
        /// </summary>
        /// <param name="parent"></param>
        bool IUIElementCreationFilter.BeforeCreateChildElements(UIElement parent)
        {
            // Returning false lets the element create its default children, which
            // AfterCreateChildElements then extends.
            return false;
        }
        #endregion

        #region TileButtonStripUIElement Nested class

        /// <summary>
        /// Transparent-backed container over a selected tile that owns the three buttons, lays them
        /// out vertically and re-raises their clicks.
        /// </summary>
        internal class TileButtonStripUIElement : UIElement
        {
            #region Private members

            /// <summary>
            /// Controls whether the edit button is positioned and whether the duplicate button is
            /// placed directly above it.
            /// </summary>
            bool showEditButton;
            TileBase tile = null;
            /// <summary>
            /// Button elements are created lazily by their properties and reused across layout
            /// passes of this strip.
            /// </summary>
            TileButtonUIElement tileButtonUIElementDelete = null;
            TileButtonUIElement tileButtonUIElementDuplicate = null;
            TileButtonUIElement tileButtonUIElementEdit = null;

            #endregion // Private members

            #region Constructor

            /// <summary>
            /// Initialize sets the tile as PrimaryContext, so GetContext lookups through this
            /// element resolve to the tile.
            /// </summary>
            internal TileButtonStripUIElement(UIElement parent, TileBase tile, bool showEditButton)
                : base(parent)
            {
                this.Initialize(tile, showEditButton);
            }

            internal void Initialize(TileBase tile, bool showEditButton)
            {
                this.showEditButton = showEditButton;
                this.tile = tile;

                this.PrimaryContext = this.tile;
            }

            #endregion // Constructor

            #region Private Properties

            /// <summary>
            /// Small tiles get 2 pixels of padding; medium, large, wide and any other size get 5.
            /// </summary>
            private int Padding
            {
                get
                {
                    // just a simple constant
                    switch (this.tile.CurrentSizeResolved)
                    {
                        case TileSize.Medium:
                        case TileSize.Large:
                        case TileSize.Wide:
                            return 5;
                        case TileSize.Small:
                            return 2;
                        default:
                            return 5;
                    }
                }
            }

            #endregion //Private Properties

            #region Internal Properties

            /// <summary>
            /// Width is the widest of the three button images plus padding on both sides, e.g.
            /// button widths 20, 24 and 22 on a medium tile give 24 + 5 * 2 = 34. Reading this
            /// creates all three buttons, including edit even when it is not shown.
            /// </summary>
            internal int PreferredWidth
            {
                get
                {
                    int width;
                    width = this.TileButtonUIElementDelete.PreferredSize.Width;
                    width = System.Math.Max(width, this.TileButtonUIElementDuplicate.PreferredSize.Width);
                    width = System.Math.Max(width, this.TileButtonUIElementEdit.PreferredSize.Width);

                    return width + this.Padding * 2;
                }
            }

            /// <summary>
            /// Created on first access and hooked to the strip's click handler once, so repeated
            /// reads do not add extra subscriptions.
            /// </summary>
            public TileButtonUIElement TileButtonUIElementDelete
            {
                get
                {
                    if (this.tileButtonUIElementDelete == null)
                    {
                        // The strip is passed as parent, so the button belongs to this strip's
                        // element tree.
                        this.tileButtonUIElementDelete = new TileButtonUIElement(this, tile, TileButtonType.Delete);
                        this.tileButtonUIElementDelete.TileButtonClicked += new EventHandler<TileButtonCreationFilter.TileButtonClickEventArgs>(tileButtonUIElement_TileButtonClicked);
                    }
                    return this.tileButtonUIElementDelete;
                }
            }

            public TileButtonUIElement TileButtonUIElementDuplicate
            {
                get
                {
                    if (this.tileButtonUIElementDuplicate == null)
                    {
                        this.tileButtonUIElementDuplicate = new TileButtonUIElement(this, tile, TileButtonType.Duplicate);
                        this.tileButtonUIElementDuplicate.TileButtonClicked += new EventHandler<TileButtonCreationFilter.TileButtonClickEventArgs>(tileButtonUIElement_TileButtonClicked);
                    }
                    return this.tileButtonUIElementDuplicate;
                }
            }

            public TileButtonUIElement TileButtonUIElementEdit
            {
                get
                {
                    if (this.tileButtonUIElementEdit == null)
                    {
                        this.tileButtonUIElementEdit = new TileButtonUIElement(this, tile, TileButtonType.Edit);
                        this.tileButtonUIElementEdit.TileButtonClicked += new EventHandler<TileButtonCreationFilter.TileButtonClickEventArgs>(tileButtonUIElement_TileButtonClicked);
                    }
                    return this.tileButtonUIElementEdit;
                }
            }

            #endregion //Internal Properties

            #region Overrides

            /// <summary>
            /// Indicates the border style of the element--overridden here to always be None
            /// </summary>
            public override UIElementBorderStyle BorderStyle
            {
                get
                {
                    // The getter ignores any value stored by the setter, so the strip never draws
                    // a border.
                    return UIElementBorderStyle.None;
                }
                set
                {
                    base.BorderStyle = value;
                }
            }

            /// <summary>
            /// Always make the background transparent
            /// </summary>
            /// <param name="appearance"></param>
            /// <param name="requestedProps"></param>
            protected override void InitAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
            {
                // Starts from the tile's own appearance for its current state, then overrides only
                // the alpha settings that are still requested.
                IStateProvider stateProvider = this.tile;

                stateProvider.ResolveAppearance(stateProvider.State, ref appearance, ref requestedProps);

                // Each handled flag is cleared from requestedProps so later stages of appearance
                // resolution do not overwrite the value set here.
                if ((Infragistics.Win.AppearancePropFlags.BackColorAlpha & requestedProps) == Infragistics.Win.AppearancePropFlags.BackColorAlpha)
                {
                    appearance.BackColorAlpha = Alpha.UseAlphaLevel;
                    requestedProps &= ~Infragistics.Win.AppearancePropFlags.BackColorAlpha;
                }
                // An alpha level of 175 makes the strip's background partly see-through over the
                // tile.
                if ((Infragistics.Win.AppearancePropFlags.AlphaLevel & requestedProps) == Infragistics.Win.AppearancePropFlags.AlphaLevel)
                {
                    appearance.AlphaLevel = 175;
                    requestedProps &= ~Infragistics.Win.AppearancePropFlags.AlphaLevel;
                }                
            }

            /// <summary>
            /// So we don't change anything when the element is clicked
            /// </summary>
            protected internal override bool OnMouseDown(MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement)
            {
                // Returns true without calling the base, so the base mouse-down handling is
                // skipped for the strip itself.
                return true;
            }

            /// <summary>
            /// Updates the positions of the child elements.
            /// <para/>This method is called whenever the Rect property of 
            /// the element is set.
            /// <para/>This method does not need to be called directly as 
            /// it is performed in the Position property when the Rect value changes.
            /// </summary>
            protected override void PositionChildElements()
            {
                // Delete is always placed first: centred horizontally, aligned to the top, then
                // moved down by the padding.
                TileButtonUIElement element = this.TileButtonUIElementDelete;
                element.Initialize(this.tile);
                int padding = this.Padding;

                Rectangle rect = this.RectInsideBorders;
                Rectangle childRect = new Rectangle(rect.Location, element.PreferredSize);
                DrawUtility.AdjustHAlign(HAlign.Center, ref childRect, rect);
                DrawUtility.AdjustVAlign(VAlign.Top, ref childRect, rect);
                // Example with a strip inner rectangle at Y=0, height 100, buttons 20 high and
                // padding 5: delete lands at Y=5.
                childRect.Y += padding;

                element.Rect = childRect;
                this.ChildElements.Add(element);

                // Edit is placed only when enabled: centred, aligned to the bottom, then moved up
                // by the padding; in the example it lands at Y=100-20-5=75.
                if (this.showEditButton)
                {
                    element = this.TileButtonUIElementEdit;
                    element.Initialize(this.tile);

                    childRect.Size = element.PreferredSize;
                    DrawUtility.AdjustHAlign(HAlign.Center, ref childRect, rect);
                    DrawUtility.AdjustVAlign(VAlign.Bottom, ref childRect, rect);
                    childRect.Y -= padding;

                    element.Rect = childRect;
                    this.ChildElements.Add(element);
                }

                // Duplicate reuses childRect, which still holds edit's position when edit was
                // placed, or delete's position otherwise.
                element = this.TileButtonUIElementDuplicate;
                element.Initialize(this.tile);

                childRect.Size = element.PreferredSize;
                DrawUtility.AdjustHAlign(HAlign.Center, ref childRect, rect);

                // The vertical position of duplicate depends on whether edit occupies the bottom
                // slot.
                if (this.showEditButton)
                {
                    // Placed directly above edit and then raised by the padding below, giving
                    // Y=75-20-5=50 in the example.
                    childRect.Y = childRect.Top - childRect.Height;
                }
                else
                {
                    // Without edit, duplicate takes the bottom slot, reaching Y=75 in the example
                    // after the padding is subtracted.
                    DrawUtility.AdjustVAlign(VAlign.Bottom, ref childRect, rect);
                }
                childRect.Y -= padding;

                element.Rect = childRect;
                this.ChildElements.Add(element);
            }

            #endregion // Overrides
        
            #region Private methods

            /// <summary>
            /// Delegates the Click event from the TileButton
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void tileButtonUIElement_TileButtonClicked(object sender, TileButtonCreationFilter.TileButtonClickEventArgs e)
            {
                // Re-raises a button click to whoever subscribed on the strip, which is the
                // creation filter's handler.
                this.TileButtonClicked(sender, e);
            }

            #endregion // Private methods

            #region Events

            /// <summary>
            /// Raised when one of the tile buttons is clicked.
            /// </summary>
            public event EventHandler<TileButtonClickEventArgs> TileButtonClicked;

            #endregion // Events
        }
        #endregion //TileButtonStripUIElement Nested class

        #region TileButtonUIElement Nested List

        /// <summary>
        /// A borderless button showing a cached image chosen by button type, tile size and
        /// hot-track state; a click reports its tile and type.
        /// </summary>
        internal class TileButtonUIElement : ButtonUIElementBase
        {
            #region Private Members

            /// <summary>
            /// Backing delegate for the TileButtonClicked event, which uses explicit add and remove
            /// accessors over this field.
            /// </summary>
            System.EventHandler<TileButtonClickEventArgs> tileButtonClicked;
            private TileButtonType tileButtonType;
            private TileBase tile;

            #endregion // Private Members

            #region Constructor

            internal TileButtonUIElement(UIElement parent, TileBase tile, TileButtonType tileButtonType)
                : base(parent)
            {
                Initialize(tile, tileButtonType);
            }

            /// <summary>
            /// Also replaces the ToolTipItem, so each call assigns a new TileButtonToolTipItem to
            /// the button.
            /// </summary>
            private void Initialize(TileBase tile, TileButtonType tileButtonType)
            {
                this.tileButtonType = tileButtonType;
                this.tile = tile;

                this.PrimaryContext = this.tile;
                this.ToolTipItem = new TileButtonToolTipItem();
            }

            /// <summary>
            /// Re-binds the button to a tile while keeping its existing type; the strip calls this
            /// on every layout pass.
            /// </summary>
            internal void Initialize(TileBase tile)
            {
                Initialize(tile, this.TileButtonType);
            }

            #endregion // Constructor

            #region Private Properties

            /// <summary>
            /// Maps button type and tile size to a cached image, with a hot-tracked variant when
            /// the mouse is over the button.
            /// </summary>
            private CachedImages ImageType
            {
                get
                {
                    bool isHotTracked = base.IsHotTracked;

                    // CurrentSizeResolved is read on every call, so the image follows size changes
                    // of the tile.
                    TileSize size = this.tile.CurrentSizeResolved;

                    switch (this.TileButtonType)
                    {
                        case TileButtonType.Delete:
                            switch (size)
                            {
                                case TileSize.Small:
                                    return (isHotTracked )
                                           ? CachedImages.DeleteButtonSmallHotTracked
                                           : CachedImages.DeleteButtonSmall;

                                // Medium and wide tiles share the medium images in every branch.
                                case TileSize.Medium:
                                case TileSize.Wide:
                                    return ((isHotTracked)
                                            ? CachedImages.DeleteButtonMediumHotTracked
                                            : CachedImages.DeleteButtonMedium);

                                case TileSize.Large:
                                    return (isHotTracked)
                                           ? CachedImages.DeleteButtonLargeHotTracked
                                           : CachedImages.DeleteButtonLarge;

                                // Any size not listed falls back to the small images.
                                default:
                                    return (isHotTracked)
                                           ? CachedImages.DeleteButtonSmallHotTracked
                                           : CachedImages.DeleteButtonSmall;
                            }

                        case TileButtonType.Duplicate:
                            switch (size)
                            {
                                case TileSize.Small:
                                    return (isHotTracked)
                                           ? CachedImages.DuplicateButtonSmallHotTracked
                                           : CachedImages.DuplicateButtonSmall;

                                case TileSize.Medium:
                                case TileSize.Wide:
                                    return (isHotTracked)
                                           ? CachedImages.DuplicateButtonMediumHotTracked
                                           : CachedImages.DuplicateButtonMedium;

                                case TileSize.Large:
                                    return (isHotTracked)
                                           ? CachedImages.DuplicateButtonLargeHotTracked
                                           : CachedImages.DuplicateButtonLarge;

                                default:
                                    return (isHotTracked)
                                           ? CachedImages.DuplicateButtonSmallHotTracked
                                           : CachedImages.DuplicateButtonSmall;
                            }

                        case TileButtonType.Edit:
                            switch (size)
                            {
                                case TileSize.Small:
                                    return (isHotTracked)
                                           ? CachedImages.EditButtonSmallHotTracked
                                           : CachedImages.EditButtonSmall;

                                case TileSize.Medium:
                                case TileSize.Wide:
                                    return (isHotTracked)
                                           ? CachedImages.EditButtonMediumHotTracked
                                           : CachedImages.EditButtonMedium;

                                case TileSize.Large:
                                    return (isHotTracked)
                                           ? CachedImages.EditButtonLargeHotTracked
                                           : CachedImages.EditButtonLarge;

                                default:
                                    return (isHotTracked)
                                           ? CachedImages.EditButtonSmallHotTracked
                                           : CachedImages.EditButtonSmall;
                            }

                        // A button type other than delete, duplicate or edit throws
                        // NotSupportedException, which also affects PreferredSize and
                        // InitAppearance.
                        default:
                            throw new System.NotSupportedException();
                    }
                }
            }

            #endregion //Private Properties

            #region Internal Properties

            /// <summary>
            /// Size is the cached image's size plus the border widths for this element's border
            /// style and sides, so it can differ between hot-tracked and normal images.
            /// </summary>
            internal Size PreferredSize
            {
                get
                {
                    UIElementBorderWidths borderWidths = DrawUtility.CalculateBorderWidths(this.BorderStyle, this.BorderSides);

                    Size size = LiveTileViewDesignerUtils.GetCachedImage(this.ImageType).Size;

                    // Left and right borders add to width, top and bottom to height.
                    size.Width += borderWidths.Left + borderWidths.Right;
                    size.Height += borderWidths.Top + borderWidths.Bottom;

                    return size;
                }
            }

            public TileButtonType TileButtonType
            {
                get
                {
                    return this.tileButtonType;
                }
            }

            #endregion //Internal Properties

            #region Overrides

            /// <summary>
            /// Indicates the border style of the element--overridden to be nothing for this element
            /// </summary>
            public override UIElementBorderStyle BorderStyle
            {
                get
                {
                    return UIElementBorderStyle.None;
                }
                set
                {
                    base.BorderStyle = value;
                }
            }

            /// <summary>
            /// We override this to make it a silver button
            /// </summary>
            public override UIElementButtonStyle ButtonStyle
            {
                // A fixed style with no setter, so the button's look comes from the background
                // image set in InitAppearance.
                get { return UIElementButtonStyle.Borderless; }
            }

            /// <summary>
            /// Handles initialising the button's appearances
            /// </summary>
            /// <param name="appearance"></param>
            /// <param name="requestedProps"></param>
            protected override void InitAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
            {
                // The background image is the same cached image used for PreferredSize, keeping
                // drawn and measured sizes in step.
                if ((Infragistics.Win.AppearancePropFlags.ImageBackground & requestedProps) == Infragistics.Win.AppearancePropFlags.ImageBackground)
                {
                    appearance.ImageBackground = LiveTileViewDesignerUtils.GetCachedImage(this.ImageType);
                    requestedProps &= ~Infragistics.Win.AppearancePropFlags.ImageBackground;
                }

                // make sure we are 100% opaque
                if ((Infragistics.Win.AppearancePropFlags.BackColorAlpha & requestedProps) == Infragistics.Win.AppearancePropFlags.BackColorAlpha)
                {
                    // Forces full opacity on the button so it is not drawn with the strip's
                    // partial transparency.
                    appearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
                    requestedProps &= ~Infragistics.Win.AppearancePropFlags.BackColorAlpha;
                }
            }

            /// <summary>
            /// Indicates whether the element should display hot tracking
            /// </summary>
            protected override bool IsButtonStyleMouseActive
            {
                // Always true, so the button reacts to the mouse and ImageType can switch to its
                // hot-tracked image.
                get
                {
                    // override to always react to the mouse
                    return true;
                }
            }

            /// <summary>
            /// Raises the TileButtonClicked event for the tile.
            /// </summary>
            protected internal override void OnClick()
            {
                // Builds new args from the button's current tile and type on each click and
                // invokes the delegate with this button as sender.
                TileButtonClickEventArgs e = new TileButtonClickEventArgs(this.tile, this.TileButtonType);
                this.tileButtonClicked(this, e);
            }

            /// <summary>
            /// So we don't change anything when the element is clicked
            /// </summary>
            protected internal override bool OnMouseDown(MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement)
            {
                return true;
            }

            #endregion // Overrides

            #region event

            /// <summary>
            /// Subscriptions go straight onto the private delegate; the strip subscribes once, when
            /// it creates each button.
            /// </summary>
            public event EventHandler<TileButtonClickEventArgs> TileButtonClicked
            {
                add
                {
                    this.tileButtonClicked += value;
                }
                remove
                {
                    this.tileButtonClicked -= value;
                }
            }

            #endregion // event

        }
        #endregion //TileButtonUIElement Nested List

        #region DeleteTile Event Args

        /// <summary>
        /// Carries the clicked button's tile and type, letting one handler tell delete, duplicate
        /// and edit clicks apart.
        /// </summary>
        internal class TileButtonClickEventArgs : EventArgs
        {
            private TileBase tile;
            private TileButtonType tileButtonType;

            internal TileButtonClickEventArgs(TileBase tile, TileButtonType tileButtonType)
            {
                this.tile = tile;
                this.tileButtonType = tileButtonType;
            }

            /// <summary>
            /// Gets the tile that be delete.
            /// </summary>
            public TileBase Tile
            {
                get { return this.tile; }
            }
            public TileButtonType TileButtonType
            {
                get { return this.tileButtonType; }
            }
        }

        #endregion // DeleteTile Event Args

        #region TileToolTipItem
        /// <summary>
        /// Provides ToolTips for the Live Tile
        /// </summary>
        internal class TileToolTipItem : IToolTipItem
        {
            #region IToolTipItem Members

            /// <summary>
            /// Returns a balloon tip for tile elements that have a tile, and the supplied default
            /// for any other element or a null tile.
            /// </summary>
            public ToolTipInfo GetToolTipInfo(Point mousePosition, UIElement element, UIElement previousToolTipElement, ToolTipInfo toolTipInfoDefault)
            {

                TileUIElement tileElement = element as TileUIElement;
                if (tileElement != null)
                {
                    Infragistics.Win.UltraWinLiveTileView.TileBase tile = tileElement.Tile;
                    if (tile != null)
                    {
                        ToolTipInfo info = new ToolTipInfo(mousePosition);
                        info.DisplayStyle = ToolTipDisplayStyle.BalloonTip;
                        // Live tiles get a formatted resource string; any other tile type shows
                        // its ToString text only.
                        LiveTile liveTile = tile as LiveTile;
                        if (liveTile != null)
                        {
                            // The format arguments are the tile's text followed by the frame
                            // counts of its default view for medium, wide and large sizes.
                            info.ToolTipText = Infragistics.Shared.SR.GetString(
                                "LiveTileDesigner_LiveTile_ToolTip", 
                                new object[] { tile.ToString(), liveTile.DefaultView.MediumFrames.Count, liveTile.DefaultView.WideFrames.Count, liveTile.DefaultView.LargeFrames.Count });
                        }
                        else
                        {
                            info.ToolTipText = tile.ToString();
                        }
                        return info;
                    }
                }

                // Falling through hands back the caller's default info unchanged.
                return toolTipInfoDefault;
            }

            #endregion
        }
        #endregion // TileToolTipItem
    
        #region TileButtonToolTipItem
        /// <summary>
        /// Provides ToolTips for the Live Tile
        /// </summary>
        internal class TileButtonToolTipItem : IToolTipItem
        {
            #region IToolTipItem Members

            /// <summary>
            /// Gives each tile button a balloon tip whose text is looked up by the button's type.
            /// </summary>
            public ToolTipInfo GetToolTipInfo(Point mousePosition, UIElement element, UIElement previousToolTipElement, ToolTipInfo toolTipInfoDefault)
            {

                TileButtonUIElement tileButtonUIElement = element as TileButtonUIElement;
                if (tileButtonUIElement != null)
                {
                    TileButtonType tileButtonType = tileButtonUIElement.TileButtonType;

                    ToolTipInfo info = new ToolTipInfo(mousePosition);
                    info.DisplayStyle = ToolTipDisplayStyle.BalloonTip;

                    // The enum value is formatted by name, so the Delete type looks up
                    // LiveTileDesigner_TileButton_ToolTip_Delete; a new button type needs a
                    // matching resource entry.
                    string resourceName = string.Format( "LiveTileDesigner_TileButton_ToolTip_{0}", tileButtonType);
                    info.ToolTipText = Infragistics.Shared.SR.GetString(resourceName);

                    return info;
                }

                // Elements other than tile buttons get the default tooltip info.
                return toolTipInfoDefault;
            }

            #endregion
        }
        #endregion // TileButtonToolTipItem  
    }
}
