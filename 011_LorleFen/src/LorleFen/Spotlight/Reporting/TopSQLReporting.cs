/*
 * Reads a Spotlight result XML file and turns its SQL grid into four Crystal Reports data sources,
 * one for each ranking: CPU, buffer gets, disk reads and elapsed time. For each ranking,
 * GenerateReports finds the matching VirtualControl and collects its Metric columns as sequences
 * of strings. It then joins those columns row by row into NullableTopSQLRecord objects and builds
 * that ranking's record type from each one. Rows that lack a required value are dropped while the
 * records are built. DoReport and GetReportName then hand out a list and a title by the same
 * index, so GenerateReports has to run before DoReport or the lists are empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quest.SoX.Reporting;
using System.Xml.Linq;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.Collections;
using System.Reflection;
using System.Globalization;

namespace LorleFen.Spotlight.Reporting
{
    [Generator("SQLResults")]
    class TopSQLReporting : ReportGenerator
    {
        /// <summary>
        /// Holds the columns of the report being converted at the moment; CreateDataListFromColumns
        /// sets it and GetColumnData searches it, so it is replaced once per ranking.
        /// </summary>
        private List<SingleColumn> allColumns;
        /// <summary>
        /// Only VirtualControl elements whose Name attribute equals this value are read.
        /// </summary>
        private static string VirtualControlName = "SQLGrid";

        /// <summary>
        /// Lists handed to Crystal Reports; BuildDataset clears and refills them in place, so each
        /// keeps the same instance for the life of the generator.
        /// </summary>
        List<TopSQLRecordDiskReads> topSQLByDiskReads = new List<TopSQLRecordDiskReads>();
        List<TopSQLRecordCPU> topSQLByCPU = new List<TopSQLRecordCPU>();
        List<TopSQLRecordBufferGets> topSQLByBufferGets = new List<TopSQLRecordBufferGets>();
        List<TopSQLRecordElapsedTime> topSQLByElapsedTime = new List<TopSQLRecordElapsedTime>();

        public TopSQLReporting(ReportConfiguration config)
            : base(config)
        {

        }

        public override int GetReportCount()
        {
            // Matches the four indexes that DoReport and GetReportName handle.
            return 4;
        }

        public override void DoReport(CrystalDecisions.CrystalReports.Engine.ReportDocument reportToPopuplate, int i)
        {
            // The index order (0 CPU, 1 buffer gets, 2 disk reads, anything else elapsed time)
            // must stay in step with GetReportName so that each title describes its data.
            switch (i)
            {
                case 0:
                    reportToPopuplate.SetDataSource(topSQLByCPU);
                    break;
                case 1:
                    reportToPopuplate.SetDataSource(topSQLByBufferGets);
                    break;
                case 2:
                    reportToPopuplate.SetDataSource(topSQLByDiskReads);
                    break;
                default:
                    reportToPopuplate.SetDataSource(topSQLByElapsedTime);
                    break;
            }
        }

        public override string GetReportName(int i)
        {
            switch (i)
            {
                case 0:
                    return "Spotlight Top SQL by CPU";
                case 1:
                    return "Spotlight Top SQL by Buffer Gets";
                case 2:
                    return "Spotlight Top SQL by Disk Reads";
                default:
                    return "Spotlight Top SQL by Elapsed Time";
            }
        }

        public override void GenerateReports()
        {
            LoadSQLFromXML();
        }


        private void LoadSQLFromXML()
        {
            // Each ranking is read from its own ReportName in the same input file, and its rows
            // keep the order in which their values appear in the XML.
            List<SingleColumn> allColumns = CreateColumnListForReport("tscReportingCPU");
            List<NullableTopSQLRecord> allRows = CreateDataListFromColumns(allColumns);
            BuildDataset(allRows, typeof(TopSQLRecordCPU), topSQLByCPU);

            allColumns = CreateColumnListForReport("tscReportingLogicalReads");
            allRows = CreateDataListFromColumns(allColumns);
            BuildDataset(allRows, typeof(TopSQLRecordBufferGets), topSQLByBufferGets);

            allColumns = CreateColumnListForReport("tscReportingDiskReads");
            allRows = CreateDataListFromColumns(allColumns);
            BuildDataset(allRows, typeof(TopSQLRecordDiskReads), topSQLByDiskReads);

            allColumns = CreateColumnListForReport("tscReportingElapsedTime");
            allRows = CreateDataListFromColumns(allColumns);
            BuildDataset(allRows, typeof(TopSQLRecordElapsedTime), topSQLByElapsedTime);
        }

        /// <summary>
        /// Builds each row through reflection, calling the public constructor of targetListType
        /// that takes a single NullableTopSQLRecord, so targetList must accept that type. A null
        /// inputRows, which comes from a report that wasn't found, leaves the list empty after the
        /// Clear.
        /// </summary>
        private void BuildDataset(List<NullableTopSQLRecord> inputRows, Type targetListType, IList targetList)
        {
            targetList.Clear();

            if (inputRows != null)
            {
                foreach (NullableTopSQLRecord row in inputRows)
                {
                    try
                    {
                        Type[] constructorArgTypes = new Type[1];
                        constructorArgTypes[0] = typeof(NullableTopSQLRecord);
                        ConstructorInfo constructor = targetListType.GetConstructor(constructorArgTypes);
                        object[] constructorArgs = new object[1];
                        constructorArgs[0] = row;
                        object newObject = constructor.Invoke(constructorArgs);
                        targetList.Add(newObject);
                    }
                    catch (TargetInvocationException ex)
                    {
                        // The record constructors cast nullable values, and a null one throws
                        // InvalidOperationException, which reflection wraps. Such a row is
                        // skipped, for example one whose Execs failed to parse. Any other inner
                        // failure is rethrown.
                        if ((ex.InnerException as System.InvalidOperationException) == null)
                        {
                            throw;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the input file again on every call, so once per ranking. Returns null when no
        /// VirtualControl matches, and that later gives an empty list.
        /// </summary>
        private List<SingleColumn> CreateColumnListForReport(string reportName)
        {
            XDocument webioxOutput = XDocument.Load(GetInputFileName());

            XNamespace questNS = @"http://quest.com/SpotlightScrapeData.xsd";

            XElement root = webioxOutput.Element(questNS + "SpotlightResultSet");
            IEnumerable<XElement> virtualControls =
                            from virtualControl in root.Descendants(questNS + "VirtualControl")
                            where virtualControl.Attribute("Name").Value == VirtualControlName &&
                                    virtualControl.Attribute("ReportName").Value == reportName
                            select virtualControl;

            // Only the first match is used when several share the same Name and ReportName.
            if (virtualControls.Count() > 0)
            {
                XElement sqlGridVirtualControl = virtualControls.ElementAt(0);

                IEnumerable<XElement> columns =
                    from metric in sqlGridVirtualControl.Descendants(questNS + "Metric")
                    select metric;

                List<SingleColumn> metrics = new List<SingleColumn>();
                foreach (XElement column in columns)
                {
                    IEnumerable<XElement> columnData =
                        column.Descendants(questNS + "Data");
                    // This is a deferred query: the Value strings are read from the XML each time
                    // the column is enumerated, so every ElementAt call walks them from the start.
                    IEnumerable<string> simpleColumnData = (from value in columnData.Descendants(questNS + "Value")
                                                            select value.Value);

                    // DisplayName is the key that GetColumnData compares, exactly and
                    // case-sensitively, with the TopSQLRecord column constants.
                    metrics.Add(new SingleColumn() { ColumnName = column.Attribute("DisplayName").Value, ColumnData = simpleColumnData });
                }

                return metrics;
            }

            return null;
        }

        /// <summary>
        /// Pivots the column-wise strings into one record per row; row i takes the i-th value of
        /// every column.
        /// </summary>
        private List<NullableTopSQLRecord> CreateDataListFromColumns(List<SingleColumn> columns)
        {
            if (columns != null)
            {
                // Must be set before the GetColumnData calls below, because they look up columns
                // in this field.
                this.allColumns = columns;
                // The row count comes from the first column alone, and every other column is
                // indexed up to that same count.
                int rowCount = allColumns[0].ColumnData.Count();

                List<NullableTopSQLRecord> allRows = new List<NullableTopSQLRecord>();
                for (int i = 0; i < rowCount; i++)
                {
                    UpdateProgress(i, rowCount);

                    NullableTopSQLRecord row = new NullableTopSQLRecord()
                    {
                        ID = GetColumnData(TopSQLRecord.ColumnID).ElementAt(i),
                        User = GetColumnData(TopSQLRecord.ColumnUser).ElementAt(i),
                        SQLStatement = GetColumnData(TopSQLRecord.ColumnSQLStatement).ElementAt(i),
                        Execs = GetIntValue(TopSQLRecord.ColumnExecs, i),
                        Rows = GetIntValue(TopSQLRecord.ColumnRows, i),
                        BufferGets = GetIntValue(TopSQLRecord.ColumnBufferGets, i),
                        PctOfGets = GetValue(TopSQLRecord.ColumnPctOfTime, i),
                        DiskReads = GetIntValue(TopSQLRecord.ColumnDiskReads, i),

                        FlashCacheReads = GetIntValue(TopSQLRecord.ColumnFlashCacheReads, i),
                        DirectWrites = GetIntValue(TopSQLRecord.ColumnDirectWrites, i),

                        ElapsedTime = GetValue(TopSQLRecord.ColumnEleapsedTime, i),
                        CPUTime = GetValue(TopSQLRecord.ColumnCPUTime, i),
                        GetsPerExe = GetValue(TopSQLRecord.ColumnGetsPerExe, i),
                        DiskPerExe = GetValue(TopSQLRecord.ColumnDiskPerExe, i),
                        RowsPerExe = GetValue(TopSQLRecord.ColumnRowsPerExe, i),
                        BufGetsPerRow = GetValue(TopSQLRecord.ColumnBufGetsPerRow, i),
                        AppTime = GetValue(TopSQLRecord.ColumnAppTime, i),
                        ConcurrencyTime = GetValue(TopSQLRecord.ColumnConcurrencyTime, i),
                        IOTime = GetValue(TopSQLRecord.ColumnIOTime, i),
                        ClusterTime = GetValue(TopSQLRecord.ColumnClusterTime, i),
                        PLSQLTime = GetValue(TopSQLRecord.ColumnPLSQLTime, i),
                        JavaTime = GetValue(TopSQLRecord.ColumnJavaTime, i),
                        OptimizerCost = GetValue(TopSQLRecord.ColumnOptimizerCost, i)
                    };
                    allRows.Add(row);
                }

                return allRows;
            }

            return null;
        }

        private long? GetIntValue(string columnName, int rowNumber)
        {
            try
            {
                // Uses the invariant culture with the default integer style, so "1234" parses,
                // while "1,234" or "12.5" throws FormatException and gives null.
                return long.Parse(GetColumnData(columnName).ElementAt(rowNumber), CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return null;
            }
        }

        private double? GetValue(string columnName, int rowNumber)
        {
            try
            {
                // In the invariant culture, the default style of double.Parse allows a decimal
                // point and thousands separators, so "1,234.5" gives 1234.5. Text that isn't a
                // number gives null.
                return double.Parse(GetColumnData(columnName).ElementAt(rowNumber), CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// Searches the columns in order by exact name and returns the first match, or null if
        /// there is none.
        /// </summary>
        private IEnumerable<string> GetColumnData(string columnName)
        {
            foreach (SingleColumn column in allColumns)
            {
                if (column.ColumnName == columnName)
                {
                    return column.ColumnData;
                }
            }

            return null;
        }

    }

    /// <summary>
    /// One grid column: its display name and its cell values as strings, in row order.
    /// </summary>
    class SingleColumn
    {
        internal string ColumnName;
        internal IEnumerable<string> ColumnData;
    }
}
