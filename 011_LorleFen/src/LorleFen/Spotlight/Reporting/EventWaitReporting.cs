/*
 * Reads wait samples for one chart out of an XML scrape file, binds them to a report as its data
 * source and limits which series the report shows. GenerateReports fills waitsDataList. DoReport
 * logs each sample to the trace file, binds the list and applies a top-5 filter. ApplyFilter
 * reloads the data, shows frmStandardReportingFilter with the distinct series names and, on OK,
 * keeps the chosen settings. ApplyCurrentFilterSettingsToReport turns the static currentFilter
 * into a record selection formula on SeriesName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quest.SoX.Reporting;
using System.Xml.Linq;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using System.Text;
using System.Globalization;

namespace LorleFen.Spotlight.Reporting
{
   [ReportMatch("SpotlightActivityWaits")]
    [Generator("ActivityWaits")]
    class EventWaitReporting : ReportGenerator, IFilterProvider
    {
        /// <summary>
        /// Filled only by LoadWaitsFromXml, which appends to it and never clears it.
        /// </summary>
        List<Waits> waitsDataList = new List<Waits>();
        /// <summary>
        /// Static, so the settings last chosen in the dialog are shared by every instance and
        /// outlive any one of them; DoReport and ApplyFilter both overwrite it.
        /// </summary>
        static FilterSettings currentFilter = new FilterSettings(); 
        public EventWaitReporting(ReportConfiguration config)
            : base(config)
        {
            traceFile = ReportingTraceManager.GetTraceFileByName(config.ReportTraceProperties.TraceFilename);
        }

        public override void GenerateReports()
        {
            LoadWaitsFromXml(GetInputFileName());
        }

        public override int GetReportCount()
        {
            //The number of reports we are creating when files are loaded.
            return 1;
        }

        /// <summary>
        /// Binds whatever waitsDataList holds at that moment, so GenerateReports must have run
        /// first.
        /// </summary>
        public override void DoReport(ReportDocument reportToPopuplate, int i)
        {
            traceFile.AddMessage("Waits");
            traceFile.AddMessage("=======");
            foreach (Waits waitsItem in waitsDataList)
            {
                traceFile.AddMessage("Wait Name:" + waitsItem.SeriesName + " Wait DateTime:" + waitsItem.DateTimeValue + " Wait Value:" + waitsItem.WaitValue);
            }
            
            reportToPopuplate.SetDataSource(waitsDataList);

            // Every call resets the shared filter to the five series with the largest total wait,
            // whatever was chosen before, then builds the formula from it.
            currentFilter.TopNCount = 5;
            currentFilter.Type = FilterStyle.TopNValues;
            ApplyCurrentFilterSettingsToReport(reportToPopuplate);
        }

        public override string GetReportName(int i)
        {
            return "Spotlight Activity Waits";
        }

        public bool ApplyFilter(ReportDocument report, string reportName)
        {
            bool ret = false;
            frmStandardReportingFilter reportFilter = new frmStandardReportingFilter("Event Waits");
            // Reloads the samples so the dialog can list series names from the input file; the
            // next line de-duplicates the names.
            GenerateReports();
            reportFilter.FilterList = (from waitsItem in waitsDataList select waitsItem.SeriesName).Distinct();
            // Set after FilterList so the item list and the top-N maximum exist before the saved
            // checks and count are restored.
            reportFilter.CurrentFilterSettings = currentFilter;
            // On Cancel the shared filter and the report stay as they were and false is returned.
            if (reportFilter.ShowDialog() == DialogResult.OK)
            {
                currentFilter = reportFilter.CurrentFilterSettings;
                ApplyCurrentFilterSettingsToReport(report);
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// An empty formula shows every record; otherwise the formula keeps only rows whose
        /// SeriesName is in a bracketed list of quoted names.
        /// </summary>
        private void ApplyCurrentFilterSettingsToReport(ReportDocument report)
        {
            StringBuilder recordSelection = new StringBuilder();
            int i = 0;

            switch (currentFilter.Type)
            {
                case FilterStyle.None:
                    report.RecordSelectionFormula = "";
                    break;
                case FilterStyle.Selected:
                    recordSelection.Append("{Quest_SoX_Reporting_Waits.SeriesName} in [");
                    int count = currentFilter.Details.Count();
                    i = 0;
                    foreach (string value in currentFilter.Details)
                    {
                        // Embedded double quotes are doubled so a name like a"b stays one string
                        // literal in the formula; a null name becomes an empty literal.
                        recordSelection.AppendFormat("\"{0}\"", value == null ? value : value.Replace("\"", "\"\""));
                        // A comma follows every name but the last, which closes the list; with
                        // names X and Y the result is in ["X","Y"].
                        recordSelection.Append(i++ < (count - 1) ? "," : "]");
                    }
                    // With no names the loop never closes the bracket, so it is added here, giving
                    // an empty list that matches no series.
                    report.RecordSelectionFormula = recordSelection.ToString() + (count == 0 ? "]" : "");
                    break;
                default:
                    // Totals WaitValue per series; the ordering below ranks series by that total,
                    // not by any single sample.
                    var series = (from waitData in waitsDataList
                                     group waitData by waitData.SeriesName into grp
                                     select new { SeriesName = grp.Key, SeriesSum = grp.Sum(waitData => waitData.WaitValue) });

                    var topSeriesValues = from summedItem in series
                        orderby summedItem.SeriesSum descending
                        select summedItem.SeriesName;

                    if (topSeriesValues.Count() > 0)
                    {
                        decimal recordLimitCount = currentFilter.TopNCount;
                        recordSelection.Append("{Quest_SoX_Reporting_Waits.SeriesName} in [");
                        i = 0;
                        foreach (string value in topSeriesValues)
                        {
                            recordSelection.AppendFormat("\"{0}\"", value == null ? value : value.Replace("\"", "\"\""));
                            i++;
                            // Trace with totals B=30, C=20, A=10 and TopNCount 2: after B, i=1
                            // passes both tests and a comma is added; after C, i=2 exceeds
                            // TopNCount-1, so the list closes as ["B","C"] and the loop stops.
                            // Running out of series closes it the same way.
                            if ((i < topSeriesValues.Count()) && (i <= (recordLimitCount - 1)))
                            {
                                recordSelection.Append(",");
                            }
                            else
                            {
                                recordSelection.Append("]");
                                break;
                            }
                        }
                        report.RecordSelectionFormula = recordSelection.ToString();
                    }
                    else
                    {
                        // No samples are loaded, so there are no names to list and the formula is
                        // cleared.
                        report.RecordSelectionFormula = "";
                    }
                    break;
            }
        }

        /// <summary>
        /// Only VirtualControl elements named EventWaitsChart under the SpotlightResultSet root are
        /// read; each Serie below them yields one Waits per Value element, named after the Serie's
        /// Name attribute.
        /// </summary>
        private void LoadWaitsFromXml(string fileName)
        {
            string currentVirtualControlName = "EventWaitsChart";
            XDocument doc = XDocument.Load(fileName ?? "");
            XNamespace ns = XNamespace.Get("http://quest.com/SpotlightScrapeData.xsd");
            //Grab the root element
            XElement spotlightResultsSet = doc.Element(ns + "SpotlightResultSet");
            var vc = from vcWaits in spotlightResultsSet.Descendants(ns + "VirtualControl")
                     where vcWaits.Attribute("Name").Value == currentVirtualControlName
                     select vcWaits;
            // Materialised so the series count is known up front for progress reporting.
            var lineSeries = (from s in vc.Descendants(ns + "Serie") select s).ToList();
            int index = 0, max = lineSeries.Count;
            foreach (XElement serie in lineSeries)
            {
                // Progress is reported before each series, so the index passed runs from 0 to
                // max-1.
                UpdateProgress(index++, max);
                // Get the data neested two levels deep
                var values = from d in serie.Descendants(ns + "Value")
                             select new Waits { SeriesName = serie.Attribute("Name").Value, DateTimeValue = DateTime.Parse((string)d.Attribute("Date")), WaitValue = SafeDoubleConvert(d.Value, 0) };
                // The query runs here: each Date attribute is parsed with the current culture, and
                // DateTime.Parse throws if it is missing or unreadable.
                waitsDataList.AddRange(values.ToList());
            }
        }

        /// <summary>
        /// An empty value or the literal text xsi:nil counts as missing and returns defaultValue (0
        /// from LoadWaitsFromXml); anything else is parsed with the invariant culture, so "1.5"
        /// reads as 1.5 whatever the machine locale, and malformed text throws.
        /// </summary>
        private double SafeDoubleConvert(string s, double defaultValue)
        {
            if (string.IsNullOrEmpty(s) || s.Equals("xsi:nil"))
                return defaultValue;
            return Double.Parse(s, CultureInfo.InvariantCulture);
        }

    }
}
