using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win.UltraWinCarousel;

namespace Infragistics.Win.Design.Carousel
{
	/// <summary>
	/// Asks for the file, its format and the categories of carousel settings to save or to open.
	/// </summary>
	internal class LoadSaveDialog : Form
	{
		#region Members

		private static readonly PropertyCategories[] Categories =
		{
			PropertyCategories.Path_Locations,
			PropertyCategories.Path_Opacity,
			PropertyCategories.Path_Scaling,
			PropertyCategories.Settings
		};

		private TextBox txtFileName = new TextBox();
		private ComboBox cboFileFormat = new ComboBox();
		private CheckedListBox clbCategories = new CheckedListBox();
		private bool save;

		#endregion //Members

		#region Constructor

		/// <summary>
		/// Creates the dialog with every category checked and the XML format chosen.
		/// </summary>
		public LoadSaveDialog()
		{
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MinimizeBox = this.MaximizeBox = this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ClientSize = new Size(380, 250);

			Button btnBrowse = new Button();
			btnBrowse.Text = "...";
			btnBrowse.Click += new EventHandler(this.btnBrowse_Click);

			this.cboFileFormat.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboFileFormat.Items.AddRange(new object[] { "Xml", "Binary" });
			this.cboFileFormat.SelectedIndex = 0;

			this.clbCategories.CheckOnClick = true;
			for (int i = 0; i < LoadSaveDialog.Categories.Length; i++)
				this.clbCategories.Items.Add(SR.GetString("LoadSaveDialog_Category" + i), true);

			Button btnOk = new Button();
			btnOk.Text = SR.GetString("DesignerForm_BtnOK");
			btnOk.Click += new EventHandler(this.btnOk_Click);

			Button btnCancel = new Button();
			btnCancel.Text = SR.GetString("DesignerForm_BtnCacnel");
			btnCancel.DialogResult = DialogResult.Cancel;

			this.AcceptButton = btnOk;
			this.CancelButton = btnCancel;

			this.Add(new Label(), SR.GetString("LoadSaveDialog_FileName"), 12, 15, 90, 20);
			this.Add(this.txtFileName, null, 105, 12, 225, 22);
			this.Add(btnBrowse, null, 335, 11, 33, 24);
			this.Add(new Label(), SR.GetString("LoadSaveDialog_FileFormat"), 12, 47, 90, 20);
			this.Add(this.cboFileFormat, null, 105, 44, 120, 22);
			this.Add(new Label(), SR.GetString("LoadSaveDialog_Categories"), 12, 78, 90, 20);
			this.Add(this.clbCategories, null, 105, 76, 263, 120);
			this.Add(btnOk, null, 212, 212, 75, 26);
			this.Add(btnCancel, null, 293, 212, 75, 26);
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Gets or sets whether the dialog asks where to save rather than what to open.
		/// </summary>
		public bool Save
		{
			get { return this.save; }
			set
			{
				this.save = value;
				this.Text = SR.GetString(value ? "LoadSaveDialog_SaveTitle" : "LoadSaveDialog_OpenTitle");
			}
		}

		/// <summary>
		/// Gets the chosen file.
		/// </summary>
		public string FileName
		{
			get { return this.txtFileName.Text.Trim(); }
		}

		/// <summary>
		/// Gets the chosen format: "Xml" or "Binary".
		/// </summary>
		public string FileFormat
		{
			get { return (string)this.cboFileFormat.SelectedItem; }
		}

		/// <summary>
		/// Gets the checked categories of settings.
		/// </summary>
		public PropertyCategories PropertyCategories
		{
			get { return this.clbCategories.CheckedIndices.Cast<int>().Aggregate(PropertyCategories.None, (categories, i) => categories | LoadSaveDialog.Categories[i]); }
		}

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Returns whether a file and at least one category are chosen.
		/// </summary>
		public bool CanSave()
		{
			return this.FileName.Length > 0 && this.PropertyCategories != PropertyCategories.None;
		}

		private void Add(Control control, string text, int x, int y, int width, int height)
		{
			if (text != null)
				control.Text = text;
			control.SetBounds(x, y, width, height);
			this.Controls.Add(control);
		}

		#endregion //Methods

		#region Event Handlers

		private void btnBrowse_Click(object sender, EventArgs e)
		{
			using (FileDialog dialog = this.save ? (FileDialog)new SaveFileDialog() : new OpenFileDialog())
			{
				dialog.Filter = SR.GetString("LoadSaveDialog_Filter");
				dialog.FilterIndex = this.cboFileFormat.SelectedIndex + 1;
				dialog.FileName = this.FileName;

				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					this.txtFileName.Text = dialog.FileName;
					this.cboFileFormat.SelectedIndex = dialog.FilterIndex - 1;
				}
			}
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			// An opened file must exist.
			if (this.CanSave() && (this.save || File.Exists(this.FileName)))
				this.DialogResult = DialogResult.OK;
		}

		#endregion //Event Handlers
	}
}
