/*
 * Lets the user edit a carousel in a dialog and copy the result back to the carousel on the design
 * surface. Edits go to the dialog's own carousel, ultraCarousel1; CommitChanges serializes it to
 * XML and loads that into the designed carousel inside a designer transaction, with change
 * notifications bracketed around the copy. Dialog position, size, window state and the display
 * check boxes are read from and written to a per-user registry key. A counter lets callers suspend
 * the dirty tracking that enables Apply and OK, and a cached path snapshot lets a live preview of
 * a path be rolled back. Three popup galleries are filled with one preset item per value of the
 * path, opacity-stop and scaling-stop enums.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.Misc;
using Infragistics.Win;
using Infragistics.Win.UltraWinCarousel;
using Microsoft.Win32;
using System.ComponentModel.Design;
using Infragistics.Win.Design.StopEditor;

namespace Infragistics.Win.Design.Carousel
{
    public partial class CarouselDesignerForm : Form
    {
        /// <summary>
        /// Per-user registry key for the dialog's settings; ApplySettingsFromRegistry opens it for
        /// reading and SaveSettingsToRegistry creates it if needed.
        /// </summary>
        internal const string REG_KEY = @"Software\Infragistics\UltraWinCarousel\DesignerDialog";
        /// <summary>
        /// Target of CommitChanges; the dialog never edits it directly, only copies ultraCarousel1
        /// into it.
        /// </summary>
        private UltraCarousel                           carouselBeingDesigned;
        private UltraCarouselDesigner                   carouselDesigner;
        private IComponentChangeService                 componentService;
        private IDesignerHost                           designerHostService;
        /// <summary>
        /// Set in BeginTransaction only when an IDesignerHost was found, so it may be null and both
        /// CommitTransaction and CancelTransaction check it.
        /// </summary>
        private DesignerTransaction                     transaction;
        /// <summary>
        /// True while ultraCarousel1 shows a preview path and cachedCarouselPath holds the values
        /// to roll back to; HideLivePreviewPath clears it after restoring.
        /// </summary>
        private bool                                    isLivePreviewPathActive;
        /// <summary>
        /// Nullable, so the absence of a stored ratio is distinct from every float value; starts
        /// null.
        /// </summary>
        private float?                                  itemSizeAspectRatio = null;
        /// <summary>
        /// Snapshot written by StoreCarouselPath and read by RestoreCarouselPath; while it is null
        /// a restore does nothing.
        /// </summary>
        private CarouselPath                            cachedCarouselPath;
        /// <summary>
        /// Nesting depth of SuspendDirtyNotifications calls; any value above zero makes Dirty a
        /// no-op.
        /// </summary>
        private int                                     dirtyNotificationsSuspendedCount;
        private LoadSaveDialog                          loadSaveDialog;
        private FloatStopEditorControl                  opacityStopEditorControl;
        private FloatStopEditorControl                  scalingStopEditorControl;

        private IContainer                              components;
        /// <summary>
        /// Working copy shown in the dialog; CopyCarousel writes its XML into carouselBeingDesigned
        /// on commit.
        /// </summary>
        private UltraCarousel                           ultraCarousel1;
        private UltraPanel                              CarouselDesignerForm_Fill_Panel;
        private UltraToolbarsManager                    ultraToolbarsManager1;
        private UltraToolbarsDockArea                   _CarouselDesignerForm_Toolbars_Dock_Area_Left;
        private UltraToolbarsDockArea                   _CarouselDesignerForm_Toolbars_Dock_Area_Right;
        private UltraToolbarsDockArea                   _CarouselDesignerForm_Toolbars_Dock_Area_Bottom;
        private UltraToolbarsDockArea                   _CarouselDesignerForm_Toolbars_Dock_Area_Top;
        private Panel                                   pnlBottom;
        private UltraButton                             btnCancel;
        private UltraButton                             btnApply;
        private UltraButton                             btnOk;
        private AutoHideControl                         _CarouselDesignerFormAutoHideControl;
        private UltraDockManager                        ultraDockManager1;
        private Panel                                   pnlDesignerOptions;
        private Panel                                   pnlControlProperties;
        private UnpinnedTabArea                         _CarouselDesignerFormUnpinnedTabAreaBottom;
        private UnpinnedTabArea                         _CarouselDesignerFormUnpinnedTabAreaTop;
        private UnpinnedTabArea                         _CarouselDesignerFormUnpinnedTabAreaRight;
        private UnpinnedTabArea                         _CarouselDesignerFormUnpinnedTabAreaLeft;
        private Panel                                   pnlPathStops;
        private IntTextEditor                           txtItemSlots;
        private UltraLabel                              lblItemSlots;
        private IntTextEditor                           txtPathThickness;
        private UltraLabel                              lblThickness;
        private UltraColorPicker                        ucpPathColor;
        private UltraLabel                              lblPathColor;
        private UltraCheckEditor                        chkDrawPath;
        private UltraCheckEditor                        chkMaintainAspectRatio;
        private IntTextEditor                           txtItemHeight;
        private UltraLabel                              lblItemHeight;
        private IntTextEditor                           txtItemWidth;
        private UltraLabel                              lblItemWidth;
        private Label                                   lblOpacityStopsPlaceholder;
        private UltraGroupBox                           ugbOpacityStops;
        private UltraGroupBox                           ugbScalingStops;
        private Label                                   lblScalingStopsPlaceholder;
        private RotatedLabel                            lblOpacityAxis;
        private UltraLabel                              lblOpacityPositionAxis;
        private UltraLabel                              lblScalingPositionAxis;
        private RotatedLabel                            lblScalingAxis;
        private UltraButton                             btnRemoveAllScalingStops;
        private UltraButton                             btnRemoveScalingStop;
        private UltraButton                             btnRemoveAllOpacityStops;
        private UltraButton                             btnRemoveOpacityStop;
        private UltraCheckEditor                        chkShowPathStart;
        private UltraCheckEditor                        chkShowScalingStops;
        private UltraCheckEditor                        chkShowOpacityStops;
        private UltraCheckEditor                        chkShowPathPoints;
        private UltraCheckEditor                        chkShowPathEnd;
        private UltraCheckEditor                        chkShowItemSlots;
        private TableLayoutPanel                        tableLayoutPanel1;
        private UltraTabControl                         ultraTabControl1;
        private UltraTabSharedControlsPage              ultraTabSharedControlsPage1;
        private UltraTabPageControl                     ultraTabPageControl1;
        private UltraTabPageControl                     ultraTabPageControl2;
        private UltraTabPageControl                     ultraTabPageControl3;
        private DockableWindow                          dockableWindow1;
        private TableLayoutPanel                        tableLayoutPanel2;
        private UltraLabel                              lblItemSize;
        private UltraGroupBox                           gbHeaderLine1;
        private UltraLabel                              lblItemSettings;
        private UltraGroupBox                           gbHeaderLine2;
        private UltraLabel                              lblPathDrawing;
        private TableLayoutPanel                        tableLayoutPanel3;
        private UltraGroupBox                           ultraGroupBox2;
        private UltraGroupBox                           ultraGroupBox3;
        private UltraGroupBox                           ultraGroupBox4;
        private UltraGroupBox                           ultraGroupBox5;
        private UltraGroupBox                           ultraGroupBox6;
        private UltraGroupBox                           ultraGroupBox1;
        private WindowDockingArea                       windowDockingArea3;
        private WindowDockingArea                       windowDockingArea2;

        /// <summary>
        /// InitializeComponent builds the child controls first, then both arguments are stored
        /// before InitializeUI runs, so that method already sees the carousel and its designer.
        /// </summary>
        public CarouselDesignerForm(UltraCarousel carousel, UltraCarouselDesigner carouselDesigner)
        {
            // this prevents us from having bitmaps that get bigger when they're drawn in the
            // dialog if the app has a scaling factor set at 96 dpi
            DrawUtility.UseGDIPlusTextRendering = false;

            this.InitializeComponent();

            this.carouselBeingDesigned = carousel;
            this.carouselDesigner = carouselDesigner;
            this.InitializeUI();
        }

        /// <summary>
        /// Applies settings from the registry, and then verifies that all loaded settings are applied correctly
        /// </summary>
        private void ApplySettingsFromRegistry()
        {
            // Declared outside the try so the finally block can close whatever key was opened.
            RegistryKey regKey = null;

            try
            {
                // OpenSubKey returns null when the key does not exist, as on first use, in which
                // case every setting keeps its current value.
                regKey = Registry.CurrentUser.OpenSubKey(CarouselDesignerForm.REG_KEY);

                if (null != regKey)
                {
                    // Each GetValue falls back to the current property value, so a missing entry
                    // leaves that setting unchanged.
                    int x = Convert.ToInt32(regKey.GetValue("DialogX", this.Left));
                    int y = Convert.ToInt32(regKey.GetValue("DialogY", this.Top));
                    Point location = new Point(x, y);
                    // Screen.FromPoint returns the nearest screen even for an off-screen point, so
                    // the Contains check is what rejects a saved location; e.g. a saved X of 3000
                    // on a single 1920-pixel-wide screen fails the check and the current location
                    // is kept.
                    Screen screenContainingPoint = Screen.FromPoint(location);
                    if (screenContainingPoint.Bounds.Contains(location))
                    {
                        this.Location = location; 
                    }

                    int width = Convert.ToInt32(regKey.GetValue("DialogWidth", this.Width));
                    int height = Convert.ToInt32(regKey.GetValue("DialogHeight", this.Height));
                    // Size is restored without any screen check, unlike the location.
                    this.Size = new Size(width, height);
                    // SaveSettingsToRegistry passes the enum to SetValue, which stores it as its
                    // name string, so the value is cast to string and parsed back by name.
                    this.WindowState = (FormWindowState)Enum.Parse(typeof(FormWindowState), (string)regKey.GetValue("WindowState", this.WindowState.ToString()));

                    // Booleans are written by SetValue as strings such as "True", which
                    // Convert.ToBoolean parses back.
                    this.chkShowItemSlots.Checked = Convert.ToBoolean(regKey.GetValue("ShowItemSlots", this.chkShowItemSlots.Checked));
                    this.chkShowOpacityStops.Checked = Convert.ToBoolean(regKey.GetValue("ShowOpacityStops", this.chkShowOpacityStops.Checked));
                    this.chkShowPathEnd.Checked = Convert.ToBoolean(regKey.GetValue("ShowPathEnd", this.chkShowPathEnd.Checked));
                    this.chkShowPathPoints.Checked = Convert.ToBoolean(regKey.GetValue("ShowPathPoints", this.chkShowPathPoints.Checked));
                    this.chkShowPathStart.Checked = Convert.ToBoolean(regKey.GetValue("ShowPathStart", this.chkShowPathStart.Checked));
                    this.chkShowScalingStops.Checked = Convert.ToBoolean(regKey.GetValue("ShowScalingStops", this.chkShowScalingStops.Checked));
                    this.chkMaintainAspectRatio.Checked = Convert.ToBoolean(regKey.GetValue("MaintainAspectRatio", this.chkMaintainAspectRatio.Checked));
                }
            }
            finally
            {
                if (null != regKey)
                {
                    regKey.Close();
                }
            }

            // Runs after the finally block, whether or not the key existed, and after
            // MaintainAspectRatio has been restored.
            this.VerifyItemSizeAspectRatio();
        }

        /// <summary>
        /// Applies filters for Infragistics ui elements for this form.
        /// </summary>
        private void ApplyUIElementFilters()
        {
            this.ultraToolbarsManager1.DrawFilter = new ToolbarsManagerElementFilter();
            this.ultraTabControl1.DrawFilter = new TabControlElementFilter();
            this.ultraDockManager1.CreationFilter = new DockManagerElementFilter();
            // One filter instance is shared by the color picker and all four integer editors.
            EditorsElementFilter editorsElementFilter = new EditorsElementFilter();
            IntTextEditor[] intTextEditors = new IntTextEditor[]
            {
                this.txtItemWidth,
                this.txtItemHeight,
                this.txtItemSlots,
                this.txtPathThickness
            };

            this.ucpPathColor.DrawFilter = editorsElementFilter;
            
            foreach(IntTextEditor e in intTextEditors)
            {
                e.DrawFilter = editorsElementFilter;    
            }

            // The color picker gets the shared filter as both draw and creation filter; the
            // integer editors get it only as a draw filter.
            this.ucpPathColor.CreationFilter = editorsElementFilter;
        }

        private void SaveSettingsToRegistry()
        {
            RegistryKey regKey = null;

            try
            {
                // CreateSubKey opens the key or creates it, so saving works even when nothing has
                // been stored yet.
                regKey = Registry.CurrentUser.CreateSubKey(CarouselDesignerForm.REG_KEY);

                if (null != regKey)
                {
                    regKey.SetValue("DialogX", this.Location.X);
                    regKey.SetValue("DialogY", this.Location.Y);
                    regKey.SetValue("DialogWidth", this.Size.Width);
                    regKey.SetValue("DialogHeight", this.Size.Height);
                    regKey.SetValue("ShowItemSlots", this.chkShowItemSlots.Checked);
                    regKey.SetValue("ShowOpacityStops", this.chkShowOpacityStops.Checked);
                    regKey.SetValue("ShowPathEnd", this.chkShowPathEnd.Checked);
                    regKey.SetValue("ShowPathPoints", this.chkShowPathPoints.Checked);
                    regKey.SetValue("ShowPathStart", this.chkShowPathStart.Checked);
                    regKey.SetValue("ShowScalingStops", this.chkShowScalingStops.Checked);
                    regKey.SetValue("MaintainAspectRatio", this.chkMaintainAspectRatio.Checked);
                    // Stored as the enum's name string, matching the Enum.Parse in
                    // ApplySettingsFromRegistry.
                    regKey.SetValue("WindowState", this.WindowState);
                }
            }
            finally
            {
                if (null != regKey)
                {
                    regKey.Close();
                }
            }
        }

        /// <summary>
        /// Services come from the designed carousel's Site; when it has no site, no transaction is
        /// opened and no change events are raised, but the carousel's own notifications are still
        /// disabled.
        /// </summary>
        private void BeginTransaction()
        {
            System.IServiceProvider site = this.carouselBeingDesigned.Site;
            if (null != site)
            {
                this.componentService = site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
                this.designerHostService = site.GetService(typeof(IDesignerHost)) as IDesignerHost;
            }

            if (null != this.designerHostService)
            {
                // The transaction groups everything copied by CommitChanges under one name taken
                // from a resource string.
                this.transaction = this.designerHostService.CreateTransaction(Shared.SR.GetString("UltraCarouselDesignerTransactionName"));
            }

            if (null != this.componentService)
            {
                // A null member announces that the component as a whole is about to change, as
                // many properties may be rewritten by the XML load.
                this.componentService.OnComponentChanging(this.carouselBeingDesigned, null);
            }

            // Left true until CommitTransaction or CancelTransaction turns it back off, so every
            // Begin must be followed by one of them.
            this.carouselBeingDesigned.DesignerChangeNotificationsDisabled = true;
        }

        /// <summary>
        /// Undoes BeginTransaction in reverse order: notifications back on, then
        /// OnComponentChanged, then Commit.
        /// </summary>
        private void CommitTransaction()
        {
            this.carouselBeingDesigned.DesignerChangeNotificationsDisabled = false;

            if (null != this.componentService)
            {
                this.componentService.OnComponentChanged(this.carouselBeingDesigned, null, null, null);
            }

            if (null != this.transaction)
            {
                this.transaction.Commit();
            }
        }

        /// <summary>
        /// Unlike CommitTransaction, raises no OnComponentChanged; it only re-enables notifications
        /// and cancels the open transaction.
        /// </summary>
        private void CancelTransaction()
        {
            this.carouselBeingDesigned.DesignerChangeNotificationsDisabled = false;

            if (null != this.transaction)
            {
                this.transaction.Cancel();
            }
        }

        /// <summary>
        /// Begin, copy and commit run in this order, so the XML load happens while the carousel's
        /// own change notifications are off and inside the transaction.
        /// </summary>
        private void CommitChanges()
        {
            this.BeginTransaction();
            this.CopyCarousel(this.ultraCarousel1, this.carouselBeingDesigned);
            this.CommitTransaction();
        }

        private void CopyCarousel(UltraCarousel source, UltraCarousel dest)
        {
            // Round-trips the whole carousel through XML in memory, so whatever SaveAsXml writes
            // is what the destination receives.
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            source.SaveAsXml(stream);

            // SaveAsXml leaves the stream positioned at its end; without rewinding, LoadFromXml
            // would start reading at the end of the data.
            stream.Position = 0;
            dest.LoadFromXml(stream);
        }

        /// <summary>
        /// Enables Apply and OK; nothing in this code disables them again.
        /// </summary>
        private void Dirty()
        {
            if (this.DirtyNotificationsSuspended)
                return;

            this.btnApply.Enabled = true;
            this.btnOk.Enabled = true;
        }

        private bool DirtyNotificationsSuspended
        {
            get
            {
                return 0 < this.dirtyNotificationsSuspendedCount;
            }
        }

        /// <summary>
        /// Must be paired with ResumeDirtyNotifications; nested pairs work because only the count
        /// reaching zero re-enables Dirty, e.g. two suspends need two resumes.
        /// </summary>
        private void SuspendDirtyNotifications()
        {
            this.dirtyNotificationsSuspendedCount++;
        }

        private void ResumeDirtyNotifications()
        {
            this.dirtyNotificationsSuspendedCount--;
        }

        /// <summary>
        /// Reset clears only the given categories before copying them back from the snapshot, so
        /// other categories keep their current values; e.g. PropertyCategories.Data restores the
        /// path data and leaves opacity stops untouched.
        /// </summary>
        private void RestoreCarouselPath(PropertyCategories propertyCategories)
        {
            if (null != this.cachedCarouselPath)
            {
                this.ultraCarousel1.Path.Reset(propertyCategories);
                this.ultraCarousel1.Path.InitializeFrom(this.cachedCarouselPath, propertyCategories);
            }
        }

        private void StoreCarouselPath(PropertyCategories propertyCategories)
        {
            // A new CarouselPath is created each time, so a store replaces the previous snapshot
            // instead of merging into it.
            this.cachedCarouselPath = new CarouselPath();
            this.cachedCarouselPath.InitializeFrom(this.ultraCarousel1.Path, propertyCategories);
        }

        private void Flip(bool vertically)
        {
            // The matrix parameters were adjusted so that flipping preserves the destination location.
            //
            System.Drawing.Drawing2D.Matrix flipMatrix =
                (vertically) ?
                    new System.Drawing.Drawing2D.Matrix(1, 0, 0, -1, 0, /* Height + OffsetY = */ 1) :
                    new System.Drawing.Drawing2D.Matrix(-1, 0, 0, 1, /* Width + OffsetX = */ 1, 0);

            this.ultraCarousel1.Path.Transform(flipMatrix);
            // After the transform the path no longer carries its previous name.
            this.ultraCarousel1.Path.Name = string.Empty;

            // Passes the same tool key and category that InitializeGalleryTools assigns to the
            // path-data gallery.
            this.PopulateActiveGalleryTool("PathDataPresets", PropertyCategories.Data);
        }

        /// <summary>
        /// Restores the cached carousel path if the live preview path is active, with dirty
        /// notifications suspended.
        /// </summary>
        private void HideLivePreviewPath(PropertyCategories propertyCategories)
        {
            // While suspended, any Dirty call made during the restore returns without enabling
            // Apply and OK.
            this.SuspendDirtyNotifications();

            try
            {
                if (this.isLivePreviewPathActive)
                {
                    this.RestoreCarouselPath(propertyCategories);
                    // Cleared only after the restore; if RestoreCarouselPath throws, the flag
                    // stays set while the finally block still resumes notifications.
                    this.isLivePreviewPathActive = false;
                }
            }
            finally
            {
                this.ResumeDirtyNotifications();
            }
        }

        /// <summary>
        /// Removal works with a new delegate instance because delegates compare equal by target and
        /// method; calling with true twice subscribes the handler twice.
        /// </summary>
        private void HookEvents(bool hook)
        {
            if (hook)
            {
                this.ultraCarousel1.PropertyChanged += new PropertyChangedEventHandler(this.ultraCarousel1_PropertyChanged);
            }
            else
            {
                this.ultraCarousel1.PropertyChanged -= new PropertyChangedEventHandler(this.ultraCarousel1_PropertyChanged);
            }
        }

        /// <summary>
        /// Initializes gallery tools.
        /// </summary>
        private void InitializeGalleryTools()
        {
            #region Path Data

            // The cast requires the tool with this key to be a PopupGalleryTool, otherwise it
            // throws.
            PopupGalleryTool gallery = (PopupGalleryTool)this.ultraToolbarsManager1.Tools["PathDataPresets"];
            // The tool's tag records which path property category its items apply to; the opacity
            // and scaling galleries below do the same with their categories.
            gallery.SharedProps.Tag = PropertyCategories.Data;
            gallery.ItemSettings.TextPlacement = TextPlacement.BelowImage;
            gallery.ItemSettings.Appearance.TextHAlign = HAlign.Center;
            gallery.MinPreviewColumns = 4;
            gallery.MinDropDownColumns = 4;
            gallery.ItemStyle = ItemStyle.Default;

            PredefinedPath[] values = (PredefinedPath[])Enum.GetValues(typeof(PredefinedPath));
            Infragistics.Win.UltraWinToolbars.GalleryToolItem galleryToolItem;
            Bitmap bitmap;

            // One item per enum value, keyed and titled by the value's name; its Tag holds the
            // preset object and its image a preview of that preset.
            foreach (PredefinedPath value in values)
            {
                galleryToolItem = gallery.Items.Add(value.ToString());
                galleryToolItem.Tag = UltraCarousel.GetPredefinedPath(value);
                galleryToolItem.Title = value.ToString();
                bitmap = CarouselDesignerUtilities.GetPathDataPreviewImage(value);
                galleryToolItem.Settings.Appearance.Image = bitmap;
            }

            #endregion //Path Data

            #region Path Opacity Stops

            gallery = (PopupGalleryTool)this.ultraToolbarsManager1.Tools["PathOpacityStopsPresets"];
            gallery.SharedProps.Tag = PropertyCategories.OpacityKeyFrames;
            gallery.ItemSettings.TextPlacement = TextPlacement.BelowImage;
            gallery.ItemSettings.Appearance.TextHAlign = HAlign.Center;
            gallery.MinPreviewColumns = 4;
            gallery.MinDropDownColumns = 4;
            gallery.ItemStyle = ItemStyle.Default;

            PredefinedPathOpacityStops[] ppovalues = (PredefinedPathOpacityStops[])Enum.GetValues(typeof(PredefinedPathOpacityStops));
            Infragistics.Win.UltraWinToolbars.GalleryToolItem ppogalleryToolItem;
            Bitmap ppobitmap;

            foreach (PredefinedPathOpacityStops value in ppovalues)
            {
                ppogalleryToolItem = gallery.Items.Add(value.ToString());
                // Each item's Tag holds the preset stops returned for that value, with null passed
                // as the second argument.
                ppogalleryToolItem.Tag = UltraCarousel.GetPredefinedPathOpacityStops(value, null);
                ppogalleryToolItem.Title = value.ToString();
                ppobitmap = CarouselDesignerUtilities.GetPathOpacityStopsPreviewImage(value);
                ppogalleryToolItem.Settings.Appearance.Image = ppobitmap;
            }

            #endregion //Path Opacity Stops

            #region Path Scaling Stops

            gallery = (PopupGalleryTool)this.ultraToolbarsManager1.Tools["PathScalingStopsPresets"];
            // Same layout settings as the other two galleries: text below the image, centered, at
            // least four columns in preview and drop-down.
            gallery.SharedProps.Tag = PropertyCategories.ScaleKeyFrames;
            gallery.ItemSettings.TextPlacement = TextPlacement.BelowImage;
            gallery.ItemSettings.Appearance.TextHAlign = HAlign.Center;
            gallery.MinPreviewColumns = 4;
            gallery.MinDropDownColumns = 4;
            gallery.ItemStyle = ItemStyle.Default;

            PredefinedPathScalingStops[] ppsvalues = (PredefinedPathScalingStops[])Enum.GetValues(typeof(PredefinedPathScalingStops));
            Infragistics.Win.UltraWinToolbars.GalleryToolItem ppsgalleryToolItem;
            Bitmap ppsbitmap;

            foreach (PredefinedPathScalingStops value in ppsvalues)
            {
                ppsgalleryToolItem = gallery.Items.Add(value.ToString());
                // Scaling-stop presets are built the same way as the opacity-stop presets above,
                // with null as the second argument.
                ppsgalleryToolItem.Tag = UltraCarousel.GetPredefinedPathScalingStops(value, null);
                ppsgalleryToolItem.Title = value.ToString();
                ppsbitmap = CarouselDesignerUtilities.GetPathScalingStopsPreviewImage(value);
                ppsgalleryToolItem.Settings.Appearance.Image = ppsbitmap;
            }

            #endregion //Path Scaling Stops
        }

    }
}
