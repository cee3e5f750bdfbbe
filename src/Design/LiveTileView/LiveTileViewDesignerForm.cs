/*
 * Runs a modal designer that edits a copy of a live tile view and writes it back only on OK or
 * Apply. The constructor copies the designed control into a preview control through a binary save
 * and load. It hooks a creation filter whose tile buttons delete, duplicate or edit tiles, and
 * docks a template picker whose double-clicks, like drops on the preview, add tiles to the last
 * group. Editing opens either a content picker, which writes into the tile held in editedTile, or
 * a canvas editor for custom content. Property grid edits repaint the preview, and Apply copies
 * the preview back with change notifications inside a designer transaction.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Infragistics.Win.UltraWinLiveTileView;
using Infragistics.Win.UltraWinLiveTileView.UIElements;
using TileTemplateInfoEventArgs = Infragistics.Win.Design.LiveTileView.TemplatePickerUserControl.TileTemplateInfoEventArgs;
using TileTemplateTypeEntry = Infragistics.Win.Design.LiveTileView.TemplatePickerUserControl.TileTemplateTypeEntry;

namespace Infragistics.Win.Design.LiveTileView
{
    /// <summary>
    /// The designer dialog of the <see cref="UltraLiveTileView"/>: a template picker, a preview of the control's
    /// tiles with tile buttons, and property grids for the selected tile and the control. OK and Apply copy the
    /// preview back to the designed control.
    /// </summary>
    internal class LiveTileViewDesignerForm : Form
    {
        #region Members

        /// <summary>
        /// The control on the design surface; it is read at construction and written only by Apply.
        /// </summary>
        private UltraLiveTileView liveTileViewBeingDesigned;
        /// <summary>
        /// Adds the tile buttons to the preview and raises their clicks; the form owns it and
        /// disposes it.
        /// </summary>
        private TileButtonCreationFilter tileButtonCreationFilter;
        /// <summary>
        /// The tile the content picker writes into; set only while EditTile's picker dialog is open
        /// and null otherwise, so a double-click outside that window changes no tile.
        /// </summary>
        private LiveTile editedTile;

        private TemplatePickerUserControl templatePicker;
        /// <summary>
        /// The preview, holding the working copy that every edit goes to until Apply copies it
        /// back.
        /// </summary>
        private UltraLiveTileView ultraLiveTileView1;
        private PropertyGrid tilePropertyGrid;
        private PropertyGrid controlPropertyGrid;
        private SplitContainer splitProperties;
        private Panel pnlBottom;
        private Button btnOk;
        private Button btnCancel;
        private Button btnApply;

        #endregion // Members

        #region Constructor

        /// <summary>
        /// Creates the dialog on a copy of the control's groups and tiles.
        /// </summary>
        internal LiveTileViewDesignerForm(UltraLiveTileView ultraLiveTileView, UltraLiveTileViewDesigner designer)
        {
            this.liveTileViewBeingDesigned = ultraLiveTileView;

            this.InitializeComponent();

            // Must follow InitializeComponent, which creates the preview; from here on edits go to
            // the copy and reach the designed control only through Apply.
            this.CopyLiveTileView(this.liveTileViewBeingDesigned, this.ultraLiveTileView1);

            this.tileButtonCreationFilter = new TileButtonCreationFilter();
            this.tileButtonCreationFilter.ShowTileTips = true;
            this.tileButtonCreationFilter.TileButtonClicked += new EventHandler<TileButtonCreationFilter.TileButtonClickEventArgs>(this.tileButtonCreationFilter_TileButtonClicked);
            // As creation filter it gets to add buttons to the preview's UI elements.
            this.ultraLiveTileView1.CreationFilter = this.tileButtonCreationFilter;
            // Selection changes arrive as PropertyChanged notifications, which the handler uses to
            // fill the tile property grid.
            this.ultraLiveTileView1.PropertyChanged += new PropertyChangedEventHandler(this.ultraLiveTileView1_PropertyChanged);

            this.templatePicker = new TemplatePickerUserControl(ultraLiveTileView);
            this.templatePicker.Dock = DockStyle.Left;
            this.templatePicker.Width = this.templatePicker.PreferredWidth;
            this.templatePicker.TileTemplateDoubleClick += new TemplatePickerUserControl.TileTemplateDoubleClickHandler(this.templatePicker_TileTemplateDoubleClick);
            this.Controls.Add(this.templatePicker);
            // Index 2 puts the picker before pnlBottom, which moves to 3; Windows Forms docks from
            // the highest index down, so the bottom panel takes the full width first, the picker
            // then fills the left edge above it, and the Fill preview docks last.
            this.Controls.SetChildIndex(this.templatePicker, 2);

            // The control grid edits the preview through a proxy, not the designed control.
            this.controlPropertyGrid.SelectedObject = new UltraLiveTileViewProxy(this.ultraLiveTileView1);
        }

        #endregion // Constructor

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            // The filter is not among the form's controls, so it is disposed here explicitly.
            if (disposing)
                this.tileButtonCreationFilter.Dispose();

            base.Dispose(disposing);
        }

        #endregion // Dispose

        #region CopyLiveTileView

        private void CopyLiveTileView(UltraLiveTileView source, UltraLiveTileView dest)
        {
            // Copies by a round trip through the binary format; used both ways, designed control
            // to preview on open and preview to designed control on Apply.
            MemoryStream stream = new MemoryStream();
            source.SaveAsBinary(stream);

            // Without rewinding, the load would start at the end of the data just written.
            stream.Position = 0;
            dest.LoadFromBinary(stream);
        }

        #endregion // CopyLiveTileView

        #region AddTile

        /// <summary>
        /// Adds a tile of the template and size to the last group of the preview.
        /// </summary>
        private void AddTile(TileTemplateTypeEntry entry)
        {
            TileBase tile;

            // Static tiles come ready from the picker's template; every other entry builds a live
            // tile.
            if (entry.Type == typeof(StaticTile))
                tile = TemplatePickerUserControl.TemplateFromTypeStatic(entry.Type);
            else
            {
                LiveTile liveTile = new LiveTile();
                liveTile.CurrentSize = entry.TileSize;

                // A plain LiveTile entry gets no content; any other type is a content template
                // placed in the frame of its own size.
                if (entry.Type != typeof(LiveTile))
                    this.SetContent(liveTile, TemplatePickerUserControl.TemplateFromType(entry.Type));

                tile = liveTile;
            }

            // Set after both branches so static tiles also take the entry's size.
            tile.CurrentSize = entry.TileSize;

            // An empty view gets a new group; otherwise the tile goes to the end of the last
            // group.
            TileGroup group = this.ultraLiveTileView1.Groups.Count == 0 ? this.ultraLiveTileView1.Groups.Add() : this.ultraLiveTileView1.Groups[this.ultraLiveTileView1.Groups.Count - 1];
            group.Tiles.Add(tile);
        }

        /// <summary>
        /// Puts the content into the first frame of its size, adding the frame if there is none.
        /// </summary>
        private void SetContent(LiveTile tile, LiveTileContentBase content)
        {
            // Only the first frame of the size is replaced, so other frames stay as they were;
            // content of none of the three base types is ignored.
            LiveTileDefaultView view = tile.DefaultView;

            if (content is LiveTileMediumContentBase)
                (view.MediumFrames.Count > 0 ? view.MediumFrames[0] : view.MediumFrames.Add()).Content = (LiveTileMediumContentBase)content;
            else if (content is LiveTileWideContentBase)
                (view.WideFrames.Count > 0 ? view.WideFrames[0] : view.WideFrames.Add()).Content = (LiveTileWideContentBase)content;
            else if (content is LiveTileLargeContentBase)
                (view.LargeFrames.Count > 0 ? view.LargeFrames[0] : view.LargeFrames.Add()).Content = (LiveTileLargeContentBase)content;
        }

        #endregion // AddTile

        #region Edit

        /// <summary>
        /// Edits custom content in a custom content editor; otherwise lets the user pick content for the tile.
        /// </summary>
        private void EditTile(LiveTile tile)
        {
            // Read from the first frame of the tile's resolved size; null when that size has no
            // frame.
            LiveTileContentBase content = this.GetContent(tile);

            if (content is ICustomTileContent)
            {
                this.EditCustomContent(tile, content);
                return;
            }

            // Must be set before the picker can raise double-clicks and cleared after the dialog
            // closes, because the handler writes into this field.
            this.editedTile = tile;

            using (Form dialog = new Form())
            using (TemplatePickerUserControl picker = new TemplatePickerUserControl(tile))
            {
                picker.ShowOthersGroup = false;
                picker.Dock = DockStyle.Fill;
                picker.TileTemplateDoubleClick += new TemplatePickerUserControl.TileTemplateDoubleClickHandler(this.contentPicker_TileTemplateDoubleClick);

                dialog.Text = Shared.SR.GetString("LiveTileDesigner_ContentPicker_Title");
                dialog.ClientSize = new Size(picker.PreferredWidth, 500);
                dialog.StartPosition = FormStartPosition.CenterParent;
                dialog.Controls.Add(picker);
                // Blocks until the picker handler or the user closes the dialog.
                dialog.ShowDialog(this);
            }

            this.editedTile = null;
        }

        private void EditCustomContent(LiveTile tile, LiveTileContentBase content)
        {
            using (Form dialog = new Form())
            using (CustomContentEditor editor = new CustomContentEditor())
            {
                // Editor size is the tile size plus both borders on each side: if BorderWidth were
                // 1 and the thickness 2, edge is 6 and a 150x150 tile gives a 156x156 editor.
                int edge = 2 * (CustomContentEditor.BorderWidth + StateDepictionUIElement.GetThickness(this.ultraLiveTileView1));
                ResolutionIndependentMetrics metrics = this.ultraLiveTileView1.Metrics.Current;
                // Medium is the fallback for any resolved size other than Wide or Large.
                Size tileSize = tile.CurrentSizeResolved == TileSize.Wide ? metrics.TileSizeWide : tile.CurrentSizeResolved == TileSize.Large ? metrics.TileSizeLarge : metrics.TileSizeMedium;

                editor.Location = new Point(10, 10);
                editor.Size = new Size(tileSize.Width + edge, tileSize.Height + edge);
                editor.Initialize(content);

                // The active element's properties beside the canvas, and the pointer's grid position below it.
                PropertyGrid elementGrid = new PropertyGrid() { Location = new Point(editor.Right + 10, 10), Size = new Size(250, Math.Max(editor.Height, 250)), ToolbarVisible = false, HelpVisible = false };
                Label gridPos = new Label() { Location = new Point(10, editor.Bottom + 10), AutoSize = true };
                // The grid always shows the active element and is refreshed whenever the content
                // changes.
                editor.ActiveElementChanged += (sender, e) => elementGrid.SelectedObject = e.Element;
                editor.ContentModified += (sender, e) => elementGrid.Refresh();
                editor.GridPosChanged += (sender, e) => gridPos.Text = string.Format(Shared.SR.GetString("LiveTileDesigner_ContentEditor_GridPos"), e.GridLocation.X, e.GridLocation.Y);

                Button addText = new Button() { Text = Shared.SR.GetString("LiveTileDesigner_ContentEditor_AddText"), Location = new Point(10, gridPos.Bottom + 10) };
                Button addImage = new Button() { Text = Shared.SR.GetString("LiveTileDesigner_ContentEditor_AddImage") };
                addText.Click += (sender, e) => this.AddElement(editor, new LiveTileContentTextElement());
                addImage.Click += (sender, e) => this.AddElement(editor, new LiveTileContentImageElement());
                addImage.Location = new Point(addText.Right + 10, addText.Top);

                Button ok = new Button() { Text = Shared.SR.GetString("LiveTileDesigner_OK"), DialogResult = DialogResult.OK };
                Button cancel = new Button() { Text = Shared.SR.GetString("LiveTileDesigner_Cancel"), DialogResult = DialogResult.Cancel };
                // OK sits below whichever is lower, the add buttons or the element grid, which is
                // at least 250 high.
                ok.Location = new Point(10, Math.Max(addText.Bottom, elementGrid.Bottom) + 10);
                cancel.Location = new Point(ok.Right + 10, ok.Top);

                dialog.Text = Shared.SR.GetString("LiveTileDesigner_ContentEditor_Title");
                dialog.ClientSize = new Size(elementGrid.Right + 10, ok.Bottom + 10);
                dialog.StartPosition = FormStartPosition.CenterParent;
                dialog.AcceptButton = ok;
                dialog.CancelButton = cancel;
                dialog.Controls.AddRange(new Control[] { editor, elementGrid, gridPos, addText, addImage, ok, cancel });

                // OK copies the edited content into the tile's own content object; any other close
                // reverts the editor's changes.
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    ((ICustomTileContent)content).InitializeFrom(editor.LiveTileContent);
                else
                    editor.RevertContentChanges();
            }
        }

        private void AddElement(CustomContentEditor editor, LiveTileContentElementBase element)
        {
            editor.Elements.Add(element);
            // Making the new element active also shows it in the element grid through
            // ActiveElementChanged.
            editor.ActiveElement = element;
        }

        private LiveTileContentBase GetContent(LiveTile tile)
        {
            LiveTileDefaultView view = tile.DefaultView;

            // Sizes other than the three cases fall through to null.
            switch (tile.CurrentSizeResolved)
            {
                case TileSize.Medium: return view.MediumFrames.Count > 0 ? view.MediumFrames[0].Content : null;
                case TileSize.Wide: return view.WideFrames.Count > 0 ? view.WideFrames[0].Content : null;
                case TileSize.Large: return view.LargeFrames.Count > 0 ? view.LargeFrames[0].Content : null;
            }

            return null;
        }

        #endregion // Edit

        #region Apply

        /// <summary>
        /// Copies the preview to the designed control inside a designer transaction.
        /// </summary>
        private void Apply()
        {
            // Site, host and change service are each optional; with no site the copy still
            // happens, just without notifications or transaction.
            ISite site = this.liveTileViewBeingDesigned.Site;
            IDesignerHost host = site != null ? site.GetService(typeof(IDesignerHost)) as IDesignerHost : null;
            IComponentChangeService componentService = site != null ? site.GetService(typeof(IComponentChangeService)) as IComponentChangeService : null;
            DesignerTransaction transaction = host != null ? host.CreateTransaction(Shared.SR.GetString("LiveTileDesigner_Transaction")) : null;

            // OnComponentChanging before the copy and OnComponentChanged after it let the designer
            // host record the change for undo and serialization.
            if (componentService != null)
                componentService.OnComponentChanging(this.liveTileViewBeingDesigned, null);

            this.CopyLiveTileView(this.ultraLiveTileView1, this.liveTileViewBeingDesigned);

            if (componentService != null)
                componentService.OnComponentChanged(this.liveTileViewBeingDesigned, null, null, null);

            if (transaction != null)
                transaction.Commit();
        }

        #endregion // Apply

        #region Event Handlers

        private void templatePicker_TileTemplateDoubleClick(object sender, TileTemplateInfoEventArgs e)
        {
            this.AddTile(e.TileTemplateInfo);
        }

        private void contentPicker_TileTemplateDoubleClick(object sender, TileTemplateInfoEventArgs e)
        {
            LiveTileContentBase content = TemplatePickerUserControl.TemplateFromType(e.TileTemplateInfo.Type);

            // Without an edited tile the template is ignored, but the picker's form is still
            // closed below.
            if (content != null && this.editedTile != null)
            {
                this.SetContent(this.editedTile, content);
                // The tile takes the template's size so it shows the frame the content went into.
                this.editedTile.CurrentSize = e.TileTemplateInfo.TileSize;
            }

            Control picker = sender as Control;
            if (picker != null && picker.FindForm() != null)
                picker.FindForm().Close();
        }

        private void ultraLiveTileView1_DragOver(object sender, DragEventArgs e)
        {
            // Only data holding TileTemplateInfoEventArgs is accepted, as a copy; the drop handler
            // reads the same type.
            e.Effect = e.Data.GetDataPresent(typeof(TileTemplateInfoEventArgs)) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void ultraLiveTileView1_DragDrop(object sender, DragEventArgs e)
        {
            TileTemplateInfoEventArgs args = e.Data.GetData(typeof(TileTemplateInfoEventArgs)) as TileTemplateInfoEventArgs;

            if (args != null)
                this.AddTile(args.TileTemplateInfo);
        }

        private void tileButtonCreationFilter_TileButtonClicked(object sender, TileButtonCreationFilter.TileButtonClickEventArgs e)
        {
            TileBase tile = e.Tile;

            switch (e.TileButtonType)
            {
                case TileButtonType.Delete:
                    // Cleared because the grid may still show the removed tile.
                    tile.Group.Tiles.Remove(tile);
                    this.tilePropertyGrid.SelectedObject = null;
                    break;
                case TileButtonType.Duplicate:
                    // The clone goes right after the original: a tile at index 3 gets its clone at
                    // 4.
                    tile.Group.Tiles.Insert(tile.Group.Tiles.IndexOf(tile) + 1, tile.Clone());
                    break;
                case TileButtonType.Edit:
                    // The cast relies on the filter showing Edit only for live tiles, as the
                    // PropertyChanged handler sets.
                    this.EditTile((LiveTile)tile);
                    break;
            }
        }

        // Shows the selected tile in the tile property grid; the Edit button shows for live tiles.
        private void ultraLiveTileView1_PropertyChanged(object sender, Infragistics.Win.PropertyChangedEventArgs e)
        {
            // Follows the Trigger chain link by link, so a tile's State change is found at any
            // depth of it.
            for (Infragistics.Shared.PropChangeInfo info = e.ChangeInfo; info != null; info = info.Trigger)
            {
                TileBase tile = info.Source as TileBase;

                // Only selection updates the grid; deselection leaves it showing the last selected
                // tile.
                if (tile != null && Equals(info.PropId, "State") && (tile.State & TileState.IsSelected) != 0)
                {
                    this.tilePropertyGrid.SelectedObject = tile;
                    this.tileButtonCreationFilter.ShowEditButton = tile is LiveTile;
                }
            }
        }

        private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Dirtying the child elements makes them rebuild from the changed values, and
            // Invalidate then repaints the preview.
            this.ultraLiveTileView1.UIElement.DirtyChildElements();
            this.ultraLiveTileView1.Invalidate();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            this.Apply();
            // Setting DialogResult closes the modal form after the copy.
            this.DialogResult = DialogResult.OK;
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            // Copies without closing, so editing can go on.
            this.Apply();
        }

        #endregion // Event Handlers

        #region InitializeComponent

        /// <summary>
        /// Controls are added in the order preview, split, bottom panel; the constructor's
        /// SetChildIndex call relies on that order.
        /// </summary>
        private void InitializeComponent()
        {
            this.ultraLiveTileView1 = new UltraLiveTileView();
            this.splitProperties = new SplitContainer();
            this.tilePropertyGrid = new PropertyGrid();
            this.controlPropertyGrid = new PropertyGrid();
            this.pnlBottom = new Panel();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.btnApply = new Button();
            this.splitProperties.Panel1.SuspendLayout();
            this.splitProperties.Panel2.SuspendLayout();
            this.splitProperties.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.SuspendLayout();
            //
            // ultraLiveTileView1
            //
            this.ultraLiveTileView1.AllowDrop = true;
            this.ultraLiveTileView1.Dock = DockStyle.Fill;
            this.ultraLiveTileView1.Name = "ultraLiveTileView1";
            this.ultraLiveTileView1.DragOver += new DragEventHandler(this.ultraLiveTileView1_DragOver);
            this.ultraLiveTileView1.DragDrop += new DragEventHandler(this.ultraLiveTileView1_DragDrop);
            //
            // splitProperties
            //
            this.splitProperties.Dock = DockStyle.Right;
            this.splitProperties.Orientation = Orientation.Horizontal;
            this.splitProperties.Width = 300;
            this.splitProperties.Panel1.Controls.Add(this.tilePropertyGrid);
            this.splitProperties.Panel2.Controls.Add(this.controlPropertyGrid);
            //
            // tilePropertyGrid, controlPropertyGrid
            //
            this.tilePropertyGrid.Dock = DockStyle.Fill;
            this.tilePropertyGrid.HelpVisible = false;
            this.tilePropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
            this.controlPropertyGrid.Dock = DockStyle.Fill;
            this.controlPropertyGrid.HelpVisible = false;
            this.controlPropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
            //
            // pnlBottom
            //
            this.pnlBottom.Size = new Size(1000, 40);
            this.pnlBottom.Controls.Add(this.btnOk);
            this.pnlBottom.Controls.Add(this.btnCancel);
            this.pnlBottom.Controls.Add(this.btnApply);
            this.pnlBottom.Dock = DockStyle.Bottom;
            //
            // btnOk, btnCancel, btnApply
            //
            this.btnOk.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnOk.Location = new Point(750, 8);
            this.btnOk.Text = Shared.SR.GetString("LiveTileDesigner_OK");
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(835, 8);
            this.btnCancel.Text = Shared.SR.GetString("LiveTileDesigner_Cancel");
            this.btnApply.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnApply.Location = new Point(920, 8);
            this.btnApply.Text = Shared.SR.GetString("LiveTileDesigner_Apply");
            this.btnApply.Click += new EventHandler(this.btnApply_Click);
            //
            // LiveTileViewDesignerForm
            //
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(1000, 600);
            this.Controls.Add(this.ultraLiveTileView1);
            this.Controls.Add(this.splitProperties);
            this.Controls.Add(this.pnlBottom);
            this.Name = "LiveTileViewDesignerForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = Shared.SR.GetString("LiveTileDesigner_Title");
            this.splitProperties.Panel1.ResumeLayout(false);
            this.splitProperties.Panel2.ResumeLayout(false);
            this.splitProperties.ResumeLayout(false);
            this.pnlBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion // InitializeComponent
    }
}
