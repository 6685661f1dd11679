namespace Quest.DataCompare.PLODBC.OdbcInterop
{
    /// <summary>
    /// What the driver tells of itself and of the DBMS (SQLGetInfo), read once a connection opens.
    /// </summary>
    public class OdbcInfo
    {
        public OdbcInfo(OdbcHandle connectionHandle)
        {
            DBMSName = OdbcAPIManager.GetInfo(connectionHandle, OdbcAPI.SQL_DBMS_NAME);
            DriverName = OdbcAPIManager.GetInfo(connectionHandle, OdbcAPI.SQL_DRIVER_NAME);
            CatalogName = OdbcAPIManager.GetInfo(connectionHandle, OdbcAPI.SQL_CATALOG_NAME);
            IdentifierQuoteChar = OdbcAPIManager.GetInfo(connectionHandle, OdbcAPI.SQL_IDENTIFIER_QUOTE_CHAR).Trim();
        }

        public string DBMSName { get; private set; }
        public string DriverName { get; private set; }
        /// <summary>
        /// "Y" when the data source has catalogs.
        /// </summary>
        public string CatalogName { get; private set; }
        /// <summary>
        /// The character that quotes identifiers; empty when the data source has none.
        /// </summary>
        public string IdentifierQuoteChar { get; private set; }
    }
}
