using System.Collections.Generic;
using DevExpress.XtraReports.UI;
using Quest.DataCompare.PL;

namespace Quest.DataCompare.UI
{
    /// <summary>
    /// Summary report of a comparison: one line of counts per compared pair.
    /// </summary>
    public class PrintReport : XtraReport
    {
        public void FillReport(List<WizardResults> results, Server sourceServer, Server targetServer)
        {
            DisplayName = sourceServer.DisplayText + " - " + targetServer.DisplayText;
            DataSource = results;
        }
    }
}
