// Stand-in for the maker's OLAP data source assemblies (Infragistics.Olap and its XMLA, ADOMD and flat data
// namespaces) and the pivot grid control (Infragistics.Win.UltraWinPivotGrid): only what the pivot grid's
// data source settings and their editor in src/ use.
using System.ComponentModel;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Drawing.Design;
using System.Text;
using System.Windows.Forms;
using Infragistics.Olap.FlatData.Adapters;

namespace Infragistics.Olap
{
	public abstract class InitialSettings
	{
		public string Columns { get; set; }
		public string Rows { get; set; }
		public string Measures { get; set; }
		public string Filters { get; set; }
		public string Cube { get; set; }
	}

	public abstract class OlapDataSource
	{
		private readonly InitialSettings settings;

		protected OlapDataSource(InitialSettings settings) => this.settings = settings;

		public InitialSettings GetInitialSettings() => this.settings;
	}
}

namespace Infragistics.Olap.Mdx
{
	public enum DataSourceProvider { XMLA, ADOMD, Flat }
}

namespace Infragistics.Olap.Xmla
{
	public class XmlaInitialSettings : InitialSettings
	{
		public string ServerUrl { get; set; }
		public string Catalog { get; set; }
		public string Username { get; set; }
		public string Password { get; set; }
	}

	public class XmlaDataSource : OlapDataSource
	{
		public XmlaDataSource(XmlaInitialSettings settings) : base(settings) { }
	}
}

namespace Infragistics.Olap.Adomd
{
	public class AdomdInitialSettings : InitialSettings
	{
		public string Catalog { get; set; }
		public string ConnectionString { get; set; }
	}

	public class AdomdDataSource : OlapDataSource
	{
		public AdomdDataSource(AdomdInitialSettings settings) : base(settings) { }

		public static string BuildConnectionString(string url, int olapVersion, string username, string password)
		{
			var text = new StringBuilder("data source=\"" + url + "\";");
			if (!string.IsNullOrEmpty(username))
				text.Append(" user name=\"" + username + "\";");
			if (!string.IsNullOrEmpty(password))
				text.Append(" password=\"" + password + "\";");
			if (olapVersion > 0)
				text.Append(" provider=\"MSOLAP." + olapVersion + "\";");
			return text.ToString();
		}
	}
}

namespace Infragistics.Olap.FlatData
{
	public class FlatDataSourceInitialSettings : InitialSettings { }

	public class FlatDataSource : OlapDataSource
	{
		private readonly string dimensionName;

		public FlatDataSource(FlatDataSourceAdapterBase adapter, string displayName, string dimensionName, FlatDataSourceInitialSettings settings) : base(settings)
		{
			this.Adapter = adapter;
			this.DisplayName = displayName;
			this.dimensionName = dimensionName;
		}

		public FlatDataSourceAdapterBase Adapter { get; }
		public string DisplayName { get; }

		public string GetDefaultDimensionName() => this.dimensionName;
	}
}

namespace Infragistics.Olap.FlatData.Adapters
{
	public enum FlatDataSourceAdapterType { SqlClient, OleDb, Odbc }

	public class FlatDataSourceAdapterBase
	{
		public FlatDataSourceAdapterType AdapterType { get; private set; }
		public DbConnection Connection { get; private set; }
		public string QueryString { get; private set; }

		public static FlatDataSourceAdapterBase Create(FlatDataSourceAdapterType type, string connectionString, string queryString)
		{
			DbConnection connection = type == FlatDataSourceAdapterType.OleDb ? new OleDbConnection()
				: type == FlatDataSourceAdapterType.Odbc ? new OdbcConnection() : (DbConnection)new SqlConnection();
			connection.ConnectionString = connectionString;
			return new FlatDataSourceAdapterBase { AdapterType = type, Connection = connection, QueryString = queryString };
		}
	}
}

namespace Infragistics.Win.UltraWinPivotGrid
{
	public class UltraPivotGrid : Control
	{
		[Editor("Infragistics.Win.Design.WinPivotGrid.DataSourceEditor, Infragistics.Win.Design", typeof(UITypeEditor))]
		public Infragistics.Olap.OlapDataSource DataSource { get; set; }
	}
}
