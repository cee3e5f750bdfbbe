/*
 * Exercises the carousel designer dialog on a test design surface: each test creates a carousel
 * through TestHost, opens the dialog for it and drives the dialog's private controls, found by
 * field name through reflection. Load/save dialogs, message boxes and the designer itself (when
 * the verb opens it) block the test thread, so WhenShown arms a WinForms timer before the blocking
 * call, and the timer's tick answers the form once it appears. Assertions compare the dialog's
 * preview carousel with the real one, checking that edits stay on the preview until Apply or OK
 * copies them. Dispose removes the registry key the dialog writes when it closes.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.Design.Carousel;
using Infragistics.Win.Design.StopEditor;
using Infragistics.Win.UltraWinCarousel;
using Infragistics.Win.UltraWinToolbars;
using Microsoft.Win32;
using Xunit;

namespace Infragistics.Win.Design.Tests
{
	public class CarouselTests : IDisposable
	{
		// Closing the dialog saves its settings in the registry: each test leaves none behind.
		public void Dispose() => Registry.CurrentUser.DeleteSubKeyTree(CarouselDesignerForm.REG_KEY, false);

		// The dialog for a carousel on a design surface, created as the carousel's designer creates it, and shown.
		private static CarouselDesignerForm Show(TestHost host, out UltraCarousel carousel)
		{
			carousel = host.Create<UltraCarousel>();
			var form = new CarouselDesignerForm(carousel, (UltraCarouselDesigner)host.Designer(carousel));
			form.Show();
			return form;
		}

		/// <summary>
		/// GetField returns null when no field has that name, so a misspelled name fails with a
		/// NullReferenceException rather than a clear message.
		/// </summary>
		private static T Field<T>(object target, string name) => (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

		private static UltraCarousel Preview(Form form) => Field<UltraCarousel>(form, "ultraCarousel1");

		private static bool Enabled(Form form, string button) => Field<Button>(form, button).Enabled;

		/// <summary>
		/// The string indexer of a ToolStripItemCollection returns null for an unknown key, so a
		/// wrong key only fails where the item is used.
		/// </summary>
		private static ToolStripItem Tool(Form form, string key) => Field<ToolStrip>(form, "_CarouselDesignerForm_Toolbars_Dock_Area_Top").Items[key];

		// The drop-down item of a gallery preset, with the drop-down opened.
		private static ToolStripItem Preset(Form form, string gallery, string key)
		{
			var dropDown = (ToolStripDropDownButton)Tool(form, gallery);
			dropDown.ShowDropDown();
			return dropDown.DropDownItems[key];
		}

		/// <summary>
		/// Formats stops as space-separated "percentage:value" pairs. For example, stops at 0 with
		/// 0.2 and at 1 with 1 give "0:0.2 1:1". Floats use the current culture here, so the
		/// expected strings assume a period as the decimal separator.
		/// </summary>
		private static string Stops<T>(PathStopsCollection<T> stops) where T : PathStop, new() => string.Join(" ", stops.Select(s => s.Percentage + ":" + s.Value));

		// Acts on the first open form that matches, once the modal loop that shows it runs.
		private static void WhenShown(Func<Form, bool> match, Action<Form> act)
		{
			// A WinForms timer ticks on the UI thread through the message loop, so it still fires
			// while a modal ShowDialog is blocking the test. It polls every 50 ms and keeps
			// ticking until some form matches.
			var timer = new Timer { Interval = 50 };
			timer.Tick += (s, e) =>
			{
				// Forms that are open but not yet visible are skipped, so the callback waits until
				// the modal loop has shown the form.
				Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
				if (form == null)
					return;
				// The timer is disposed before act runs, so a message loop started inside act
				// cannot tick it again and act a second time.
				timer.Dispose();
				act(form);
			};
			timer.Start();
		}

		[Fact]
		public void VerbOpensTheDialogWithTheCarouselsSettings()
		{
			using (var host = new TestHost())
			{
				var carousel = host.Create<UltraCarousel>();
				carousel.ItemSize = new Size(80, 30);
				carousel.Path.InitializeFrom(UltraCarousel.GetPredefinedPath(PredefinedPath.Wave), PropertyCategories.All);
				UltraCarousel.GetPredefinedPathOpacityStops(PredefinedPathOpacityStops.FadeEnds, carousel.Path);
				string seen = null;
				// This is armed before Invoke because the verb returns only once the dialog
				// closes. Clicking Cancel with nothing changed closes the dialog, which lets
				// Invoke return.
				WhenShown(f => f is CarouselDesignerForm, form =>
				{
					var opacityEditor = Field<FloatStopEditorControl>(form, "opacityStopEditorControl");
					seen = string.Join(", ", Preview(form).ItemSize, Field<IntTextEditor>(form, "txtItemWidth").IntValue, Stops(Preview(form).Path.OpacityStops),
						opacityEditor.Stops.Count, Preview(form).Path.Points.Length, ((PopupGalleryTool)Field<UltraToolbarsManager>(form, "ultraToolbarsManager1").Tools["PathDataPresets"]).SelectedItem.Key);
					Field<Button>(form, "btnCancel").PerformClick();
				});

				host.Designer(carousel).Verbs.Cast<DesignerVerb>().Single(v => v.Text == "Carousel Designer").Invoke();
				// The expected values, in order: the item size, the width editor showing 80, the
				// FadeEnds stops, three thumbs in the opacity editor, nine points of Wave, and
				// Wave selected in the gallery.
				Assert.Equal("{Width=80, Height=30}, 80, 0:0.2 0.5:1 1:0.2, 3, 9, Wave", seen);
			}
		}

		[Fact]
		public void HoveredPresetsArePreviewedUntilLeftAndClickedOnesStay()
		{
			using (var host = new TestHost())
			using (var form = Show(host, out var carousel))
			{
				// Both point sets are captured before any hover, so the preview's starting points
				// can be compared after the pointer leaves.
				PointF[] ellipse = Preview(form).Path.Points, wave = UltraCarousel.GetPredefinedPath(PredefinedPath.Wave).Points;
				var item = Preset(form, "PathDataPresets", "Wave");
				// Hovering is imitated by calling the item's OnMouseEnter and OnMouseLeave
				// handlers directly.
				TestHost.Call(item, "OnMouseEnter", EventArgs.Empty);
				Assert.Equal(wave, Preview(form).Path.Points);
				TestHost.Call(item, "OnMouseLeave", EventArgs.Empty);
				Assert.Equal(ellipse, Preview(form).Path.Points);
				// A preset that was only hovered leaves nothing to apply.
				Assert.False(Enabled(form, "btnApply"));

				// A hovered stops preset shows in its stop editor too, and leaves with the pointer.
				var scalingEditor = Field<FloatStopEditorControl>(form, "scalingStopEditorControl");
				item = Preset(form, "PathScalingStopsPresets", "GrowIn");
				TestHost.Call(item, "OnMouseEnter", EventArgs.Empty);
				Assert.Equal("0:0.4 1:1", Stops(Preview(form).Path.ScalingStops));
				Assert.Equal(2, scalingEditor.Stops.Count);
				((ToolStripDropDownButton)Tool(form, "PathScalingStopsPresets")).HideDropDown();
				// Closing the drop-down without a click ends the preview, so both the editor and
				// the preview path return to having no scaling stops.
				Assert.Equal(0, scalingEditor.Stops.Count + Preview(form).Path.ScalingStops.Count);

				item = Preset(form, "PathDataPresets", "Wave");
				TestHost.Call(item, "OnMouseEnter", EventArgs.Empty);
				item.PerformClick();
				((ToolStripDropDownButton)Tool(form, "PathDataPresets")).HideDropDown();
				// A click after the hover keeps Wave on the preview and enables Apply, while the
				// real carousel still has its original points.
				Assert.Equal(wave, Preview(form).Path.Points);
				Assert.True(Enabled(form, "btnApply"));
				Assert.Equal(ellipse, carousel.Path.Points);
			}
		}

		[Fact]
		public void ReverseAndFlipsChangeThePreviewPath()
		{
			using (var host = new TestHost())
			using (var form = Show(host, out var carousel))
			{
				Preset(form, "PathDataPresets", "Diagonal").PerformClick();
				Tool(form, "Reverse").PerformClick();
				// Diagonal runs from (0,1) to (1,0), so reversing only swaps the two ends.
				Assert.Equal(new[] { new PointF(1, 0), new PointF(0, 1) }, Preview(form).Path.Points);
				Tool(form, "Flip Horizontally").PerformClick();
				// Flipping horizontally mirrors x within 0..1, so (1,0),(0,1) become (0,0),(1,1).
				Assert.Equal(new[] { new PointF(0, 0), new PointF(1, 1) }, Preview(form).Path.Points);
				Tool(form, "Flip Vertically").PerformClick();
				// Mirroring y turns (0,0),(1,1) into (0,1),(1,0), which are the Diagonal points
				// again.
				Assert.Equal(new[] { new PointF(0, 1), new PointF(1, 0) }, Preview(form).Path.Points);

				// Flipped twice the path is the preset again, and the gallery says so.
				var gallery = (PopupGalleryTool)Field<UltraToolbarsManager>(form, "ultraToolbarsManager1").Tools["PathDataPresets"];
				Assert.Equal("Diagonal", gallery.SelectedItem.Key);
				// The path's name stays empty even though the gallery matches the preset again.
				Assert.Equal(string.Empty, Preview(form).Path.Name);
			}
		}

		[Fact]
		public void SaveAsWritesAFileAndOpenReadsBackTheChosenCategories()
		{
			string xml = Path.GetTempFileName(), binary = Path.GetTempFileName();
			using (var host = new TestHost())
			using (var form = Show(host, out var carousel))
			{
				// Fills the load/save dialog: file, format, the categories left checked; then OK.
				void Answer(string file, int format, params int[] unchecking) => WhenShown(f => f is LoadSaveDialog, dialog =>
				{
					dialog.Controls.OfType<TextBox>().Single().Text = file;
					dialog.Controls.OfType<ComboBox>().Single().SelectedIndex = format;
					var categories = dialog.Controls.OfType<CheckedListBox>().Single();
					for (int i = 0; i < categories.Items.Count; i++)
						categories.SetItemChecked(i, !unchecking.Contains(i));
					// Clicking the accept button closes the modal dialog, and the pending Save As
					// or Open continues with these answers.
					dialog.AcceptButton.PerformClick();
				});

				UltraCarousel preview = Preview(form);
				Preset(form, "PathDataPresets", "Arc").PerformClick();
				Preset(form, "PathOpacityStopsPresets", "FadeIn").PerformClick();
				// The XML file is saved with every category checked. The binary file below is
				// saved with categories 0 and 3 unchecked.
				Answer(xml, 0);
				Tool(form, "Save As...").PerformClick();
				Answer(binary, 1, 0, 3);
				Tool(form, "Save As...").PerformClick();
				Assert.Contains("<UltraCarousel ", File.ReadAllText(xml));

				preview.Path.Reset(PropertyCategories.All);
				preview.ItemSize = new Size(10, 10);
				// Category 3 is unchecked on open, and the item size keeps the 10x10 set just
				// above, which ties that category to item size.
				Answer(xml, 0, 3);
				Tool(form, "Open").PerformClick();
				Assert.Equal(UltraCarousel.GetPredefinedPath(PredefinedPath.Arc).Points, preview.Path.Points);
				Assert.Equal("0:0.2 1:1", Stops(preview.Path.OpacityStops));
				Assert.Equal(new Size(10, 10), preview.ItemSize);
				// Opening a file also refreshes the opacity stop editor, which then shows the two
				// loaded stops.
				Assert.Equal(2, Field<FloatStopEditorControl>(form, "opacityStopEditorControl").Stops.Count);

				// The binary file holds the stops only: opening every category changes nothing else.
				preview.Path.Reset(PropertyCategories.All);
				Answer(binary, 1);
				Tool(form, "Open").PerformClick();
				Assert.Equal("0:0.2 1:1", Stops(preview.Path.OpacityStops));
				Assert.Equal(new CarouselPath().Points, preview.Path.Points);
				Assert.Equal(new Size(10, 10), preview.ItemSize);
			}
			File.Delete(xml);
			File.Delete(binary);
		}

		[Fact]
		public void StopEditorsAndThePreviewPathStopsStayInStep()
		{
			using (var host = new TestHost())
			using (var form = Show(host, out var carousel))
			{
				Field<TabControl>(form, "ultraTabControl1").SelectedIndex = 1;
				var opacityEditor = Field<FloatStopEditorControl>(form, "opacityStopEditorControl");
				var path = Preview(form).Path;
				opacityEditor.Stops.Add(0.2f);
				opacityEditor.Stops.Add(0.6f);
				opacityEditor.SetStopValue(1, 0.5f);
				// Added stops start with value 0. SetStopValue gives the second stop, at 0.6, the
				// value 0.5.
				Assert.Equal("0.2:0 0.6:0.5", Stops(path.OpacityStops));
				opacityEditor.Stops[0] = 0.4f;
				// Moving stop 0 from 0.2 to 0.4 keeps its value of 0.
				Assert.Equal("0.4:0 0.6:0.5", Stops(path.OpacityStops));
				Assert.True(Enabled(form, "btnApply"));

				// Remove stays disabled until a thumb is active. Selecting thumb 1 picks the stop
				// at 0.6, and removing it leaves "0.4:0" with nothing active.
				Assert.False(Enabled(form, "btnRemoveOpacityStop"));
				opacityEditor.ActiveThumb = 1;
				Field<Button>(form, "btnRemoveOpacityStop").PerformClick();
				Assert.Equal("0.4:0", Stops(path.OpacityStops));
				Assert.False(Enabled(form, "btnRemoveOpacityStop"));

				// A clicked preset fills the scaling editor; remove-all empties both.
				Preset(form, "PathScalingStopsPresets", "LargeCenter").PerformClick();
				var scalingEditor = Field<FloatStopEditorControl>(form, "scalingStopEditorControl");
				// LargeCenter gives three stops, with value 1 at 0.5.
				Assert.Equal(3, scalingEditor.Stops.Count);
				Assert.True(scalingEditor.TryGetStopValue(0.5f, out float value) && value == 1);
				Field<Button>(form, "btnRemoveAllScalingStops").PerformClick();
				Assert.Equal(0, scalingEditor.Stops.Count + path.ScalingStops.Count);
				Assert.False(Enabled(form, "btnRemoveAllScalingStops"));
				// Remove-all is disabled for the now empty scaling stops. It stays enabled for
				// opacity, which still has one stop.
				Assert.True(Enabled(form, "btnRemoveAllOpacityStops"));
			}
		}

		[Fact]
		public void PropertyEditorsAndDesignerOptionsChangeThePreview()
		{
			using (var host = new TestHost())
			using (var form = Show(host, out var carousel))
			{
				UltraCarousel preview = Preview(form);
				Field<CheckBox>(form, "chkMaintainAspectRatio").Checked = true;
				Field<IntTextEditor>(form, "txtItemWidth").Value = 120;
				// With the aspect ratio kept, the ratio here is 3:2: width 120 gives height 80,
				// and height 20 then gives width 30.
				Assert.Equal(new Size(120, 80), preview.ItemSize);
				Field<IntTextEditor>(form, "txtItemHeight").Value = 20;
				Assert.Equal(new Size(30, 20), preview.ItemSize);
				Field<IntTextEditor>(form, "txtItemSlots").Value = 7;
				Field<CheckBox>(form, "chkDrawPath").Checked = false;
				Field<UltraWinEditors.UltraColorPicker>(form, "ucpPathColor").Color = Color.Red;
				Field<IntTextEditor>(form, "txtPathThickness").Value = 3;
				Assert.Equal((7, false, Color.Red, 3), (preview.Path.ItemSlots, preview.ShowPath, preview.PathColor, preview.PathThickness));

				Field<CheckBox>(form, "chkShowItemSlots").Checked = true;
				Field<CheckBox>(form, "chkShowPathEnd").Checked = true;
				Field<CheckBox>(form, "chkShowItemSlots").Checked = false;
				// Markers add up as the boxes are checked, so unchecking item slots leaves only
				// PathEnd.
				Assert.Equal(CarouselDesignerMarkers.PathEnd, preview.DesignerMarkers);
				// The real carousel still has its default item size, because every edit went to
				// the preview.
				Assert.Equal(UltraWinCarousel.Internal.Constants.Default_ItemSize, carousel.ItemSize);
			}
		}

		[Fact]
		public void ApplyAndOkCopyThePreviewInOneTransaction()
		{
			using (var host = new TestHost())
			using (var form = Show(host, out var carousel))
			{
				var changes = (IComponentChangeService)host.Host.GetService(typeof(IComponentChangeService));
				var log = new System.Collections.Generic.List<string>();
				host.Host.TransactionClosed += (s, e) => log.Add("commit " + e.TransactionCommitted);
				changes.ComponentChanged += (s, e) => log.Add((e.Component == carousel ? "carousel" : "other") + (host.Host.InTransaction ? " in" : " out"));

				Field<IntTextEditor>(form, "txtItemSlots").Value = 9;
				Field<Button>(form, "btnApply").PerformClick();
				// Apply raises one change of the carousel inside a transaction, then a committed
				// close, and leaves nothing to apply.
				Assert.Equal(new[] { "carousel in", "commit True" }, log);
				Assert.Equal(9, carousel.Path.ItemSlots);
				Assert.False(Enabled(form, "btnApply"));

				Preset(form, "PathDataPresets", "Line").PerformClick();
				Field<Button>(form, "btnOk").PerformClick();
				Assert.Equal(UltraCarousel.GetPredefinedPath(PredefinedPath.Line).Points, carousel.Path.Points);
				// OK adds the same pair of entries again, giving four.
				Assert.Equal(4, log.Count);
				Assert.Equal(DialogResult.OK, form.DialogResult);
			}
		}

		[Fact]
		public void CancelWithUnappliedChangesAsksWhetherToApply()
		{
			using (var host = new TestHost())
			{
				// Each answer gets a fresh dialog and carousel from the same host.
				foreach (DialogResult answer in new[] { DialogResult.Cancel, DialogResult.No, DialogResult.Yes })
				{
					var form = Show(host, out var carousel);
					Field<IntTextEditor>(form, "txtPathThickness").Value = 5;
					string asked = null;
					// The question box is found by its title and must not be the dialog itself.
					WhenShown(f => f != form && f.Text == "Carousel Designer", box =>
					{
						asked = box.Text;
						// Setting DialogResult on a modal form closes it and makes ShowDialog
						// return that value.
						box.DialogResult = answer;
					});
					Field<Button>(form, "btnCancel").PerformClick();
					form.Close();

					Assert.Equal("Carousel Designer", asked);
					Assert.Equal(answer == DialogResult.Cancel, form.Visible);
					// Only Yes applies the thickness of 5. Cancel keeps the dialog open, and No
					// closes it without applying, so the carousel stays at 1.
					Assert.Equal(answer == DialogResult.Yes ? 5 : 1, carousel.PathThickness);
					form.Dispose();
				}
			}
		}

		[Fact]
		public void SizePlaceAndOptionsComeBackFromTheRegistry()
		{
			// Clears any saved settings first, so the first dialog starts from defaults.
			this.Dispose();
			using (var host = new TestHost())
			{
				using (var form = Show(host, out var carousel))
				{
					form.Bounds = new Rectangle(30, 40, 800, 650);
					Field<CheckBox>(form, "chkShowPathPoints").Checked = true;
					Field<CheckBox>(form, "chkMaintainAspectRatio").Checked = true;
					// Closing the dialog writes its bounds and options to the registry.
					form.Close();
				}

				using (var form = Show(host, out var carousel))
				{
					Assert.Equal(new Rectangle(30, 40, 800, 650), form.Bounds);
					Assert.True(Field<CheckBox>(form, "chkShowPathPoints").Checked);
					Assert.Equal(CarouselDesignerMarkers.PathPoints, Preview(form).DesignerMarkers);
					Field<IntTextEditor>(form, "txtItemHeight").Value = 80;
					// The restored aspect-ratio option keeps the 3:2 ratio, so height 80 gives
					// width 120.
					Assert.Equal(new Size(120, 80), Preview(form).ItemSize);
				}
			}
		}
	}
}
