/*
 * Turns an XML alarm log into per-alarm, per-severity shares of log-open time and feeds them to
 * two Crystal Reports documents, one limited to the configured date range and one covering the
 * whole log. GenerateReports does the work once per instance. It loads and sorts the entries,
 * keeps those inside paired open ("5") and close ("6") markers, narrows a copy to the report
 * range, and builds both statistics lists through PopulateAlarms. PopulateAlarms reuses
 * alarmStatsList, workingAlarmStatsList and totalTimeAlarmLogOpen on every pass, so they must be
 * cleared between passes. Times are fractional days: each AlarmStats keeps the start of an open
 * interval in WorkingCumulativeTime and its accumulated time in TotalCumulativeTime. DoReport and
 * ApplyFilter bind a list to a report and write a record selection formula naming the alarms to
 * show, with settings kept in a static dictionary shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CrystalDecisions.CrystalReports.Engine;
using Quest.SoX.Reporting;
using System.Windows.Forms;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace LorleFen.Spotlight.Reporting
{
    /// <summary>
    /// Encapsulates the Alarms data from Spotlight
    /// </summary>
    [ReportMatch("SpotlightAllAlarms")]
    [Generator("Alarms")]
    [ReportMatch("SpotlightSpecificAlarms")]
    public class AlarmsData : ReportGenerator, IFilterProvider
    {
        #region Private Members
        /// <summary>
        /// Guards GenerateReports so loading and collation run once per instance; it is set even
        /// when the log could not be read, so a failed load is not retried.
        /// </summary>
        private bool haveAlarmsBeenLoaded = false;
        /// <summary>
        /// Sum of window lengths in fractional days, used as the denominator for CumulativePCT;
        /// PopulateAlarms resets it, so after GetCollatedAlarmData it holds the value from the
        /// whole-log pass.
        /// </summary>
        private double totalTimeAlarmLogOpen = 0;
        /// <summary>
        /// startDate and endDate are the report range in the units ConvertToJulianDateTime
        /// produces; a bound of 0 or less makes GetFilteredAlarmList add no synthetic marker at
        /// that end.
        /// </summary>
        private double startDate;
        private double endDate;
        /// <summary>
        /// Master list of unique (alarm name, severity) stats for the pass in progress; it is
        /// scratch state that GetCollatedAlarmData clears between the range pass and the whole-log
        /// pass.
        /// </summary>
        private List<AlarmStats> alarmStatsList = new List<AlarmStats>();
        /// <summary>
        /// Finished whole-log stats, bound by DoReport for any index other than 0.
        /// </summary>
        private List<AlarmStats> allAlarmStatsList = new List<AlarmStats>();
        /// <summary>
        /// Finished range-limited stats, bound by DoReport for index 0.
        /// </summary>
        private List<AlarmStats> filteredAlarmStatsList = new List<AlarmStats>();
        /// <summary>
        /// Stats for the current pass, where WorkingCumulativeTime holds the start of an open
        /// interval, or 0 when none is open; it is not cleared between windows, so totals carry
        /// across every window of a pass.
        /// </summary>
        private List<AlarmStats> workingAlarmStatsList = new List<AlarmStats>();
        /// <summary>
        /// Entries inside paired open/close markers, sorted by time; null when the log root was not
        /// found.
        /// </summary>
        private IEnumerable<AlarmEntry> allValidAlarms;
        /// <summary>
        /// Subset of allValidAlarms inside the report range; assigned only when allValidAlarms is
        /// non-null.
        /// </summary>
        private IEnumerable<AlarmEntry> filteredAlarms;

        /// <summary>
        /// Used for processing of Alarms
        /// <remarks>Added to handle undocumented features of the alarm log.
        /// These exceptions will unfortunately need to be maintained when new metrics become available
        /// </remarks>
        /// </summary>
        private AlarmExceptions alarmExceptions = new AlarmExceptions();

        private static FilterSettings currentFilter = new FilterSettings();
        /// <summary>
        /// Filter settings per report name, static so a choice made in ApplyFilter persists across
        /// instances; only these two keys exist, so looking up any other name throws
        /// KeyNotFoundException.
        /// </summary>
        private static Dictionary<string, FilterSettings> currentFilters =
                    new Dictionary<string, FilterSettings>()
                    {
                        {"SpotlightSpecificAlarms", new FilterSettings()},
                        {"SpotlightAllAlarms", new FilterSettings()}
                    };
        #endregion

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="config">the report configuration information</param>
        public AlarmsData(ReportConfiguration config)
            : base(config)
        {
            // The start date is used as given, while endDate is clamped to the current UTC time,
            // so a range reaching into the future stops now.
            startDate = config.ReportStartDate;
            double endDateTime = ConvertToJulianDateTime(DateTime.UtcNow);
            endDate = config.ReportEndDate > endDateTime ? endDateTime : config.ReportEndDate;
            // initialise tracing
            traceFile = ReportingTraceManager.GetTraceFileByName(config.ReportTraceProperties.TraceFilename);
        }

        /// <summary>
        /// Reads the Alarms Logs and Removes all Log Open and Log closed events not within a open period.
        /// </summary>
        /// <returns></returns>
        private IEnumerable<AlarmEntry> PreProcessAllAlarms()
        {
            // Entries come back as a deferred query, so each enumeration below re-runs it over the
            // loaded XML and builds new AlarmEntry objects.
            IEnumerable<AlarmEntry> allAlarms = LoadAlarmsFromXml(GetAlarmLogFile());

            // Null means the log had no SpotlightAlarms root in the expected namespace; the method
            // then returns null and GenerateReports skips collation.
            if (allAlarms != null)
            {
                //1 Get all Temp Log Open and Temp Log Closed Time entries
                var logActiveTimes = from LogOpenEntry in allAlarms
                                        where (LogOpenEntry.EntryType == "5" ||
                                                LogOpenEntry.EntryType == "6")
                                        orderby LogOpenEntry.EntryTime ascending
                                        select LogOpenEntry;

                //2: Add a Log Closed time at the end to capture all of the last open period.
                AlarmEntry CurrentAlarmEntry = new AlarmEntry();
                // The synthetic close at endDate makes the last element always a "6", so a
                // trailing open marker pairs with endDate; at the final index the first test
                // fails, so the i + 1 lookup is never reached there.
                CurrentAlarmEntry.EntryType = "6";
                CurrentAlarmEntry.EntryTime = endDate;

                IList<AlarmEntry> logActiveTimesPlusLast = logActiveTimes.ToList();
                logActiveTimesPlusLast.Add(CurrentAlarmEntry);

                //3: Get Pairs of all open and close times for all logs
                var myListofLogOpenedTimes = new List<LogActiveEntry>();
                for (int i = 0; i < logActiveTimesPlusLast.Count; i++)
                {
                    if (logActiveTimesPlusLast[i].EntryType == "5" && 
                        logActiveTimesPlusLast[i + 1].EntryType == "6")
                    {
                        myListofLogOpenedTimes.Add(
                            new LogActiveEntry(logActiveTimesPlusLast[i].EntryTime, logActiveTimesPlusLast[i + 1].EntryTime));
                        i++;
                    }
                }

                // 4:  Get entries between pairs of open and close times.
                var processedAlarmEntries = new List<AlarmEntry>();
                for (int i = 0; i < myListofLogOpenedTimes.Count(); i++)
                {
                    // Both bounds are inclusive, so the real open and close markers land in the
                    // result, which AggregateAlarms needs to find window edges in the whole-log
                    // pass.
                    IEnumerable<AlarmEntry> ValidAlarmsWithinTimePeriod = from alarmEntry in allAlarms
                                                                          where
                                                                              alarmEntry.EntryTime >= myListofLogOpenedTimes[i].LogOpenTime &&
                                                                              alarmEntry.EntryTime <=
                                                                              myListofLogOpenedTimes[i].LogClosedTime
                                                                          select alarmEntry;
                    processedAlarmEntries.AddRange(ValidAlarmsWithinTimePeriod);
                }

                // Return List Ordered By EntryTime
                return (from alarmEntry in processedAlarmEntries
                        orderby alarmEntry.EntryTime ascending
                        select alarmEntry).ToList();
            }
            return null;
        }

        /// <summary>
        /// Generates any processed data needed by the default reports.
        /// </summary>
        public override void GenerateReports()
        {
            // DoReport reads the stats lists without loading them, so this must run before a
            // report is populated; ApplyFilter calls it itself, and repeat calls return at once.
            if (!haveAlarmsBeenLoaded)
            {
                allValidAlarms = PreProcessAllAlarms();
                if (allValidAlarms != null)
                {
                    // filteredAlarms must be assigned before GetCollatedAlarmData, whose
                    // GetFilteredAlarmList step enumerates it.
                    filteredAlarms = GetFilteredList(startDate, endDate);
                    GetCollatedAlarmData(startDate, endDate);
                }
                haveAlarmsBeenLoaded = true;
            }
        }

        /// <summary>
        /// Loads Alarms from an XML
        /// </summary>
        /// <param name="fileName">AlarmLog to Open</param>
        private IEnumerable<AlarmEntry> LoadAlarmsFromXml(string fileName)
        {
            XDocument doc;
            // DTD content is skipped and no resolver is set, so entities or schemas referenced by
            // the log file are not fetched.
            XmlReaderSettings readerSettings = new XmlReaderSettings();
            readerSettings.DtdProcessing = DtdProcessing.Ignore;
            readerSettings.XmlResolver = null;
            using (XmlReader reader = XmlReader.Create(fileName, readerSettings))
            {
                doc = XDocument.Load(reader);
            }
            XNamespace ns = "http://quest.com/SpotlightAlarmEntries.xsd";
            XElement alarms = doc.Element(ns + "SpotlightAlarms");
            if (alarms != null)
            {
                // Alarms whose Metric is in the exception list are dropped before sorting and
                // never reach any statistics.
                IEnumerable<XElement> allAlarmsInAlarmsLog = alarms.Descendants("Alarm");
                var sortedAlarmList = from alarm in allAlarmsInAlarmsLog
                                      where !alarmExceptions.AlarmExceptionsList.Contains((string)alarm.Element("Metric"))
                                      orderby (double)alarm.Element("EntryTime") ascending
                                      select alarm;
                var processedAlarms = from alarm in sortedAlarmList
                                      select new AlarmEntry()
                                      {
                                          // The (double) cast throws when EntryTime is missing or
                                          // not numeric, while the (string) casts give null for
                                          // missing elements; because the query is deferred, such
                                          // errors surface when a caller enumerates it.
                                          EntryTime = (double)alarm.Element("EntryTime"),
                                          EntryType = (string)alarm.Element("EntryType"),
                                          Metric = (string)alarm.Element("Metric"),
                                          Severity = (string)alarm.Element("Severity"),
                                          PrevSeverity = (string)alarm.Element("PrevSeverity")
                                      };
                return processedAlarms;
            }
            return null;
        }

        /// <summary>
        /// Gets the data result set.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<AlarmEntry> GetFilteredList(double startdate, double endDate)
        {
            if (allValidAlarms != null)
            {
                // Both bounds are inclusive; the result is a deferred query over allValidAlarms,
                // and the Count() for the trace runs it once before the caller runs it again.
                var filteredAlarmResults = (from filteredAlarm in allValidAlarms
                                            where filteredAlarm.EntryTime >= startDate &&
                                                  filteredAlarm.EntryTime <= endDate
                                            orderby filteredAlarm.EntryTime ascending
                                            select filteredAlarm);
                traceFile.AddMessage("=>Number of alarms within Start and End dates specified: " +
                                     filteredAlarmResults.Count().ToString());
                return filteredAlarmResults;
            }
            return null;
        }

        /// <summary>
        /// Returns the number of reports, each of which is a separate RPT file.
        /// </summary>
        /// <returns></returns>
        public override int GetReportCount()
        {
            // Index 0 is the range-limited report and every other index the whole-log report, the
            // same mapping DoReport and GetReportName use.
            return 2;
        }

        /// <summary>
        /// Gets List of Alarms Ordered By Severity for passed List
        /// </summary>
        /// <param name="AlarmStatsList">List to Process/Order</param>
        /// <returns>Enumerated List of Alarms Ordered by Severity</returns>
        private IEnumerable<string> GetListOfAlarmsOrderedBySev(List<AlarmStats> AlarmStatsList)
        {
            // Severities outside these four, such as Normal or Disabled, contribute no names here.
            var severityOrderedListOfAlarmsForCurrentDataSet = new List<string>() { "High", "Medium", "Low", "Information" };
            var orderedAlarmList = new List<string>();

            foreach (string sev in severityOrderedListOfAlarmsForCurrentDataSet)
            {
                // Within each severity, names come in descending CumulativePCT, so the High alarm
                // with the largest share leads the list.
                IEnumerable<string> tempList = from AlarmStat in
                                                   (from AlarmStat in AlarmStatsList
                                                    where AlarmStat.SeverityName == sev
                                                    orderby AlarmStat.CumulativePCT descending
                                                    select AlarmStat)
                                               where AlarmStat.SeverityName == sev
                                               select AlarmStat.AlarmName;

                orderedAlarmList.AddRange(tempList);
            }
            // Distinct leaves one entry per alarm name, so an alarm seen at both High and Low
            // takes only one of the TopN slots.
            return (from a in orderedAlarmList
                           select a).Distinct();
        }

        /// <summary>
        /// Gets List of Alarms Ordered By Duration for passed List
        /// </summary>
        /// <param name="AlarmStatsList">List to Process/Order</param>
        /// <returns>Enumerated List of Alarms Ordered by Cumulative Duration Duration</returns>
        private IEnumerable<string> GetListOfAlarmsOrderedByDuration(
            List<AlarmStats> AlarmStatsList)
        {
            // Time is summed across all of an alarm's remaining severities. Example: A with High
            // 0.2 and Low 0.3 days totals 0.5 and ranks above B with only Medium 0.4.
            var groups = from AlarmStat in AlarmStatsList
                         where AlarmStat.SeverityName != "Disabled" && AlarmStat.SeverityName != "Normal"
                         group AlarmStat by AlarmStat.AlarmName into g
                         select new
                         {
                             AlarmName = g.Key,
                             TotalAlarmDuration = g.Sum(part => part.TotalCumulativeTime)
                         };

            return from a in groups
                   orderby a.TotalAlarmDuration descending
                   select a.AlarmName;

        }

        /// <summary>
        /// Perform the custom filter operation on the report document object.
        /// </summary>
        /// <param name="reportToPopuplate"></param>
        /// <param name="ReportIndex"></param>
        public override void DoReport(ReportDocument reportToPopuplate, int ReportIndex)
        {
            // Each call resets that report's shared filter to the top five names by severity,
            // replacing any setting stored earlier by ApplyFilter.
            switch (ReportIndex)
            {
                case 0:
                    {
                        reportToPopuplate.SetDataSource(filteredAlarmStatsList);
                        currentFilters["SpotlightSpecificAlarms"].TopNCount = 5;
                        currentFilters["SpotlightSpecificAlarms"].Type = FilterStyle.TopNValues;
                        ApplyCurrentFilterSettingsToReport(reportToPopuplate,
                            "quest_sox_reporting_alarmstats.AlarmName",
                            GetListOfAlarmsOrderedBySev(filteredAlarmStatsList), 
                            currentFilters["SpotlightSpecificAlarms"]);
                    }
                    break;
                default:
                    {
                        reportToPopuplate.SetDataSource(allAlarmStatsList);
                        currentFilters["SpotlightAllAlarms"].TopNCount = 5;
                        currentFilters["SpotlightAllAlarms"].Type = FilterStyle.TopNValues;

                        ApplyCurrentFilterSettingsToReport(reportToPopuplate,
                            "quest_sox_reporting_alarmstats.AlarmName",
                            GetListOfAlarmsOrderedBySev(allAlarmStatsList),
                            currentFilters["SpotlightAllAlarms"]);
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns a human readable name for the report
        /// </summary>
        /// <param name="ReportIndex"></param>
        /// <returns></returns>
        public override string GetReportName(int ReportIndex)
        {
            // Names follow the same index mapping as DoReport.
            switch (ReportIndex)
            {
                case 0:
                    return "Spotlight Specific Alarms";
                default:
                    return "Spotlight All Alarms";
            }
        }

        /// <summary>
        /// Effectively Prepends Log Open time and Current datetime to list for processing
        /// </summary>
        /// <returns></returns>
        private List<AlarmEntry> GetFilteredAlarmList()
        {
            // Brackets the range-limited entries with a synthetic open at startDate and close at
            // endDate, so AggregateAlarms treats the range as a window even when the real log
            // opened earlier; real markers inside the range still split it.
            var LocalFilteredAlarmLists = new List<AlarmEntry>();

            // With startDate 0 no open is prepended, so AggregateAlarms ignores entries until the
            // first real "5" in the range.
            if (startDate > 0)
            {
                var CurrentAlarmEntry = new AlarmEntry();
                CurrentAlarmEntry.EntryType = "5";
                CurrentAlarmEntry.EntryTime = startDate;
                LocalFilteredAlarmLists.Add(CurrentAlarmEntry);
            }

            // filteredAlarms must be non-null here; GenerateReports reaches this path only after
            // assigning it.
            LocalFilteredAlarmLists.AddRange(filteredAlarms.ToList());

            // Without this close (endDate 0 or less), AggregateAlarms closes the last window at
            // the current time through its last-entry branch.
            if (endDate > 0)
            {
                var CurrentAlarmEntry = new AlarmEntry();
                CurrentAlarmEntry.EntryType = "6";
                CurrentAlarmEntry.EntryTime = endDate;
                LocalFilteredAlarmLists.Add(CurrentAlarmEntry);
            }

            traceFile.AddMessage("======================");
            traceFile.AddMessage("filteredAlarmEntries");
            traceFile.AddMessage("======================");
            foreach (var alarm in LocalFilteredAlarmLists)
            {
                traceFile.AddMessage("EntryTime: " + alarm.EntryTime + "\t " +
                                     "Name: " + alarm.Metric + "\t " +
                                     "Severity: " + alarm.Severity);
            }

            return LocalFilteredAlarmLists;
        }

        /// <summary>
        /// Populates the filtered and the complete Alarm Stat Lists.
        /// </summary>
        private void GetCollatedAlarmData(double startDate, double endDate)
        {
            traceFile.AddMessage("=================================================================================================");
            traceFile.AddMessage("Started Populating alarms that are in our defined time range - StartDate:" + startDate.ToString());
            traceFile.AddMessage("=================================================================================================");
            // The range pass runs first; PopulateAlarms returns a new list from ToList, so
            // clearing alarmStatsList afterwards leaves filteredAlarmStatsList intact.
            filteredAlarmStatsList.AddRange(PopulateAlarms(GetFilteredAlarmList()));
            traceFile.AddMessage("==================================================================================================");
            traceFile.AddMessage("Finished Populating alarms that are in our defined time range - EndDate:" + endDate.ToString());
            traceFile.AddMessage("==================================================================================================");
            // Both scratch lists must be emptied before the whole-log pass; otherwise its master
            // list would already hold the range pass's objects, and the working list would keep
            // adding to their totals.
            alarmStatsList.Clear();
            workingAlarmStatsList.Clear();

            // The whole-log pass gets no synthetic markers; its windows come only from the log's
            // own open and close entries kept by PreProcessAllAlarms.
            allAlarmStatsList.AddRange(PopulateAlarms(allValidAlarms.ToList()));

            if (startDate > 0 || endDate > 0 )
            {
                traceFile.AddMessage("===============================================================================================================================");
                traceFile.AddMessage("AlarmStatsList for those Alarms that fall between the StartDate:" + startDate.ToString() + " and EndDate:" + endDate.ToString());
                traceFile.AddMessage("===============================================================================================================================");

                foreach (var alarm in filteredAlarmStatsList)
                {
                    traceFile.AddMessage("AlarmName: " + alarm.AlarmName +
                                         "\t AlarmSeverity: " + alarm.SeverityName +
                                         "\t PCT Alarm Active at this severity: " + alarm.CumulativePCT);
                }
            }

            traceFile.AddMessage("");
            traceFile.AddMessage("===============================================================================================================================");
            // By this point the denominator comes from the whole-log pass, because PopulateAlarms
            // reset it before that pass.
            traceFile.AddMessage("TotalTimeAlarmLogOpen [used to calculate PCT for all alarms:" + totalTimeAlarmLogOpen.ToString());
            traceFile.AddMessage("Notes: Start of Log will be first log opened entry date");
            traceFile.AddMessage("Notes: End of Log timestamp will be the last entry's timestamp we added");
            traceFile.AddMessage("===============================================================================================================================");

            traceFile.AddMessage("===============================================");
            traceFile.AddMessage("AllAlarmsList for all Alarms in the alarm log");
            traceFile.AddMessage("===============================================");

            foreach (var alarm in allAlarmStatsList)
            {
                traceFile.AddMessage("AlarmName: " + alarm.AlarmName +
                                     "\t AlarmSeverity: " + alarm.SeverityName +
                                     "\t PCT Alarm Active at this severity: " + alarm.CumulativePCT);
            }
        }

        /// <summary>
        /// Handles Parsing the Enumerated List containing The Alarms Log results
        /// </summary>
        /// <param name="alarms">Enumerated list of Alarms</param>
        /// <returns>a List of AlarmStats</returns>
        private List<AlarmStats> PopulateAlarms(List<AlarmEntry> alarms)
        {
            // Resetting the denominator per pass keeps the range pass's window lengths out of the
            // whole-log percentages.
            totalTimeAlarmLogOpen = 0;
            AggregateAlarms(alarms);
            CalculateCumulativePcts();

            // Normal and Disabled rows still take part in aggregation and in the master list, but
            // are left out of the report data.
            return alarmStatsList.Where(a => a.SeverityName != "Normal" && a.SeverityName != "Disabled").ToList();
        }

        private void CalculateCumulativePcts()
        {
            // The progress value starts at the stats count and climbs toward twice that count,
            // placing this loop on the second half of the scale.
            var updateBase = alarmStatsList.Count;
            var progressBarMax = 2*alarmStatsList.Count();

            foreach (var alarmStat in alarmStatsList)
            {
                UpdateProgress(updateBase++, progressBarMax);
                // Share of open log time spent at this severity. Example: 0.25 days active over
                // 2.0 days open gives 12.5. When no window closed, the denominator is 0 and double
                // division yields NaN or infinity instead of throwing.
                alarmStat.CumulativePCT = (alarmStat.TotalCumulativeTime / totalTimeAlarmLogOpen) * 100;
            }
        }

        /// <summary>
        /// Updates the list of valid unique combinations of Alarms Severities based on the working List that 
        /// contains the completed information for the windows passed.
        /// </summary>
        /// <param name="workingAlarmStat">AlarmStat - the Log Entry parsed.</param>
        private void UpdateMasterStatsList(AlarmStats workingAlarmStat)
        {
            // Keeps one entry per (alarm name, severity); a later object with the same pair is
            // ignored. The working list keeps its objects across windows, so the object added
            // first stays current by reference as later windows update it.
            bool entryExists = false;

            //Does Item Exist already?
            foreach (AlarmStats alarmStat in alarmStatsList)
            {
                if (workingAlarmStat.AlarmName == alarmStat.AlarmName &&
                    workingAlarmStat.SeverityName == alarmStat.SeverityName)
                {
                    entryExists = true;
                    break;
                }
            }

            if (!entryExists)
            {
                alarmStatsList.Add(workingAlarmStat);
            }
        }

        /// <summary>
        /// Runs after every window, so a pair enters the master list in the first window where it
        /// appears.
        /// </summary>
        private void UpdateMasterStatsListWithWorkingListDetails()
        {
            foreach (AlarmStats workingAlarmStat in workingAlarmStatsList)
            {
                UpdateMasterStatsList(workingAlarmStat);
            }
        }

        /// <summary>
        /// Linear scan returning the index of the matching (metric, severity) stat, or -1;
        /// UpdateAlarmStat adds a stat only when none matches, so at most one can match.
        /// </summary>
        private int FindMatchingAlarmStat(AlarmEntry alarmEntry)
        {
            int alarmIndex = -1;
            for (int i = 0; i < workingAlarmStatsList.Count; i++)
            {
                if ((alarmEntry.Metric == workingAlarmStatsList[i].AlarmName) &&
                    (alarmEntry.Severity == workingAlarmStatsList[i].SeverityName))
                {
                    alarmIndex = i;
                }
            }
            return (alarmIndex);
        }

        private void UpdateAlarmStat(AlarmEntry alarmEntry)
        {
            // Open and close markers carry no alarm state and are skipped.
            if (alarmEntry.EntryType != "5" && alarmEntry.EntryType != "6")
            {
                int alarmIndex = FindMatchingAlarmStat(alarmEntry);

                //Add to list
                if (alarmIndex == -1)
                {
                    // The first sighting of this metric at this severity creates a stat with no
                    // accumulated time, started at the entry time.
                    workingAlarmStatsList.Add(new AlarmStats(alarmEntry.Metric,
                                                             alarmEntry.Severity,
                                                             alarmEntry.PrevSeverity,
                                            //Initial Cumulative Time
                                                             0,
                                            //Start time
                                                             alarmEntry.EntryTime));
                }
                else
                {
                    // A repeat sighting restarts timing from this entry, replacing any start value
                    // still held.
                    workingAlarmStatsList[alarmIndex].WorkingCumulativeTime = alarmEntry.EntryTime;
                }
            }
        }

        /// <summary>
        /// Closes the interval of the severity the metric is leaving, named by PrevSeverity.
        /// Example: with WorkingCumulativeTime 1.0, an entry at 1.25 adds 0.25 to
        /// TotalCumulativeTime and resets the start to 0. When no interval is open, the entry time
        /// becomes the start instead. Only the first matching stat is touched.
        /// </summary>
        private void UpdatePreviousAlarm(AlarmEntry alarmEntry)
        {
            foreach (AlarmStats alarmStat in workingAlarmStatsList)
            {
                if ((alarmEntry.Metric == alarmStat.AlarmName) && (alarmEntry.PrevSeverity == alarmStat.SeverityName))
                {
                    if (alarmStat.WorkingCumulativeTime != 0)
                    {
                        alarmStat.TotalCumulativeTime = alarmStat.TotalCumulativeTime + 
                                                                    alarmEntry.EntryTime - 
                                                                    alarmStat.WorkingCumulativeTime;
                        alarmStat.WorkingCumulativeTime = 0;
                    }
                    else
                    {
                        alarmStat.WorkingCumulativeTime = alarmEntry.EntryTime;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Closes every interval still open at the window's end. Example: a start of 3.5 and
        /// LogCloseTime 4.0 add 0.5 days, and the zeroed start means the next window begins with
        /// nothing open.
        /// </summary>
        private void CalculateCumulativeTimesForCurrentList(double LogCloseTime)
        {
            traceFile.AddMessage("CalculateCumulativeTimesForCurrentList" + Environment.NewLine);
            foreach (AlarmStats alarmStat in workingAlarmStatsList)
            {
                if (alarmStat.WorkingCumulativeTime != 0)
                {
                    alarmStat.TotalCumulativeTime = alarmStat.TotalCumulativeTime + 
                                                                LogCloseTime - 
                                                                alarmStat.WorkingCumulativeTime;
                    alarmStat.WorkingCumulativeTime = 0;
                }
            }
        }

        /// <summary>
        /// Generates a list of Alarm Stats for a given set of Alarms
        /// </summary>
        /// <param name="WorkingList">Window of Alarm Entries</param>
        private void GenerateAlarmStats(List<AlarmEntry> WorkingList, double LogCloseTime)
        {
            //Get Working List
            foreach (var alarmEntry in WorkingList)
            {
                // For each entry, the new severity's interval is opened or restarted before the
                // previous severity's interval is closed, both at the entry's time.
                UpdateAlarmStat(alarmEntry);
                UpdatePreviousAlarm(alarmEntry);
            }

            // Open intervals are closed at the window end before merging, so each total includes
            // time up to the close and no interval spans the gap to the next window.
            CalculateCumulativeTimesForCurrentList(LogCloseTime);

            //Now update the MasterList with working list/"working window" alarm stats.
            UpdateMasterStatsListWithWorkingListDetails();
        }

        /// <summary>
        /// Converts from .Net System.DateTime to Julian double
        /// </summary>
        /// <param name="CurrentDateTime">the Current DateTime from .Net</param>
        /// <returns>Julian Double Representation</returns>
        private double ConvertToJulianDateTime(DateTime CurrentDateTime)
        {
            // Gives fractional days since the fixed base date, the units the code compares with
            // EntryTime. Example: 36 hours after the base date gives 1.5.
            return (CurrentDateTime - new DateTime(1899, 12, 30)).TotalDays;
        }

        /// <summary>
        /// Returns the title of the filter dialog for the given report
        /// </summary>
        /// <param name="reportName">the name of the report</param>
        /// <returns>the dialog title</returns>
        private string GetFilterDialogTitle(string reportName)
        {
            // Any name other than the specific-alarms report falls back to the all-alarms title;
            // GetStatsList uses the same fallback.
            switch (reportName)
            {
                case "SpotlightSpecificAlarms":
                    return "Spotlight Specific Alarms";
                default:
                    return "Spotlight All Alarms";
            }
        }

        private List<AlarmStats> GetStatsList(string reportName )
        {
            switch (reportName)
            {
                case "SpotlightSpecificAlarms":
                    return filteredAlarmStatsList;
                default:
                    return allAlarmStatsList;
            }
        }

        /// <summary>
        /// Shows the filter dialog for one report and, on OK, stores its settings and rewrites the
        /// report's selection formula; returns true only when the dialog was accepted.
        /// </summary>
        public bool ApplyFilter(ReportDocument report, string reportName)
        {
            bool applied = false;
            frmAlarmReportingFilter filterDlg = 
                        new frmAlarmReportingFilter(GetFilterDialogTitle(reportName));
            // Ensures the stats lists exist before the dialog lists alarm names.
            GenerateReports();
            var reportStatsList = GetStatsList(reportName);
            // The dialog offers each alarm name once, even when it appears at several severities.
            filterDlg.FilterList = (from alarm in reportStatsList
                                    select alarm.AlarmName).Distinct();
            filterDlg.CurrentFilterSettings = currentFilters[reportName];
            if (filterDlg.ShowDialog() == DialogResult.OK)
            {
                currentFilters[reportName] = filterDlg.CurrentFilterSettings;
                IEnumerable<string> orderedlist = null;
                // TopNValues ranks names by severity then percentage, and TopNCustom by total
                // active time; for None and Selected the ordered list stays null and is not read.
                if (currentFilters[reportName].Type == FilterStyle.TopNValues)
                {
                    orderedlist = GetListOfAlarmsOrderedBySev(reportStatsList);
                }
                else if (currentFilters[reportName].Type == FilterStyle.TopNCustom)
                {
                    orderedlist = GetListOfAlarmsOrderedByDuration(reportStatsList);
                }
                ApplyCurrentFilterSettingsToReport(report,
                                                   "quest_sox_reporting_alarmstats.AlarmName",
                                                   orderedlist,  
                                                   currentFilters[reportName]);
                applied = true;
            }
            return (applied);
        }

        private static string EscapeFormulaString(string value)
        {
            // Doubles each double quote so a name can sit inside a quoted formula literal: A"B is
            // written as "A""B", and null becomes an empty string.
            return (value ?? string.Empty).Replace("\"", "\"\"");
        }

        private void ApplyCurrentFilterSettingsToReport(ReportDocument report, string SeriesName, 
                                                        IEnumerable<string> orderedlist,
                                                        FilterSettings currentFilter)
        {
            StringBuilder formula = new StringBuilder();
            int count = 0;
            // Each branch assigns RecordSelectionFormula outright, replacing any earlier formula;
            // an empty formula applies no record selection.
            switch (currentFilter.Type)
            {
                case FilterStyle.None:
                    {
                        report.RecordSelectionFormula = "";
                    }
                    break;
                case FilterStyle.Selected:
                    {
                        // Example: details a and b give {SeriesName} in ["a","b"]. A comma follows
                        // each item while count is below the last index, and the last item closes
                        // the bracket.
                        formula.Append("{" + SeriesName + "} in [");
                        // With no selected details, the list is closed straight after the opening bracket.
                        int inClauseLength = currentFilter.Details.Count();
                        count = 0;
                        foreach (string detail in currentFilter.Details)
                        {
                            formula.AppendFormat("\"{0}\"", EscapeFormulaString(detail));
                            formula.Append(count++ < inClauseLength - 1 ? "," : "]");
                        }
                        if (inClauseLength == 0)
                        {
                            formula.Append("]");
                        }
                        report.RecordSelectionFormula = formula.ToString();
                    }
                    break;
                default:
                    {
                        // An empty ordered list clears the formula, so the report shows all alarms
                        // rather than none.
                        if (orderedlist.Count() != 0)
                        {
                            // topmany is compared with the count of items written. Example: with TopNCount
                            // 5, commas follow items 1 to 4 and the fifth item closes the list. A
                            // shorter list closes after its last item.
                            decimal topmany = currentFilter.TopNCount;
                            formula.Append("{" + SeriesName + "} in [");
                            count = 0;
                            foreach (string detail in orderedlist)
                            {
                                formula.AppendFormat("\"{0}\"", EscapeFormulaString(detail));
                                count++;
                                // orderedlist.Count() is re-evaluated on each pass, re-running
                                // deferred queries such as the severity ordering.
                                if (count < orderedlist.Count() && count < topmany)
                                {
                                    formula.Append(",");
                                }
                                else
                                {
                                    formula.Append("]");
                                    break;
                                }
                            }
                            report.RecordSelectionFormula = formula.ToString();
                        }
                        else
                        {
                            report.RecordSelectionFormula = "";
                        }
                    }
                    break;
            }
        }

        private void AggregateAlarms(List<AlarmEntry> AlarmList)
        {
            var workingWindow = new List<AlarmEntry>();
            // logStartTime 0 means no window is open, so entries are collected only after an open
            // marker.
            var logStartTime = 0.0;
            var logEndTime = 0.0;

            if (AlarmList != null)
            {
                for (int i = 0; i <= AlarmList.Count() - 1; i++)
                {
                    // Reports i against twice the entry count, so this loop fills the first half
                    // of the scale and CalculateCumulativePcts the second.
                    UpdateProgress(i, AlarmList.Count() * 2);
                    if (logStartTime > 0)
                    {
                        //If current item is a "log closed" entry OR we are at the last entry,
                        if (AlarmList[i].EntryType == "6" || i == AlarmList.Count() - 1)
                        {
                            if (AlarmList[i].EntryType == "6")
                            {
                                logEndTime = AlarmList[i].EntryTime;
                            }
                            else if (i == AlarmList.Count() - 1)
                            {
                                //Add last entry ...
                                workingWindow.Add(AlarmList[i]);
                                // A window with no close before the end of the list is treated as
                                // still open and closed at the current UTC time.
                                logEndTime = ConvertToJulianDateTime(DateTime.UtcNow);
                            }

                            // The window's length is added to the denominator after its stats are
                            // generated; the window list itself is emptied only at the next open
                            // marker.
                            GenerateAlarmStats(workingWindow, logEndTime);

                            //collect PCT denominator
                            totalTimeAlarmLogOpen = totalTimeAlarmLogOpen + (logEndTime - logStartTime);

                            //Reset W/Window.
                            logEndTime = logStartTime = 0;
                            // continue skips the open-marker check below, so a close entry is
                            // never also collected into a window.
                            continue;
                        }
                    }

                    // An open marker inside a window, unless it is the last entry, restarts the
                    // window at its time and discards the entries gathered since the earlier open
                    // without generating stats for them.
                    if (AlarmList[i].EntryType == "5")
                    {
                        workingWindow.Clear();
                        logStartTime = AlarmList[i].EntryTime;
                    }
                    else
                    {
                        // Entries outside any window are ignored.
                        if (logStartTime > 0)
                            workingWindow.Add(AlarmList[i]);
                    }
                }
            }
        }
    }
}
