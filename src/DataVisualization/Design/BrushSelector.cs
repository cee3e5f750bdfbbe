/*
 * Edits a brush inside a drop-down. Initialize loads a SolidColorBrush or LinearGradientBrush into
 * two radio buttons, two color buttons that hold their colors in BackColor, and a list of four
 * gradient modes. Each change repaints a preview panel. The panel builds a brush from the controls
 * and paints it through BrushEditor.PaintValue. OK stores a newly built brush in Brush; Cancel
 * keeps the brush that was passed in. Both set Result and close the drop-down through the editor
 * service, so Initialize must run before each showing to reset Result and the controls.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Infragistics.Shared;
using Drawing2D = System.Drawing.Drawing2D;

namespace Infragistics.Win.DataVisualization.Design
{
	/// <summary>
	/// The drop-down control of the <see cref="BrushEditor"/>: chooses a solid color or a linear gradient
	/// with its two colors and its direction.
	/// </summary>
	internal class BrushSelector : UserControl
	{
		#region Members

		private RadioButton solidButton;
		private RadioButton gradientButton;
		private Button colorButton;
		private Button endColorButton;
		private ListBox modeListBox;
		private Panel preview;
		private Button okButton;
		private Button cancelButton;
		/// <summary>
		/// Stays null until Initialize supplies it; while it is null, the close buttons only set
		/// Result and Brush.
		/// </summary>
		private IWindowsFormsEditorService editorService;

		#endregion // Members

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="BrushSelector"/>.
		/// </summary>
		public BrushSelector()
		{
			this.InitializeComponent();
		}

		#endregion // Constructor

		#region Properties

		/// <summary>
		/// Returns the brush: the one being edited until OK is pressed, then the chosen one.
		/// </summary>
		public Brush Brush { get; private set; }

		/// <summary>
		/// Returns how the drop-down was closed: OK, Cancel, or None when it closed otherwise.
		/// </summary>
		public DialogResult Result { get; private set; }

		#endregion // Properties

		#region Initialize

		/// <summary>
		/// Shows the specified brush in the controls and remembers the editor service that closes the drop-down.
		/// </summary>
		/// <param name="brush">The brush being edited, or null.</param>
		/// <param name="editorService">The service that shows the drop-down.</param>
		public void Initialize(Brush brush, IWindowsFormsEditorService editorService)
		{
			this.editorService = editorService;
			this.Brush = brush;
			this.Result = DialogResult.None;

			SolidColorBrush solid = brush as SolidColorBrush;
			LinearGradientBrush gradient = brush as LinearGradientBrush;
			// The gradient's points are rounded and mapped back to one of the four modes by
			// BrushEditor; a brush that is not a gradient gives null here.
			Drawing2D.LinearGradientMode? mode = gradient != null ? BrushEditor.ToLinearGradientMode(Point.Round(gradient.StartPoint), Point.Round(gradient.EndPoint)) : null;

			// Any brush that is not a LinearGradientBrush, including null, selects Solid.
			this.gradientButton.Checked = gradient != null;
			this.solidButton.Checked = gradient == null;
			// The first color is the gradient's start color, else the solid color, else black; the
			// end color is white unless a gradient supplies one.
			SetColor(this.colorButton, gradient != null ? gradient.StartColor : solid != null ? solid.Color : Color.Black);
			SetColor(this.endColorButton, gradient != null ? gradient.EndColor : Color.White);
			// With no mode found, Horizontal is selected.
			this.modeListBox.SelectedItem = mode ?? Drawing2D.LinearGradientMode.Horizontal;
			// Called directly because setting Checked or SelectedItem to the value it already has
			// raises no change event, yet the enabled state and preview still need updating.
			this.OnBrushChanged(this, EventArgs.Empty);
		}

		#endregion // Initialize

		#region Private Methods

		/// <summary>
		/// Only solidButton's CheckedChanged is wired; the two radio buttons share this container,
		/// so checking Gradient unchecks Solid and still raises it.
		/// </summary>
		private void InitializeComponent()
		{
			this.solidButton = new RadioButton { Text = SR.GetString("BrushSelector_Solid"), Location = new Point(8, 6), AutoSize = true };
			this.gradientButton = new RadioButton { Text = SR.GetString("BrushSelector_Gradient"), Location = new Point(116, 6), AutoSize = true };
			this.colorButton = new Button { Text = SR.GetString("BrushSelector_Color"), Location = new Point(8, 32), Size = new Size(100, 24) };
			this.endColorButton = new Button { Text = SR.GetString("BrushSelector_EndColor"), Location = new Point(116, 32), Size = new Size(100, 24) };
			this.modeListBox = new ListBox { IntegralHeight = false, Location = new Point(8, 62), Size = new Size(208, 62) };
			this.preview = new Panel { BorderStyle = BorderStyle.FixedSingle, Location = new Point(8, 128), Size = new Size(208, 24) };
			this.okButton = new Button { Text = SR.GetString("BrushSelector_OK"), Location = new Point(60, 158), Size = new Size(75, 24) };
			this.cancelButton = new Button { Text = SR.GetString("BrushSelector_Cancel"), Location = new Point(141, 158), Size = new Size(75, 24) };

			this.modeListBox.Items.AddRange(new object[] { Drawing2D.LinearGradientMode.Horizontal, Drawing2D.LinearGradientMode.Vertical, Drawing2D.LinearGradientMode.ForwardDiagonal, Drawing2D.LinearGradientMode.BackwardDiagonal });

			this.solidButton.CheckedChanged += this.OnBrushChanged;
			this.modeListBox.SelectedIndexChanged += this.OnBrushChanged;
			this.colorButton.Click += this.OnColorButtonClick;
			this.endColorButton.Click += this.OnColorButtonClick;
			this.preview.Paint += this.OnPreviewPaint;
			this.okButton.Click += this.OnCloseButtonClick;
			this.cancelButton.Click += this.OnCloseButtonClick;

			this.Controls.AddRange(new Control[] { this.solidButton, this.gradientButton, this.colorButton, this.endColorButton, this.modeListBox, this.preview, this.okButton, this.cancelButton });
			this.Size = new Size(224, 190);
		}

		private static void SetColor(Button button, Color color)
		{
			button.BackColor = color;
			// Chooses readable text on the color. For example, navy (0,0,128) has brightness
			// (128+0)/2/255 ≈ 0.25, which is below 0.5, so its text is white.
			button.ForeColor = color.GetBrightness() < 0.5f ? Color.White : Color.Black;
		}

		private Brush CreateBrush()
		{
			// A solid brush uses only the first color button.
			if (this.solidButton.Checked)
				return new SolidColorBrush { Color = this.colorButton.BackColor };

			PointF start, end;
			BrushEditor.FromLinearGradientMode((Drawing2D.LinearGradientMode?)this.modeListBox.SelectedItem, out start, out end);
			return new LinearGradientBrush { StartPoint = start, EndPoint = end, StartColor = this.colorButton.BackColor, EndColor = this.endColorButton.BackColor };
		}

		#endregion // Private Methods

		#region Event Handlers

		private void OnBrushChanged(object sender, EventArgs e)
		{
			// The end color and the mode only apply to gradients, so both controls follow the
			// Gradient radio button.
			this.endColorButton.Enabled = this.modeListBox.Enabled = this.gradientButton.Checked;
			this.preview.Invalidate();
		}

		private void OnColorButtonClick(object sender, EventArgs e)
		{
			Button button = (Button)sender;
			// The dialog opens on the button's current color, and cancelling it leaves that color.
			using (ColorDialog dialog = new ColorDialog { Color = button.BackColor })
			{
				if (dialog.ShowDialog(this) == DialogResult.OK)
					SetColor(button, dialog.Color);
			}
			// Repaints even when the dialog was cancelled.
			this.preview.Invalidate();
		}

		private void OnPreviewPaint(object sender, PaintEventArgs e)
		{
			// A new brush is built from the controls on every paint, so the preview never lags
			// behind them.
			new BrushEditor().PaintValue(new PaintValueEventArgs(null, this.CreateBrush(), e.Graphics, this.preview.ClientRectangle));
		}

		private void OnCloseButtonClick(object sender, EventArgs e)
		{
			// Any sender other than okButton counts as Cancel.
			this.Result = sender == this.okButton ? DialogResult.OK : DialogResult.Cancel;
			// Brush is replaced only on OK; after Cancel it still returns the brush given to
			// Initialize.
			if (this.Result == DialogResult.OK)
				this.Brush = this.CreateBrush();
			if (this.editorService != null)
				this.editorService.CloseDropDown();
		}

		#endregion // Event Handlers
	}
}
