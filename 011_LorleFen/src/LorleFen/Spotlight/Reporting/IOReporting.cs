/*
 * Reads an XML result file into four lists of timed series values and feeds them to four Crystal
 * Reports documents, limiting each chart to chosen or top-ranked series. GenerateReports has to
 * run before DoReport, because DoReport only reads the lists that the four loaders fill. Each
 * loader picks the Serie elements under a named VirtualControl and Metric and turns each Value
 * into a row. DoReport traces the rows and sets that report's entry in the shared static
 * currentFilters to top five. It then builds a record selection formula from the series ranked by
 * summed value and binds the list as the data source. ApplyFilter reloads the data, shows a filter
 * dialog and rebuilds the formula from the user's settings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using CrystalDecisions.CrystalReports.Engine;
using Quest.SoX.Reporting;

namespace LorleFen.Spotlight.Reporting
{
    /// <summary>
    /// The four ReportMatch names are the same strings used as keys in currentFilters and compared
    /// in ApplyFilter; a report name absent from currentFilters makes the dictionary indexer throw
    /// KeyNotFoundException.
    /// </summary>
    [Generator("IOSummary,IOTablespace,IODatafile,IOSegment")]
    [ReportMatch("SpotlightIOLatency")]
    [ReportMatch("SpotlightIOTotalServiceTimes")]
    [ReportMatch("SpotlightIOThroughputTransferRates")]
    [ReportMatch("SpotlightIOThroughputRequests")]
    class IOReporting : ReportGenerator, IFilterProvider
    {
        /// <summary>
        /// Rows for report index 0, appended by LoadIOServiceTimeDataFromXML and ranked by
        /// GetOrderedListOfServiceTimes.
        /// </summary>
        List<IOServiceTimes> IOServiceTimesDataList = new List<IOServiceTimes>();
        /// <summary>
        /// Rows for report index 1, appended by LoadIOLatencyDataFromXML and ranked by
        /// GetOrderedListOfLatencyTimes.
        /// </summary>
        List<IOLatencyTimes> IOLatencyTimesDataList = new List<IOLatencyTimes>();
        /// <summary>
        /// Rows for report index 2, appended by LoadIOThroughputTransferRateDataFromXML and ranked
        /// by GetOrderedListOfIOThroughputTransferRates.
        /// </summary>
        List<IOThroughputTransferRates> IOThroughputTransferRatesDataList = new List<IOThroughputTransferRates>();
        /// <summary>
        /// Rows for report index 3, appended by LoadIOTotalServiceTimesRateDataFromXML and ranked
        /// by GetOrderedListOfIOTotalServiceTimes.
        /// </summary>
        List<IOTotalServiceTimes> IOTotalServiceTimesDataList = new List<IOTotalServiceTimes>();

        #region Index Reporting

        public IOReporting(ReportConfiguration config)
            : base(config)
        {
            // Looks up the trace file by the configured name; DoReport later writes every row of
            // the chosen list to it.
            traceFile = ReportingTraceManager.GetTraceFileByName(config.ReportTraceProperties.TraceFilename);
        }

        public override int GetReportCount()
        {
            // Has to agree with the cases in DoReport and GetReportName, which handle indexes 0 to
            // 3 only.
            return 4;
        }

        public override void DoReport(ReportDocument reportToPopuplate, int i)
        {
            // Index 0 is the service-time list under the SpotlightIOThroughputRequests filter key,
            // 1 is latency, 2 is transfer rates, and 3 is total service times; any other index
            // leaves the report untouched.
            switch(i)
            {
                case 0:
                    traceFile.AddMessage("IOServiceTime");
                    traceFile.AddMessage("=======");
                    // Traces every loaded row before any filtering, so the trace shows all series,
                    // not just those the formula keeps.
                    foreach (IOServiceTimes ioservicetimedata in IOServiceTimesDataList)
                    {
                        traceFile.AddMessage("Series Name:" + ioservicetimedata.SeriesName + " DateTime:" + ioservicetimedata.DateTimeValue + " Value:" + ioservicetimedata.IOValue);
                    }
                    // Overwrites the shared filter entry with top five by value on every call;
                    // because currentFilters is static and holds the same object, ApplyFilter then
                    // shows this setting in its dialog.
                    currentFilters["SpotlightIOThroughputRequests"].TopNCount = 5;
                    currentFilters["SpotlightIOThroughputRequests"].Type = FilterStyle.TopNValues;
                    // The field name in braces has to match the table and column the report
                    // document uses for SeriesName, or the selection formula will not refer to
                    // this list's column.
                    ApplyCurrentFilterSettingsToReport(reportToPopuplate, "Quest_SoX_Reporting_IOServiceTimes.SeriesName", GetOrderedListOfServiceTimes(), currentFilters["SpotlightIOThroughputRequests"]);
                    // Binds the whole list; the selection formula set just above decides which
                    // series rows the report shows.
                    reportToPopuplate.SetDataSource(IOServiceTimesDataList);
                    break;
                case 1:
                    traceFile.AddMessage("IOLatencyTimes");
                    traceFile.AddMessage("=======");
                    foreach (IOLatencyTimes iolatencytimedata in IOLatencyTimesDataList)
                    {
                        traceFile.AddMessage("Series Name:" + iolatencytimedata.SeriesName + " DateTime:" + iolatencytimedata.DateTimeValue + " Value:" + iolatencytimedata.IOLatencyValue);
                    }
                    // Same top-five setup as case 0, on the latency filter entry.
                    currentFilters["SpotlightIOLatency"].TopNCount = 5;
                    currentFilters["SpotlightIOLatency"].Type = FilterStyle.TopNValues;
                    // Ranks latency series by their summed IOLatencyValue.
                    ApplyCurrentFilterSettingsToReport(reportToPopuplate, "Quest_SoX_Reporting_IOLatencyTimes.SeriesName", GetOrderedListOfLatencyTimes(), currentFilters["SpotlightIOLatency"]);
                    reportToPopuplate.SetDataSource(IOLatencyTimesDataList);
                    break;
                case 2:
                    traceFile.AddMessage("IOThroughputTransferRates");
                    traceFile.AddMessage("=======");
                    foreach (IOThroughputTransferRates iothroughputtransferratesdata in IOThroughputTransferRatesDataList)
                    {
                        traceFile.AddMessage("Series Name:" + iothroughputtransferratesdata.SeriesName + " DateTime:" + iothroughputtransferratesdata.DateTimeValue + " Value:" + iothroughputtransferratesdata.IOThroughputTransferValue);
                    }
                    // Same top-five setup as case 0, on the transfer-rate filter entry.
                    currentFilters["SpotlightIOThroughputTransferRates"].TopNCount = 5;
                    currentFilters["SpotlightIOThroughputTransferRates"].Type = FilterStyle.TopNValues;
                    // Ranks transfer-rate series by their summed IOThroughputTransferValue.
                    ApplyCurrentFilterSettingsToReport(reportToPopuplate, "Quest_SoX_Reporting_IOThroughputTransferRates.SeriesName", GetOrderedListOfIOThroughputTransferRates(), currentFilters["SpotlightIOThroughputTransferRates"]);
                    reportToPopuplate.SetDataSource(IOThroughputTransferRatesDataList);
                    break;
                case 3:
                    traceFile.AddMessage("IOTotalServiceTimes");
                    traceFile.AddMessage("=======");
                    foreach (IOTotalServiceTimes iototalservicetimesdata in IOTotalServiceTimesDataList)
                    {
                        traceFile.AddMessage("Series Name:" + iototalservicetimesdata.SeriesName + " DateTime:" + iototalservicetimesdata.DateTimeValue + " Value:" + iototalservicetimesdata.IOTotalServiceValue);
                    }
                    // Same top-five setup as case 0, on the total-service-time filter entry.
                    currentFilters["SpotlightIOTotalServiceTimes"].TopNCount = 5;
                    currentFilters["SpotlightIOTotalServiceTimes"].Type = FilterStyle.TopNValues;
                    // Ranks series by their summed IOTotalServiceValue.
                    ApplyCurrentFilterSettingsToReport(reportToPopuplate, "Quest_SoX_Reporting_IOTotalServiceTimes.SeriesName", GetOrderedListOfIOTotalServiceTimes(), currentFilters["SpotlightIOTotalServiceTimes"]);
                    reportToPopuplate.SetDataSource(IOTotalServiceTimesDataList);
                    break;
            }

        }

        /// <summary>
        /// Get the report name for the index passed
        /// </summary>
        /// <param name="i">index</param>
        /// <returns>report name at the index passed</returns>
        public override string GetReportName(int i)
        {
            // The display names follow the same index order as DoReport, so index 0's name goes
            // with the service-time list; an index outside 0 to 3 gives null.
            switch (i)
            {
                case 0:
                    return "Spotlight IO Throughput Requests";
                case 1:
                    return "Spotlight IO Latency";
                case 2:
                    return "Spotlight IO Throughput Transfer Rates";
                case 3:
                    return "Spotlight IO Total Service Times";
                default:
                    return null;
            }
                       
        }

        /// <summary>
        /// Parse the Spotlight XML input file into the various data lists.
        /// </summary>
        public override void GenerateReports()
        {
            // Each loader opens and parses the input file on its own and only adds to its own
            // list, so the four calls do not depend on each other's order.
            LoadIOServiceTimeDataFromXML();
            LoadIOLatencyDataFromXML();
            LoadIOThroughputTransferRateDataFromXML();
            LoadIOTotalServiceTimesRateDataFromXML();
        }

        #region Helper Methods

        #region Data Generation Methods
        /// <summary>
        /// Parse the Spotlight XML file and populate IOServiceTimesDataList
        /// </summary>
        private void LoadIOServiceTimeDataFromXML()
        {
            // Reads the whole file into memory; if the root element is not SpotlightResultSet in
            // this namespace, srsElement is null and building the query below throws
            // NullReferenceException.
            XDocument doc = XDocument.Load(GetInputFileName());
            XNamespace srs = "http://quest.com/SpotlightScrapeData.xsd";

            var srsElement = doc.Element(srs + "SpotlightResultSet");

            //Retrieve correct VirtualControl series from Spotlight XML
            var series = from control in srsElement.Descendants(srs + "VirtualControl")
                         where control.Attribute("Name").Value == "ServiceTimeChart"
                         from metric in control.Descendants(srs + "Metric")
                         where metric.Attribute("Name").Value == "Wait type"
                         from serie in (from seriesElement in metric.Descendants(srs + "Series")
                                        select seriesElement).Descendants(srs + "Serie")
                         select serie;

            // The query keeps every Serie under any Series of a Metric named Wait type inside a
            // VirtualControl named ServiceTimeChart. A control or metric without a Name attribute
            // throws NullReferenceException. Count walks the tree once and foreach walks it again.
            int currentSeries = 0;
            int totalSeries = series.Count();

            foreach (XElement Series in series)
            {
                // Progress is reported before the increment, so three series report 0, 1 and 2 out
                // of 3.
                UpdateProgress(currentSeries++, totalSeries);
                // Each Value child becomes one row carrying its Serie's Name. DateTime.Parse reads
                // the Date attribute with the current culture and throws if the attribute is
                // missing or malformed. The element text goes through SafeDoubleConvert.
                var _IOServiceTimesDataList = from values in Series.Descendants(srs + "Value")
                                         select new IOServiceTimes()
                                         {
                                             SeriesName = Series.Attribute("Name").Value,
                                             DateTimeValue = DateTime.Parse((string)values.Attribute("Date")), 
                                             IOValue = SafeDoubleConvert(values.Value, 0.0),
                                         };

                // ToList runs the per-value parsing at once, so a bad date or number stops the
                // load inside this loop.
                IOServiceTimesDataList.AddRange(_IOServiceTimesDataList.ToList());
            }
        }

        /// <summary>
        /// Parse the Spotlight XML file and populate IOLatencyTimesDataList
        /// </summary>
        private void LoadIOLatencyDataFromXML()
        {
            // Same steps as the service-time loader, reading the Wait type metric of the
            // PhysicalIOChart control.
            XDocument doc = XDocument.Load(GetInputFileName());
            XNamespace srs = "http://quest.com/SpotlightScrapeData.xsd";

            var srsElement = doc.Element(srs + "SpotlightResultSet");

            //Retrieve correct VirtualControl series from Spotlight XML
            var series = from control in srsElement.Descendants(srs + "VirtualControl")
                         where control.Attribute("Name").Value == "PhysicalIOChart"
                         from metric in control.Descendants(srs + "Metric")
                         where metric.Attribute("Name").Value == "Wait type"
                         from serie in (from seriesElement in metric.Descendants(srs + "Series")
                                        select seriesElement).Descendants(srs + "Serie")
                         select serie;

            int currentSeries = 0;
            int totalSeries = series.Count();

            foreach (XElement Series in series)
            {
                // Progress counts series, not values, so one large series moves the bar by a
                // single step.
                UpdateProgress(currentSeries++, totalSeries);
                var _IOLatencyTimesDataList = from values in Series.Descendants(srs + "Value")
                         select new IOLatencyTimes()
                         {
                             SeriesName = Series.Attribute("Name").Value,
                             DateTimeValue = DateTime.Parse((string) values.Attribute("Date")), 
                             IOLatencyValue = SafeDoubleConvert(values.Value, 0.0), 
                         };

                // Appends to the field, so rows from several matching controls or metrics all land
                // in the same list.
                IOLatencyTimesDataList.AddRange(_IOLatencyTimesDataList.ToList());
            }
        }

        /// <summary>
        /// Parse the Spotlight XML file and populate IOThroughputTransferRatesDataList
        /// </summary>
        private void LoadIOThroughputTransferRateDataFromXML()
        {
            // Same steps as the service-time loader, reading the metric named Function of the
            // ServiceTimeTopDatafilesChart control.
            XDocument doc = XDocument.Load(GetInputFileName());
            XNamespace srs = "http://quest.com/SpotlightScrapeData.xsd";

            var srsElement = doc.Element(srs + "SpotlightResultSet");

            //Retrieve correct VirtualControl series from Spotlight XML
            var series = from control in srsElement.Descendants(srs + "VirtualControl")
                         where control.Attribute("Name").Value == "ServiceTimeTopDatafilesChart"
                         from metric in control.Descendants(srs + "Metric")
                         where metric.Attribute("Name").Value == "Function"
                         from serie in (from seriesElement in metric.Descendants(srs + "Series")
                                        select seriesElement).Descendants(srs + "Serie")
                         select serie;

            int currentSeries = 0;
            int totalSeries = series.Count();

            foreach (XElement Series in series)
            {
                UpdateProgress(currentSeries++, totalSeries);
                var _IOThroughputTransferRatesDataList = from values in Series.Descendants(srs + "Value")
                                              select new IOThroughputTransferRates()
                                              {
                                                  SeriesName = Series.Attribute("Name").Value,
                                                  DateTimeValue = DateTime.Parse((string)values.Attribute("Date")), 
                                                  IOThroughputTransferValue = SafeDoubleConvert(values.Value, 0.0),
                                              };

                // Rows from every matching Serie are merged into one list and later told apart
                // only by SeriesName.
                IOThroughputTransferRatesDataList.AddRange(_IOThroughputTransferRatesDataList.ToList());
            }
        }

        /// <summary>
        /// Parse the Spotlight XML file and populate IOTotalServiceTimesDataList
        /// </summary>
        private void LoadIOTotalServiceTimesRateDataFromXML()
        {
            // Same steps as the service-time loader, reading the Wait type metric of the
            // PhysicalIOTopDatafilesChart control.
            XDocument doc = XDocument.Load(GetInputFileName());
            XNamespace srs = "http://quest.com/SpotlightScrapeData.xsd";

            var srsElement = doc.Element(srs + "SpotlightResultSet");

            //Retrieve correct VirtualControl series from Spotlight XML
            var series = from control in srsElement.Descendants(srs + "VirtualControl")
                         where control.Attribute("Name").Value == "PhysicalIOTopDatafilesChart"
                         from metric in control.Descendants(srs + "Metric")
                         where metric.Attribute("Name").Value == "Wait type"
                         from serie in (from seriesElement in metric.Descendants(srs + "Series")
                                        select seriesElement).Descendants(srs + "Serie")
                         select serie;

            int currentSeries = 0;
            int totalSeries = series.Count();

            foreach (XElement Series in series)
            {
                UpdateProgress(currentSeries++, totalSeries);
                var _IOTotalServiceTimesDataList = from values in Series.Descendants(srs + "Value")
                         select new IOTotalServiceTimes()
                         {
                             SeriesName = Series.Attribute("Name").Value,
                             DateTimeValue = DateTime.Parse((string)values.Attribute("Date")), 
                             IOTotalServiceValue = SafeDoubleConvert(values.Value, 0.0),
                         };

                // Series with the same Name under different Series elements end up in one group
                // when the list is summed for ranking.
                IOTotalServiceTimesDataList.AddRange(_IOTotalServiceTimesDataList.ToList());
            }
        }

        #endregion
        #region SeriesNameSupported Methods


        /// <summary>
        /// If the string "s" is not parseable as a Double, return the default
        /// instead.
        /// </summary>
        /// <param name="s">parsed Spotlight data point</param>
        /// <param name="defaultValue">default value</param>
        private double SafeDoubleConvert(string s, double defaultValue)
        {
            // Null or empty text, or the literal text xsi:nil, yields defaultValue. The loaders
            // pass 0.0, so such points count as zero in the sums that rank series.
            if (String.IsNullOrEmpty(s) || s.Equals("xsi:nil"))
            {
                return defaultValue;
            }
            // The invariant culture makes "1.5" parse as one and a half on any machine locale; any
            // other non-numeric text throws FormatException rather than returning the default.
            return double.Parse(s, CultureInfo.InvariantCulture);
        }

        #endregion

        #region Filter Methods
        /// <summary>
        /// Depending on the current filter settings - setup the Record Selection Formula for the report
        /// </summary>
        private void ApplyCurrentFilterSettingsToReport(ReportDocument report,string SeriesName, IEnumerable<string> orderedlist, FilterSettings currentFilter)
        {
            StringBuilder recordSelectionFormulaBuilder = new StringBuilder();
            int count = 0;
            string selectionFilter;
            int detailsCount;
            decimal filterLimit;
            string statement;
            // None clears the formula so every row shows, and Selected lists the user's chosen
            // names. Any other style, TopNValues included, keeps the first TopNCount names of
            // orderedlist.
            switch (currentFilter.Type)
            {
                case FilterStyle.None:
                    // build record selection formula
                    report.RecordSelectionFormula = "";
                    break;

                case FilterStyle.Selected:
                    // build record selection
                    selectionFilter = "{" + SeriesName + "} in [";
                    recordSelectionFormulaBuilder.Append(selectionFilter);
                    detailsCount = currentFilter.Details.Count();
                    count = 0;
                    foreach (string value in currentFilter.Details)
                    {
                        recordSelectionFormulaBuilder.AppendFormat("\"{0}\"", EscapeFormulaString(value));
                        // The separator depends on position: count 0 of 2 gives a comma and count
                        // 1 of 2 gives the closing bracket, so the last name always closes the
                        // list.
                        recordSelectionFormulaBuilder.Append(count++ < detailsCount - 1 ? "," : "]");
                    }
                    // With no details the loop never runs and the bracket is added here, giving
                    // {F} in [], which matches no row.
                    report.RecordSelectionFormula = recordSelectionFormulaBuilder.ToString() + (detailsCount == 0 ? "]" : "");
                    break;
                
                default:
                    // build record selection 
                    //need to protect aginst if the list of orderedlist is empty
                    if (orderedlist.Count() != 0)
                    {
                        // TopNCount is read from the filter passed in; DoReport sets it to 5 but a
                        // dialog may supply another value.
                        filterLimit = currentFilter.TopNCount;
                        statement = "{" + SeriesName + "} in [";
                        recordSelectionFormulaBuilder.Append(statement);
                        count = 0;
                        // orderedlist is a deferred LINQ query, so each Count call here and inside
                        // the loop regroups and resorts the whole data list.
                        foreach (string value in orderedlist)
                        {
                            recordSelectionFormulaBuilder.AppendFormat("\"{0}\"", EscapeFormulaString(value));
                            count++;
                            // With 3 names and a limit of 5, the commas follow names 1 and 2 and
                            // name 3 closes the list because 3 < 3 fails. With 7 names, name 5
                            // closes it because 5 <= 4 fails. A limit of 0 or less still keeps the
                            // first name.
                            if (count < orderedlist.Count() && count <= (filterLimit - 1))
                            {
                                recordSelectionFormulaBuilder.Append(",");
                            }
                            else
                            {
                                // Closing the bracket and breaking together stops after the last
                                // kept name, so the formula never has a trailing comma.
                                recordSelectionFormulaBuilder.Append("]");
                                break;
                            }
                        }
                        report.RecordSelectionFormula = recordSelectionFormulaBuilder.ToString();
                    }
                    else
                    {
                        // An empty ranking clears the formula, so all rows show instead of the
                        // invalid text {F} in [.
                        report.RecordSelectionFormula = "";
                    }
                    break;
            }
        }

        /// <summary>
        /// Doubles embedded quotes so a value stays a single string literal in the selection formula.
        /// </summary>
        private static string EscapeFormulaString(string value)
        {
            // Turns ab"c into ab""c, so the value stays one quoted literal; a null value gives
            // null, which AppendFormat writes as an empty string between the quotes.
            return value == null ? null : value.Replace("\"", "\"\"");
        }

        /// <summary>
        /// Gets the series and their total sum's and then orders them in order of largest sum to smallest sum and returns this in an IEnumerable.
        /// </summary>
        private IEnumerable<string> GetOrderedListOfServiceTimes()
        {
            // Sums IOValue per SeriesName; rows A 2, B 7 and A 3 give A 5 and B 7.
            var generatedIOServiceTimesSummedList = from IOServiceTimeData in this.IOServiceTimesDataList
                                          group IOServiceTimeData by IOServiceTimeData.SeriesName 
                                              into grp
                                          select new
                                          {
                                              SeriesName = grp.Key,
                                              SeriesSum = grp.Sum(IOServiceTimeData => IOServiceTimeData.IOValue)
                                          };

            // Continuing the example, B comes before A. The LINQ sort is stable, so equal sums
            // keep the order in which each name first appears in the list.
            var orderedIOServiceTimesList = from summedItem in generatedIOServiceTimesSummedList
                                            orderby summedItem.SeriesSum descending
                                            select summedItem.SeriesName;

            // The returned query is deferred and reads the list at the moment it is enumerated,
            // not when this method returns.
            return orderedIOServiceTimesList;

        }

        /// <summary>
        /// Gets the series and their total sum's and then orders them in order of largest sum to smallest sum and returns this in an IEnumerable.
        /// </summary>
        private IEnumerable<string> GetOrderedListOfLatencyTimes()
        {
            // Same grouping as the service-time ranking, summing IOLatencyValue.
            var generatedIOLatencyTimesSummedList = from IOLatencyTimeData in this.IOLatencyTimesDataList
                                                    group IOLatencyTimeData by IOLatencyTimeData.SeriesName 
                                                     into grp
                                                     select new
                                                     {
                                                         SeriesName = grp.Key,
                                                         SeriesSum = grp.Sum(IOLatencyTimeData => IOLatencyTimeData.IOLatencyValue)
                                                     };

            var orderedIOLatencyTimesList = from summedItem in generatedIOLatencyTimesSummedList
                                            orderby summedItem.SeriesSum descending
                                         select summedItem.SeriesName;

            return orderedIOLatencyTimesList;

        }

        /// <summary>
        /// Gets the series and their total sum's and then orders them in order of largest sum to smallest sum and returns this in an IEnumerable.
        /// </summary>
        private IEnumerable<string> GetOrderedListOfIOThroughputTransferRates()
        {
            // Same grouping as the service-time ranking, summing IOThroughputTransferValue.
            var generatedIOThroughputTransferRatesSummedList = from IOThroughputTransferRatesData in this.IOThroughputTransferRatesDataList
                                                               group IOThroughputTransferRatesData by IOThroughputTransferRatesData.SeriesName 
                                                                into grp
                                                               select new
                                                               {
                                                                   SeriesName = grp.Key,
                                                                   SeriesSum = grp.Sum(IOThroughputTransferRatesData => IOThroughputTransferRatesData.IOThroughputTransferValue)
                                                               };

            var orderedIOThroughputTransferRatesList = from summedItem in generatedIOThroughputTransferRatesSummedList
                                                       orderby summedItem.SeriesSum descending
                                                       select summedItem.SeriesName;

            return orderedIOThroughputTransferRatesList;

        }

        /// <summary>
        /// Gets the series and their total sum's and then orders them in order of largest sum to smallest sum and returns this in an IEnumerable.
        /// </summary>
        private IEnumerable<string> GetOrderedListOfIOTotalServiceTimes()
        {
            // Same grouping as the service-time ranking, summing IOTotalServiceValue.
            var generatedIOTotalServiceTimesSummedList = from IOTotalServiceTimesData in this.IOTotalServiceTimesDataList
                                                         group IOTotalServiceTimesData by IOTotalServiceTimesData.SeriesName 
                                                             into grp
                                                         select new
                                                         {
                                                             SeriesName = grp.Key,
                                                             SeriesSum = grp.Sum(IOTotalServiceTimesData => IOTotalServiceTimesData.IOTotalServiceValue)
                                                         };

            var orderedIOTotalServiceTimesList = from summedItem in generatedIOTotalServiceTimesSummedList
                                                 orderby summedItem.SeriesSum descending
                                                 select summedItem.SeriesName;

            return orderedIOTotalServiceTimesList;

        }

        /// <summary>
        /// Static, so every IOReporting instance shares these four FilterSettings objects; DoReport
        /// changes them in place and ApplyFilter replaces them when the dialog returns OK.
        /// </summary>
        private static Dictionary<string, FilterSettings> currentFilters = new Dictionary<string, FilterSettings>() {
            { "SpotlightIOThroughputRequests", new FilterSettings() },
            { "SpotlightIOLatency", new FilterSettings() }, 
            { "SpotlightIOTotalServiceTimes", new FilterSettings() }, 
            { "SpotlightIOThroughputTransferRates", new FilterSettings() }};

        public bool ApplyFilter(ReportDocument report,string reportName)
        {
            // Stays false for an unknown report name or a cancelled dialog, so the caller can tell
            // whether the report's formula was changed.
            bool hasChangedReport = false;

            // The names compared here are the ReportMatch keys without spaces, not the display
            // names that GetReportName returns.
            if (reportName == "SpotlightIOThroughputRequests") 
            {

                // GenerateReports runs before the dialog opens, so the series list below is taken
                // from freshly loaded rows.
                frmStandardReportingFilter filter = new frmStandardReportingFilter("Spotlight IO Throughput Requests");
                /* set the options for the filter based on what data set we want displayed*/
                GenerateReports();
                
                /* grab out the distinct SeriesNames to display on the filter dialog*/
                filter.FilterList = (from IOServiceTimeItem in IOServiceTimesDataList select IOServiceTimeItem.SeriesName).Distinct();
                // Hands the dialog the shared settings object, which holds the top-five values if
                // DoReport has already run for this report.
                filter.CurrentFilterSettings = currentFilters["SpotlightIOThroughputRequests"];
                
                // Any result other than OK leaves the stored settings and the report's formula as
                // they were.
                if (filter.ShowDialog() == DialogResult.OK)
                {
                    // Stores whatever settings object the dialog returns, and DoReport reads and
                    // changes that object on its next call.
                    currentFilters["SpotlightIOThroughputRequests"] = filter.CurrentFilterSettings;
                    // Uses the same field name and ranking as DoReport case 0, so the formula
                    // refers to the same column.
                    ApplyCurrentFilterSettingsToReport(report,"Quest_SoX_Reporting_IOServiceTimes.SeriesName", GetOrderedListOfServiceTimes(), currentFilters["SpotlightIOThroughputRequests"]);
                    hasChangedReport = true;
                }
            }
            else if (reportName == "SpotlightIOThroughputTransferRates") 
            {

                // Same flow as the throughput-requests branch, for the transfer-rate list and
                // filter key.
                frmStandardReportingFilter filter = new frmStandardReportingFilter("Spotlight IO Throughput Transfer Rates");
                /* set the options for the filter based on what data set we want displayed*/
                GenerateReports();

                /* grab out the distinct SeriesNames to display on the filter dialog*/
                filter.FilterList = (from IOThroughputTransferRatesData in IOThroughputTransferRatesDataList select IOThroughputTransferRatesData.SeriesName).Distinct();
                filter.CurrentFilterSettings = currentFilters["SpotlightIOThroughputTransferRates"];

                if (filter.ShowDialog() == DialogResult.OK)
                {
                    currentFilters["SpotlightIOThroughputTransferRates"] = filter.CurrentFilterSettings;
                    // Same field name and ranking as DoReport case 2.
                    ApplyCurrentFilterSettingsToReport(report, "Quest_SoX_Reporting_IOThroughputTransferRates.SeriesName", GetOrderedListOfIOThroughputTransferRates(), currentFilters["SpotlightIOThroughputTransferRates"]);
                    hasChangedReport = true;
                }
            }
            else if (reportName == "SpotlightIOLatency") 
            {

                // Same flow as the throughput-requests branch, for the latency list and filter
                // key.
                frmStandardReportingFilter filter = new frmStandardReportingFilter("Spotlight IO Latency");
                /* set the options for the filter based on what data set we want displayed*/
                GenerateReports();

                /* grab out the distinct SeriesNames to display on the filter dialog*/
                filter.FilterList = (from IOLatencyData in IOLatencyTimesDataList select IOLatencyData.SeriesName).Distinct();
                filter.CurrentFilterSettings = currentFilters["SpotlightIOLatency"];

                if (filter.ShowDialog() == DialogResult.OK)
                {
                    currentFilters["SpotlightIOLatency"] = filter.CurrentFilterSettings;
                    // Same field name and ranking as DoReport case 1.
                    ApplyCurrentFilterSettingsToReport(report, "Quest_SoX_Reporting_IOLatencyTimes.SeriesName", GetOrderedListOfLatencyTimes(), currentFilters["SpotlightIOLatency"]);
                    hasChangedReport = true;
                }
            }
            else if (reportName == "SpotlightIOTotalServiceTimes") 
            {

                // Same flow as the throughput-requests branch, for the total-service-time list and
                // filter key.
                frmStandardReportingFilter filter = new frmStandardReportingFilter("Spotlight IO Total Service Times");
                /* set the options for the filter based on what data set we want displayed*/
                GenerateReports();

                /* grab out the distinct SeriesNames to display on the filter dialog*/
                filter.FilterList = (from IOTotalServiceTimesData in IOTotalServiceTimesDataList select IOTotalServiceTimesData.SeriesName).Distinct();
                filter.CurrentFilterSettings = currentFilters["SpotlightIOTotalServiceTimes"];

                if (filter.ShowDialog() == DialogResult.OK)
                {
                    currentFilters["SpotlightIOTotalServiceTimes"] = filter.CurrentFilterSettings;
                    // Same field name and ranking as DoReport case 3.
                    ApplyCurrentFilterSettingsToReport(report, "Quest_SoX_Reporting_IOTotalServiceTimes.SeriesName", GetOrderedListOfIOTotalServiceTimes(), currentFilters["SpotlightIOTotalServiceTimes"]);
                    hasChangedReport = true;
                }
            }

            // True only when a branch matched and its dialog returned OK.
            return hasChangedReport;
        }

        #endregion
        #endregion
        #endregion
    }
}
