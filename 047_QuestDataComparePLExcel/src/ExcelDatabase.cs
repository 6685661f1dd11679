/*
 * Builds the table model of an Excel workbook for the comparison engine. FillDBDataSet keeps the
 * optional object selection in m_ObjectList and returns an empty "DB" data set. FillDBModel then
 * connects, loads each selected sheet through the connection's ExcelAnalyzer and turns each sheet
 * into an ExcelTable with ExcelColumn children and primary-key flags. Loaded sheets are cached in
 * Server.ExtraParameters as a one-item object array, so a later FillDBModel call can reuse them
 * instead of reading the file again. IsObjectSelected applies the stored selection to both the
 * reading and the table-building pass.
 */
using System.Data;
using System.Data.OleDb;
using System;
using System.Collections.Generic;

using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;
using Quest.DataCompare.PL.Helpers;
using Quest.DataCompare.PL.Progress;


namespace Quest.DataCompare.PLExcel
{
    public class ExcelDatabase : Database
    {
        protected override DataSet FillDBDataSet(ICommandProgress plProgress, List<DatabaseObject> ObjectList)
        {
            // A null list keeps whatever selection an earlier call stored. A non-null list
            // replaces it, and an empty list means every sheet is selected.
            if (ObjectList != null)
            {
                this.m_ObjectList = ObjectList;
            }

            // The set is returned with no tables; sheet data is loaded later in FillDBModel, not
            // here.
            DataSet dsDatabase = new DataSet("DB");

            Settings.LogInfo(Settings.Log__ReadingStarted);
            Settings.LogInfo(String.Format(">>> {0}.{1} <<<", this.Parent.NameQuoted, this.NameQuoted));
            try
            {
                // If the cast to ExcelConnection or reading Filename throws, the handler
                // disconnects, resets progress to step 1 and logs the error before rethrowing.
                string name = ((ExcelConnection)this.Connection).Filename;
            }
            catch (Exception ex)
            {
                this.Connection.Disconnect();
                plProgress.CurrentStep = 1;
                Settings.LogError(Settings.Log__FatalReadingError);
                Settings.LogException(ex);

                // For a file name ending in .xlsx in any letter case, the caller gets a plain
                // Exception with message "Excel2007", and the original is only logged. Any other
                // name rethrows the original exception unchanged.
                if (((ExcelConnection)this.Connection).Filename.ToLowerInvariant().EndsWith(".xlsx"))
                {
                    Exception ex2 = new Exception("Excel2007");
                    throw ex2;
                }
                else
                {
                    throw;
                }
            }

            Settings.LogInfo(Settings.Log__ReadingCompleted);
            return dsDatabase;
        }

        protected override void FillDBModel(DataSet dsDatabase, ICommandProgress plProgress)
        {
            Settings.LogInfo(Settings.Log__ExtractingStarted);
            Settings.LogInfo(String.Format(">>> {0}.{1} <<<", this.Parent.NameQuoted, this.NameQuoted));
            Connection.Connect();
            ExcelAnalyzer analyzer = ((ExcelConnection)Connection).Analyzer;

            plProgress.SetCaption(ResStrHelper.GetResString("Loader_msg_Extracting_Tables"));
            plProgress.CurrentStep = 10;
            Settings.LogInfo(Settings.Log__ExtractingTables);

            // When set, ExtraParameters must be an object array whose first item is a
            // List<DataSheet>; the casts throw if it holds anything else.
            List<DataSheet> sheets = this.Server.ExtraParameters != null ? (List<DataSheet>)((object[])(this.Server.ExtraParameters))[0] : null;

            // Sheets cached in ExtraParameters are reused unless absent, empty or their first entry has
            // no data.
            bool toRead = sheets == null || sheets.Count == 0 || sheets[0].Data == null;

            List<string> shNames = analyzer.GetSheetsNames();
            plProgress.CurrentIndex += 10;

            decimal fstIndex = (decimal)plProgress.CurrentIndex;

            // Progress is split by the number of selected objects, or by the sheet count when
            // there is no selection. E.g. 4 selected objects give steps of 80/4 = 20 while reading
            // and 10/4 = 2.5 while building tables.
            int stemp = this.m_ObjectList != null && this.m_ObjectList.Count > 0 ? m_ObjectList.Count : shNames.Count;
            if (toRead)
            {
                // Reading spends 80 progress units. Decimal keeps fractional steps adding up, and
                // the value is only cut to int when stored in CurrentIndex.
                decimal fstStep = ((decimal)80) / stemp;
                GC.Collect();
                List<DataSheet> loadedSheets = new List<DataSheet>();
                
                foreach (string shName in shNames)
                {
                    if (IsObjectSelected(shName))
                    {
                        DataSheet tableRange = null;
                        // A cached sheet whose name compares equal passes its stored range to
                        // LoadSheet; otherwise LoadSheet gets null.
                        if (sheets != null)
                        {
                            foreach (DataSheet ds in sheets)
                            {
                                if (string.Compare(ds.SheetName, shName) == 0)
                                {
                                    tableRange = ds;
                                    break;
                                }
                            }
                        }

                        DataSheet shData = analyzer.LoadSheet(shName, tableRange);

                        // Sheets with no rows are dropped, so they never become tables and are
                        // left out of the new cache.
                        if (shData.Data.Rows.Count > 0)
                        {
                            loadedSheets.Add(shData);
                        }

                        fstIndex += fstStep;
                        plProgress.CurrentIndex = (int)fstIndex;
                    }
                }
                sheets = loadedSheets;
                // The cache is replaced by just the sheets loaded now, so cached sheets that were
                // not selected this time are discarded.
                this.Server.ExtraParameters = new object[1] { sheets };
            }

            // When the cache was reused, the 90 units not spent on reading go to table building
            // instead.
            int secStep = toRead?10:90;

            decimal sndIndex = ((decimal)secStep) / stemp;
            foreach (DataSheet ds in sheets)
            {
                if (IsObjectSelected(ds.SheetName) && !ds.Excluded)
                {
                    try
                    {
                        ExcelTable tbl = new ExcelTable();
                        this.InitEntity(tbl, ds.SheetName);
                        tbl.DataSheet = ds;

                        tbl.Parent = this;

                        this.m_itreecollTables.Add(tbl);

                        // Column info is refilled every time for a custom range, but for the
                        // default range only until it has been filled once.
                        if (!ds.IsDefaultRange || !ds.ColumnInfoIsFilled)
                        {
                            analyzer.FillColumnsInfo(ds.SheetName, tbl.DataSheet);
                        }

                        // Only DataTable columns tagged with a "Name" extended property become
                        // ExcelColumns, and their "Type" property must hold a CommonDatatype.
                        foreach (System.Data.DataColumn c in ds.Data.Columns)
                        {
                            if (c.ExtendedProperties.ContainsKey("Name"))
                            {
                                ExcelColumn col = new ExcelColumn();
                                this.InitEntity(col, (string)c.ExtendedProperties["Name"]);
                                col.Parent = tbl;
                                col.DataType = (CommonDatatype)c.ExtendedProperties["Type"];
                                col.IsInPrimaryKey = false;
                                col.IsInForeignKey = false;
                                tbl.Columns.Add(col.Name,col);
                            }
                        }

                        foreach (int col in ds.KeyColumnsIndexes)
                        {
                            // Key indexes are sheet column numbers, so subtracting FirstColumn
                            // gives the position in tbl.Columns. E.g. FirstColumn 2 and key 4 mark
                            // Columns[2]; indexes outside the table are skipped.
                            int indx = col - ds.FirstColumn;
                            if (indx >= 0 && indx < tbl.Columns.Count)
                                ((ExcelColumn)tbl.Columns[indx]).IsInPrimaryKey = true;
                        }

                        fstIndex += sndIndex;
                        plProgress.CurrentIndex = (int)fstIndex;
                    }
                    catch (Exception ex)
                    {
                        // A failure on one sheet is logged as a warning and the loop goes on; the
                        // table may already be in m_itreecollTables at that point.
                        Settings.LogWarning(Settings.Log__ExtractionError);
                        Settings.LogException(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Every name is selected when no selection is stored. Otherwise a name matches an object
        /// whose name compares equal to it, or to "AutoRange_" plus the name with spaces changed to
        /// underscores. E.g. "My Sheet" matches "AutoRange_My_Sheet".
        /// </summary>
        private bool IsObjectSelected(string tableName)
        {
            if (this.m_ObjectList == null || this.m_ObjectList.Count == 0)
            {
                return true;
            }

            foreach (DatabaseObject obj in m_ObjectList)
            {
                if (obj.ObjectName.CompareTo(tableName) == 0 || ("AutoRange_" + tableName.Replace(' ', '_')).CompareTo(obj.ObjectName) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        private List<DatabaseObject> m_ObjectList;
    }
}
