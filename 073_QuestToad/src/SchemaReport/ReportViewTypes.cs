using System;
using Quest.Toad.Presentation;

namespace Quest.Toad.SchemaReport
{
    /// <summary>
    /// Provides a list of report types
    /// </summary>
    public sealed class ReportViewTypes
    {
        /// <summary>
        /// Type key that FillDataSet passes to ViewFactory.CreateView when it creates each schema
        /// report view.
        /// </summary>
        public static Type SchemaReport
        {
            get { return typeof(IReportView); }
        }
    }
}
