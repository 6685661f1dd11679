using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraReports.UI;
using Quest.DataCompare.PL;

namespace Quest.DataCompare.UI
{
    /// <summary>
    /// Report of one compared pair: its rows with their status.
    /// </summary>
    public class PrintReportDataTable : XtraReport
    {
        public void FillReport(Server sourceServer, Server targetServer, WizardResults result, int rowCount, Func<WizardResults, IEnumerable<Row>> rows)
        {
            DataSource = rows(result).Take(rowCount).ToList();
        }
    }
}
