/*
 * Tests the pivot grid's DataSource design-time editor and the settings classes behind it. Edit
 * fetches the UITypeEditor on the grid's DataSource property and runs it with an EditorService
 * whose callback gets the open dialog. The callback finds the dialog's single provider ComboBox
 * and single settings PropertyGrid and drives them as a user would. The remaining tests call the
 * settings classes directly: parsing and building connection strings, turning flat settings into a
 * data source and back, and cloning.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Infragistics.Olap.Adomd;
using Infragistics.Olap.FlatData;
using Infragistics.Win.Design.WinPivotGrid;
using Infragistics.Win.UltraWinPivotGrid;
using Xunit;

namespace Infragistics.Win.Design.Tests
{
	public class PivotGridTests
	{
		/// <summary>
		/// The current DataSource is the starting value. Whether drive accepts or cancels the
		/// dialog decides what EditValue returns.
		/// </summary>
		private static object Edit(UltraPivotGrid grid, Action<ComboBox, PropertyGrid, Form> drive)
		{
			var editor = (UITypeEditor)TypeDescriptor.GetProperties(grid)["DataSource"].GetEditor(typeof(UITypeEditor));
			return editor.EditValue(null, new EditorService(form => drive(form.Controls.OfType<ComboBox>().Single(), form.Controls.OfType<PropertyGrid>().Single(), form)), grid.DataSource);
		}

		[Fact]
		public void DataSourceEditorMakesAnAdomdSourceFromTheSettingsAndShowsThemBack()
		{
			var values = new Dictionary<string, object>
			{
				{ "ServerURL", "http://srv/olap/msmdpump.dll" }, { "Catalog", "Adventure Works DW" }, { "Cube", "Adventure Works" },
				{ "Rows", "[Date].[Calendar]" }, { "Columns", "[Product].[Category]" }, { "Measures", "[Measures].[Sales Amount]" },
				{ "Filters", "[Geography].[Country]" }, { "Username", "user" }, { "Password", "secret" }, { "OLAPVersion", 5 },
			};
			using (var host = new TestHost())
			{
				var grid = host.Create<UltraPivotGrid>();
				grid.DataSource = (Infragistics.Olap.OlapDataSource)Edit(grid, (provider, properties, form) =>
				{
					Assert.Equal("XMLA", provider.SelectedItem);
					// Choosing Flat shows flat settings; choosing ADOMD afterwards shows
					// DataSourceDesignerSettings.
					provider.SelectedItem = "Flat";
					Assert.IsType<FlatDataSourceDesignerSettings>(properties.SelectedObject);
					provider.SelectedItem = "ADOMD";
					var settings = Assert.IsType<DataSourceDesignerSettings>(properties.SelectedObject);
					foreach (var value in values)
						TypeDescriptor.GetProperties(settings)[value.Key].SetValue(settings, value.Value);
					form.AcceptButton.PerformClick();
				});
				// The cast gives access to the ADOMD-specific Catalog, Cube and Rows.
				var adomd = (AdomdInitialSettings)Assert.IsType<AdomdDataSource>(grid.DataSource).GetInitialSettings();
				Assert.Equal(new[] { "Adventure Works DW", "Adventure Works", "[Date].[Calendar]" }, new[] { adomd.Catalog, adomd.Cube, adomd.Rows });

				var old = grid.DataSource;
				// Cancel must return the very same source object, not an equal one.
				Assert.Same(old, Edit(grid, (provider, properties, form) =>
				{
					Assert.Equal("ADOMD", provider.SelectedItem);
					foreach (var value in values)
						Assert.Equal(value.Value, TypeDescriptor.GetProperties(properties.SelectedObject)[value.Key].GetValue(properties.SelectedObject));
					form.CancelButton.PerformClick();
				}));
			}
		}

		[Fact]
		public void AdomdConnectionStringsRoundTripQuotedAndUnquoted()
		{
			string url, username, password;
			int version;
			DataSourceDesignerSettings.ParseConnectionString(AdomdDataSource.BuildConnectionString("http://srv/olap", 5, "u", "p"), out url, out username, out password, out version);
			Assert.Equal(("http://srv/olap", "u", "p", 5), (url, username, password, version));

			DataSourceDesignerSettings.ParseConnectionString("data source = http://srv/olap ; user name=\"u\"; password=\"p\"; provider=\"MSOLAP.4\";", out url, out username, out password, out version);
			Assert.Equal(("http://srv/olap", "u", "p", 4), (url, username, password, version));

			DataSourceDesignerSettings.ParseConnectionString("Data Source=\"http://srv/olap\"; User Name=\"u\"; Password=\"p\"; Provider=\"MSOLAP.4\"", out url, out username, out password, out version);
			Assert.Equal(("http://srv/olap", "u", "p", 4), (url, username, password, version));

			DataSourceDesignerSettings.ParseConnectionString("data source=srv; user name=u; password=p;", out url, out username, out password, out version);
			Assert.Equal(("srv", "u", "p", 0), (url, username, password, version));

			DataSourceDesignerSettings.ParseConnectionString(AdomdDataSource.BuildConnectionString("srv", 0, null, null), out url, out username, out password, out version);
			// A null user and password built into a string come back as empty strings, and so does
			// a null server URL below.
			Assert.Equal(("srv", "", "", 0), (url, username, password, version));

			DataSourceDesignerSettings.ParseConnectionString(AdomdDataSource.BuildConnectionString(null, 0, null, null), out url, out username, out password, out version);
			Assert.Equal("", url);
		}

		[Fact]
		public void FlatSettingsGiveADataSourceOnlyWithBothConnectionAndQuery()
		{
			Assert.Null(new FlatDataSourceDesignerSettings { ConnectionString = "Data Source=srv" }.ToDataSource());
			Assert.Null(new FlatDataSourceDesignerSettings { QueryString = "select 1" }.ToDataSource());

			var source = (FlatDataSource)new FlatDataSourceDesignerSettings { ConnectionString = "Data Source=srv", QueryString = "select 1", DisplayName = "Sales", Rows = "[Region]" }.ToDataSource();
			var back = DataSourceDesignerSettingsBase.FromFlatDataSource(source, source.Adapter);
			Assert.Equal(new[] { "Data Source=srv", "select 1", "Sales", "[Region]" }, new[] { back.ConnectionString, back.QueryString, back.DisplayName, back.Rows });
		}

		[Fact]
		public void CloneCopiesEverySettingAndProviderRefusesOtherNames()
		{
			foreach (DataSourceDesignerSettingsBase settings in new DataSourceDesignerSettingsBase[] { new DataSourceDesignerSettings(), new FlatDataSourceDesignerSettings() })
			{
				var properties = settings.GetType().GetProperties().Where(p => p.CanWrite).ToArray();
				foreach (var p in properties)
					p.SetValue(settings, p.Name == "Provider" ? "ADOMD" : p.PropertyType == typeof(string) ? p.Name : p.PropertyType == typeof(int) ? 7 : Enum.GetValues(p.PropertyType).Cast<object>().Last());
				var clone = settings.Clone();
				Assert.All(properties, p => Assert.Equal(p.GetValue(settings), p.GetValue(clone)));

				Assert.Throws<ArgumentException>(() => settings.Provider = "OLEDB");
			}
		}
	}
}
