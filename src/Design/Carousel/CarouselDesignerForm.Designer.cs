using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.Design.StopEditor;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinCarousel;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;

namespace Infragistics.Win.Design.Carousel
{
	public partial class CarouselDesignerForm : Form
	{
		#region Dispose

		/// <summary>
		/// Releases the components of the form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.components != null)
					this.components.Dispose();

				if (this.loadSaveDialog != null)
					this.loadSaveDialog.Dispose();
			}

			base.Dispose(disposing);
		}

		#endregion //Dispose

		#region InitializeComponent

		private void InitializeComponent()
		{
			this.components = new Container();
			this.SuspendLayout();

			#region Toolbars

			this.ultraToolbarsManager1 = new UltraToolbarsManager(this.components);
			this.ultraToolbarsManager1.Tools.AddRange(new ToolBase[]
			{
				new ButtonTool("Open"), new ButtonTool("Save"), new ButtonTool("Save As..."),
				new PopupGalleryTool("PathDataPresets"), new PopupGalleryTool("PathOpacityStopsPresets"), new PopupGalleryTool("PathScalingStopsPresets"),
				new ButtonTool("Reverse"), new ButtonTool("Flip Horizontally"), new ButtonTool("Flip Vertically")
			});

			RibbonTab ribbonTab = new RibbonTab("Carousel");
			this.AddRibbonGroup(ribbonTab, "LoadSave", "Open", "Save", "Save As...");
			this.AddRibbonGroup(ribbonTab, "PathDataPresets", "PathDataPresets");
			this.AddRibbonGroup(ribbonTab, "PathOpacityStopsPresets", "PathOpacityStopsPresets");
			this.AddRibbonGroup(ribbonTab, "PathScalingStopsPresets", "PathScalingStopsPresets");
			this.AddRibbonGroup(ribbonTab, "PathActions", "Reverse", "Flip Horizontally", "Flip Vertically");
			this.ultraToolbarsManager1.Ribbon.Tabs.Add(ribbonTab);

			this._CarouselDesignerForm_Toolbars_Dock_Area_Top = new UltraToolbarsDockArea();
			this._CarouselDesignerForm_Toolbars_Dock_Area_Top.Dock = DockStyle.Top;
			this._CarouselDesignerForm_Toolbars_Dock_Area_Top.GripStyle = ToolStripGripStyle.Hidden;
			this._CarouselDesignerForm_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager1;

			this.ultraDockManager1 = new UltraDockManager(this.components);

			#endregion //Toolbars

			#region Preview

			this.CarouselDesignerForm_Fill_Panel = new UltraPanel();
			this.CarouselDesignerForm_Fill_Panel.Dock = DockStyle.Fill;
			this.ultraCarousel1 = new UltraCarousel();
			this.ultraCarousel1.Dock = DockStyle.Fill;
			this.ultraCarousel1.BackColor = SystemColors.Window;
			this.CarouselDesignerForm_Fill_Panel.Controls.Add(this.ultraCarousel1);

			#endregion //Preview

			#region Tabs

			this.ultraTabControl1 = new UltraTabControl();
			this.ultraTabControl1.Dock = DockStyle.Right;
			this.ultraTabControl1.Width = 340;
			this.ultraTabControl1.SizeMode = TabSizeMode.Fixed;
			this.ultraTabControl1.ItemSize = new Size(100, 36);
			this.pnlDesignerOptions = this.AddTab("DesignerOptions", out this.ultraTabPageControl1);
			this.pnlPathStops = this.AddTab("PathStops", out this.ultraTabPageControl2);
			this.pnlControlProperties = this.AddTab("ControlProperties", out this.ultraTabPageControl3);

			#endregion //Tabs

			#region Designer options

			this.chkShowPathStart = this.AddDesignerOption(0, CarouselDesignerMarkers.PathStart);
			this.chkShowPathEnd = this.AddDesignerOption(1, CarouselDesignerMarkers.PathEnd);
			this.chkShowPathPoints = this.AddDesignerOption(2, CarouselDesignerMarkers.PathPoints);
			this.chkShowItemSlots = this.AddDesignerOption(3, CarouselDesignerMarkers.ItemSlots);
			this.chkShowOpacityStops = this.AddDesignerOption(4, CarouselDesignerMarkers.OpacityStops);
			this.chkShowScalingStops = this.AddDesignerOption(5, CarouselDesignerMarkers.ScalingStops);

			#endregion //Designer options

			#region Path stops

			this.ugbOpacityStops = CarouselDesignerForm.Add(this.pnlPathStops, new UltraGroupBox(), 6, 6, 310, 240);
			this.lblOpacityAxis = CarouselDesignerForm.Add(this.ugbOpacityStops, new RotatedLabel(), 6, 20, 18, 150);
			this.lblOpacityStopsPlaceholder = CarouselDesignerForm.Add(this.ugbOpacityStops, new Label(), 28, 20, 274, 150);
			this.lblOpacityPositionAxis = CarouselDesignerForm.Add(this.ugbOpacityStops, new UltraLabel(), 28, 172, 274, 18);
			this.btnRemoveOpacityStop = CarouselDesignerForm.Add(this.ugbOpacityStops, new UltraButton(), 28, 200, 133, 28);
			this.btnRemoveAllOpacityStops = CarouselDesignerForm.Add(this.ugbOpacityStops, new UltraButton(), 169, 200, 133, 28);

			this.ugbScalingStops = CarouselDesignerForm.Add(this.pnlPathStops, new UltraGroupBox(), 6, 252, 310, 240);
			this.lblScalingAxis = CarouselDesignerForm.Add(this.ugbScalingStops, new RotatedLabel(), 6, 20, 18, 150);
			this.lblScalingStopsPlaceholder = CarouselDesignerForm.Add(this.ugbScalingStops, new Label(), 28, 20, 274, 150);
			this.lblScalingPositionAxis = CarouselDesignerForm.Add(this.ugbScalingStops, new UltraLabel(), 28, 172, 274, 18);
			this.btnRemoveScalingStop = CarouselDesignerForm.Add(this.ugbScalingStops, new UltraButton(), 28, 200, 133, 28);
			this.btnRemoveAllScalingStops = CarouselDesignerForm.Add(this.ugbScalingStops, new UltraButton(), 169, 200, 133, 28);

			this.lblOpacityPositionAxis.TextAlign = this.lblScalingPositionAxis.TextAlign = ContentAlignment.MiddleCenter;

			#endregion //Path stops

			#region Control properties

			Font headerFont = new Font(this.Font, FontStyle.Bold);
			this.lblItemSize = CarouselDesignerForm.Add(this.pnlControlProperties, new UltraLabel(), 12, 12, 300, 20);
			this.lblItemWidth = CarouselDesignerForm.Add(this.pnlControlProperties, new UltraLabel(), 24, 42, 110, 20);
			this.txtItemWidth = CarouselDesignerForm.Add(this.pnlControlProperties, new IntTextEditor(), 140, 40, 90, 22);
			this.lblItemHeight = CarouselDesignerForm.Add(this.pnlControlProperties, new UltraLabel(), 24, 72, 110, 20);
			this.txtItemHeight = CarouselDesignerForm.Add(this.pnlControlProperties, new IntTextEditor(), 140, 70, 90, 22);
			this.chkMaintainAspectRatio = CarouselDesignerForm.Add(this.pnlControlProperties, new UltraCheckEditor(), 24, 98, 290, 24);
			this.lblItemSettings = CarouselDesignerForm.Add(this.pnlControlProperties, new UltraLabel(), 12, 136, 300, 20);
			this.lblItemSlots = CarouselDesignerForm.Add(this.pnlControlProperties, new UltraLabel(), 24, 166, 110, 20);
			this.txtItemSlots = CarouselDesignerForm.Add(this.pnlControlProperties, new IntTextEditor(), 140, 164, 90, 22);
			this.lblPathDrawing = CarouselDesignerForm.Add(this.pnlControlProperties, new UltraLabel(), 12, 204, 300, 20);
			this.chkDrawPath = CarouselDesignerForm.Add(this.pnlControlProperties, new UltraCheckEditor(), 24, 230, 290, 24);
			this.lblPathColor = CarouselDesignerForm.Add(this.pnlControlProperties, new UltraLabel(), 24, 264, 110, 20);
			this.ucpPathColor = CarouselDesignerForm.Add(this.pnlControlProperties, new UltraColorPicker(), 140, 260, 120, 26);
			this.lblThickness = CarouselDesignerForm.Add(this.pnlControlProperties, new UltraLabel(), 24, 298, 110, 20);
			this.txtPathThickness = CarouselDesignerForm.Add(this.pnlControlProperties, new IntTextEditor(), 140, 296, 90, 22);

			this.lblItemSize.Font = this.lblItemSettings.Font = this.lblPathDrawing.Font = headerFont;

			#endregion //Control properties

			#region Buttons

			this.pnlBottom = new Panel();
			this.pnlBottom.Size = new Size(920, 40);
			this.btnOk = CarouselDesignerForm.Add(this.pnlBottom, new UltraButton(), 656, 8, 80, 26);
			this.btnCancel = CarouselDesignerForm.Add(this.pnlBottom, new UltraButton(), 744, 8, 80, 26);
			this.btnApply = CarouselDesignerForm.Add(this.pnlBottom, new UltraButton(), 832, 8, 80, 26);
			this.btnOk.Anchor = this.btnCancel.Anchor = this.btnApply.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnOk.DialogResult = DialogResult.OK;
			this.btnOk.Enabled = this.btnApply.Enabled = false;

			#endregion //Buttons

			#region Form

			this.ClientSize = new Size(920, 680);
			this.MinimumSize = new Size(700, 600);
			this.StartPosition = FormStartPosition.CenterParent;
			this.ShowInTaskbar = false;
			this.MinimizeBox = false;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.CarouselDesignerForm_Fill_Panel);
			this.Controls.Add(this.ultraTabControl1);
			this.Controls.Add(this._CarouselDesignerForm_Toolbars_Dock_Area_Top);

			#endregion //Form

			#region Events

			this.Load += new EventHandler(this.CarouselDesignerForm_Load);
			this.FormClosing += new FormClosingEventHandler(this.CarouselDesignerForm_FormClosing);
			this.btnOk.Click += new EventHandler(this.btnOk_Click);
			this.btnApply.Click += new EventHandler(this.btnApply_Click);
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			this.ultraToolbarsManager1.ToolClick += new EventHandler<ToolClickEventArgs>(this.ultraToolbarsManager1_ToolClick);
			this.ultraToolbarsManager1.GalleryToolActiveItemChange += new EventHandler<GalleryToolItemEventArgs>(this.ultraToolbarsManager1_GalleryToolActiveItemChange);
			this.ultraToolbarsManager1.GalleryToolItemClick += new EventHandler<GalleryToolItemEventArgs>(this.ultraToolbarsManager1_GalleryToolItemClick);
			this.btnRemoveOpacityStop.Click += new EventHandler(this.btnRemoveOpacityStop_Click);
			this.btnRemoveAllOpacityStops.Click += new EventHandler(this.btnRemoveAllOpacityStops_Click);
			this.btnRemoveScalingStop.Click += new EventHandler(this.btnRemoveScalingStop_Click);
			this.btnRemoveAllScalingStops.Click += new EventHandler(this.btnRemoveAllScalingStops_Click);
			this.txtItemWidth.IntValueChanged += new EventHandler(this.txtItemSize_IntValueChanged);
			this.txtItemHeight.IntValueChanged += new EventHandler(this.txtItemSize_IntValueChanged);
			this.chkMaintainAspectRatio.CheckedChanged += new EventHandler(this.chkMaintainAspectRatio_CheckedChanged);
			this.txtItemSlots.IntValueChanged += new EventHandler(this.txtItemSlots_IntValueChanged);
			this.chkDrawPath.CheckedChanged += new EventHandler(this.chkDrawPath_CheckedChanged);
			this.ucpPathColor.ColorChanged += new EventHandler(this.ucpPathColor_ColorChanged);
			this.txtPathThickness.IntValueChanged += new EventHandler(this.txtPathThickness_IntValueChanged);

			#endregion //Events

			this.ResumeLayout(false);
		}

		#endregion //InitializeComponent

		#region Layout helpers

		private static T Add<T>(Control parent, T control, int x, int y, int width, int height) where T : Control
		{
			control.SetBounds(x, y, width, height);
			parent.Controls.Add(control);
			return control;
		}

		private void AddRibbonGroup(RibbonTab ribbonTab, string key, params string[] toolKeys)
		{
			RibbonGroup ribbonGroup = new RibbonGroup(key);
			foreach (string toolKey in toolKeys)
				ribbonGroup.Tools.Add(this.ultraToolbarsManager1.Tools[toolKey]);
			ribbonTab.Groups.Add(ribbonGroup);
		}

		// A tab whose page holds a panel; returns the panel.
		private Panel AddTab(string key, out UltraTabPageControl tabPageControl)
		{
			tabPageControl = new UltraTabPageControl();
			UltraTab ultraTab = new UltraTab(key);
			ultraTab.TabPage = tabPageControl;
			this.ultraTabControl1.Tabs.Add(ultraTab);

			Panel panel = new Panel();
			panel.Dock = DockStyle.Fill;
			panel.AutoScroll = true;
			tabPageControl.Controls.Add(panel);
			return panel;
		}

		// A check box of the designer options tab that shows or hides a marker on the preview.
		private UltraCheckEditor AddDesignerOption(int index, CarouselDesignerMarkers marker)
		{
			UltraCheckEditor option = CarouselDesignerForm.Add(this.pnlDesignerOptions, new UltraCheckEditor(), 12, 12 + 30 * index, 300, 26);
			option.Tag = marker;
			option.CheckedChanged += new EventHandler(this.chkDesignerOption_CheckedChanged);
			return option;
		}

		#endregion //Layout helpers

		#region VerifyButtonsEnabled

		/// <summary>
		/// Enables the remove buttons of a stop editor that has an active stop, and its remove-all
		/// button when it has stops.
		/// </summary>
		private void VerifyButtonsEnabled(StopType stopType)
		{
			if ((stopType & StopType.Opacity) == StopType.Opacity)
			{
				this.btnRemoveOpacityStop.Enabled = CarouselDesignerForm.HasActiveStop(this.opacityStopEditorControl);
				this.btnRemoveAllOpacityStops.Enabled = this.opacityStopEditorControl.Stops.Count > 0;
			}

			if ((stopType & StopType.Scaling) == StopType.Scaling)
			{
				this.btnRemoveScalingStop.Enabled = CarouselDesignerForm.HasActiveStop(this.scalingStopEditorControl);
				this.btnRemoveAllScalingStops.Enabled = this.scalingStopEditorControl.Stops.Count > 0;
			}
		}

		private static bool HasActiveStop(FloatStopEditorControl editor)
		{
			int activeThumb = editor.ActiveThumb;
			return activeThumb > -1 && activeThumb < editor.Stops.Count;
		}

		#endregion //VerifyButtonsEnabled

		#region Event Handlers

		#region Stop editors

		private void opacityStopEditorControl_ThumbActivated(object sender, ThumbActivatedEventArgs e)
		{
			this.VerifyButtonsEnabled(StopType.Opacity);
		}

		private void scalingStopEditorControl_ThumbActivated(object sender, ThumbActivatedEventArgs e)
		{
			this.VerifyButtonsEnabled(StopType.Scaling);
		}

		private void opacityStopEditorControl_StopsChanged(object sender, StopsChangedEventArgs e)
		{
			this.UpdatePathOpacityStops(sender);
			this.VerifyButtonsEnabled(StopType.Opacity);
		}

		private void scalingStopEditorControl_StopsChanged(object sender, StopsChangedEventArgs e)
		{
			this.UpdatePathScalingStops(sender);
			this.VerifyButtonsEnabled(StopType.Scaling);
		}

		private void opacityStopEditorControl_StopValueChanged(object sender, StopValueChangedEventArgs e)
		{
			this.UpdatePathOpacityStops(sender);
		}

		private void scalingStopEditorControl_StopValueChanged(object sender, StopValueChangedEventArgs e)
		{
			this.UpdatePathScalingStops(sender);
		}

		private void btnRemoveOpacityStop_Click(object sender, EventArgs e)
		{
			this.opacityStopEditorControl.Stops.RemoveAt(this.opacityStopEditorControl.ActiveThumb);
		}

		private void btnRemoveAllOpacityStops_Click(object sender, EventArgs e)
		{
			this.opacityStopEditorControl.Stops.Clear();
		}

		private void btnRemoveScalingStop_Click(object sender, EventArgs e)
		{
			this.scalingStopEditorControl.Stops.RemoveAt(this.scalingStopEditorControl.ActiveThumb);
		}

		private void btnRemoveAllScalingStops_Click(object sender, EventArgs e)
		{
			this.scalingStopEditorControl.Stops.Clear();
		}

		#endregion //Stop editors

		#region ultraToolbarsManager1_GalleryToolItemClick
		private void ultraToolbarsManager1_GalleryToolItemClick(object sender, GalleryToolItemEventArgs e)
		{
			// The clicked preset stays: it replaces the path the live preview restores.
			this.UpdatePath((CarouselPath)e.Item.Tag, (PropertyCategories)e.GalleryTool.SharedProps.Tag);
			this.PopulatePropertyUI();
		}
		#endregion //ultraToolbarsManager1_GalleryToolItemClick

		#region Control properties

		private void txtItemSize_IntValueChanged(object sender, EventArgs e)
		{
			if (this.itemSizeAspectRatio.HasValue)
			{
				if (sender == this.txtItemWidth)
					this.txtItemHeight.IntValue = (int)Math.Round(this.txtItemWidth.IntValue / this.itemSizeAspectRatio.Value);
				else
					this.txtItemWidth.IntValue = (int)Math.Round(this.txtItemHeight.IntValue * this.itemSizeAspectRatio.Value);
			}

			this.ultraCarousel1.ItemSize = new Size(this.txtItemWidth.IntValue, this.txtItemHeight.IntValue);
		}

		private void chkMaintainAspectRatio_CheckedChanged(object sender, EventArgs e)
		{
			this.VerifyItemSizeAspectRatio();
		}

		private void txtItemSlots_IntValueChanged(object sender, EventArgs e)
		{
			this.ultraCarousel1.Path.ItemSlots = this.txtItemSlots.IntValue;
		}

		private void chkDrawPath_CheckedChanged(object sender, EventArgs e)
		{
			this.ultraCarousel1.ShowPath = this.chkDrawPath.Checked;
		}

		private void ucpPathColor_ColorChanged(object sender, EventArgs e)
		{
			this.ultraCarousel1.PathColor = this.ucpPathColor.Color;
		}

		private void txtPathThickness_IntValueChanged(object sender, EventArgs e)
		{
			this.ultraCarousel1.PathThickness = this.txtPathThickness.IntValue;
		}

		#endregion //Control properties

		#region chkDesignerOption_CheckedChanged
		private void chkDesignerOption_CheckedChanged(object sender, EventArgs e)
		{
			UltraCheckEditor option = (UltraCheckEditor)sender;
			CarouselDesignerMarkers marker = (CarouselDesignerMarkers)option.Tag;

			this.ultraCarousel1.DesignerMarkers = option.Checked ?
				this.ultraCarousel1.DesignerMarkers | marker :
				this.ultraCarousel1.DesignerMarkers & ~marker;
		}
		#endregion //chkDesignerOption_CheckedChanged

		#endregion //Event Handlers
	}
}
