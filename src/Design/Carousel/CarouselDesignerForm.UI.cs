/*
 * Builds and drives the carousel designer dialog's UI. InitializeUI wraps the OK/Apply/Cancel
 * strip, swaps two placeholder labels for float stop editors, sets numeric editor ranges and
 * localized captions, copies the designed carousel into the preview carousel ultraCarousel1, and
 * fills the property controls from it before hooking events. Every edit acts on the preview
 * carousel's Path. PopulatePropertyUI and PopulateStopsUI push its values into the controls, while
 * UpdatePathOpacityStops and UpdatePathScalingStops pull editor stops back into it. Ribbon tool
 * clicks route to Open, Save, SaveAs, Reverse and Flip, and gallery item changes apply a live
 * preview path tracked by isLivePreviewPathActive.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win.UltraWinCarousel;
using Infragistics.Win.UltraWinCarousel.Internal;
using Infragistics.Win.Design.StopEditor;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;
using System.Xml;

namespace Infragistics.Win.Design.Carousel
{
	/// <summary>
	/// Represents a detailed dialog for the settings of the Carousel.
	/// </summary>
	public partial class CarouselDesignerForm : Form
	{
		#region Methods

        #region InitializeUI

		/// <summary>
		/// The order of steps matters. The stop editors must exist before PopulatePropertyUI fills
		/// them, and the preview carousel must be copied before the property UI reads from it.
		/// Events are hooked last, so handlers attached by HookEvents do not react to the initial
		/// population.
		/// </summary>
		private void InitializeUI()
		{
			// Instlalize ok cancel panel
			IGPanelEx okPanel = new IGPanelEx();
			okPanel.BorderStyle = BorderStyle.None;
			// pnlBottom is moved into a new borderless wrapper docked to the bottom with the same
			// height, and then fills that wrapper.
			okPanel.Height = this.pnlBottom.Height;
			okPanel.DockPriorityLevel = 399;
			okPanel.Dock = DockStyle.Bottom;
			okPanel.Controls.Add(this.pnlBottom);
			this.pnlBottom.Dock = DockStyle.Fill;
			this.Controls.Add(okPanel);

			// Initialize stop editor controls.
			InitializeStopEditorUI();

			// Initialize numeric editors.
			this.txtItemWidth.DefaultValue = Constants.Default_ItemSize.Width;
			// A minimum of 1 rejects zero and negative widths, so the editor accepts 1 through
			// Int32.MaxValue - 1 in steps of 1.
			this.txtItemWidth.MinValue = 1;
			this.txtItemWidth.MaxValue = Int32.MaxValue - 1;
			this.txtItemWidth.Increment = 1;

			this.txtItemHeight.DefaultValue = Constants.Default_ItemSize.Height;
			this.txtItemHeight.MinValue = 1;
			this.txtItemHeight.MaxValue = Int32.MaxValue - 1;
			this.txtItemHeight.Increment = 1;

			// The slot editor takes a literal default of 5, while the size and thickness editors
			// take theirs from Constants.
			this.txtItemSlots.DefaultValue = 5;
			this.txtItemSlots.MinValue = 1;
			this.txtItemSlots.MaxValue = Int32.MaxValue - 1;
			this.txtItemSlots.Increment = 1;

			this.txtPathThickness.DefaultValue = Constants.Default_PathThickness;
			this.txtPathThickness.MinValue = 1;
			this.txtPathThickness.MaxValue = Int32.MaxValue - 1;
			this.txtPathThickness.Increment = 1;

			// Initialize control text and images.
			this.Text = SR.GetString("CarouselDesigner_Form_Title");
			this.btnOk.Text = SR.GetString("DesignerForm_BtnOK");
			this.btnApply.Text = SR.GetString("DesignerForm_BtnApply");
			this.btnCancel.Text = SR.GetString("DesignerForm_BtnCacnel");

			// Ribbon tools and groups are looked up by string key, and a key with no matching tool
			// or group throws. These keys must match the ones switched on in
			// ultraToolbarsManager1_ToolClick and
			// ultraToolbarsManager1_GalleryToolActiveItemChange.
			this.ultraToolbarsManager1.Tools["Open"].SharedProps.Caption = SR.GetString("CarouselDesigner_Form_Ribbon_Button_Open");
			this.ultraToolbarsManager1.Tools["Save"].SharedProps.Caption = SR.GetString("CarouselDesigner_Form_Ribbon_Button_Save");
			this.ultraToolbarsManager1.Tools["Save As..."].SharedProps.Caption = SR.GetString("CarouselDesigner_Form_Ribbon_Button_SaveAs");

			this.ultraToolbarsManager1.Ribbon.Tabs[0].Groups["LoadSave"].Caption = SR.GetString("CarouselDesigner_Form_Ribbon_Group_LoadSave");
			this.ultraToolbarsManager1.Ribbon.Tabs[0].Groups["PathDataPresets"].Caption = SR.GetString("CarouselDesigner_Form_Ribbon_Group_PathDataPresets");
			this.ultraToolbarsManager1.Ribbon.Tabs[0].Groups["PathOpacityStopsPresets"].Caption = SR.GetString("CarouselDesigner_Form_Ribbon_Group_PathOpacityPresets");
			this.ultraToolbarsManager1.Ribbon.Tabs[0].Groups["PathScalingStopsPresets"].Caption = SR.GetString("CarouselDesigner_Form_Ribbon_Group_PathScalingStopsPresets");

			this.ultraToolbarsManager1.Tools["Reverse"].SharedProps.Caption = SR.GetString("CarouselDesigner_Form_Ribbon_Button_Reverse");
			this.ultraToolbarsManager1.Tools["Flip Horizontally"].SharedProps.Caption = SR.GetString("CarouselDesigner_Form_Ribbon_Button_FlipH");
			this.ultraToolbarsManager1.Tools["Flip Vertically"].SharedProps.Caption = SR.GetString("CarouselDesigner_Form_Ribbon_Button_FlipV");

			this.ultraToolbarsManager1.Ribbon.Tabs[0].Groups["PathActions"].Caption = SR.GetString("CarouselDesigner_Form_Ribbon_Group_PathActions");

			this.ultraToolbarsManager1.Tools["PathDataPresets"].SharedProps.Caption = SR.GetString("CarouselDesigner_Form_Ribbon_Button_PathDataPresets");
			this.ultraToolbarsManager1.Tools["PathOpacityStopsPresets"].SharedProps.Caption = SR.GetString("CarouselDesigner_Form_Ribbon_Button_PathOpacityStopsPresets");
			this.ultraToolbarsManager1.Tools["PathScalingStopsPresets"].SharedProps.Caption = SR.GetString("CarouselDesigner_Form_Ribbon_Button_PathScalingStopsPresets");

			// Tabs are also found by key. Their captions are rewritten further down, where each
			// space becomes a line break so that multi-word captions wrap.
			this.ultraTabControl1.Tabs["DesignerOptions"].Text = SR.GetString("CarouselDesigner_Form_DesignerOptions_Tab_Caption");
			this.ultraTabControl1.Tabs["PathStops"].Text = SR.GetString("CarouselDesigner_Form_PathStops_Tab_Caption");
			this.ultraTabControl1.Tabs["ControlProperties"].Text = SR.GetString("CarouselDesigner_Form_ControlProperties_Tab_Caption");

			this.chkShowPathStart.Text = SR.GetString("CarouselDesigner_Form_DesignerOptions_ShowPathStart");
			this.chkShowPathEnd.Text = SR.GetString("CarouselDesigner_Form_DesignerOptions_ShowPathEnd");
			this.chkShowOpacityStops.Text = SR.GetString("CarouselDesigner_Form_DesignerOptions_ShowOpacityStops");
			this.chkShowScalingStops.Text = SR.GetString("CarouselDesigner_Form_DesignerOptions_ShowScalingStops");
			this.chkShowPathPoints.Text = SR.GetString("CarouselDesigner_Form_DesignerOptions_ShowPathPoints");
			this.chkShowItemSlots.Text = SR.GetString("CarouselDesigner_Form_DesignerOptions_ShowItemSlots");

			this.ugbOpacityStops.Text = SR.GetString("CarouselDesigner_Form_PathStops_OpacityStopsGroupCaption");
			this.lblOpacityAxis.Text = SR.GetString("CarouselDesigner_Form_PathStops_OpacityStopsYAxisCaption");
			this.lblOpacityPositionAxis.Text = SR.GetString("CarouselDesigner_Form_PathStops_OpacityStopsXAxisCaption");
			this.btnRemoveOpacityStop.Text = SR.GetString("CarouselDesigner_Form_PathStops_RemoveOpacityStopButton");
			this.btnRemoveAllOpacityStops.Text = SR.GetString("CarouselDesigner_Form_PathStops_RemoveAllOpacityStopsButton");

			this.ugbScalingStops.Text = SR.GetString("CarouselDesigner_Form_PathStops_ScalingStopsGroupCaption");
			this.lblScalingAxis.Text = SR.GetString("CarouselDesigner_Form_PathStops_ScalingStopsYAxisCaption");
			this.lblScalingPositionAxis.Text = SR.GetString("CarouselDesigner_Form_PathStops_ScalingStopsXAxisCaption");
			this.btnRemoveScalingStop.Text = SR.GetString("CarouselDesigner_Form_PathStops_RemoveScalingStopButton");
			this.btnRemoveAllScalingStops.Text = SR.GetString("CarouselDesigner_Form_PathStops_RemoveAllScalingStopsButton");

			this.lblItemSize.Text = SR.GetString("CarouselDesigner_Form_ControlProperties_ItemSize");
			this.lblItemWidth.Text = SR.GetString("CarouselDesigner_Form_ControlProperties_ItemWidth");
			this.lblItemHeight.Text = SR.GetString("CarouselDesigner_Form_ControlProperties_ItemHeight");
			this.chkMaintainAspectRatio.Text = SR.GetString("CarouselDesigner_Form_ControlProperties_MaintainAspectRatio");
			this.lblItemSettings.Text = SR.GetString("CarouselDesigner_Form_ControlProperties_ItemSettings");
			this.lblItemSlots.Text = SR.GetString("CarouselDesigner_Form_ControlProperties_ItemSlots");
			this.lblPathDrawing.Text = SR.GetString("CarouselDesigner_Form_ControlProperties_PathDrawing");
			this.chkDrawPath.Text = SR.GetString("CarouselDesigner_Form_ControlProperties_DrawPath");
			this.lblPathColor.Text = SR.GetString("CarouselDesigner_Form_ControlProperties_DrawColor");
			this.lblThickness.Text = SR.GetString("CarouselDesigner_Form_ControlProperties_PathThickness");

			// Each designer-option check box shows the same cached image that marks its element on
			// the path, so the option can be matched to its marker.
			this.chkShowPathStart.Appearance.Image = CarouselUtilities.GetCachedImage(CachedImages.PathStartPoint);
			this.chkShowPathEnd.Appearance.Image =  CarouselUtilities.GetCachedImage(CachedImages.PathEndPoint);
			this.chkShowOpacityStops.Appearance.Image =  CarouselUtilities.GetCachedImage(CachedImages.OpacityStop);
			this.chkShowScalingStops.Appearance.Image =  CarouselUtilities.GetCachedImage(CachedImages.ScalingStop);
			this.chkShowItemSlots.Appearance.Image =  CarouselUtilities.GetCachedImage(CachedImages.Slot);
			this.chkShowPathPoints.Appearance.Image = CarouselUtilities.GetCachedImage(CachedImages.PathPoint);

			// Initialize preview Carousel.
			CopyCarousel(this.carouselBeingDesigned, this.ultraCarousel1);

			// Initialize galleries with presets.
			InitializeGalleryTools();

			// Now that the designer initialized, fully populate the property UI's of the Designer.
			PopulatePropertyUI();

			// Wrap text in the tab of the ultra tab control.
			foreach (UltraTab tab in this.ultraTabControl1.Tabs)
				tab.Text = tab.Text.Replace(' ', '\n');

			// Hook all events.
			HookEvents(true);
		}

		#region InitializeStopEditorUI

		/// <summary>
		/// Creates one FloatStopEditorControl for opacity and one for scaling, each taking the
		/// place of a label laid out in the designer. Only ThumbActivated is subscribed here,
		/// because PopulateStopsUI attaches and detaches StopsChanged and StopValueChanged around
		/// every refill.
		/// </summary>
		private void InitializeStopEditorUI()
		{
			this.opacityStopEditorControl = new FloatStopEditorControl();
			InitializeStopEditorUIHelper(this.opacityStopEditorControl, this.lblOpacityStopsPlaceholder);

			this.scalingStopEditorControl = new FloatStopEditorControl();
			InitializeStopEditorUIHelper(this.scalingStopEditorControl, this.lblScalingStopsPlaceholder);

			// Hook some events.
			this.opacityStopEditorControl.ThumbActivated += new ThumbActivatedHandler(opacityStopEditorControl_ThumbActivated);
			this.scalingStopEditorControl.ThumbActivated += new ThumbActivatedHandler(scalingStopEditorControl_ThumbActivated);
		}

		/// <summary>
		/// Copies the placeholder's anchor and bounds so the editor sits and resizes exactly where
		/// the label was laid out, then adds the editor to the label's parent. The parent is read
		/// before Dispose, because disposing a control removes it from its parent's Controls.
		/// </summary>
		private void InitializeStopEditorUIHelper(FloatStopEditorControl stopEditorControl, Label lblPlaceholder)
		{
			stopEditorControl.Anchor = lblPlaceholder.Anchor;
			stopEditorControl.SetBounds(lblPlaceholder.Bounds.X, lblPlaceholder.Bounds.Y, lblPlaceholder.Bounds.Width, lblPlaceholder.Bounds.Height);
			lblPlaceholder.Parent.Controls.Add(stopEditorControl);
			lblPlaceholder.Dispose();
		}

		#endregion InitializeStopEditorUI

		#endregion InitializeUI

		#region Open

		/// <summary>
		/// Shows the shared dialog in load mode. On OK, it loads the chosen file into the preview
		/// carousel for the property categories picked in the dialog, and any unrecognized format
		/// falls back to XML. PopulatePropertyUI runs whether or not the dialog was confirmed, so
		/// the controls reflect the preview carousel afterwards.
		/// </summary>
		private void Open()
		{
			LoadSaveDialog dialog = this.LoadSaveDialog;

			dialog.Save = false;
			DialogResult result = dialog.ShowDialog(this);

			if (result == DialogResult.OK)
			{
				switch (dialog.FileFormat)
				{
					case "Xml":
						ultraCarousel1.LoadFromXml(dialog.FileName, dialog.PropertyCategories);
						break;
					case "Binary":
						ultraCarousel1.LoadFromBinary(dialog.FileName, dialog.PropertyCategories);
						break;
					default:
						ultraCarousel1.LoadFromXml(dialog.FileName, dialog.PropertyCategories);
						break;
				}
			}

			// Now populate the UI.
			PopulatePropertyUI();
		}
		#endregion Open

		#region PopulateActiveGalleryTools

		/// <summary>
		/// Re-matches each of the three preset galleries against the current preview path,
		/// comparing each only on its own category: locations, opacity or scaling.
		/// </summary>
		private void PopulateActiveGalleryTools()
		{
			this.PopulateActiveGalleryTool("PathDataPresets", PropertyCategories.Path_Locations);
			this.PopulateActiveGalleryTool("PathOpacityStopsPresets", PropertyCategories.Path_Opacity);
			this.PopulateActiveGalleryTool("PathScalingStopsPresets", PropertyCategories.Path_Scaling);
		}

		#region PopulateActiveGalleryTool

		/// <summary>
		/// Selects the first gallery item whose tagged CarouselPath matches the preview path in the
		/// given categories, or clears the selection when none match. This keeps the gallery from
		/// showing a preset the path no longer equals. An item whose Tag is not a CarouselPath
		/// reaches IsSamePath as null.
		/// </summary>
		private void PopulateActiveGalleryTool(string toolKey, PropertyCategories propertyCategories)
		{
			bool foundMatch = false;

			PopupGalleryTool galleryTool = (PopupGalleryTool)this.ultraToolbarsManager1.Tools[toolKey];
			foreach (GalleryToolItem item in galleryTool.Items)
			{
				CarouselPath currentPath = item.Tag as CarouselPath;
				if (CarouselDesignerUtilities.IsSamePath(currentPath, this.ultraCarousel1.Path, propertyCategories))
				{
					galleryTool.SelectedItem = item;
					foundMatch = true;
					break;
				}
			}

			if (!foundMatch)
				galleryTool.SelectedItem = null;
		}

		#endregion PopulateActiveGalleryTool

		#endregion PopulateActiveGalleryTools

		#region PopulatePropertyUI
		/// <summary>
		/// Reads item width, height, slot count, path visibility, path color and thickness from the
		/// preview carousel into their editors. It then refills both stop editors and re-matches
		/// the galleries. It runs during initialization and again after Open.
		/// </summary>
		private void PopulatePropertyUI()
		{
			// refresh the item size and slots UI.
			this.txtItemWidth.IntValue = this.ultraCarousel1.ItemSize.Width;
			this.txtItemHeight.IntValue = this.ultraCarousel1.ItemSize.Height;
			this.txtItemSlots.IntValue = this.ultraCarousel1.Path.ItemSlots;

			// Presetation UI.
			this.chkDrawPath.Checked = this.ultraCarousel1.ShowPath;
			this.ucpPathColor.Color = this.ultraCarousel1.PathColor;
			this.txtPathThickness.IntValue = this.ultraCarousel1.PathThickness;
			
			this.PopulateStopsUI(StopType.All);
			this.PopulateActiveGalleryTools();
		}

		#region PopulateStopsUI

		/// <summary>
		/// A stop type counts as requested only when all of its bits are present in stopType. So
		/// StopType.Opacity refills only the opacity editor, and StopType.All refills both.
		/// </summary>
		private void PopulateStopsUI(StopType stopType)
		{
			bool opacityStopsRequested = (((int)stopType & (int)StopType.Opacity) == (int)StopType.Opacity);
			bool scalingStopsRequested = (((int)stopType & (int)StopType.Scaling) == (int)StopType.Scaling);

			if (opacityStopsRequested)
			{
				// Turn off events.
				this.opacityStopEditorControl.StopsChanged -= new StopsChangedHandler(opacityStopEditorControl_StopsChanged);
				// Detaching the handlers while the editor is rebuilt keeps Clear, Add and
				// SetStopValue from raising change handlers while the editor holds only part of
				// the path's stops.
				this.opacityStopEditorControl.StopValueChanged -= new EventHandler<StopValueChangedEventArgs>(opacityStopEditorControl_StopValueChanged);

				// The finally block reattaches the handlers even if filling throws, so the editor
				// keeps its subscriptions.
				try
				{
					// Pull the opacity stops tied to the carousel and push then into the editor.
					this.opacityStopEditorControl.Stops.Clear();
					for (int i = 0; i < this.ultraCarousel1.Path.OpacityStops.Count; i++)
					{
						// Each carousel stop is copied as a percentage position plus a value, in
						// collection order, and index i is used to set the value of the stop just
						// added.
						PathOpacityStop thisStop = this.ultraCarousel1.Path.OpacityStops[i];
						this.opacityStopEditorControl.Stops.Add(thisStop.Percentage);
						this.opacityStopEditorControl.SetStopValue(i, thisStop.Value, false);
					}
				}
				finally
				{
					// Now turn events back on.
					this.opacityStopEditorControl.StopsChanged += new StopsChangedHandler(opacityStopEditorControl_StopsChanged);
					this.opacityStopEditorControl.StopValueChanged += new EventHandler<StopValueChangedEventArgs>(opacityStopEditorControl_StopValueChanged);
				}
			}

			if (scalingStopsRequested)
			{
				// Same detach, refill and reattach pattern as the opacity editor, applied to the
				// scaling stops.
				this.scalingStopEditorControl.StopValueChanged -= new EventHandler<StopValueChangedEventArgs>(scalingStopEditorControl_StopValueChanged);
				this.scalingStopEditorControl.StopsChanged -= new StopsChangedHandler(scalingStopEditorControl_StopsChanged);
				try
				{
					this.scalingStopEditorControl.Stops.Clear();
					for (int i = 0; i < this.ultraCarousel1.Path.ScalingStops.Count; i++)
					{
						PathScalingStop thisStop = this.ultraCarousel1.Path.ScalingStops[i];
						this.scalingStopEditorControl.Stops.Add(thisStop.Percentage);
						this.scalingStopEditorControl.SetStopValue(i, thisStop.Value, false);
					}
				}
				finally
				{
					if (scalingStopsRequested)
					{
						this.scalingStopEditorControl.StopsChanged += new StopsChangedHandler(scalingStopEditorControl_StopsChanged);
						this.scalingStopEditorControl.StopValueChanged += new EventHandler<StopValueChangedEventArgs>(scalingStopEditorControl_StopValueChanged);
					}
				}
			}

			// Button enabled states are rechecked for both editors, even when only one editor was
			// refilled.
			VerifyButtonsEnabled(StopType.All /* Verify both types */);
		}

		#endregion PopulateStopsUI
		
		#endregion PopulatePropertyUI

		#region Reverse
		/// <summary>
		/// After reversing, the path name is cleared and only the path-data gallery is re-matched.
		/// A location preset therefore stays selected only if the reversed locations still equal
		/// it.
		/// </summary>
		private void Reverse()
		{
			this.ultraCarousel1.Path.Reverse();
			this.ultraCarousel1.Path.Name = string.Empty;
			this.PopulateActiveGalleryTool("PathDataPresets", PropertyCategories.Path_Locations);
		}
		#endregion Reverse

		#region Save
		/// <summary>
		/// When no dialog has been created yet, or the dialog reports it cannot save, control
		/// passes to SaveAs to ask for a destination. Otherwise the preview carousel is written to
		/// the dialog's file name in its chosen format and categories, with XML as the fallback.
		/// </summary>
		private void Save()
		{
			if (this.loadSaveDialog == null || this.loadSaveDialog.CanSave() == false)
			{
				SaveAs();
				return;
			}

			switch (this.loadSaveDialog.FileFormat)
			{
				case "Xml":
					this.ultraCarousel1.SaveAsXml(this.loadSaveDialog.FileName, this.loadSaveDialog.PropertyCategories);
					break;
				case "Binary":
					this.ultraCarousel1.SaveAsBinary(this.loadSaveDialog.FileName, this.loadSaveDialog.PropertyCategories);
					break;
				default:
					this.ultraCarousel1.SaveAsXml(this.loadSaveDialog.FileName, this.loadSaveDialog.PropertyCategories);
					break;
			}
		}

		/// <summary>
		/// Shows the dialog in save mode and, on OK, hands off to Save. By then the loadSaveDialog
		/// field exists, because the LoadSaveDialog getter created it.
		/// </summary>
		private void SaveAs()
		{
			LoadSaveDialog dialog = this.LoadSaveDialog;

			dialog.Save = true;
			DialogResult result = dialog.ShowDialog(this);

			if (result == DialogResult.OK)
				Save();
		}
		#endregion Save

		#region UpdateLivePreviewPath

		/// <summary>
		/// Applies the active gallery preset to the preview path while dirty notifications are
		/// suspended, so previewing does not count as an edit. Any preview in these categories is
		/// hidden first. StoreCarouselPath runs only while no preview is marked active. The
		/// categories are reset before InitializeFrom, so none of their previous values remain.
		/// </summary>
		private void UpdateLivePreviewPath(CarouselPath path, PropertyCategories propertyCategories)
		{
			this.SuspendDirtyNotifications();

			try
			{
				this.HideLivePreviewPath(propertyCategories);

				if (this.isLivePreviewPathActive == false)
					StoreCarouselPath(propertyCategories);

				this.ultraCarousel1.Path.Reset(propertyCategories);
				this.ultraCarousel1.Path.InitializeFrom(path, propertyCategories);
				this.isLivePreviewPathActive = true;
			}
			finally
			{
				// Resuming sits in finally, so dirty notifications come back even if the path
				// update throws.
				this.ResumeDirtyNotifications();
			}
		}

		#endregion UpdateLivePreviewPath

		#region UpdatePath

		/// <summary>
		/// Copies a preset into the preview path for the given categories after hiding any live
		/// preview in them. Unlike UpdateLivePreviewPath, it neither resets those categories first
		/// nor suspends dirty notifications.
		/// </summary>
		private void UpdatePath(CarouselPath path, PropertyCategories propertyCategories)
		{
			// Need to first hide the live preview path.
			HideLivePreviewPath(propertyCategories);
			this.ultraCarousel1.Path.InitializeFrom(path, propertyCategories);
		}

		#endregion UpdatePath

		#region UpdatePathOpacityStops

		/// <summary>
		/// Rebuilds the preview path's opacity stops from the editor that raised the event. The
		/// collection is cleared, then each editor stop whose value TryGetStopValue returns is
		/// added with its percentage. A stop with no value is dropped, so the path can hold fewer
		/// stops than the editor. sender must be a FloatStopEditorControl or the cast throws.
		/// </summary>
		private void UpdatePathOpacityStops(object sender)
		{
			FloatStopEditorControl editor = (FloatStopEditorControl)sender;
			PathOpacityStopsCollection stopsCollection = this.ultraCarousel1.Path.OpacityStops;
			stopsCollection.Clear();

			for (int i = 0; i < editor.Stops.Count; i++)
			{
				float thisStopPercentage = editor.Stops[i];
				float thisStopValue;

				if (editor.TryGetStopValue(thisStopPercentage, out thisStopValue))
					stopsCollection.Add(thisStopPercentage, thisStopValue);
			}

			// Update the active gallery tool to ensure it still denotes a valid gallery tool.
			PopulateActiveGalleryTool("PathOpacityStopsPresets", PropertyCategories.Path_Opacity);
		}
		#endregion UpdatePathOpacityStops

		#region UpdatePathScalingStops

		/// <summary>
		/// Same rebuild as UpdatePathOpacityStops, applied to the scaling stops, and it re-matches
		/// the scaling presets gallery afterwards.
		/// </summary>
		private void UpdatePathScalingStops(object sender)
		{
			FloatStopEditorControl editor = (FloatStopEditorControl)sender;
			PathScalingStopsCollection stopsCollection = this.ultraCarousel1.Path.ScalingStops;
			stopsCollection.Clear();

			for (int i = 0; i < editor.Stops.Count; i++)
			{
				float thisStopPercentage = editor.Stops[i];
				float thisStopValue;

				if (editor.TryGetStopValue(thisStopPercentage, out thisStopValue))
					stopsCollection.Add(thisStopPercentage, thisStopValue);
			}

			// Update the active gallery tool to ensure it still denotes a valid gallery tool.
			PopulateActiveGalleryTool("PathScalingStopsPresets", PropertyCategories.Path_Scaling);
		}
		#endregion

		#region VerifyItemSizeAspectRatio
		/// <summary>
		/// While the aspect-ratio box is checked, stores the current width divided by the current
		/// height, so 200 by 100 gives 2.0. Otherwise it sets the nullable field to null, meaning
		/// no ratio is kept. Both sides are cast to float first, so the division is not integer
		/// division, which would turn 150 by 100 into 1.
		/// </summary>
		private void VerifyItemSizeAspectRatio()
		{
			if (this.chkMaintainAspectRatio.Checked == true)
			{
				this.itemSizeAspectRatio = (float)this.ultraCarousel1.ItemSize.Width / (float)this.ultraCarousel1.ItemSize.Height;
				return;
			}

			this.itemSizeAspectRatio = null;
		}
		#endregion VerifyItemSizeAspectRatio
		#endregion Methods

		#region Properties

		#region Internal Properties

		#region LoadSaveDialog
		/// <summary>
		/// Created on first access and then reused, so the file name, format and categories picked
		/// in Open or Save As carry over to later Save calls.
		/// </summary>
		internal LoadSaveDialog LoadSaveDialog
		{
			get
			{
				if (this.loadSaveDialog == null)
				{
					this.loadSaveDialog = new LoadSaveDialog();
				}

				return this.loadSaveDialog;
			}
		}
		#endregion LoadSaveDialog

		#endregion Internal Properties

		#endregion Properties

		#region Event Hanlders

		#region CarouselDesignerForm_Load
		/// <summary>
		/// Restores stored settings and applies UI element filters once the form loads.
		/// </summary>
		private void CarouselDesignerForm_Load(object sender, EventArgs e)
		{
			ApplySettingsFromRegistry();
            ApplyUIElementFilters();
		}
		#endregion CarouselDesignerForm_Load

		#region CarouselDesignerForm_FormClosing
		/// <summary>
		/// An enabled Apply button is taken as the sign of uncommitted changes. On a Cancel close,
		/// Yes commits and then closes, and No closes without committing. Cancel keeps the form
		/// open by setting e.Cancel and returning before registry settings are saved. Every close
		/// that goes ahead saves the registry settings.
		/// </summary>
		private void CarouselDesignerForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Prompt to see if the user would like to cancel.
			if (this.DialogResult == DialogResult.Cancel && this.btnApply.Enabled == true)
			{
				// First ask if the user would like to commit.
				string title = SR.GetString("CarouselDesigner_ConfirmCancelTitle");
				string message = SR.GetString("CarouselDesigner_ConfirmCancelText");

				DialogResult result = Infragistics.Win.UltraMessageBox.UltraMessageBoxManager.Show(this, message, title, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
				switch (result)
				{
					case DialogResult.No:
						// Do nothing, continue as normal.
						break;
					case DialogResult.Cancel:
						e.Cancel = true;
						return;
					case DialogResult.Yes:
						CommitChanges();
						break;
				}
			}

			// Save the registry settings.
			SaveSettingsToRegistry();
		}
		#endregion CarouselDesignerForm_FormClosing

		#region btnOk_Click
		private void btnOk_Click(object sender, EventArgs e)
		{
			CommitChanges();
		}
		#endregion btnOk_Click

		#region btnCancel_Click
		private void btnCancel_Click(object sender, EventArgs e)
		{
			// Setting DialogResult on a modal form closes it, which raises FormClosing and its
			// prompt about uncommitted changes.
			this.DialogResult = DialogResult.Cancel;
		}
		#endregion btnCancel_Click

		#region btnApply_click
		private void btnApply_Click(object sender, EventArgs e)
		{
			CommitChanges();
			// Disabling Apply after committing is what FormClosing reads as having nothing
			// pending.
			this.btnApply.Enabled = false;
		}
		#endregion btnApply_click

		#region ultraCarousel1_PropertyChanged
		private void ultraCarousel1_PropertyChanged(object sender, Infragistics.Win.PropertyChangedEventArgs e)
		{
			// This handler will virtually catch any setting change to the Carousel Control, including
			// the initial bulk import of properties.
			Dirty();
		}
		#endregion ultraCarousel1_PropertyChanged

		#region ultraToolbarsManager1_ToolClick
		/// <summary>
		/// Tool keys here must match those captioned in InitializeUI. Flip takes true for vertical
		/// and false for horizontal, and keys not listed are ignored.
		/// </summary>
		private void ultraToolbarsManager1_ToolClick(object sender, ToolClickEventArgs e)
		{
			switch (e.Tool.Key)
			{
				case "Save":
					Save();
					return;
				case "Save As...":
					SaveAs();
					return;
				case "Open":
					Open();
					return;
				case "Reverse":
					Reverse();
					return;
				case "Flip Horizontally":
					Flip(false);
					return;
				case "Flip Vertically":
					Flip(true);
					return;
			}
		}
		#endregion ultraToolbarsManager1_ToolClick

		#region ultraToolbarsManager1_GalleryToolActiveItemChange
		/// <summary>
		/// The gallery's SharedProps.Tag must hold a PropertyCategories value, or the unboxing cast
		/// throws. A non-null item tagged with a CarouselPath is previewed in that gallery's
		/// categories, and a null item hides the preview for them.
		/// </summary>
		private void ultraToolbarsManager1_GalleryToolActiveItemChange(object sender, GalleryToolItemEventArgs e)
		{
			// For now, ultragallery item selection sets the properties instantly.
			PropertyCategories propertyCategories = (PropertyCategories)e.GalleryTool.SharedProps.Tag;

			#region Temporary live preview patch
			if (e.Item != null)
			{
				switch (e.GalleryTool.Key)
				{
					case "PathDataPresets":
					case "PathOpacityStopsPresets":
					case "PathScalingStopsPresets":
						CarouselPath carouselPathItemTag = e.Item.Tag as CarouselPath;
						if (carouselPathItemTag != null)
							this.UpdateLivePreviewPath(carouselPathItemTag, propertyCategories);
						break;
				}
			}
			else
			{
				switch (e.GalleryTool.Key)
				{
					case "PathDataPresets":
					case "PathOpacityStopsPresets":
					case "PathScalingStopsPresets":
						HideLivePreviewPath(propertyCategories);
						break;
				}
			}
			#endregion Temporary live preview patch

			// The stop editors are refilled after the preview change so they show the stops now on
			// the preview path. Only the gallery whose categories changed triggers a refill, and a
			// path-data change needs none.
			switch (e.GalleryTool.Key)
			{
				case "PathOpacityStopsPresets":
					PopulateStopsUI(StopType.Opacity);
					break;
				case "PathScalingStopsPresets":
					PopulateStopsUI(StopType.Scaling);
					break;
			}
		}
		#endregion ultraToolbarsManager1_GalleryToolActiveItemChange

		#endregion Event Handlers
	}
}
