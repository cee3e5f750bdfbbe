/*
 * Keeps a pivot grid OLAP data source's setup as plain designer properties: a base class holds the
 * provider and the Columns, Rows, Measures and Filters strings, one subclass adds server
 * connection details for XMLA or ADOMD, and another adds adapter details for flat data. Static
 * factories on the base read runtime initial settings, or a flat data source and its adapter, into
 * these objects. ToDataSource goes the other way and builds a new runtime data source, and Clone
 * copies through InitializeFrom. The internal provider field decides the branch in ToString, the
 * factories and ToDataSource. For ADOMD, the server URL, credentials and OLAP version travel
 * inside a single connection string that ParseConnectionString splits apart with regular
 * expressions.
 */
using System;
using System.ComponentModel;
using Infragistics.Olap;
using Infragistics.Olap.Mdx;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Olap.Adomd;
using Infragistics.Olap.Xmla;
using Infragistics.Olap.FlatData;
using Infragistics.Olap.FlatData.Adapters;

namespace Infragistics.Win.Design.WinPivotGrid
{
    /// <summary>
    /// Subclasses supply ToDataSource and Clone. The four hierarchy strings pass unchanged between
    /// these settings and the runtime initial settings in both directions.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class DataSourceDesignerSettingsBase
    {
        #region Data Source Properties

        /// <summary>
        /// Gets or sets the data source provider type.
        /// </summary>
        /// <value>The data source provider type.</value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(null)]
        public string Provider
        {
            get
            {
                // Returns the enum member name, for example "ADOMD", so the value read here can be
                // written back through the setter.
                return this.provider.ToString();
            }
            set
            {
                // Enum.TryParse with no ignore-case flag is case-sensitive and also accepts
                // numeric strings. A null, empty or unknown name makes it return false, so the
                // setter throws and provider keeps its old value.
                DataSourceProvider p;
                if (Enum.TryParse<DataSourceProvider>(value, out p))
                    this.provider = p;
                else
                    throw new ArgumentException();
            }
        }
        /// <summary>
        /// Backing store for Provider. The factories and InitializeFrom assign it directly, so they
        /// skip the string parsing in the setter.
        /// </summary>
        internal DataSourceProvider provider;

        /// <summary>
        /// Gets or sets the column hierarchies.
        /// </summary>
        /// <value>The columns.</value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(null)]
        public string Columns { get; set; }

        /// <summary>
        /// Gets or sets the row hierarchies.
        /// </summary>
        /// <value>The rows.</value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(null)]
        public string Rows { get; set; }

        /// <summary>
        ///  Gets or sets the measures.
        /// </summary>
        /// <value>The measures.</value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(null)]
        public string Measures { get; set; }

        /// <summary>
        /// Gets or sets the various input filters.
        /// </summary>
        /// <value>The filters.</value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(null)]
        public string Filters { get; set; } 
        #endregion //Data Source Properties

        #region Methods
            /// <summary>
            /// Builds a new runtime data source from the current property values. The flat subclass
            /// can return null.
            /// </summary>
            internal abstract Infragistics.Olap.OlapDataSource ToDataSource();
            /// <summary>
            /// Each subclass returns a new object of its own type that carries the same values,
            /// filled through its InitializeFrom.
            /// </summary>
            internal abstract DataSourceDesignerSettingsBase Clone();

            public override string ToString()
            {
                // Maps the provider to the runtime data source type name. Flat, and any other
                // value, falls to the default branch.
                switch (this.provider)
                {
                    case DataSourceProvider.XMLA:
                        return typeof(Infragistics.Olap.Xmla.XmlaDataSource).Name;
                    case DataSourceProvider.ADOMD:
                        return typeof(Infragistics.Olap.Adomd.AdomdDataSource).Name;
                    default:
                         return typeof(Infragistics.Olap.FlatData.FlatDataSource).Name;
                }
            } 
        #endregion //Methods

        #region Static Methods


            /// <summary>
            /// Catalog, cube and the hierarchy strings copy straight across. The server URL,
            /// credentials and OLAP version have to be recovered from the ADOMD connection string.
            /// Null settings give null.
            /// </summary>
            internal static DataSourceDesignerSettings FromADOMDSettings(Infragistics.Olap.Adomd.AdomdInitialSettings settings)
            {
                if (settings == null)
                    return null;

                DataSourceDesignerSettings retValue = new DataSourceDesignerSettings();
                retValue.provider = DataSourceProvider.ADOMD;
                retValue.Catalog = settings.Catalog;
                retValue.Cube = settings.Cube;
                retValue.Columns = settings.Columns;
                retValue.Rows = settings.Rows;
                retValue.Measures = settings.Measures;
                retValue.Filters = settings.Filters;

                string connectionString = settings.ConnectionString;
                string url, username, password;
                url = username = password = null;

                int olapVersion = 0;
                // A key that is missing from the connection string comes back as an empty string,
                // or as 0 for the version. Those properties then end up empty, not null.
                DataSourceDesignerSettings.ParseConnectionString(connectionString, out url, out username, out password, out olapVersion);

                retValue.ServerURL = url;
                retValue.Username = username;
                retValue.Password = password;
                retValue.OLAPVersion = olapVersion;

                return retValue;
            }

            /// <summary>
            /// XMLA initial settings already hold the URL and credentials as separate values, so
            /// each one maps directly. No version is carried over, so OLAPVersion stays 0.
            /// </summary>
            internal static DataSourceDesignerSettings FromXMLASettings(Infragistics.Olap.Xmla.XmlaInitialSettings settings)
            {
                if (settings == null)
                    return null;

                return new DataSourceDesignerSettings
                    {
                        provider = DataSourceProvider.XMLA,
                        ServerURL = settings.ServerUrl,
                        Catalog = settings.Catalog,
                        Cube = settings.Cube,
                        Columns = settings.Columns,
                        Rows = settings.Rows,
                        Measures = settings.Measures,
                        Filters = settings.Filters,
                        Username = settings.Username,
                        Password = settings.Password
                    };
            }

            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Already checked via scope of conditional confirming that dataSource is an instance of Infragistics.Olap.FlatData.FlatDataSource.")]
            internal static FlatDataSourceDesignerSettings FromFlatDataSource(Infragistics.Olap.FlatData.FlatDataSource dataSource, FlatDataSourceAdapterBase adapter)
            {
                // The as-cast gives null when the data source's initial settings are not flat
                // settings. In that case no designer settings are produced.
                FlatDataSourceInitialSettings settings = dataSource.GetInitialSettings() as FlatDataSourceInitialSettings;

                if (settings == null)
                    return null;

                FlatDataSourceDesignerSettings retValue = new FlatDataSourceDesignerSettings();
                retValue.provider = DataSourceProvider.Flat;
                retValue.Columns = settings.Columns;
                retValue.Rows = settings.Rows;
                retValue.Measures = settings.Measures;
                retValue.Filters = settings.Filters;
                retValue.DisplayName = dataSource.DisplayName;
                retValue.DimensionName = dataSource.GetDefaultDimensionName();

                // The adapter is optional. Without it, AdapterType, ConnectionString and
                // QueryString keep their defaults. An adapter that has no Connection gives an
                // empty connection string rather than null.
                if (adapter != null)
                {
                    retValue.AdapterType = adapter.AdapterType;
                    retValue.ConnectionString = adapter.Connection != null ? adapter.Connection.ConnectionString : string.Empty;
                    retValue.QueryString = adapter.QueryString;
                }

                return retValue;
            }
        #endregion //Static Methods
    }

    /// <summary>
    /// Designer settings for an XMLA or ADOMD data source.
    /// </summary>	
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DataSourceDesignerSettings : DataSourceDesignerSettingsBase
    {
        #region Data Source Properties

        /// <summary>
        /// Gets or sets the server URL.
        /// </summary>
        /// <value>The server URL.</value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(null)]
        public string ServerURL { get; set; }

        /// <summary>
        /// Gets or sets the username.
        /// </summary>
        /// <value>The username.</value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(null)]
        public string Username { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>The password.</value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(null)]
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets the name of the catalog.
        /// </summary>
        /// <value>The name of the catalog.</value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(null)]
        public string Catalog { get; set; }

        /// <summary>
        /// Gets or sets the cube name.
        /// </summary>
        /// <value>The name of the cube.</value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(null)]
        public string Cube { get; set; }

        /// <summary>
        /// Gets or sets the OLAP version of the data source to connect to.
        /// </summary>
        /// <value>The OLAP version.</value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(0)]
        public int OLAPVersion { get; set; }

        #endregion //Data Source Properties

        #region Methods




            internal static void ParseConnectionString(string connectionString, 
                out string url, out string username, out string password, out int olapVersion)
            {
                url = string.Empty;
                username = string.Empty;
                password = string.Empty;
                olapVersion = 0;

                // The keys match without regard to case and allow whitespace between the words and
                // around '=', so "DATA SOURCE =" and "datasource=" both match. Each matched
                // segment runs up to the next ';' or the end of the string.
                System.Text.RegularExpressions.Regex dataSourceRegex = new System.Text.RegularExpressions.Regex("data(\\s*)source(\\s*)=(\\s*)[^;]+(;|$)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                System.Text.RegularExpressions.Regex userNameRegex = new System.Text.RegularExpressions.Regex("user(\\s*)name(\\s*)=(\\s*)[^;]+(;|$)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                System.Text.RegularExpressions.Regex passwordRegex = new System.Text.RegularExpressions.Regex("password(\\s*)=(\\s*)[^;]+(;|$)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                System.Text.RegularExpressions.Regex providerRegex = new System.Text.RegularExpressions.Regex("provider(\\s*)=(\\s*)[^;]+(;|$)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                // A value is either a whole double-quoted run, or unquoted text after '=' that
                // stops before any trailing whitespace and the following ';' or string end. The
                // quote characters are stripped later with Replace.
                System.Text.RegularExpressions.Regex valueRegex = new System.Text.RegularExpressions.Regex("\"[^\"]*\"|(?<==\\s*)[^\\s\";][^\";]*?(?=\\s*(;|$))");

                System.Text.RegularExpressions.Match match = null;

                match = dataSourceRegex.Match(connectionString);
                if (match.Success)
                {
                    string dataSource = match.Value;
                    // Running valueRegex on the matched segment alone, and not on the whole
                    // string, keeps the value tied to the data source key.
                    match = valueRegex.Match(dataSource);
                    if (match.Success)
                    {
                        url = match.Value.Replace("\"", string.Empty);
                    }
                    else
                    {
                        // We may also have to support without a quote since in the SSAS
                        // version the user does not have to have a quote when there are
                        // no semi-colons.
                        int start = dataSource.IndexOf("=");

                        // This path runs when valueRegex finds nothing, for example when an
                        // opening quote has no closing quote before the ';'. It takes the trimmed
                        // text between the first '=' and the first ';' of the segment. If the
                        // segment has no ';' because it ends the string, url stays empty.
                        if (start >= 0)
                        {
                            start++;

                            int end = dataSource.IndexOf(";");

                            if (end >= 0)
                            {
                                int len = end - start;

                                url = dataSource.Substring(start, len);
                                url = url.Trim();
                            }
                        }
                    }
                }

                // Only "user name" with optional whitespace matches, so "UserName" is found but
                // other user keys are not.
                match = userNameRegex.Match(connectionString);
                if (match.Success)
                {
                    match = valueRegex.Match(match.Value);
                    if (match.Success)
                    {
                        username = match.Value.Replace("\"", string.Empty);
                    }
                }

                match = passwordRegex.Match(connectionString);
                if (match.Success)
                {
                    match = valueRegex.Match(match.Value);
                    if (match.Success)
                    {
                        password = match.Value.Replace("\"", string.Empty);
                    }
                }

                match = providerRegex.Match(connectionString);
                if (match.Success)
                {
                    match = valueRegex.Match(match.Value);
                    if (match.Success)
                    {
                        string provider = match.Value.Replace("\"", string.Empty);

                        // Keeps only the text after the first '.', so "MSOLAP.4" becomes "4". A
                        // provider value with no dot is parsed whole.
                        int index = provider.IndexOf(".");

                        if (index >= 0 && index < provider.Length)
                        {
                            provider = provider.Substring(index + 1);
                        }

                        // When parsing fails, for example on "MSOLAP" or "4.0", TryParse sets
                        // olapVersion to 0.
                        Int32.TryParse(provider, out olapVersion);
                    }
                }
            }        
        #endregion //Methods

        #region Internal

        /// <summary>
        /// Copies every field from source. A null source resets the object to XMLA with null
        /// strings and version 0.
        /// </summary>
        internal void InitializeFrom(DataSourceDesignerSettings source)
        {
            this.provider = source != null ? source.provider : DataSourceProvider.XMLA;
            this.Catalog = source != null ? source.Catalog : null;
            this.Cube = source != null ? source.Cube : null;
            this.Columns = source != null ? source.Columns : null;
            this.Filters = source != null ? source.Filters : null;
            this.Measures = source != null ? source.Measures : null;
            this.Password = source != null ? source.Password : null;
            this.Rows = source != null ? source.Rows : null;
            this.ServerURL = source != null ? source.ServerURL : null;
            this.Username = source != null ? source.Username : null;
            this.OLAPVersion = source != null ? source.OLAPVersion : 0;
        }

        internal override Infragistics.Olap.OlapDataSource ToDataSource()
        {
            InitialSettings settings = null;

            // Only XMLA and ADOMD build initial settings here. ADOMD also needs the server values
            // packed into a connection string.
            switch (this.provider)
            {
                case DataSourceProvider.XMLA:
                    XmlaInitialSettings xmlaSettings = new XmlaInitialSettings();
                    xmlaSettings.Catalog = this.Catalog;
                    xmlaSettings.ServerUrl = this.ServerURL;
                    xmlaSettings.Username = this.Username;
                    xmlaSettings.Password = this.Password;
                    settings = xmlaSettings;
                    break;
                case DataSourceProvider.ADOMD:
                    AdomdInitialSettings adomdSettings = new AdomdInitialSettings();
                    adomdSettings.Catalog = this.Catalog;
                    // ADOMD settings have no separate URL or credential fields, so the URL,
                    // version, user name and password are combined into a single connection
                    // string.
                    adomdSettings.ConnectionString = AdomdDataSource.BuildConnectionString(
                        this.ServerURL, this.OLAPVersion, this.Username, this.Password);
                    settings = adomdSettings;
                    break;
            }

            // These values are set after the switch because both settings types receive them
            // through the common InitialSettings type.
            settings.Columns = this.Columns;
            settings.Cube = this.Cube;
            settings.Filters = this.Filters;
            settings.Measures = this.Measures;
            settings.Rows = this.Rows;

            // Every provider other than XMLA goes down the ADOMD branch.
            switch (this.provider)
            {
                case DataSourceProvider.XMLA:
                    return new XmlaDataSource(settings as XmlaInitialSettings);
                default:
                    return new AdomdDataSource(settings as AdomdInitialSettings);
            }
    }

        internal override DataSourceDesignerSettingsBase Clone()
        {
            DataSourceDesignerSettings retValue = new DataSourceDesignerSettings();
            retValue.InitializeFrom(this);

            return retValue;
        }
        #endregion //Internal
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class FlatDataSourceDesignerSettings: DataSourceDesignerSettingsBase
    {
        #region Constructor
        /// <summary>
        /// Sets the provider through the public string setter, which parses "Flat" back into the
        /// enum.
        /// </summary>
        internal  FlatDataSourceDesignerSettings()
        {
            this.Provider = DataSourceProvider.Flat.ToString();
        }
        #endregion //Constructor

        #region Data Source Properties

        /// <summary>
        /// Gets or sets the type of the adapter.
        /// </summary>
        /// <value>The type of the adapter.</value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(null)]
        public FlatDataSourceAdapterType AdapterType { get; set; }

        /// <summary>
        /// Gets or sets the connection string.
        /// </summary>
        /// <value>The connection string.</value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(null)]
        public string ConnectionString { get; set; }

        /// <summary>
        /// Gets or sets the query string.
        /// </summary>
        /// <value>The query string.</value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(null)]
        [Editor(typeof(Infragistics.Win.Design.SqlEditor.QueryStringEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string QueryString { get; set; }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        /// <value>The display name.</value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(null)]
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the default dimension name.
        /// </summary>
        /// <value>The default dimension name.</value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(null)]
        public string DimensionName { get; set; }
        #endregion //Data Source Properties

        #region Internal

        internal override DataSourceDesignerSettingsBase Clone()
        {
            FlatDataSourceDesignerSettings retValue = new FlatDataSourceDesignerSettings();
            retValue.InitializeFrom(this);

            return retValue;

        }

        /// <summary>
        /// Copies the hierarchy strings, the adapter details and the display and dimension names
        /// from source, so a clone can rebuild the same flat data source.
        /// </summary>
        internal void InitializeFrom(FlatDataSourceDesignerSettings source)
        {
            this.provider = source != null ? source.provider : DataSourceProvider.Flat;
            this.Columns = source != null ? source.Columns : null;
            this.Filters = source != null ? source.Filters : null;
            this.Measures = source != null ? source.Measures : null;
            this.Rows = source != null ? source.Rows : null;
            this.ConnectionString = source.ConnectionString;
            this.QueryString = source.QueryString;
            this.DisplayName = source.DisplayName;
            this.DimensionName = source.DimensionName;
            this.AdapterType = source.AdapterType;
        }

        /// <summary>
        /// Without both a connection string and a query there is nothing to read the flat data
        /// from, so no data source is built and null is returned.
        /// </summary>
        internal override Infragistics.Olap.OlapDataSource ToDataSource()
        {
            if (string.IsNullOrEmpty(this.ConnectionString) ||
                string.IsNullOrEmpty(this.QueryString))
                return null;

            // The adapter factory picks the concrete adapter from AdapterType and hands it the
            // connection and query strings.
            FlatDataSourceAdapterBase adapter = FlatDataSourceAdapterBase.Create(
                this.AdapterType, this.ConnectionString, this.QueryString);


            FlatDataSourceInitialSettings settings = new FlatDataSourceInitialSettings();
            settings.Columns = this.Columns;
            settings.Filters = this.Filters;
            settings.Measures = this.Measures;
            settings.Rows = this.Rows;

            // Flat settings have no catalog or cube. The display name and default dimension name
            // go straight to the FlatDataSource constructor, beside the adapter and the hierarchy
            // settings.
            return new FlatDataSource(adapter, this.DisplayName, this.DimensionName, settings);
        }
        #endregion //Internal

    }
}
