// Stand-in for DevExpress: a report's print options and its designer-time initialization (nothing
// to defer: the report is laid out as its designer code runs).
using System.ComponentModel;

namespace DevExpress.XtraReports.UI
{
    public partial class XtraReport : ISupportInitialize
    {
        public ReportPrintOptions ReportPrintOptions { get; } = new ReportPrintOptions();

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class ReportPrintOptions
    {
        public bool PrintOnEmptyDataSource { get; set; } = true;
    }
}
