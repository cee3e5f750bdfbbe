/*
 * Builds a designer panel that renders a preview image for every tile template it can find. The
 * user can double-click a template or drag it out of one of four grouped list views. On first use,
 * template discovery scans the loaded assemblies. Each type it finds is placed on a private,
 * oversized tile view, and that view's tile element is painted into a bitmap; the resulting
 * entries are sorted into the Medium, Wide, Large and Others lists. A scale combo, backed by
 * isolated storage settings, sizes the list images, and the value is saved on dispose. The mouse
 * handlers and QueryContinueDrag share the last left-button point and a drag indicator manager to
 * run copy drags and raise the three events.
 */
namespace Infragistics.Win.Design.LiveTileView
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Reflection;
    using System.Text;
    using System.Windows.Forms;

    using Infragistics.Shared;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinEditors;
    using Infragistics.Win.UltraWinExplorerBar;
    using Infragistics.Win.UltraWinListView;
    using Infragistics.Win.UltraWinLiveTileView;
    using Infragistics.Win.UltraWinLiveTileView.Internal;
    using Infragistics.Win.UltraWinLiveTileView.UIElements;

    /// <summary>
    /// A control that is used to preview template types and drag them to the <see cref="Infragistics.Win.UltraWinLiveTileView.UltraLiveTileView"/> on the design form.
    /// </summary>
    internal class TemplatePickerUserControl :
        UserControl 
    {
        #region Constants
        
        /// <summary>
        /// Public key token used to identify the control library's assemblies.
        /// </summary>
        public const string IGString = "PublicKeyToken=7dd5c3163f2cd0cb";

        /// <summary>
        /// Required amount of padding for the control wide enough to wrap all UltraListViews.
        /// </summary>
        public const int PREFERRED_WIDTH_PADDING = 28;

        /// <summary>
        /// Default scaling value.
        /// </summary>
        public const float DEFAULT_SCALING = 1f;

        #endregion //Constants
        
        #region Private Vars
        
        /// <summary>
        /// Listbar whose four groups, keyed Medium, Wide, Large and Others in InitializeComponent,
        /// each host one list view through a container control. The constructor,
        /// LocalizeControlStrings and VerifyOthersTileListViewVisibility all look groups up by
        /// those keys, so the keys must stay in step with the designer code.
        /// </summary>
        private UltraExplorerBar ultraExplorerBar1;
        private UltraExplorerBarContainerControl ultraExplorerBarContainerControl1;
        private UltraExplorerBarContainerControl ultraExplorerBarContainerControl2;
        private UltraExplorerBarContainerControl ultraExplorerBarContainerControl3;
        /// <summary>
        /// Each of the Medium, Wide and Large lists holds content types of one size only, which
        /// lets InitItemSizes size every item from the first one.
        /// </summary>
        private UltraListView ulvMedium;
        private UltraListView ulvWide;
        private UltraListView ulvLarge;
        private UltraExplorerBarContainerControl ultraExplorerBarContainerControl4;
        /// <summary>
        /// Holds the StaticTile and LiveTile entries in its Static and Live groups. It is the only
        /// list given the image-area creation filter and the scaling draw filter.
        /// </summary>
        private UltraListView ulvOthers;
        /// <summary>
        /// Cache filled lazily by the TileTemplateTypes property. Building it renders one bitmap
        /// per template, so it is built once and cleared on dispose.
        /// </summary>
        private TileTemplateTypeEntry[] tileTemplateTypes;
        /// <summary>
        /// Private rendering surface that is never placed on the form and is used only to paint
        /// preview bitmaps. It is separate from the view passed to the constructor; from that view
        /// only the resolution scale is copied.
        /// </summary>
        private UltraWinLiveTileView.UltraLiveTileView ultraLiveTileView;
        /// <summary>
        /// Set only between the start of a drag in MouseMove and the drop, cancel or mouse up that
        /// hides and disposes it. It is null at all other times, and each cleanup path checks for
        /// null first.
        /// </summary>
        private DragDropIndicatorManager dragDropIndicatorManager;
        /// <summary>
        /// Created on first access of the DrawFilter property; holds the factor by which preview
        /// images are drawn.
        /// </summary>
        private ListViewImageSizeDrawFilter drawFilter;
        /// <summary>
        /// Drop-down list of scale factors. Its Value is read first by the Scale property, and its
        /// ValueChanged handler is hooked only after the initial selection is made.
        /// </summary>
        private UltraComboEditor cmbScale;
        /// <summary>
        /// Client point of the last left-button press in a list view. It is null when no press is
        /// pending, which stops MouseMove from starting a drag; MouseUp, MouseLeave and the end of
        /// a drag all reset it.
        /// </summary>
        private System.Drawing.Point? lastMouseDownPoint = null;
        /// <summary>
        /// Offset from the cursor to the top-left corner of the dragged image. The initial value is
        /// replaced by SetDragOffsetPoint before each drag indicator is built, unless that method
        /// returns early.
        /// </summary>
        private Point dragOffsetPoint = new Point(5, 5);
        /// <summary>
        /// Persists the chosen scale under the Scale key. The value is written to the settings on
        /// every combo change, but saved and released only in Dispose.
        /// </summary>
        private IsolatedStorageSettings settings;
        private IContainer components;
        /// <summary>
        /// Starts true, so the Others group is visible unless a caller turns it off through
        /// ShowOthersGroup.
        /// </summary>
        private bool showOthersGroup = true;

        #endregion //Private Vars

        #region Events

        /// <summary>
        /// Event that is triggered when a <see cref="TileTemplateTypeEntry"/> is double clicked in one of the UltraListViews.
        /// </summary>
        public event TileTemplateDoubleClickHandler TileTemplateDoubleClick;

        /// <summary>
        /// Event that is triggered when a <see cref="TileTemplateTypeEntry"/> is being dragged from one of the UltraListViews, but the operation is cancelled.
        /// </summary>
        public event TileTemplateDragCancelledHandler TileTemplateDragCancelled;

        /// <summary>
        /// Event that is triggered when a <see cref="TileTemplateTypeEntry"/> is being dragged from one of the UltraListViews.
        /// </summary>
        public event TileTemplateDragStartedHandler TileTemplateDragStarted;

        #endregion //Events

        #region Constructor
        /// <summary>
        /// Initializes a new <see cref="TemplatePickerUserControl"/>.
        /// </summary>
        /// <param name="ultraLiveTileView"><see cref="Infragistics.Win.UltraWinLiveTileView.UltraLiveTileView"/> used as the user control's control.</param>
        internal TemplatePickerUserControl(UltraWinLiveTileView.UltraLiveTileView ultraLiveTileView)
        {
            // Must run first, because the list views, the combo and the explorer bar used below
            // are all created here.
            this.InitializeComponent();

            // The selected scale value is stored in and restored from the isolated storage settings.
            settings = IsolatedStorageSettings.GetSettings(@"LiveTileDesigner_TemplatePicker");
            
            // Only ulvOthers gets the creation filter and the draw filter. Reading DrawFilter at
            // this point creates the filter with the scale taken from the stored setting, because
            // the combo is still empty.
            ListViewImageAreaChildElementsCreationFilter creationFilter = new ListViewImageAreaChildElementsCreationFilter();
            ulvOthers.CreationFilter = creationFilter;
            ulvOthers.DrawFilter = DrawFilter;

            // Reset lastMouseDownPoint when the mouse leaves a list so that a stale point is not used.
            ulvMedium.MouseLeave += new EventHandler(this.ultraListView_MouseLeave);
            ulvWide.MouseLeave += new EventHandler(this.ultraListView_MouseLeave);
            ulvLarge.MouseLeave += new EventHandler(this.ultraListView_MouseLeave);
            ulvOthers.MouseLeave += new EventHandler(this.ultraListView_MouseLeave);

            // The field receives a fresh hidden view, while the parameter of the same name is only
            // read for its resolution scale. This must happen before InitListViews, whose template
            // discovery renders every preview through this hidden view.
            this.ultraLiveTileView = new UltraLiveTileView();
            this.InitLiveTileView(ultraLiveTileView);

            // Order matters. The combo is filled and selected from the stored scale before
            // InitListViews, so item sizes are computed with that scale. SortListViews then
            // reorders lists that are already filled, and the captions are localized after the
            // groups exist.
            this.InitScalingCombo();
            this.InitListViews();
            this.SortListViews();
            this.LocalizeControlStrings();

            this.ultraExplorerBar1.Groups["Others"].Settings.AppearancesSmall.HeaderAppearance.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.TemplatesOthers);
            this.ultraExplorerBar1.Groups["Medium"].Settings.AppearancesSmall.HeaderAppearance.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.TemplatesMedium);
            this.ultraExplorerBar1.Groups["Wide"].Settings.AppearancesSmall.HeaderAppearance.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.TemplatesWide);
            this.ultraExplorerBar1.Groups["Large"].Settings.AppearancesSmall.HeaderAppearance.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.TemplatesLarge);
        }

        /// <summary>
        /// Initializes a new <see cref="TemplatePickerUserControl"/> and selects the group matching the size of the <see cref="TileBase"/>.
        /// </summary>
        /// <param name="tile"><see cref="TileBase"/> used to retrieve the <see cref="UltraLiveTileView"/> to pass to the constructor.</param>
        internal TemplatePickerUserControl(UltraWinLiveTileView.TileBase tile) : this(tile.Control)
        {
            // Only a LiveTile preselects a group, chosen by its resolved size: Large, Medium or
            // Wide. Any other size, such as Small, and any other tile type leave the explorer
            // bar's default selection in place.
            if (tile is LiveTile)
            {
                switch (tile.CurrentSizeResolved)
                {
                    case UltraWinLiveTileView.TileSize.Large: this.ultraExplorerBar1.Groups["Large"].Selected = true; break;
                    case UltraWinLiveTileView.TileSize.Medium: this.ultraExplorerBar1.Groups["Medium"].Selected = true; break;
                    case UltraWinLiveTileView.TileSize.Wide: this.ultraExplorerBar1.Groups["Wide"].Selected = true; break;
                }
            }
        }
        #endregion //Constructor

        #region Dispose

        /// <summary>
        /// Releases the resources used by the control and saves the settings.
        /// </summary>
        /// <param name="disposing">True if managed resources should be released.</param>
        protected override void Dispose(bool disposing)
        {
            // Base disposal runs first. The managed cleanup below happens only on an explicit
            // dispose, so the finalizer path neither saves the settings nor disposes the hidden
            // view.
            base.Dispose(disposing);

            if (disposing)
            {
                if (this.components != null)
                    this.components.Dispose();

                // Saving here writes the Scale value stored by cmbScale_ValueChanged. Scale
                // changes made while the control is open therefore reach isolated storage only
                // when it is disposed.
                this.settings.Save();
                this.settings.Dispose();
                this.settings = null;

                if (this.ultraLiveTileView != null)
                {
                    // The hidden rendering view belongs to this control and is not held in
                    // components, so it is disposed explicitly and the field is cleared.
                    this.ultraLiveTileView.Dispose();
                    this.ultraLiveTileView = null;
                }

                // Clearing the cache drops the references to the entries and their preview
                // bitmaps.
                this.tileTemplateTypes = null;
            }
        }

        #endregion //Dispose

        #region Properties

        #region Private Properties

        /// <summary>
        /// Gets a <see cref="ListViewImageSizeDrawFilter"/>.
        /// </summary>
        private ListViewImageSizeDrawFilter DrawFilter
        {
            get
            {
                // Creates the filter once. Its Scale is taken from the Scale property at that
                // moment; InitScalingCombo and cmbScale_ValueChanged later keep it current.
                if (this.drawFilter == null)
                {
                    this.drawFilter = new ListViewImageSizeDrawFilter();
                    this.drawFilter.Scale = this.Scale;
                }

                return this.drawFilter;
            }
        }

        /// <summary>
        /// Gets an array of <see cref="TileTemplateTypeEntry"/>.
        /// </summary>
        private TileTemplateTypeEntry[] TileTemplateTypes
        {
            get
            {
                // The first access calls GetTemplateTypes, which scans assemblies and renders
                // every preview. Later reads return the same array until Dispose clears it.
                if (this.tileTemplateTypes == null)
                    this.tileTemplateTypes = this.GetTemplateTypes();

                return this.tileTemplateTypes;
            }
        }

        #endregion //Private Properties

        #region Internal Properties

        /// <summary>
        /// Gets or sets a value indicating if the "Others" category group should be displayed. <see cref="LiveTile"/>, <see cref="StaticTile"/>, and custom <see cref="TileBase"/> will be in the "Others" category.
        /// </summary>
        internal bool ShowOthersGroup
        {
            get
            {
                return this.showOthersGroup;
            }
            set
            {
                // Assigning the current value does nothing. A change only toggles the Visible flag
                // of the Others explorer group; the items in ulvOthers stay in place.
                if (this.showOthersGroup == value)
                    return;

                this.showOthersGroup = value;

                this.VerifyOthersTileListViewVisibility();
            }
        }

        /// <summary>
        /// Gets the preferred width required to show the whole <see cref="TemplatePickerUserControl"/> without any of the UltraListViews being cut off.
        /// </summary>
        internal int PreferredWidth
        {
            get
            {
                // Width of a large tile in the hidden view's current metrics, plus
                // PREFERRED_WIDTH_PADDING. For example, a large tile 310 pixels wide gives 338,
                // which is the width the control is laid out with in InitializeComponent.
                return this.ultraLiveTileView.Metrics.Current.TileSizeLarge.Width + PREFERRED_WIDTH_PADDING;
            }
        }

        /// <summary>
        /// Get the currently selected scaling value stored in IsolatedStorage.
        /// </summary>
        internal float Scale
        {
            get
            {
                // The value is resolved in this order: the combo's current value, else the stored
                // Scale setting, else DEFAULT_SCALING. During construction the combo is empty, so
                // the first DrawFilter and InitScalingCombo see the stored value or 1.
                object scale = this.cmbScale.Value;

                if (scale == null && settings.CustomProperties.ContainsKey("Scale"))
                {
                    scale = settings.CustomProperties["Scale"];
                }

                if (scale == null)
                    return DEFAULT_SCALING;

                return (float)Convert.ToDouble(scale);
            }
        }
        #endregion //Internal Properties

        #endregion //Properties

        #region Methods

        #region Set UltraListView item visibility

        private void VerifyOthersTileListViewVisibility()
        {
            this.ultraExplorerBar1.Groups["Others"].Visible = this.ShowOthersGroup;
        }
        #endregion //Set UltraListView item visibility

        #region Initialize Controls

        /// <summary>
        /// Initializes the <see cref="UltraLiveTileView"/> that is used to generate images for the UltraListViews.
        /// </summary>
        private void InitLiveTileView(UltraLiveTileView ultraLiveTileView)
        {
            // AssignTileTemplateImage switches on the hidden view's ResolutionScale, so copying
            // the designer view's scale makes the previews use the sample images for that scale.
            this.ultraLiveTileView.ResolutionScale = ultraLiveTileView.ResolutionScale;

            // This size is required to make tiles Wide and Large render properly.
            this.ultraLiveTileView.Size = new Size(10000, 10000);
        }

        /// <summary>
        /// Initializes each of the the <see cref="UltraListView"/> with <see cref="TileTemplateTypeEntry"/> in different categories.
        /// </summary>
        private void InitListViews()
        {
            // Reading TileTemplateTypes here triggers template discovery and preview rendering
            // during construction.
            TileTemplateTypeEntry[] templateEntries = this.TileTemplateTypes;
            UltraListViewItem listViewItem = null;

            foreach (TileTemplateTypeEntry templateEntry in templateEntries)
            {
                listViewItem = new UltraListViewItem();
                // Key and displayed value start as the type name. StaticTile has two entries, so
                // for StaticTile and LiveTile the size is appended to the key: StaticTile at
                // Medium and at Small gives StaticTileMedium and StaticTileSmall. The shown value
                // becomes the size.
                listViewItem.Key = templateEntry.Type.Name;
                listViewItem.Value = listViewItem.Key;
                // The Tag carries the entry that the double-click handler, the drag handlers and
                // the draw filter read back.
                listViewItem.Tag = templateEntry;
                listViewItem.Appearance.Image = templateEntry.Image;

                // StaticTile
                if (templateEntry.Type == typeof(StaticTile))
                {
                    // StaticTile is tested by exact type before the subclass checks. The LiveTile
                    // test comes last; an entry that matches no branch is not added to any list.
                    listViewItem.Key += templateEntry.TileSize;
                    listViewItem.Value = templateEntry.TileSize;

                    this.ulvOthers.Items.Add(listViewItem);
                    // The Static and Live groups are created with these keys for ulvOthers in
                    // InitializeComponent. The item is added to the list before its group is
                    // assigned.
                    listViewItem.Group = this.ulvOthers.Groups["Static"];
                }
                // MediumTileControl
                else if (templateEntry.Type.IsSubclassOf(typeof(LiveTileMediumContentBase)))
                {
                    // Content types go to the list that matches the base class they derive from,
                    // the same classification GetTemplateTypes uses to admit them.
                    this.ulvMedium.Items.Add(listViewItem);
                }
                // WideTileControl
                else if (templateEntry.Type.IsSubclassOf(typeof(LiveTileWideContentBase)))
                {
                    this.ulvWide.Items.Add(listViewItem);
                }
                // LargeTileControl
                else if (templateEntry.Type.IsSubclassOf(typeof(LiveTileLargeContentBase)))
                {
                    this.ulvLarge.Items.Add(listViewItem);
                }
                // LiveTile
                else if (templateEntry.Type == typeof(LiveTile))
                {
                    listViewItem.Key += templateEntry.TileSize;
                    listViewItem.Value = templateEntry.TileSize;

                    this.ulvOthers.Items.Add(listViewItem);
                    listViewItem.Group = this.ulvOthers.Groups["Live"];
                }
            }

            // Sizes are set after every item exists, because InitItemSizes reads the first item of
            // each list and the images of all items in ulvOthers.
            this.InitItemSizes(this.Scale);
        }

        /// <summary>
        /// Initializes the sizes for items in all the <see cref="UltraListView"/>.
        /// </summary>
        /// <param name="scale">The scale.</param>
        private void InitItemSizes(float scale)
        {
            TileTemplateTypeEntry entry = null;
            // SystemInformation.DragSize is the cursor movement the system needs before a drag
            // begins; its width is used below to widen list spacing.
            Size dragOffsetSize = SystemInformation.DragSize;

            // These three lists hold one size of content each, so the first item's image stands
            // for the whole list. ulvOthers mixes sizes and is handled separately below.
            UltraListView[] ultraListViewsBound = { this.ulvMedium, this.ulvWide, this.ulvLarge };

            for (int i = 0; i < ultraListViewsBound.Length; i++)
            {
                UltraListView ultraListView = ultraListViewsBound[i];

                // An empty list keeps the sizes set in InitializeComponent.
                if (ultraListView.Items.Count > 0)
                {
                    // Make sure the spacing width is at least as wide as the drag offset size
                    Size oldSpacing = ultraListView.ViewSettingsIcons.Spacing;
                    // Spacing is increased by the drag width rather than raised to it. An old
                    // width of 2 with a drag width of 4 becomes 6, while an old width of 4 or more
                    // is left as it is. A second call therefore does not widen it again.
                    if (oldSpacing.Width < dragOffsetSize.Width)
                        ultraListView.ViewSettingsIcons.Spacing = new Size(oldSpacing.Width + dragOffsetSize.Width, oldSpacing.Height);

                    // Size the images of the list based on the first item's image and the scale
                    entry = ultraListView.Items[0].Tag as TileTemplateTypeEntry;

                    if (entry != null)
                    {
                        // ImageSize is the first item's bitmap scaled by the chosen factor.
                        // ItemSize adds 16 pixels of height for the caption, the same gap as the
                        // designer defaults: 150x150 images in 150x166 items.
                        Size listSize = LiveTileViewDesignerUtils.ScaleSize(entry.Image.Size, scale);

                        ultraListView.ViewSettingsIcons.ImageSize = listSize;
                        ultraListView.ViewSettingsIcons.ItemSize = new Size(listSize.Width, listSize.Height + 16);
                    }
                }
            }

            // The spacing rule is the same as for the three lists above.
            if (ulvOthers.Items.Count > 0)
            {
                // Make sure the spacing width is at least as wide as the drag offset size
                Size oldSpacing = ulvOthers.ViewSettingsIcons.Spacing;
                if (oldSpacing.Width < dragOffsetSize.Width)
                    ulvOthers.ViewSettingsIcons.Spacing = new Size(oldSpacing.Width + dragOffsetSize.Width, oldSpacing.Height);

                // The Others list mixes Medium and Small previews, so width and height are
                // maximised independently. Images of 150x150 and 70x70 give 150x150, and the two
                // maxima may come from different images.
                Size maxImageSize = Size.Empty;
                Size imageSize = Size.Empty;

                for (int i = 0; i < ulvOthers.Items.Count; i++)
                {
                    entry = ulvOthers.Items[i].Tag as TileTemplateTypeEntry;

                    if (entry != null)
                    {
                        imageSize = entry.Image.Size;

                        if (imageSize.Width > maxImageSize.Width)
                            maxImageSize.Width = imageSize.Width;

                        if (imageSize.Height > maxImageSize.Height)
                            maxImageSize.Height = imageSize.Height;
                    }
                }

                // If no item carries an entry, the maximum stays empty and that empty size is
                // scaled and applied.
                Size listSize = LiveTileViewDesignerUtils.ScaleSize(maxImageSize, scale);

                ulvOthers.ViewSettingsIcons.ImageSize = listSize;
                ulvOthers.ViewSettingsIcons.ItemSize = new Size(listSize.Width, listSize.Height + 16);
            }
        }

        /// <summary>
        /// Sorts all <see cref="TileTemplateTypeEntry"/> in <see cref="UltraListView"/> even though not all of them will be displayed.
        /// </summary>
        private void SortListViews()
        {
            Type entryType = null;
            TileTemplateTypeEntry entry = null;
            List<UltraListViewItem> customItemList = new List<UltraListViewItem>();

            // The same pass runs on all four lists. Items whose type name contains Custom are
            // collected first and then removed and re-added, so they move after the others and
            // keep their relative order. The loop stops at the last item, which is never examined.
            // For example, [A, CustomB, C, CustomD] becomes [A, C, CustomD, CustomB].
            foreach (UltraListViewItem item in this.ulvMedium.Items)
            {
                if (item.Index == this.ulvMedium.Items.Count - 1)
                    break;

                entry = item.Tag as TileTemplateTypeEntry;

                if (entry != null)
                {
                    entryType = entry.Type;

                    if (entryType.Name.Contains("Custom"))
                        customItemList.Add(item);
                }
            }

            // Moving items in a second loop keeps the collection unchanged while it is being
            // enumerated.
            foreach (UltraListViewItem item in customItemList)
            {
                this.ulvMedium.Items.Remove(item);
                this.ulvMedium.Items.Add(item);
            }

            // The holding list is emptied so the next list view starts with no carried-over items.
            customItemList.Clear();

            // Same pass for ulvWide.
            foreach (UltraListViewItem item in this.ulvWide.Items)
            {
                if (item.Index == ulvWide.Items.Count - 1)
                    break;

                entry = item.Tag as TileTemplateTypeEntry;

                if (entry != null)
                {
                    entryType = entry.Type;

                    if (entryType.Name.Contains("Custom"))
                        customItemList.Add(item);
                }
            }

            foreach (UltraListViewItem item in customItemList)
            {
                this.ulvWide.Items.Remove(item);
                this.ulvWide.Items.Add(item);
            }

            customItemList.Clear();

            // Same pass for ulvLarge.
            foreach (UltraListViewItem item in this.ulvLarge.Items)
            {
                if (item.Index == ulvLarge.Items.Count - 1)
                    break;

                entry = item.Tag as TileTemplateTypeEntry;

                if (entry != null)
                {
                    entryType = entry.Type;

                    if (entryType.Name.Contains("Custom"))
                        customItemList.Add(item);
                }
            }

            foreach (UltraListViewItem item in customItemList)
            {
                this.ulvLarge.Items.Remove(item);
                this.ulvLarge.Items.Add(item);
            }

            customItemList.Clear();

            // Same pass for ulvOthers. There, StaticTile and LiveTile names do not contain Custom,
            // so those entries stay where they are.
            foreach (UltraListViewItem item in this.ulvOthers.Items)
            {
                if (item.Index == ulvOthers.Items.Count - 1)
                    break;

                entry = item.Tag as TileTemplateTypeEntry;

                if (entry != null)
                {
                    entryType = entry.Type;

                    if (entryType.Name.Contains("Custom"))
                        customItemList.Add(item);
                }
            }

            foreach (UltraListViewItem item in customItemList)
            {
                this.ulvOthers.Items.Remove(item);
                this.ulvOthers.Items.Add(item);
            }

            customItemList.Clear();
        }
        #endregion //Initialize Controls

        #region GetTemplateTypes

        /// <summary>
        /// Creates an instance of the <paramref name="templateType"/> using its public parameterless constructor.
        /// </summary>
        /// <param name="templateType">Type of the template.</param>
        /// <returns>A new instance of the <paramref name="templateType"/>, or null if there is no parameterless constructor or the type does not derive from LiveTileContentBase.</returns>
        public static LiveTileContentBase TemplateFromType(Type templateType)
        {
            // Only a public instance constructor with no parameters qualifies. The object it
            // builds is returned through as, so a type that does not derive from
            // LiveTileContentBase still gets constructed but yields null.
            ConstructorInfo constructorInfo = templateType.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public, null, Type.EmptyTypes, null);

            if (null == constructorInfo) // constructor could not be found
                return null;

            // Any exception thrown by the constructor comes back wrapped in a
            // TargetInvocationException, because the call goes through reflection.
            return constructorInfo.Invoke(new object[] { }) as LiveTileContentBase;
        }

        /// <summary>
        /// Creates an instance of the <paramref name="staticType"/> using its public parameterless constructor.
        /// </summary>
        /// <param name="staticType">Type of the static.</param>
        /// <returns>A new instance of the <paramref name="staticType"/>, or null if there is no parameterless constructor or the type does not derive from StaticTile.</returns>
        public static StaticTile TemplateFromTypeStatic(Type staticType)
        {
            // Same lookup as TemplateFromType, but the result is cast to StaticTile. It is null
            // when no public parameterless constructor exists or the built object is not a
            // StaticTile.
            ConstructorInfo constructorInfo = staticType.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public, null, Type.EmptyTypes, null);

            if (null == constructorInfo) // constructor could not be found
                return null;

            return constructorInfo.Invoke(new object[] { }) as StaticTile;
        }
        
        /// <summary>
        /// Finds all of the tile content types in all of the assemblies that are referenced by the application and adds them to array of <see cref="TileTemplateTypeEntry"/>.
        /// </summary>
        /// <returns></returns>
        private TileTemplateTypeEntry[] GetTemplateTypes()
        {
            // Entries come out in a fixed order: StaticTile at Medium, StaticTile at Small,
            // LiveTile at Small, then the discovered content types in assembly and type order.
            // Each entry's image is rendered as it is created, so this call is costly.
            List<TileTemplateTypeEntry> tileTemplateTypeEntries = new List<TileTemplateTypeEntry>();

            // The StaticTile and LiveTile entries are added first.
            // static tile addition
            Type entryType = typeof(StaticTile);
            
            TileTemplateTypeEntry entry = new TileTemplateTypeEntry(entryType, this.CreateImage(entryType, TileSize.Medium), TileSize.Medium);
            tileTemplateTypeEntries.Add(entry);

            entry = new TileTemplateTypeEntry(entryType, this.CreateImage(entryType, TileSize.Small), TileSize.Small);
            tileTemplateTypeEntries.Add(entry);
            
            // Live tile addition
            entryType = typeof(LiveTile);
            // LiveTile gets a single Small entry. Its preview falls into the placeholder branch of
            // CreateImage, because TemplateFromType yields no content for it.
            entry = new TileTemplateTypeEntry(entryType, this.CreateImage(entryType, TileSize.Small), TileSize.Small);
            tileTemplateTypeEntries.Add(entry);

            // Every assembly loaded into the current AppDomain is a candidate, so the result
            // depends on what the host has loaded when the control is first built.
            Assembly[] assemblies = System.AppDomain.CurrentDomain.GetAssemblies();

            foreach (Assembly assembly in assemblies)
            {
                // Skip the framework assemblies.
                if (assembly.FullName.Contains("PublicKeyToken=b77a5c561934e089") ||
                    assembly.FullName.Contains("PublicKeyToken=b03f5f7f11d50a3a"))
                    continue;
                
                // Beyond the framework check, an assembly passes only if it references a control
                // library assembly or is the assembly that defines LiveTileContentBase. That keeps
                // the built-in templates and the user assemblies that build on the library.
                if (!ReferencesIGAssembly(assembly) && assembly != typeof(LiveTileContentBase).Assembly)
                    continue;

                // Of the library's own assemblies, only the live tile one is scanned; assemblies
                // outside the library pass this check.
                if (this.IGAssemblyLiveTileViewAssembly(assembly) == false)
                    continue;

                Type[] assemblyTypes = DesignerUtilities.SafeGetAssemblyTypes(assembly);

                foreach (Type assemblyType in assemblyTypes)
                {
                    // Abstract types cannot be constructed for a preview, so they are skipped.
                    if (assemblyType.IsAbstract)
                        continue;

                    // Only concrete subclasses of the medium, wide or large content bases are
                    // kept. Other LiveTileContentBase derivations are ignored.
                    if (!assemblyType.IsSubclassOf(typeof(LiveTileMediumContentBase))
                        && !assemblyType.IsSubclassOf(typeof(LiveTileWideContentBase))
                        && !assemblyType.IsSubclassOf(typeof(LiveTileLargeContentBase)))
                        continue;

                    // If the content does not have a constructor it will not work.
                    if (null == assemblyType.GetConstructor(Type.EmptyTypes))
                        continue;

                    // The size from GetLiveTileSize sets the preview tile's CurrentSize inside
                    // CreateImage and is also stored in the entry.
                    entry = new TileTemplateTypeEntry(assemblyType, CreateImage(assemblyType, this.GetLiveTileSize(assemblyType)), this.GetLiveTileSize(assemblyType));
                    tileTemplateTypeEntries.Add(entry);
                }
            }

            // The returned array becomes the cache held by TileTemplateTypes.
            return tileTemplateTypeEntries.ToArray();
        }

        /// <summary>
        /// Figures out which <see cref="TileSize"/> for the <paramref name="assemblyType"/>.
        /// </summary>
        /// <param name="assemblyType">Type to figure out the <see cref="TileSize"/>.</param>
        /// <returns><see cref="TileSize"/> for the <paramref name="assemblyType"/>.</returns>
        private TileSize GetLiveTileSize(Type assemblyType)
        {
            // Checks run Medium, then Wide, then Large. A type derived from none of them falls
            // back to Small, though GetTemplateTypes only calls this for types that passed its
            // subclass filter.
            if (assemblyType.IsSubclassOf(typeof(LiveTileMediumContentBase)))
                return TileSize.Medium;

            if (assemblyType.IsSubclassOf(typeof(LiveTileWideContentBase)))
                return TileSize.Wide;

            if (assemblyType.IsSubclassOf(typeof(LiveTileLargeContentBase)))
                return TileSize.Large;

            return TileSize.Small;
        }

        /// <summary>
        /// Returns true for any assembly whose full name lacks the library's public key token, and
        /// for library assemblies whose name contains UltraWinLiveTileView. Only the library's
        /// other assemblies are rejected.
        /// </summary>
        private bool IGAssemblyLiveTileViewAssembly(Assembly assembly)
        {
            return 
                false == assembly.FullName.Contains(IGString) ||
                assembly.FullName.Contains("UltraWinLiveTileView");
        }


        /// <summary>
        /// Determines whether the specified assembly references one of the control library's assemblies.
        /// </summary>
        /// <param name="assembly">Assembly to evaluate.</param>
        /// <returns>True if a control library assembly is referenced.</returns>
        public static bool ReferencesIGAssembly(Assembly assembly)
        {
            // Walks the assembly's reference list looking for the library's public key token. The
            // first match returns true; an assembly with no matching references returns false.
            AssemblyName[] referencedAssemblies = assembly.GetReferencedAssemblies();

            foreach (AssemblyName referencedAssembly in referencedAssemblies)
            {
                if (referencedAssembly.FullName.Contains(IGString))
                    return true;
            }

            return false;
        }

        #endregion //GetTemplateTypes

        #region Create Images

        /// <summary>
        /// Initializes an instance of a <paramref name="templateType"/> and creates an image for the instance for the <see cref="UltraListView"/>.
        /// </summary>
        /// <param name="templateType">Type to create the image for.</param>
        /// <param name="currentSize">TileSize to set for the new templateType instance.</param>
        /// <returns>Image for the <see cref="UltraListViewItem.Appearance"/> of the <see cref="UltraListView"/>.</returns>
        private System.Drawing.Image CreateImage(Type templateType, TileSize currentSize)
        {
            // Reuses the hidden view's first group, creating it on the first call, and clears it
            // so that only the tile added below is present when the tile element is looked up.
            TileGroup group = this.ultraLiveTileView.Groups.Count == 0 ?
                this.ultraLiveTileView.Groups.Add() :
                this.ultraLiveTileView.Groups[0];

            group.Tiles.Clear();

            if (templateType == typeof(StaticTile))
            {
                // A StaticTile preview gets placeholder text and the cached logo image. The logo
                // also becomes the small image, but only when the Small size is rendered.
                StaticTile tile = new StaticTile();
                tile.CurrentSize = currentSize;

                tile.DefaultView.Text = "Text";

                Bitmap image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.IG60x60);

                tile.DefaultView.Image.AllResolutions.Image = image;
                
                if (currentSize == TileSize.Small)
                    tile.SmallImage.AllResolutions.Image = image;

                // UseScaleFactor is set on the default view image only, not on the small image
                // assigned above.
                tile.DefaultView.Image.Scaling = ImageScaling.UseScaleFactor;
                
                group.Tiles.Add(tile);
            }
            else
            {
                // The tile is added to the group first; its frame content is filled in afterwards.
                LiveTile tile = new LiveTile();
                tile.CurrentSize = currentSize;
                
                group.Tiles.Add(tile);

                // For LiveTile itself, and for any type without a public parameterless
                // constructor, the result is null, which leads to the placeholder branch below.
                LiveTileContentBase content = TemplateFromType(templateType);
                int imageCount = 0;
                LiveTileTemplateImage liveTileTemplateImage = null;
                int loopCount = 0;

                // Each content kind fills its image slots with sample pictures through
                // AssignTileTemplateImage and then becomes the content of a new frame in the
                // matching frame collection of the tile's default view. The slot index is passed
                // so that templates with several slots get different samples.
                if (content is LiveTileMediumContentBase)
                {
                    imageCount = content.ImageFieldCount;

                    for (loopCount = 0; loopCount < imageCount; loopCount++)
                    {
                        liveTileTemplateImage = content.GetImageField(loopCount);

                        if (liveTileTemplateImage != null)
                            AssignTileTemplateImage(liveTileTemplateImage, loopCount);
                    }

                    // The content is attached after its images are assigned, so the frame starts
                    // with the sample pictures in place.
                    LiveTileFrameMedium mediumTileFrame = tile.DefaultView.MediumFrames.Add();
                    mediumTileFrame.Content = content as LiveTileMediumContentBase;
                }
                else if (content is LiveTileWideContentBase)
                {
                    imageCount = content.ImageFieldCount;

                    for (loopCount = 0; loopCount < imageCount; loopCount++)
                    {
                        liveTileTemplateImage = content.GetImageField(loopCount);

                        if (liveTileTemplateImage != null)
                            AssignTileTemplateImage(liveTileTemplateImage, loopCount);
                    }

                    LiveTileFrameWide wideTileFrame = tile.DefaultView.WideFrames.Add();
                    wideTileFrame.Content = content as LiveTileWideContentBase;
                }
                else if (content is LiveTileLargeContentBase)
                {
                    imageCount = content.ImageFieldCount;

                    for (loopCount = 0; loopCount < imageCount; loopCount++)
                    {
                        liveTileTemplateImage = content.GetImageField(loopCount);

                        if (liveTileTemplateImage != null)
                            AssignTileTemplateImage(liveTileTemplateImage, loopCount);
                    }

                    LiveTileFrameLarge largeTileFrame = tile.DefaultView.LargeFrames.Add();
                    largeTileFrame.Content = content as LiveTileLargeContentBase;
                }
                else if (content == null)
                {
                    // Tiles without displayable content use the logo image as a placeholder.
                    tile.SmallImage.AllResolutions.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.IG60x60);
                }
            }

            // Some custom tiles will not be rendered properly without dirtying the child elements,
            // which forces their respective UIElements to verify themselves.
            this.ultraLiveTileView.UIElement.DirtyChildElements(true);
            // Verifying right after dirtying rebuilds the element tree now, so the TileUIElement
            // searched for next reflects the tile just added.
            this.ultraLiveTileView.UIElement.VerifyChildElements(true);

            // Only the first TileUIElement descendant is taken; with the group cleared above, that
            // is the tile just added. If none is found, the method returns null and the entry
            // carries no image.
            TileUIElement element = this.ultraLiveTileView.UIElement.GetDescendant(typeof(TileUIElement)) as TileUIElement;

            if (element != null)
            {
                // The bitmap matches the element's size. The element's rect is moved to the origin
                // before drawing, so it paints into the bitmap's top-left corner instead of at its
                // position inside the 10000-pixel view.
                Bitmap bitmap = new Bitmap(element.Rect.Width, element.Rect.Height);

                using (Graphics graphx = Graphics.FromImage(bitmap))
                {
                    element.Rect = new Rectangle(Point.Empty, element.Rect.Size);
                    element.Draw(graphx, element.Rect, true, AlphaBlendMode.Standard);
                }

                return bitmap;
            }

            return null;
        }

        /// <summary>
        /// Assigns an image to the <paramref name="liveTileTemplateImage"/> based on the size.
        /// </summary>
        /// <param name="liveTileTemplateImage">LiveTileTemplateImage object to assign an image to based on <paramref name="index"/> and <see cref="LiveTileTemplateImage.TemplateImageSize"/>.</param>
        /// <param name="index">Index of image region (top/middle/bottom) for the <paramref name="liveTileTemplateImage"/> to assign an image to.</param>
        private void AssignTileTemplateImage(LiveTileTemplateImage liveTileTemplateImage, int index)
        {
            // The ultraLiveTileView.ResolutionScale is used to determine which sample images to assign.

            TileImageSize templateImageSize = liveTileTemplateImage.TemplateImageSize;

            // Picks a sample bitmap by the template's image size kind, the hidden view's
            // resolution scale and the slot index. It sets only the resolution-specific image for
            // that scale; a scale not listed in a switch, or a size kind without a case, leaves
            // the image untouched.
            switch (templateImageSize)
            {
                case TileImageSize.B500x984vs2x2picsAnd2x2backgr:

                    // Only the property for the active scale is filled. At Scale140Percent, for
                    // example, only Scale140Percent.Image receives a sample.
                    switch (ultraLiveTileView.ResolutionScale)
                    {
                        case ResolutionScale.Scale80Percent:
                            liveTileTemplateImage.Scale80Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.ImageCollectionMain120x120);
                            break;
                        case ResolutionScale.Scale100Percent:
                            liveTileTemplateImage.Scale100Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.ImageCollectionMain150x150);
                            break;
                        case ResolutionScale.Scale140Percent:
                            liveTileTemplateImage.Scale140Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.ImageCollectionMain210x210);
                            break;
                        case ResolutionScale.Scale180Percent:
                            liveTileTemplateImage.Scale180Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.ImageCollectionMain270x270);
                            break;
                    }

                    liveTileTemplateImage.Scaling = ImageScaling.SnapToPixels;

                    break;

                case TileImageSize.MediumImageSize16x8Of24x24:

                    switch (ultraLiveTileView.ResolutionScale)
                    {
                        case ResolutionScale.Scale80Percent:
                            liveTileTemplateImage.Scale80Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Medium120x120);
                            break;
                        case ResolutionScale.Scale100Percent:
                            liveTileTemplateImage.Scale100Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Medium150x150);
                            break;
                        case ResolutionScale.Scale140Percent:
                            liveTileTemplateImage.Scale140Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Medium210x210);
                            break;
                        case ResolutionScale.Scale180Percent:
                            liveTileTemplateImage.Scale180Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Medium270x270);
                            break;
                    }

                    break;

                case TileImageSize.SmallImageSize24X24:
                case TileImageSize.SmallImageWithBackgroundSize24X24:

                    switch (ultraLiveTileView.ResolutionScale)
                    {
                        case ResolutionScale.Scale80Percent:

                            // Slot indexes 1 to 4 get distinct samples. Any other index, including
                            // 0, reuses the first sample.
                            switch (index)
                            {
                                case 1: liveTileTemplateImage.Scale80Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small60x60_1); break;
                                case 2: liveTileTemplateImage.Scale80Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small60x60_2); break;
                                case 3: liveTileTemplateImage.Scale80Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small60x60_3); break;
                                case 4: liveTileTemplateImage.Scale80Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small60x60_4); break;
                                default: liveTileTemplateImage.Scale80Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small60x60_1); break;
                            }

                            break;
                        case ResolutionScale.Scale100Percent:

                            switch (index)
                            {
                                case 1: liveTileTemplateImage.Scale100Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small75x75_1); break;
                                case 2: liveTileTemplateImage.Scale100Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small75x75_2); break;
                                case 3: liveTileTemplateImage.Scale100Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small75x75_3); break;
                                case 4: liveTileTemplateImage.Scale100Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small75x75_4); break;
                                default: liveTileTemplateImage.Scale100Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small75x75_1); break;
                            }
                            
                            break;
                        case ResolutionScale.Scale140Percent:

                            switch (index)
                            {
                                case 1: liveTileTemplateImage.Scale140Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small105x105_1); break;
                                case 2: liveTileTemplateImage.Scale140Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small105x105_2); break;
                                case 3: liveTileTemplateImage.Scale140Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small105x105_3); break;
                                case 4: liveTileTemplateImage.Scale140Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small105x105_4); break;
                                default: liveTileTemplateImage.Scale140Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small105x105_1); break;
                            }                            
                            
                            break;
                        case ResolutionScale.Scale180Percent:

                            switch (index)
                            {
                                case 1: liveTileTemplateImage.Scale180Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small135x135_1); break;
                                case 2: liveTileTemplateImage.Scale180Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small135x135_2); break;
                                case 3: liveTileTemplateImage.Scale180Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small135x135_3); break;
                                case 4: liveTileTemplateImage.Scale180Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small135x135_4); break;
                                default: liveTileTemplateImage.Scale180Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small135x135_1); break;
                            }
                            
                            break;
                    }

                    // SnapToPixels is set for this kind whatever the resolution scale, even when
                    // no image was assigned.
                    liveTileTemplateImage.Scaling = ImageScaling.SnapToPixels;

                    break;

                case TileImageSize.MediumImageSizeCustom:

                    // Only a fully opaque image, with alpha 0xFF, is dimmed to 200 out of 255; an
                    // alpha the template has already lowered is kept.
                    if (liveTileTemplateImage.Alpha == 0xFF)
                    {
                        // Because loading more than one image causes the first image to hide behind the next,
                        // the image is displayed with reduced opacity.
                        liveTileTemplateImage.Alpha = 200;
                    }
                    switch (ultraLiveTileView.ResolutionScale)
                    {
                        case ResolutionScale.Scale80Percent:
                            liveTileTemplateImage.Scale80Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Large248x248);
                            break;
                        case ResolutionScale.Scale100Percent:
                            liveTileTemplateImage.Scale100Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Large310x310);
                            break;
                        case ResolutionScale.Scale140Percent:
                            liveTileTemplateImage.Scale140Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Large434x434);
                            break;
                        case ResolutionScale.Scale180Percent:
                            liveTileTemplateImage.Scale180Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Large558x558);
                            break;
                    }

                    break;

                case TileImageSize.MediumWideImageSize24x14_31x31:

                    // Wide samples are chosen per resolution scale only. The slot index is
                    // ignored, so every slot gets the same picture.
                    switch (ultraLiveTileView.ResolutionScale)
                    {
                        case ResolutionScale.Scale80Percent:
                            liveTileTemplateImage.Scale80Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Wide248x120);
                            break;
                        case ResolutionScale.Scale100Percent:
                            liveTileTemplateImage.Scale100Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Wide310x150);
                            break;
                        case ResolutionScale.Scale140Percent:
                            liveTileTemplateImage.Scale140Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Wide434x210);
                            break;
                        case ResolutionScale.Scale180Percent:
                            liveTileTemplateImage.Scale180Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Wide558x270);
                            break;
                    }

                    break;

                case TileImageSize.MediumImageSize:

                    // Uses the same slot-to-sample mapping as the 24x24 small kinds above, but
                    // leaves the Scaling setting unchanged.
                    switch (ultraLiveTileView.ResolutionScale)
                    {
                        case ResolutionScale.Scale80Percent:

                            switch (index)
                            {
                                case 1: liveTileTemplateImage.Scale80Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small60x60_1); break;
                                case 2: liveTileTemplateImage.Scale80Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small60x60_2); break;
                                case 3: liveTileTemplateImage.Scale80Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small60x60_3); break;
                                case 4: liveTileTemplateImage.Scale80Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small60x60_4); break;
                                default: liveTileTemplateImage.Scale80Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small60x60_1); break;
                            }
                            
                            break;
                        case ResolutionScale.Scale100Percent:

                            switch (index)
                            {
                                case 1: liveTileTemplateImage.Scale100Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small75x75_1); break;
                                case 2: liveTileTemplateImage.Scale100Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small75x75_2); break;
                                case 3: liveTileTemplateImage.Scale100Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small75x75_3); break;
                                case 4: liveTileTemplateImage.Scale100Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small75x75_4); break;
                                default: liveTileTemplateImage.Scale100Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small75x75_1); break;
                            }
                            
                            break;
                        case ResolutionScale.Scale140Percent:

                            switch (index)
                            {
                                case 1: liveTileTemplateImage.Scale140Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small105x105_1); break;
                                case 2: liveTileTemplateImage.Scale140Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small105x105_2); break;
                                case 3: liveTileTemplateImage.Scale140Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small105x105_3); break;
                                case 4: liveTileTemplateImage.Scale140Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small105x105_4); break;
                                default: liveTileTemplateImage.Scale140Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small105x105_1); break;
                            }
                            
                            break;
                        case ResolutionScale.Scale180Percent:

                            switch (index)
                            {
                                case 1: liveTileTemplateImage.Scale180Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small135x135_1); break;
                                case 2: liveTileTemplateImage.Scale180Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small135x135_2); break;
                                case 3: liveTileTemplateImage.Scale180Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small135x135_3); break;
                                case 4: liveTileTemplateImage.Scale180Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small135x135_4); break;
                                default: liveTileTemplateImage.Scale180Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small135x135_1); break;
                            }
                            
                            break;
                    }

                    break;

                case TileImageSize.SliderOnlySmallImageSize16X16:
                case TileImageSize.SliderOnlySmallImageWithBackgroundSize16X16:

                    switch (ultraLiveTileView.ResolutionScale)
                    {
                        case ResolutionScale.Scale80Percent:

                            // Slider templates count slots from 0, so slots 0 to 2 map to the
                            // three samples and any higher index falls back to the first.
                            switch (index)
                            {
                                case 0: liveTileTemplateImage.Scale80Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small32x32_1); break;
                                case 1: liveTileTemplateImage.Scale80Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small32x32_2); break;
                                case 2: liveTileTemplateImage.Scale80Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small32x32_3); break;
                                default: liveTileTemplateImage.Scale80Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small32x32_1); break;
                            }
                            
                            break;
                        case ResolutionScale.Scale100Percent:

                            switch (index)
                            {
                                case 0: liveTileTemplateImage.Scale100Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small40x40_1); break;
                                case 1: liveTileTemplateImage.Scale100Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small40x40_2); break;
                                case 2: liveTileTemplateImage.Scale100Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small40x40_3); break;
                                default: liveTileTemplateImage.Scale100Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small40x40_1); break;
                            }
                            
                            break;
                        case ResolutionScale.Scale140Percent:

                            switch (index)
                            {
                                case 0: liveTileTemplateImage.Scale140Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small56x56_1); break;
                                case 1: liveTileTemplateImage.Scale140Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small56x56_2); break;
                                case 2: liveTileTemplateImage.Scale140Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small56x56_3); break;
                                default: liveTileTemplateImage.Scale140Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small56x56_1); break;
                            }
                            
                            break;
                        case ResolutionScale.Scale180Percent:

                            switch (index)
                            {
                                case 0: liveTileTemplateImage.Scale180Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small72x72_1); break;
                                case 1: liveTileTemplateImage.Scale180Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small72x72_2); break;
                                case 2: liveTileTemplateImage.Scale180Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small72x72_3); break;
                                default: liveTileTemplateImage.Scale180Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small72x72_1); break;
                            }
                            
                            break;
                    }

                    liveTileTemplateImage.Scaling = ImageScaling.SnapToPixels;

                    break;

                case TileImageSize.SliderOnlySmallImageSize24x24:
                case TileImageSize.AnyImageSize:

                    // These two kinds use one sample per scale, whatever the slot index.
                    switch (ultraLiveTileView.ResolutionScale)
                    {
                        case ResolutionScale.Scale80Percent:
                            liveTileTemplateImage.Scale80Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small60x60_5);
                            break;
                        case ResolutionScale.Scale100Percent:
                            liveTileTemplateImage.Scale100Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small75x75_5);
                            break;
                        case ResolutionScale.Scale140Percent:
                            liveTileTemplateImage.Scale140Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small105x105_5);
                            break;
                        case ResolutionScale.Scale180Percent:
                            liveTileTemplateImage.Scale180Percent.Image = LiveTileViewDesignerUtils.GetCachedImage(CachedImages.Small135x135_5);
                            break;
                    }

                    liveTileTemplateImage.Scaling = ImageScaling.SnapToPixels;

                    break;

            }

        }

        #endregion //Create Images

        #region SetDragOffsetPoint

        /// <summary>
        /// Figures out the point of the center of the <see cref="UltraListViewItem.Appearance"/>. This point is used for the image that is shown when the image is dragged.
        /// </summary>
        /// <param name="listViewItemUiElement"><see cref="UltraListViewItemUIElement"/> that is being dragged.</param>
        private void SetDragOffsetPoint(UltraListViewItemUIElement listViewItemUiElement)
        {
            // If there is no image area, no entry or no image, the method returns early and
            // dragOffsetPoint keeps its previous value.
            UltraListViewIconicImageAreaUIElement ultraListViewIconicImageArea = listViewItemUiElement.GetDescendant(typeof(UltraListViewIconicImageAreaUIElement)) as UltraListViewIconicImageAreaUIElement;

            if (ultraListViewIconicImageArea == null)
                return;

            TileTemplateTypeEntry entry = listViewItemUiElement.Item.Tag as TileTemplateTypeEntry;

            if (entry == null)
                return;

            Image image = entry.Image;

            if (image == null)
                return;

            Size imageSize = Size.Empty;
            Rectangle rect = ultraListViewIconicImageArea.Rect;
            // The fit is computed on the image area shrunk by 4 pixels on each side. The image's
            // longer side fills that rect and the other side follows the aspect ratio: a 310x150
            // image (ratio about 2.07) in a 142x142 rect gets width 142 and height 142 / 2.07,
            // truncated to 68.
            rect.Inflate(-4, -4);
            Size origImageSize = image.Size;
            double imageAspectRatio = (double)origImageSize.Width / (double)origImageSize.Height;
            bool imageWidthAdjusted = imageAspectRatio > 1;

            if (imageWidthAdjusted)
            {
                imageSize.Width = rect.Width;
                imageSize.Height = (int)(rect.Height / imageAspectRatio);
            }
            else
            {
                // A square or tall image, with ratio 1 or less, takes the full height instead:
                // 150x150 in that 142x142 rect gives 142x142.
                imageSize.Height = rect.Height;
                imageSize.Width = (int)(rect.Width * imageAspectRatio);
            }


            Rectangle imageArea = ultraListViewIconicImageArea.RectInsideBorders;
            Point imageAreaPoint = imageArea.Location;
            // Use the new imageSize since if the image aspect doesn't match the image area
            // aspect ratio, then ImageElement.Rect doesn't necessary have to equal the image
            // area rect. Instead it will be one of the dimensions smaller than the image area
            // and centered in the image area.
            imageAreaPoint.X += imageArea.Width / 2 - imageSize.Width / 2;
            imageAreaPoint.Y += imageArea.Height / 2 - imageSize.Height / 2;

            // drawRect uses the bitmap's full size, and the two align calls centre it within the
            // image area inside its borders.
            Rectangle drawRect = new Rectangle(imageAreaPoint, image.Size);

            DrawUtility.AdjustHAlign(HAlign.Center, ref drawRect, imageArea);
            DrawUtility.AdjustVAlign(VAlign.Middle, ref drawRect, imageArea);

            Point mousePositionInScreen = Control.MousePosition;
            Point dragOffsetPointInScreen = listViewItemUiElement.Control.PointToScreen(drawRect.Location);
            // The offset is the image's screen top-left minus the cursor's screen position. An
            // image at (460, 380) with the cursor at (500, 400) gives (-40, -20), so the indicator
            // keeps the grab point under the cursor.
            this.dragOffsetPoint = new Point(dragOffsetPointInScreen.X - mousePositionInScreen.X, dragOffsetPointInScreen.Y - mousePositionInScreen.Y);
        }
        #endregion //SetDragOffsetPoint

        #region Localize Strings
        /// <summary>
        /// Localizes the UltraExplorerBar group captions and UltraListView group captions.
        /// </summary>
        private void LocalizeControlStrings()
        {
            // Only the captions change. The group keys stay fixed, because other methods look
            // groups up by key.
            this.ultraExplorerBar1.Groups["Medium"].Text = Shared.SR.GetString("LiveTileDesigner_TemplateGallery_GroupMediumCaption");
            this.ultraExplorerBar1.Groups["Wide"].Text = Shared.SR.GetString("LiveTileDesigner_TemplateGallery_GroupWideCaption");
            this.ultraExplorerBar1.Groups["Large"].Text = Shared.SR.GetString("LiveTileDesigner_TemplateGallery_GroupLargeCaption");
            this.ultraExplorerBar1.Groups["Others"].Text = Shared.SR.GetString("LiveTileDesigner_TemplateGallery_GroupOthersCaption");

            this.ulvOthers.Groups["Static"].Text = Shared.SR.GetString("LiveTileDesigner_TemplateGallery_GroupOthers_StaticCaption");
            this.ulvOthers.Groups["Live"].Text = Shared.SR.GetString("LiveTileDesigner_TemplateGallery_GroupOthers_LiveCaption");
        }
        #endregion //Localize Strings

        #region InitScalingCombo

        /// <summary>
        /// Initializes the scaling combo with multiples of 10 (float)1.0-(float)0.1.
        /// </summary>
        private void InitScalingCombo()
        {
            ValueListItemsCollection items = this.cmbScale.Items;
            items.Clear();

            // Builds ten items from 100 down to 10 in steps of 10, with data values 1.0, 0.9 and
            // so on down to 0.1. The percentage i is passed to the resource string for the display
            // text.
            for (int i = 100; i > 0; i -= 10)
            {
                ValueListItem item = new ValueListItem();
                item.DisplayText = Shared.SR.GetString("LiveTileDesigner_ScalingItem_Text", i);
                // (float)(i / 100.0) gives 0.9f for i = 90. The boxed float comes back through the
                // Scale property.
                item.DataValue = (float)(i / 100.0);
                items.Add(item);
            }

            // The resolved scale is the stored setting or 1, because the combo is still empty. It
            // is pushed to the draw filter and selected in the combo before ValueChanged is
            // hooked, so this first selection neither writes the settings nor resizes items.
            float scaling = this.Scale;

            this.DrawFilter.Scale = scaling;
            this.cmbScale.Value = scaling;
            this.cmbScale.ValueChanged += new EventHandler(cmbScale_ValueChanged);
        }

        /// <summary>
        /// Stores the selected scale and applies it to the draw filter and the item sizes.
        /// </summary>
        /// <param name="sender">ScalingUltraComboEditor that contains list of scaling values.</param>
        /// <param name="e">Event arguments.</param>
        private void cmbScale_ValueChanged(object sender, EventArgs e)
        {
            // Reads the new value back through Scale and stores it in the settings, where Dispose
            // saves it. It then updates the draw filter and recomputes image and item sizes for
            // every list.
            float scaling = this.Scale;

            this.settings.CustomProperties["Scale"] = scaling;
            this.DrawFilter.Scale = scaling;
            this.InitItemSizes(scaling);
        }
        #endregion //InitScalingCombo

        #region Event Methods

        #region OnTileTemplateDoubleClick

        /// <summary>
        /// Raises the <see cref="TileTemplateDoubleClick"/> event.
        /// </summary>
        /// <param name="args">Event arguments.</param>
        private void OnTileTemplateDoubleClick(TileTemplateInfoEventArgs args)
        {
            // Raised only when a handler is attached. The sender is this control, not the list
            // view.
            if(this.TileTemplateDoubleClick != null)
                this.TileTemplateDoubleClick(this, args);
        }
        #endregion //OnTileTemplateDoubleClick

        #region ultraListView_ItemDoubleClick

        /// <summary>
        /// Event handler for the ItemDoubleClick event that gets the <see cref="TileTemplateTypeEntry"/> associated with the item and generates and <see cref="TileTemplateInfoEventArgs"/> that can be used in the <see cref="TileTemplateDoubleClick"/> event.
        /// </summary>
        /// <param name="sender"><see cref="UltraListView"/> that the double click came from.</param>
        /// <param name="e">Event arguments, such as the item that was just double clicked on.</param>
        private void ultraListView_ItemDoubleClick(object sender, ItemDoubleClickEventArgs e)
        {
            // Items without a TileTemplateTypeEntry tag raise nothing.
            TileTemplateTypeEntry tileTypeEntry = e.Item.Tag as TileTemplateTypeEntry;

            if (tileTypeEntry != null)
                this.OnTileTemplateDoubleClick(new TileTemplateInfoEventArgs(tileTypeEntry));
        }
        #endregion //ultraListView_ItemDoubleClick

        #region OnTileTemplateDragStarted

        /// <summary>
        /// Raises the <see cref="TileTemplateDragStarted"/> event.
        /// </summary>
        /// <param name="args">Event arguments.</param>
        private void OnTileTemplateDragStarted(TileTemplateInfoEventArgs args)
        {
            if (this.TileTemplateDragStarted != null)
                this.TileTemplateDragStarted(this, args);
        }
        #endregion //OnTileTemplateDragStarted

        #region ultraListView_MouseDown

        /// <summary>
        /// Event handler for the <see cref="UltraListView.MouseDown"/> event.  Gets the mouse down point if it was a left mouse down.
        /// </summary>
        /// <param name="sender"><see cref="UltraListView"/> that the mouse down occured on.</param>
        /// <param name="e">Arguments such as the mouse point, mouse button used, and if any keys are being held down.</param>
        private void ultraListView_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the left button arms a drag; a press of another button leaves any earlier point
            // as it was.
            if (e.Button == MouseButtons.Left)
                this.lastMouseDownPoint = e.Location;
        }
        #endregion //ultraListView_MouseDown

        #region ultraListView_MouseMove

        /// <summary>
        /// Event handler for the <see cref="UltraListView.MouseMove"/> event that figures out the item that is being dragged and uses the image for the template to show an image that looks like the item where the drag is taking place.
        /// </summary>
        /// <param name="sender"><see cref="UltraListView"/> that is causing the mouse move event.</param>
        /// <param name="e">Arguments such as the location of the mouse move.</param>
        private void ultraListView_MouseMove(object sender, MouseEventArgs e)
        {
            // A drag starts only when a left press is pending, the press landed on a list item
            // carrying an entry, and the cursor has moved far enough. The item is resolved from
            // the press point, not the current point, so moving off the item before the threshold
            // still drags the item that was pressed.
            Point point = e.Location;
            UltraListView ulv = sender as UltraListView;

            if (ulv == null)
                return;

            if (false == this.lastMouseDownPoint.HasValue)
                return;

            // The stored point is in this list's client coordinates. MouseLeave clears it, so a
            // press made in another list is not reused here.
            UIElement uiElement = ulv.UIElement.ElementFromPoint(this.lastMouseDownPoint.Value);

            if (uiElement == null)
                return;

            UltraListViewItemUIElement listViewItemUIElement = uiElement.GetAncestor(typeof(UltraListViewItemUIElement)) as UltraListViewItemUIElement;

            if (listViewItemUIElement == null)
                return;

            int deltaX = System.Math.Abs(point.X - this.lastMouseDownPoint.Value.X);
            int deltaY = System.Math.Abs(point.Y - this.lastMouseDownPoint.Value.Y);
            // The straight-line distance is compared with the drag width only. Moving 3 right and
            // 4 down gives 5, which starts a drag when DragSize.Width is 4.
            double distance = System.Math.Sqrt((deltaX * deltaX) + (deltaY * deltaY));

            if (distance < SystemInformation.DragSize.Width)
                return;

            TileTemplateTypeEntry tileTypeEntry = listViewItemUIElement.Item.Tag as TileTemplateTypeEntry;

            if (tileTypeEntry == null)
                return;

            // Computed before the indicator manager is built, because the manager takes
            // dragOffsetPoint as its offset.
            this.SetDragOffsetPoint(listViewItemUIElement);

            // A new indicator manager is built for each drag, with the item element as its source;
            // the handlers that end the drag dispose it.
            this.dragDropIndicatorManager = new DragDropIndicatorManager(this.dragOffsetPoint, new UIElement[] { listViewItemUIElement }, System.Windows.Forms.Orientation.Horizontal, ulv, 0.70);

            this.dragDropIndicatorManager.InitializeDragIndicator(tileTypeEntry.Image);

            // The indicator is shown at the cursor's screen position before the drag begins; after
            // that, QueryContinueDrag moves it.
            if (!this.dragDropIndicatorManager.IsDragIndicatorVisible)
                this.dragDropIndicatorManager.ShowDragIndicator(ulv.PointToScreen(point));

            TileTemplateInfoEventArgs tileTemplateInfoArgs = new TileTemplateInfoEventArgs(tileTypeEntry);

            // DragStarted is raised before DoDragDrop, which does not return until the drag is
            // dropped or cancelled, so handlers see the start before any drop target does. The
            // data object is the event args object itself.
            this.OnTileTemplateDragStarted(tileTemplateInfoArgs);
            // Copy is the only effect offered, so drop targets receive the entry while the list
            // keeps its item.
            ulv.DoDragDrop(tileTemplateInfoArgs, DragDropEffects.Copy);
        }
        #endregion //ultraListView_MouseMove

        #region ultraListView_MouseUp
        /// <summary>
        /// Event handler for the <see cref="UltraListView.MouseUp"/> event that hides the drag indicator image and disposes of it.
        /// </summary>
        /// <param name="sender"><see cref="UltraListView"/> that caused the mouse up event.</param>
        /// <param name="e">Event arguments.</param>
        private void ultraListView_MouseUp(object sender, MouseEventArgs e)
        {
            // Clearing the point stops later MouseMove calls from starting a drag. When a press
            // never became a drag, the manager is null and only the point is cleared.
            this.lastMouseDownPoint = null;

            if (null != this.dragDropIndicatorManager)
            {
                this.dragDropIndicatorManager.HideDragIndicator();

                this.dragDropIndicatorManager.Dispose();
                this.dragDropIndicatorManager = null;
            }
        }

        /// <summary>
        /// Handles MouseLeave events and alerts this class that the mouse is not over a UltraListView.
        /// </summary>
        /// <param name="sender">UltraListView that had the mouse leave it.</param>
        /// <param name="e">Event arguments.</param>
        private void ultraListView_MouseLeave(object sender, EventArgs e)
        {
            // No UltraListView has mouse, so reset the value. This way if a mouse down occurs but does not have a
            // move event, then a MouseMove and MouseUp event won't retrieve the incorrect point - we want the
            // lastMouseDownPoint to explicitly correlate with the UltraListView.Item.

            this.lastMouseDownPoint = null;
        }

        #endregion //ultraListView_MouseUp

        #region OnTileTemplateDragCancelled

        /// <summary>
        /// Raises the <see cref="TileTemplateDragCancelled"/> event.
        /// </summary>
        private void OnTileTemplateDragCancelled()
        {
            // Only the sender is passed; the cancelled event carries no entry.
            if (this.TileTemplateDragCancelled != null)
                this.TileTemplateDragCancelled(this);
        }
        #endregion //OnTileTemplateDragCancelled

        #region ultraListView_QueryContinueDrag

        /// <summary>
        /// Event handler for the <see cref="UltraListView.QueryContinueDrag"/> event.  This event evaluates whether the drag indicator needs to be shown, hidden, or whether it is no longer needed and has been cancelled.
        /// </summary>
        /// <param name="sender"><see cref="UltraListView"/> that has the drag operation going on.</param>
        /// <param name="e">Event args such as the action that could be taken during the drag operation - a Drop, Cancel, or Continue.</param>
        private void ultraListView_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            // On drop or cancel, the pending press is cleared and the indicator is hidden and
            // disposed. While the drag continues, the indicator follows the cursor on each query.
            if (DragAction.Continue != e.Action)
            {
                this.lastMouseDownPoint = null;

                if (null != this.dragDropIndicatorManager)
                {
                    this.dragDropIndicatorManager.HideDragIndicator();

                    this.dragDropIndicatorManager.Dispose();
                    this.dragDropIndicatorManager = null;
                }
            }
            else if (null != this.dragDropIndicatorManager)
            {
                // Control.MousePosition is already in screen coordinates, matching the position
                // MouseMove first showed the indicator at.
                Point point = Control.MousePosition;
                this.dragDropIndicatorManager.ShowDragIndicator(point);
            }

            // Escape raises DragCancelled after the indicator handling above.
            if (e.EscapePressed)
                this.OnTileTemplateDragCancelled();
        }
        #endregion //ultraListView_QueryContinueDrag

        #endregion //Event Methods

        #region InitializeComponent

        /// <summary>
        /// Designer layout: four listbar groups each host one list view through a container. The
        /// first three containers start hidden and off-screen, while the Others container is
        /// placed, so Others is the group shown at start. All four lists share the same
        /// double-click, mouse and drag handlers. The combo is added after the listbar, so it docks
        /// to the top and the listbar fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.UltraWinListView.UltraListViewGroup ultraListViewGroup1 = new Infragistics.Win.UltraWinListView.UltraListViewGroup();
            Infragistics.Win.UltraWinListView.UltraListViewGroup ultraListViewGroup2 = new Infragistics.Win.UltraWinListView.UltraListViewGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup1 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup2 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup3 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup4 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            this.ultraExplorerBarContainerControl1 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.ulvMedium = new Infragistics.Win.UltraWinListView.UltraListView();
            this.ultraExplorerBarContainerControl2 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.ulvWide = new Infragistics.Win.UltraWinListView.UltraListView();
            this.ultraExplorerBarContainerControl3 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.ulvLarge = new Infragistics.Win.UltraWinListView.UltraListView();
            this.ultraExplorerBarContainerControl4 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.ulvOthers = new Infragistics.Win.UltraWinListView.UltraListView();
            this.ultraExplorerBar1 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar();
            this.cmbScale = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            ((System.ComponentModel.ISupportInitialize)(this.cmbScale)).BeginInit();
            this.ultraExplorerBarContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ulvMedium)).BeginInit();
            this.ultraExplorerBarContainerControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ulvWide)).BeginInit();
            this.ultraExplorerBarContainerControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ulvLarge)).BeginInit();
            this.ultraExplorerBarContainerControl4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ulvOthers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraExplorerBar1)).BeginInit();
            this.ultraExplorerBar1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraExplorerBarContainerControl1
            // 
            this.ultraExplorerBarContainerControl1.Controls.Add(this.ulvMedium);
            this.ultraExplorerBarContainerControl1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraExplorerBarContainerControl1.Name = "ultraExplorerBarContainerControl1";
            this.ultraExplorerBarContainerControl1.Size = new System.Drawing.Size(332, 443);
            this.ultraExplorerBarContainerControl1.TabIndex = 0;
            this.ultraExplorerBarContainerControl1.Visible = false;
            // 
            // ulvMedium
            // 
            this.ulvMedium.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ulvMedium.ItemSettings.SelectionType = Infragistics.Win.UltraWinListView.SelectionType.Single;
            this.ulvMedium.Location = new System.Drawing.Point(0, 0);
            this.ulvMedium.Name = "ulvMedium";
            this.ulvMedium.Size = new System.Drawing.Size(332, 443);
            this.ulvMedium.TabIndex = 0;
            this.ulvMedium.Text = "ultraListView1";
            this.ulvMedium.ViewSettingsIcons.ImageSize = new System.Drawing.Size(150, 150);
            this.ulvMedium.ViewSettingsIcons.ItemSize = new System.Drawing.Size(150, 166);
            this.ulvMedium.ItemDoubleClick += new Infragistics.Win.UltraWinListView.ItemDoubleClickEventHandler(this.ultraListView_ItemDoubleClick);
            this.ulvMedium.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.ultraListView_QueryContinueDrag);
            this.ulvMedium.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ultraListView_MouseDown);
            this.ulvMedium.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ultraListView_MouseMove);
            this.ulvMedium.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ultraListView_MouseUp);
            // 
            // ultraExplorerBarContainerControl2
            // 
            this.ultraExplorerBarContainerControl2.Controls.Add(this.ulvWide);
            this.ultraExplorerBarContainerControl2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraExplorerBarContainerControl2.Name = "ultraExplorerBarContainerControl2";
            this.ultraExplorerBarContainerControl2.Size = new System.Drawing.Size(332, 443);
            this.ultraExplorerBarContainerControl2.TabIndex = 1;
            this.ultraExplorerBarContainerControl2.Visible = false;
            // 
            // ulvWide
            // 
            this.ulvWide.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ulvWide.ItemSettings.SelectionType = Infragistics.Win.UltraWinListView.SelectionType.Single;
            this.ulvWide.Location = new System.Drawing.Point(0, 0);
            this.ulvWide.Name = "ulvWide";
            this.ulvWide.Size = new System.Drawing.Size(332, 443);
            this.ulvWide.TabIndex = 1;
            this.ulvWide.Text = "ultraListView1";
            this.ulvWide.ViewSettingsIcons.ImageSize = new System.Drawing.Size(310, 150);
            this.ulvWide.ViewSettingsIcons.ItemSize = new System.Drawing.Size(310, 166);
            this.ulvWide.ItemDoubleClick += new Infragistics.Win.UltraWinListView.ItemDoubleClickEventHandler(this.ultraListView_ItemDoubleClick);
            this.ulvWide.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.ultraListView_QueryContinueDrag);
            this.ulvWide.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ultraListView_MouseDown);
            this.ulvWide.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ultraListView_MouseMove);
            this.ulvWide.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ultraListView_MouseUp);
            // 
            // ultraExplorerBarContainerControl3
            // 
            this.ultraExplorerBarContainerControl3.Controls.Add(this.ulvLarge);
            this.ultraExplorerBarContainerControl3.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraExplorerBarContainerControl3.Name = "ultraExplorerBarContainerControl3";
            this.ultraExplorerBarContainerControl3.Size = new System.Drawing.Size(332, 443);
            this.ultraExplorerBarContainerControl3.TabIndex = 2;
            this.ultraExplorerBarContainerControl3.Visible = false;
            // 
            // ulvLarge
            // 
            this.ulvLarge.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ulvLarge.ItemSettings.AllowEdit = Infragistics.Win.DefaultableBoolean.False;
            this.ulvLarge.ItemSettings.SelectionType = Infragistics.Win.UltraWinListView.SelectionType.Single;
            this.ulvLarge.Location = new System.Drawing.Point(0, 0);
            this.ulvLarge.Name = "ulvLarge";
            this.ulvLarge.Size = new System.Drawing.Size(332, 443);
            this.ulvLarge.TabIndex = 1;
            this.ulvLarge.Text = "ultraListView1";
            this.ulvLarge.ViewSettingsIcons.ImageSize = new System.Drawing.Size(310, 310);
            this.ulvLarge.ViewSettingsIcons.ItemSize = new System.Drawing.Size(310, 326);
            this.ulvLarge.ItemDoubleClick += new Infragistics.Win.UltraWinListView.ItemDoubleClickEventHandler(this.ultraListView_ItemDoubleClick);
            this.ulvLarge.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.ultraListView_QueryContinueDrag);
            this.ulvLarge.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ultraListView_MouseDown);
            this.ulvLarge.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ultraListView_MouseMove);
            this.ulvLarge.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ultraListView_MouseUp);
            // 
            // ultraExplorerBarContainerControl4
            // 
            this.ultraExplorerBarContainerControl4.Controls.Add(this.ulvOthers);
            this.ultraExplorerBarContainerControl4.Location = new System.Drawing.Point(3, 87);
            this.ultraExplorerBarContainerControl4.Name = "ultraExplorerBarContainerControl4";
            this.ultraExplorerBarContainerControl4.Size = new System.Drawing.Size(332, 422);
            this.ultraExplorerBarContainerControl4.TabIndex = 3;
            // 
            // ulvOthers
            // 
            this.ulvOthers.Dock = System.Windows.Forms.DockStyle.Fill;
            ultraListViewGroup1.Key = "Static";
            ultraListViewGroup1.Text = "Static";
            ultraListViewGroup2.Key = "Live";
            ultraListViewGroup2.Text = "Live";
            this.ulvOthers.Groups.AddRange(new Infragistics.Win.UltraWinListView.UltraListViewGroup[] {
            ultraListViewGroup1,
            ultraListViewGroup2});
            this.ulvOthers.ItemSettings.SelectionType = Infragistics.Win.UltraWinListView.SelectionType.Single;
            this.ulvOthers.Location = new System.Drawing.Point(0, 0);
            this.ulvOthers.Name = "ulvOthers";
            this.ulvOthers.Size = new System.Drawing.Size(332, 422);
            this.ulvOthers.TabIndex = 1;
            this.ulvOthers.Text = "ultraListView1";
            this.ulvOthers.ViewSettingsIcons.ImageSize = new System.Drawing.Size(150, 150);
            this.ulvOthers.ViewSettingsIcons.ItemSize = new System.Drawing.Size(150, 166);
            this.ulvOthers.ItemDoubleClick += new Infragistics.Win.UltraWinListView.ItemDoubleClickEventHandler(this.ultraListView_ItemDoubleClick);
            this.ulvOthers.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.ultraListView_QueryContinueDrag);
            this.ulvOthers.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ultraListView_MouseDown);
            this.ulvOthers.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ultraListView_MouseMove);
            this.ulvOthers.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ultraListView_MouseUp);
            // 
            // ultraExplorerBar1
            // 
            this.ultraExplorerBar1.Controls.Add(this.ultraExplorerBarContainerControl1);
            this.ultraExplorerBar1.Controls.Add(this.ultraExplorerBarContainerControl2);
            this.ultraExplorerBar1.Controls.Add(this.ultraExplorerBarContainerControl3);
            this.ultraExplorerBar1.Controls.Add(this.ultraExplorerBarContainerControl4);
            this.ultraExplorerBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            ultraExplorerBarGroup1.Container = this.ultraExplorerBarContainerControl1;
            ultraExplorerBarGroup1.Key = "Medium";
            ultraExplorerBarGroup1.Text = "Medium";
            ultraExplorerBarGroup2.Container = this.ultraExplorerBarContainerControl2;
            ultraExplorerBarGroup2.Key = "Wide";
            ultraExplorerBarGroup2.Text = "Wide";
            ultraExplorerBarGroup3.Container = this.ultraExplorerBarContainerControl3;
            ultraExplorerBarGroup3.Key = "Large";
            ultraExplorerBarGroup3.Text = "Large";
            ultraExplorerBarGroup4.Container = this.ultraExplorerBarContainerControl4;
            ultraExplorerBarGroup4.Key = "Others";
            ultraExplorerBarGroup4.Text = "Others";
            this.ultraExplorerBar1.Groups.AddRange(new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup[] {
            ultraExplorerBarGroup1,
            ultraExplorerBarGroup2,
            ultraExplorerBarGroup3,
            ultraExplorerBarGroup4});
            this.ultraExplorerBar1.GroupSettings.AllowDrag = Infragistics.Win.DefaultableBoolean.False;
            this.ultraExplorerBar1.GroupSettings.AllowEdit = Infragistics.Win.DefaultableBoolean.False;
            this.ultraExplorerBar1.GroupSettings.AllowItemDrop = Infragistics.Win.DefaultableBoolean.False;
            this.ultraExplorerBar1.GroupSettings.Style = Infragistics.Win.UltraWinExplorerBar.GroupStyle.ControlContainer;
            this.ultraExplorerBar1.Location = new System.Drawing.Point(0, 0);
            this.ultraExplorerBar1.Name = "ultraExplorerBar1";
            this.ultraExplorerBar1.NavigationOverflowButtonAreaVisible = false;
            this.ultraExplorerBar1.ShowDefaultContextMenu = false;
            this.ultraExplorerBar1.Size = new System.Drawing.Size(338, 533);
            this.ultraExplorerBar1.Style = Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarStyle.Listbar;
            this.ultraExplorerBar1.TabIndex = 0;
            this.ultraExplorerBar1.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            // 
            // cmbScale
            // 
            this.cmbScale.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbScale.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.cmbScale.Location = new System.Drawing.Point(0, 0);
            this.cmbScale.Name = "cmbScale";
            this.cmbScale.Size = new System.Drawing.Size(284, 21);
            this.cmbScale.TabIndex = 0;
            // 
            // TemplatePickerUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraExplorerBar1);
            this.Controls.Add(this.cmbScale);
            this.Name = "TemplatePickerUserControl";
            this.Size = new System.Drawing.Size(338, 533);
            this.ultraExplorerBarContainerControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ulvMedium)).EndInit();
            this.ultraExplorerBarContainerControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ulvWide)).EndInit();
            this.ultraExplorerBarContainerControl3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ulvLarge)).EndInit();
            this.ultraExplorerBarContainerControl4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ulvOthers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraExplorerBar1)).EndInit();
            this.ultraExplorerBar1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cmbScale)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion //InitializeComponent

        #endregion //Methods

        #region Nested Class(es)

        #region TileTemplateInfoEventArgs

        /// <summary>
        /// Event arguments that are sent with events that raise an type of TileTemplateTypeEntry.
        /// </summary>
        internal class TileTemplateInfoEventArgs : EventArgs
        {
            #region Private Vars

            private TileTemplateTypeEntry tileTemplateInfo;

            #endregion //Private Vars

            #region Constructor

            /// <summary>
            /// Stores the entry as given. The ItemDoubleClick and MouseMove handlers build these
            /// args only after checking that the tag is an entry, and the same object serves as the
            /// drag data.
            /// </summary>
            internal TileTemplateInfoEventArgs(TileTemplateTypeEntry tileTemplateTypeEntry)
            {
                this.tileTemplateInfo = tileTemplateTypeEntry;
            }

            #endregion //Constructor

            #region Properties

            #region Public Properties

            /// <summary>
            /// Gets TileTemplateTypeEntry used to fill one of the UltraListViews.
            /// </summary>
            internal TileTemplateTypeEntry TileTemplateInfo
            {
                get
                {
                    return this.tileTemplateInfo;
                }
            }

            #endregion //Public Properties

            #endregion //Properties
        }
        #endregion //TileTemplateInfoEventArgs

        #region TileTemplateTypeEntry

        /// <summary>
        /// Class that holds information for a TemplateType - the type, its image for the UltraListView, and its TileSize.
        /// </summary>
        internal class TileTemplateTypeEntry
        {
            #region Private Vars

            private Type type;
            private Image image;
            private TileSize tileSize;

            #endregion //Private Vars


            #region Constructor

            /// <summary>
            /// The entry does not change once built. The type decides which list InitListViews puts
            /// it in, the image is the preview rendered by CreateImage and may be null, and the
            /// size is the one the preview was rendered at.
            /// </summary>
            internal TileTemplateTypeEntry(Type type, Image image, TileSize tileSize)
            {
                this.type = type;
                this.image = image;
                this.tileSize = tileSize;
            }

            #endregion //Constructor

            #region Properties

            #region Internal Properties

            /// <summary>
            /// Gets the type of the template.
            /// </summary>
            internal Type Type
            {
                get
                {
                    return this.type;
                }
            }

            /// <summary>
            /// Gets the image used for the <see cref="UltraWinListView.UltraListViewItemBase.Appearance"/>.
            /// </summary>
            internal Image Image
            {
                get
                {
                    return this.image;
                }
            }

            /// <summary>
            /// Gets the <see cref="TileSize"/> for the type.
            /// </summary>
            internal TileSize TileSize
            {
                get
                {
                    return this.tileSize;
                }
            }

            #endregion //Internal Properties

            #endregion //Properties

        }
        #endregion //TileTemplateTypeEntry

        #region ListViewImageAreaChildElementsCreationFilter

        /// <summary>
        /// Attached to ulvOthers only. AfterCreateChildElements does nothing.
        /// </summary>
        internal class ListViewImageAreaChildElementsCreationFilter : IUIElementCreationFilter
        {
            #region IUIElementCreationFilter Members

            public void AfterCreateChildElements(UIElement parent)
            {
            }

            public bool BeforeCreateChildElements(UIElement parent)
            {
                // Returns true for iconic image areas. Under the library's creation filter
                // contract this skips their default child elements, leaving the area for the draw
                // filter to paint the preview.
                return parent is UltraListViewIconicImageAreaUIElement;
            }

            #endregion
        }

        #endregion //ListViewImageAreaChildElementsCreationFilter

        #region ListViewImageSizeDrawFilter

        internal class ListViewImageSizeDrawFilter : IUIElementDrawFilter
        {
            #region Private Vars

            /// <summary>
            /// Starts at DEFAULT_SCALING, so images are drawn at their bitmap size until a scale is
            /// assigned.
            /// </summary>
            private float scale = DEFAULT_SCALING;

            #endregion //Private Vars

            #region Properties

            #region Internal Properties

            internal float Scale
            {
                get
                {
                    return this.scale;
                }
                set
                {
                    this.scale = value;
                }
            }

            #endregion //Internal Properties

            #endregion //Properties

            #region IUIElementDrawFilter

            public DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams)
            {
                // Only image areas of items tagged with a template entry ask for the
                // AfterDrawImage phase; every other element is drawn normally.
                UltraListViewIconicImageAreaUIElement imageElement = drawParams.Element as UltraListViewIconicImageAreaUIElement;
                UltraListViewItemUIElement itemElement = imageElement != null ? imageElement.GetAncestor(typeof(UltraListViewItemUIElement)) as UltraListViewItemUIElement : null;
                UltraListViewItem item = itemElement != null ? itemElement.Item : null;

                if (item != null && item.Tag is TemplatePickerUserControl.TileTemplateTypeEntry)
                    return DrawPhase.AfterDrawImage;

                return DrawPhase.None;
            }

            public bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
            {
                UltraListViewIconicImageAreaUIElement imageElement = drawParams.Element as UltraListViewIconicImageAreaUIElement;

                if (null != imageElement)
                {
                    UltraListViewItem item = imageElement.GetContext(typeof(UltraListViewItem)) as UltraListViewItem;
                    
                    // A missing item, entry or image returns false without drawing anything.
                    if (null == item)
                        return false;

                    TemplatePickerUserControl.TileTemplateTypeEntry tileTypeEntry = item.Tag as TemplatePickerUserControl.TileTemplateTypeEntry;

                    if (tileTypeEntry == null)
                        return false;

                    Image image = tileTypeEntry.Image;

                    if (image == null)
                        return false;

                    Size imageSize = image.Size;

                    Rectangle rectInsideBorders = imageElement.RectInsideBorders;
                    // The preview is drawn at its bitmap size times the scale, truncated, then
                    // centred in the area inside the borders: a 150x150 image at 0.5 becomes
                    // 75x75. The result can be larger than the area when the image is bigger than
                    // the item's image size.
                    Rectangle imageRect = new Rectangle(rectInsideBorders.Location, new Size((int)(imageSize.Width * scale), (int)(imageSize.Height * scale)));
                    DrawUtility.AdjustHAlign(HAlign.Center, ref imageRect, rectInsideBorders);
                    DrawUtility.AdjustVAlign(VAlign.Middle, ref imageRect, rectInsideBorders);

                    drawParams.Graphics.DrawImage(image, imageRect);

                    // Returning true reports the phase as handled after the scaled image has been
                    // drawn.
                    return true;
                }

                return false;
            }


            #endregion //IUIElementDrawFilter
        }
        #endregion //ListViewImageSizeDrawFilter

        #region Delegates

        /// <summary>
        /// Handler for the <see cref="TileTemplateDoubleClick"/> event.
        /// </summary>
        public delegate void TileTemplateDoubleClickHandler(object sender, TileTemplateInfoEventArgs e);

        /// <summary>
        /// Handler for the <see cref="TileTemplateDragCancelled"/> event.
        /// </summary>
        public delegate void TileTemplateDragCancelledHandler(object sender);

        /// <summary>
        /// Handler for the <see cref="TileTemplateDragStarted"/> event.
        /// </summary>
        public delegate void TileTemplateDragStartedHandler(object sender, TileTemplateInfoEventArgs e);

        #endregion //Delegates

        #endregion //Nested Class(es)
    }
}
