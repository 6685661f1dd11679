/*
 * Exposes one sheet of an Excel workbook through the CSheet interface, drawing on two sources: the
 * provider's cached DataTables and a live Interop Workbook. The provider's ActiveSheet name is the
 * shared state, and the indexers select a sheet only by setting that name and returning this same
 * object. Most readers then go through m_provider.ActiveSheetTable and turn the callers' 1-based
 * rows and columns into 0-based DataTable indices, padding cells that fall outside the table with
 * empty strings. GetData reads the workbook's own active worksheet through Interop and ignores the
 * provider's selection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Quest.DataCompare.PL;
namespace Quest.DataCompare.PLExcel.ExcelInterop
{
    public class ExcelInteropProviderSheet : CSheet
    {      
        /// <summary>
        /// Live workbook, used by GetData, GetRangeList and the constructor.
        /// </summary>
        private Microsoft.Office.Interop.Excel.Workbook wb;
        private ExcelProvider m_provider;
        /// <summary>
        /// Looks up the selected sheet's DataTable in htSheets by name; it is null when no sheet is
        /// selected, when htSheets is null, or when the name has no entry. Only RowCount and
        /// ColCount use it.
        /// </summary>
        DataTable ActiveSheet
        {
            get
            {
              if(m_provider.ActiveSheet != string.Empty)
              {
                    if (m_provider.htSheets != null)
                    {
                        return m_provider.htSheets[m_provider.ActiveSheet] as System.Data.DataTable;
                    }
                    else return null;
              }
              else return null;
            }
        }
        string m_name=String.Empty;

        public ExcelInteropProviderSheet(ExcelProvider xProv,Microsoft.Office.Interop.Excel.Workbook xwb)
        {
            wb = xwb;
            m_provider = xProv;            
            // The cell object is bound to whichever worksheet is active in the workbook at
            // construction time.
            Cell = new ExcelInteropProviderCell(xProv, (Microsoft.Office.Interop.Excel.Worksheet)wb.ActiveSheet);
        }
        
        public override string Name
        {
            get
            {
                return m_provider.ActiveSheet;
            }
            
        }

        public override int RowCount
        {
            get
            {
              if(ActiveSheet!=null)
                   return ActiveSheet.Rows.Count;
               return 0;
            }
        }

        public override int ColCount
        {
            get
            {
                if (ActiveSheet != null)
                    return ActiveSheet.Columns.Count;
                return 0;
            }
        }


        /// <summary>
        /// Sets the provider's ActiveSheet with no check that the name exists, so later reads give
        /// empty results when it does not.
        /// </summary>
        public override CSheet this[string SheetName]
        {         
            get
            {
                m_provider.ActiveSheet = SheetName;
                return this;
            }
        }

        /// <summary>
        /// SheetId is 1-based over the order in which htSheets.Keys is enumerated; for example, 2
        /// selects the second key. Zero, a negative value or one past the last key clears
        /// ActiveSheet.
        /// </summary>
        public override CSheet this[int SheetId]
        {
            get
            {
                if (m_provider.htSheets != null)
                {
                    int cnt = 0;
                    foreach (string sheet in m_provider.htSheets.Keys)
                    {
                        cnt++;
                        if (cnt == SheetId)
                        {
                            m_provider.ActiveSheet = sheet;
                            return this;
                        }
                    }
                }
                m_provider.ActiveSheet = string.Empty;
                return this;
            }
        }
        /// <summary>
        /// Builds a table whose string-named columns "0", "1", ... start at column A, not at the
        /// used range, and whose column 0 holds the row number. For a used range of B3:D5, Row is 3
        /// and Column is 2, so rows 1 to 5 and cells in columns 1 to 4 are read, covering A1:D5.
        /// </summary>
        public override System.Data.DataTable GetData()
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            Microsoft.Office.Interop.Excel.Worksheet ws = (Microsoft.Office.Interop.Excel.Worksheet)wb.ActiveSheet;

            Microsoft.Office.Interop.Excel.Range range = ws.UsedRange;
            object[,] values = (object[,])range.Value2;

            for (int i = 0; i < range.Columns.Count + range.Column; i++)
            {
                dt.Columns.Add(i.ToString());
            }

            for (int i = 1; i < range.Rows.Count + range.Row; i++)
            {
                System.Data.DataRow dr = dt.NewRow();
                object[] cells = new object[range.Columns.Count + range.Column];
                for (int j = 0; j < range.Columns.Count + range.Column; j++)
                {
                    if (j == 0)
                    {
                        cells.SetValue(i.ToString(), j);
                    }

                    else
                    {
                        // Each cell is read through Interop, and its displayed Text is stored
                        // rather than its raw value.
                        Microsoft.Office.Interop.Excel.Range objRange = (Microsoft.Office.Interop.Excel.Range)ws.Cells[i, j];
                        // Setting ShrinkToFit changes the formatting of every cell read.
                        objRange.ShrinkToFit = true;
                        cells.SetValue(objRange.Text.ToString(), j);

                    }
                }
                dr.ItemArray = cells;
                dt.Rows.Add(dr);
            }
            return dt;
        }
    
        public override DataSheet GetData(DataSheet sheet)
        {
            throw new NotImplementedException();
        }

        public override void FillColumnsInfo(DataSheet sheet)
        {
            throw new NotImplementedException();

        }

        /// <summary>
        /// Copies the block from minRow to maxRow and from minCol to maxCol (1-based and inclusive)
        /// out of ActiveSheetTable into targetTable, taking headers from the row just above the
        /// block. Cells outside the source table become empty strings.
        /// </summary>
        public override void LoadTable(DataTable targetTable, int minRow, int minCol, int maxRow, int maxCol)
        {
            if (minRow < 1 || minCol < 1 || maxRow < 1 || maxCol < 1)
                throw new ArgumentOutOfRangeException("parameter should not be less than 1");
            if (targetTable == null || targetTable.Columns.Count == 0)
                return;

            // The array is allocated once and not cleared between rows, so a slot that no cell
            // writes to in a row keeps the previous row's value.
            object[] rowArray = new object[Math.Max(maxCol - minCol + 1, targetTable.Columns.Count)];

            int row = minRow;
            int col = minCol;
            int i = 0;
            DataTable dtSource = m_provider.ActiveSheetTable;
            List<string> columns = new List<string>();
            // When minRow is 1, the header row is 0, and GetRow returns an empty list; every value
            // then goes to its positional index.
            columns = this.GetRow(minRow - 1, minCol, maxCol);
            columns = m_provider.NoRepeatColumns(columns);
            if (dtSource != null)
            {
                for (; row <= maxRow; row++)
                {
                    col = minCol;
                    i = 0;
                    for (; col <= maxCol; col++)
                    {
                        string cellValue = string.Empty;

                        if (row <= dtSource.Rows.Count && col <= dtSource.Columns.Count)
                        {
                            cellValue = dtSource.Rows[row - 1][col - 1].ToString();
                        }
                        // Each value is placed in the target column whose name matches its header,
                        // falling back to its position in the range; rowArray is sized to hold
                        // either index.
                        int arrayIndex = getColumnIndex(i, targetTable.Columns, columns);
                        rowArray[arrayIndex] = cellValue;
                        i++;
                    }
                    targetTable.Rows.Add(rowArray);
                }

            }
        }

        /// <summary>
        /// Exact, case-sensitive match on column name; returns oldIndex when there is no header at
        /// that position or no target column has that name.
        /// </summary>
        private int getColumnIndex(int oldIndex, System.Data.DataColumnCollection dtColumns, List<string> Columns)
        {
            if (Columns == null || oldIndex >= Columns.Count)
                return oldIndex;
            string columnName = Columns[oldIndex];
            for (int j = 0; j < dtColumns.Count; j++)
            {
                if (columnName.CompareTo(dtColumns[j].ColumnName) == 0)
                {
                    return j;
                }
            }
            return oldIndex;
        }

        public override System.Collections.ArrayList LoadTable(int minRow, int minCol, int maxRow, int maxCol)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Always returns 255 entries, one for each of columns 1 to 255, with empty strings past
        /// the table's width.
        /// </summary>
        public override List<string> GetRow(int row)
        {
            if (row < 1)
                throw new ArgumentOutOfRangeException("parameter should not be less than 1");
            return GetRow(row, 1, 255);

        }

        /// <summary>
        /// Always 1, whatever the data holds.
        /// </summary>
        public override int FirstRow()
        {
            return 1;
        }

        /// <summary>
        /// Scans column by column and returns the 1-based index of the first column that has any
        /// non-empty cell, or 0 when none does or no table is loaded.
        /// </summary>
        public override int FirstColumn()
        {
            DataTable dtSource = m_provider.ActiveSheetTable;
            if (dtSource != null)
            {
                for (int j = 0; j < dtSource.Columns.Count; j++)
                {
                    for (int i = 0; i < dtSource.Rows.Count; i++)
                    {
                        // A DataTable cell holds DBNull rather than null, so empty cells are
                        // detected through their text.
                        if (dtSource.Rows[i][j].ToString() != String.Empty)
                            return j + 1;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// The list is returned empty. Walking the worksheets only clears their filters.
        /// </summary>
        public override System.Collections.ArrayList GetRangeList()
        {
            System.Collections.ArrayList lstRange = new System.Collections.ArrayList();
            Microsoft.Office.Interop.Excel.Sheets Sheets = wb.Worksheets;
            foreach (Microsoft.Office.Interop.Excel.Worksheet ws in Sheets)
            {
                // ShowAllData is called on every filtered worksheet in the workbook, not only the
                // active one.
                if (ws.FilterMode)
                    ws.ShowAllData();
                Microsoft.Office.Interop.Excel.Names ns = ws.Names;
                if (ws.Name == m_provider.ActiveSheet)
                {

                }
            }

            return lstRange;
        }

        /// <summary>
        /// Returns the 1-based index of the first non-empty cell in that row, or 0 when the row is
        /// empty or past the end of the table.
        /// </summary>
        public override int FirstColInRow(int row)
        {
            if (row < 1)
                throw new ArgumentOutOfRangeException("parameter should not be less than 1");
            DataTable dtSource = m_provider.ActiveSheetTable;
            // row is 1-based here, as in GetRow.
            if (dtSource != null && row <= dtSource.Rows.Count)
            {
                for (int j = 0; j < dtSource.Columns.Count; j++)
                {
                    if (dtSource.Rows[row - 1][j].ToString() != String.Empty)
                        return j + 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns the text of every column in the table's first row, or an empty list when the
        /// table is null or has no rows.
        /// </summary>
        public override System.Collections.ArrayList LoadFirstRow()
        {
            System.Collections.ArrayList arrLst = new System.Collections.ArrayList();
            DataTable dtSource = m_provider.ActiveSheetTable;
            if (dtSource != null && dtSource.Rows.Count > 0)
            {
                for (int j = 0; j < dtSource.Columns.Count; j++)
                    arrLst.Add(dtSource.Rows[0][j].ToString());
            }
            return arrLst;
        }

        /// <summary>
        /// Row is only validated; the result is the column count of the whole table.
        /// </summary>
        public override int ColCountInRow(int row)
        {
            if (row < 1)
                throw new ArgumentOutOfRangeException("parameter should not be less than 1");
            DataTable dtSource = m_provider.ActiveSheetTable;
            if (dtSource != null)
                return dtSource.Columns.Count;
            return 0;
        }

        /// <summary>
        /// Returns one entry from startCol through the last column; for example, with 4 columns and
        /// startCol 2 it returns 3 entries. Those entries are empty if row is past the end of the
        /// table, and the list is empty if startCol is past the last column.
        /// </summary>
        public override List<string> GetRow(int row, int startCol)
        {
            if (row < 1 || startCol < 1)
                throw new ArgumentOutOfRangeException("parameter should not be less than 1");
            List<string> rows = new List<string>();
            int i = startCol;
            // The loop ends when i passes the column count, or at once if ActiveSheetTable
            // is null.
            for (; ; i++)
            {
                object obj = null;
                DataTable dtSource = m_provider.ActiveSheetTable;
                if (dtSource != null)
                {
                    if (i > dtSource.Columns.Count)
                        break;
                    if (row <= dtSource.Rows.Count)
                    {
                        obj = dtSource.Rows[row - 1][i - 1].ToString();
                    }
                }
                else
                    break;
                if (obj != null)
                {
                    rows.Add(obj.ToString());
                }
                else
                    rows.Add(String.Empty);
            }
            return rows;
        }


        /// <summary>
        /// Invalid arguments return an empty list instead of throwing. Otherwise it returns endcol
        /// - startCol + 1 entries whatever the table's size, with empty strings for cells outside
        /// the table.
        /// </summary>
        public override List<string> GetRow(int row, int startCol, int endcol)
        {
            if (row < 1 || startCol < 1 || endcol<1)
                 return  new List<string>();
            List<string> rows = new List<string>();
            int i = startCol;
            for (; i <= endcol; i++)
            {
                object obj = null;
                // The table is fetched again on every pass, so each cell comes from whatever
                // ActiveSheetTable is at that moment.
                DataTable dtSource = m_provider.ActiveSheetTable;
                if (dtSource !=null && row <= dtSource.Rows.Count && i <= dtSource.Columns.Count)
                {
                    obj = dtSource.Rows[row - 1][i - 1].ToString();
                }
                if (obj != null)
                {
                    rows.Add(obj.ToString());
                }
                else
                    rows.Add(String.Empty);
            }
            return rows;
        }
    }

}
