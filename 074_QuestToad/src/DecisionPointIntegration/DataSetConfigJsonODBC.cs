namespace Quest.Toad.DecisionPointIntegration
{
    /// <summary>
    /// A refreshable dataset: the DS Designer runs the query again through an ODBC data source.
    /// </summary>
    public class DataSetConfigJsonODBC : DataSetConfigJson
    {
        public string DSNName { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string DatabaseName { get; set; }
        public string TableName { get; set; }
        public string QueryString { get; set; }
        public string DataSetName { get; set; }
    }
}
