// Stand-in for DevExpress: runs a report wizard over a report; without pages it builds the standard report.
using System.Drawing;
using DevExpress.XtraReports.UI;

namespace DevExpress.XtraReports.Design
{
    public class XRWizardRunnerBase
    {
        public XRWizardRunnerBase(XtraReport report) { Report = report; }

        public XtraReport Report { get; }
        public XtraReportWizardBase Wizard { get; set; }
    }

    public static class WizardRunner
    {
        /// <summary>The picture of a wizard page (a plain white image: the wizard's own pictures are not kept).</summary>
        public static Image GetWatermarkImage(string name)
        {
            var bmp = new Bitmap(164, 314);
            using (var g = Graphics.FromImage(bmp)) g.Clear(Color.White);
            return bmp;
        }

        /// <summary>Builds the standard report from the report's data source without showing pages.</summary>
        public static void Run(XtraReport report)
        {
            if (report == null) return;
            var w = new NewStandardReportWizard(report) { Dataset = report.DataSource as System.Data.DataSet };
            w.FillFields();
            w.BuildReport();
        }
    }
}
