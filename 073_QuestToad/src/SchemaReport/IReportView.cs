namespace Quest.Toad.SchemaReport
{
    /// <summary>
    /// Defines the contract supported by a view component of the schema report.
    /// </summary>
    /// <example>
    /// For example, a document view component will output a group header 
    /// and each field passing through the Generate Item function.
    /// </example>
    public interface IReportView
    {
        /// <summary>
        /// Generates the schema report item.
        /// </summary>
        /// <param name="reportData">The report data.</param>
        void GenerateItem(BaseReportDataSet reportData);
    }
}
