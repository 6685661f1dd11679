// Stand-in for Crystal Reports (CrystalDecisions.CrystalReports.Engine.ReportDocument): a report
// keeps its layout (sections and their report objects, parameter fields, subreports), the data
// handed to it and its record selection formula. A viewer shows it; there is no report engine.
using System;
using System.ComponentModel;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
    public class ReportDocument : Component
    {
        internal readonly ReportDefinition definition = new ReportDefinition();
        internal readonly DataDefinition dataDefinition = new DataDefinition();
        internal readonly ReportItems<ReportDocument> subreports = new ReportItems<ReportDocument>(report => report.Name);

        /// <summary>
        /// Raised by Refresh: the viewers showing this report draw it again.
        /// </summary>
        internal event EventHandler Refreshed;

        public string Name { get; internal set; }

        /// <summary>
        /// Empty, or {Table.Field} in ["a", "b"]: the records whose field is one of the values.
        /// </summary>
        public string RecordSelectionFormula { get; set; } = "";

        public SummaryInfo SummaryInfo { get; } = new SummaryInfo();

        public PrintOptions PrintOptions { get; } = new PrintOptions();

        /// <summary>
        /// A list of records (its element type is the table, named after the type's full name with
        /// dots as underscores) or a DataSet (its tables by name).
        /// </summary>
        internal object DataSource { get; private set; }

        public ReportDefinition ReportDefinition
        {
            get { LoadLayout(); return definition; }
        }

        public DataDefinition DataDefinition
        {
            get { LoadLayout(); return dataDefinition; }
        }

        /// <summary>
        /// The subreports by position or name; a name that no subreport has gives null.
        /// </summary>
        public ReportItems<ReportDocument> Subreports
        {
            get { LoadLayout(); return subreports; }
        }

        public void SetDataSource(object dataSource)
        {
            DataSource = dataSource;
        }

        public void Refresh()
        {
            EventHandler handler = Refreshed;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// A report made in code has no layout to read; a report class reads its own.
        /// </summary>
        internal virtual void LoadLayout()
        {
        }
    }
}
