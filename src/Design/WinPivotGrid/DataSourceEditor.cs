/*
 * Lets the designer edit an OlapDataSource value in a modal dialog. EditValue turns the current
 * value into designer settings through GetSettings and shows a DataSourceForm built from them.
 * When the user confirms, it returns the data source the form built. Inside the form, the provider
 * combo box and the property grid show the same settings object and keep each other in step. OK
 * closes the dialog only after ToDataSource succeeds.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Infragistics.Olap;
using Infragistics.Olap.Adomd;
using Infragistics.Olap.FlatData;
using Infragistics.Olap.Mdx;
using Infragistics.Olap.Xmla;
using Infragistics.Shared;

namespace Infragistics.Win.Design.WinPivotGrid
{
    /// <summary>
    /// Modal UI type editor for the data source of a pivot grid: edits the data source's designer settings
    /// in a dialog and returns the data source made from them.
    /// </summary>
    public class DataSourceEditor : UITypeEditor
    {
        #region GetEditStyle

        /// <summary>
        /// Gets the editor style used by the Properties window.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that can be used to gain additional context information.</param>
        /// <returns>UITypeEditorEditStyle.Modal.</returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        #endregion //GetEditStyle

        #region EditValue

        /// <summary>
        /// Shows the data source settings dialog.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that can be used to gain additional context information.</param>
        /// <param name="provider">A service provider that the editor can use to communicate with the visual designer.</param>
        /// <param name="value">The data source to edit.</param>
        /// <returns>The data source made from the edited settings, or the old value when the dialog is cancelled or they give none.</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without a provider or an IWindowsFormsEditorService there is no way to show the
            // dialog, so the value comes back unchanged.
            IWindowsFormsEditorService service = provider != null ? provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService : null;

            if (service == null)
                return value;

            // A value that is not an OlapDataSource, null included, reaches GetSettings as null
            // and gets fresh default settings. The using block disposes the form once ShowDialog
            // has returned.
            using (DataSourceForm form = new DataSourceForm(DataSourceEditor.GetSettings(value as OlapDataSource)))
            {
                // Cancel returns the old value. So does OK when ToDataSource gave null, because
                // the form's DataSource then stays null.
                if (service.ShowDialog(form) != DialogResult.OK || form.DataSource == null)
                    return value;

                return form.DataSource;
            }
        }

        #endregion //EditValue

        #region GetSettings

        private static DataSourceDesignerSettingsBase GetSettings(OlapDataSource dataSource)
        {
            FlatDataSource flatDataSource = dataSource as FlatDataSource;
            InitialSettings initialSettings = dataSource != null ? dataSource.GetInitialSettings() : null;

            // A flat data source is converted from itself and its adapter. Any other source is
            // converted from its initial settings, and the ADOMD conversion is tried only when the
            // XMLA one yields null.
            DataSourceDesignerSettingsBase settings = flatDataSource != null
                ? (DataSourceDesignerSettingsBase)DataSourceDesignerSettingsBase.FromFlatDataSource(flatDataSource, flatDataSource.Adapter)
                : DataSourceDesignerSettingsBase.FromXMLASettings(initialSettings as XmlaInitialSettings) ??
                  DataSourceDesignerSettingsBase.FromADOMDSettings(initialSettings as AdomdInitialSettings);

            // Falling back to plain DataSourceDesignerSettings means the form always receives an
            // object. That matters because its constructor calls Clone on it.
            return settings ?? new DataSourceDesignerSettings();
        }

        #endregion //GetSettings

        #region DataSourceForm

        internal class DataSourceForm : Form
        {
            /// <summary>
            /// The form works on its own clone of the settings. OnProviderChanged may replace it
            /// with a new object of the other settings kind.
            /// </summary>
            private DataSourceDesignerSettingsBase settings;
            private ComboBox providerComboBox;
            private PropertyGrid propertyGrid;

            internal DataSourceForm(DataSourceDesignerSettingsBase settings)
            {
                this.settings = settings.Clone();

                this.Text = SR.GetString("DataSourceEditor_Title");
                this.ClientSize = new Size(400, 440);
                this.StartPosition = FormStartPosition.CenterScreen;
                this.MinimizeBox = this.MaximizeBox = this.ShowInTaskbar = false;

                Label label = new Label { Text = SR.GetString("DataSourceEditor_Provider"), Location = new Point(8, 11), AutoSize = true };

                this.providerComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(80, 8), Width = 312, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
                this.providerComboBox.Items.AddRange(Enum.GetNames(typeof(DataSourceProvider)));
                this.providerComboBox.SelectedItem = this.settings.Provider;
                // The handler is attached after the initial selection is made, so opening the
                // dialog never replaces the settings it was given.
                this.providerComboBox.SelectedIndexChanged += this.OnProviderChanged;

                this.propertyGrid = new PropertyGrid { Location = new Point(8, 36), Size = new Size(384, 364), Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right, SelectedObject = this.settings };
                // A provider changed inside the grid is copied back to the combo box. If the
                // selection actually changes, that fires OnProviderChanged, which may swap the
                // settings kind.
                this.propertyGrid.PropertyValueChanged += this.OnPropertyValueChanged;

                Button okButton = new Button { Text = SR.GetString("DataSourceEditor_OK"), Location = new Point(236, 408), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
                okButton.Click += this.OnOkClick;

                // Cancel closes the dialog through its DialogResult alone. OK has no DialogResult,
                // so the form stays open until OnOkClick sets one.
                Button cancelButton = new Button { Text = SR.GetString("DataSourceEditor_Cancel"), Location = new Point(317, 408), Anchor = AnchorStyles.Bottom | AnchorStyles.Right, DialogResult = DialogResult.Cancel };

                this.AcceptButton = okButton;
                this.CancelButton = cancelButton;
                this.Controls.AddRange(new Control[] { label, this.providerComboBox, this.propertyGrid, okButton, cancelButton });
            }

            /// <summary>
            /// Stays null until OnOkClick has built a data source.
            /// </summary>
            internal OlapDataSource DataSource { get; private set; }

            // The chosen provider picks the kind of settings: flat data or XMLA/ADOMD.
            private void OnProviderChanged(object sender, EventArgs e)
            {
                // SelectedItem is null while nothing is selected.
                string provider = this.providerComboBox.SelectedItem as string;

                if (provider == null)
                    return;

                bool flat = provider == DataSourceProvider.Flat.ToString();

                // The settings object is replaced only when the kind changes. Moving between two
                // non-flat providers keeps the values already entered, while choosing Flat
                // discards them for new flat settings, and leaving Flat does the same in reverse.
                if (flat != this.settings is FlatDataSourceDesignerSettings)
                    this.settings = flat ? (DataSourceDesignerSettingsBase)new FlatDataSourceDesignerSettings() : new DataSourceDesignerSettings();

                this.settings.Provider = provider;
                // SelectedObject is assigned again because the object may be new, and Refresh
                // redraws the values the grid shows.
                this.propertyGrid.SelectedObject = this.settings;
                this.propertyGrid.Refresh();
            }

            private void OnPropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
            {
                this.providerComboBox.SelectedItem = this.settings.Provider;
            }

            private void OnOkClick(object sender, EventArgs e)
            {
                try
                {
                    // Invalid settings can make ToDataSource throw. The message is shown, and the
                    // early return leaves DialogResult unset so the user can correct the settings.
                    this.DataSource = this.settings.ToDataSource();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Setting DialogResult on a form shown modally closes it, and ShowDialog then
                // returns OK to EditValue.
                this.DialogResult = DialogResult.OK;
            }
        }

        #endregion //DataSourceForm
    }
}
