/*
 * Presents one sheet of a workbook to the comparison layer. Rows and columns are 1-based and are
 * mapped to 0-based DataTable indexes by subtracting one. The constructor taking a provider reads
 * the provider's active-sheet DataTable, looked up through its ActiveSheet name and htSheets. The
 * constructor taking an XlsFile keeps that file for the XlsFile-based LoadTable and for the counts
 * in GetData. Each constructor sets only one of the two sources, so a method works only on an
 * instance built from the source it reads. Selecting a sheet through either indexer just changes
 * the provider's ActiveSheet name. Cells outside the table come back as empty strings.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;

using FlexCel.Core;
using FlexCel.Render;
using FlexCel.XlsAdapter;
using FlexCel.Pdf;
using FlexCel.WinForms;
using FlexCel.Report;


namespace Quest.DataCompare.PLExcel.ExcelOleDb
{
    public class ExcelOleDbProviderSheet : CSheet
    {
        private XlsFile xFile;
        private ExcelProvider m_provider;

        public ExcelOleDbProviderSheet(XlsFile xlsFile)
        {
            if (xlsFile == null)
            {
                throw new ArgumentNullException("");
            }

            this.xFile = xlsFile;
            // The cell reader is built over the same XlsFile, so cell access and sheet access read
            // one source.
            base.Cell = new ExcelOleDbProviderCell(xFile);
        }

        // get the active sheet
        private DataTable ActiveSheet
        {
            get 
            {
                // Both an empty active name and a missing hashtable give null, and RowCount and
                // ColCount then report 0.
                if (this.m_provider.ActiveSheet != string.Empty)
                {
                    if(m_provider.htSheets != null)
                    {
                        return (this.m_provider.htSheets[this.m_provider.ActiveSheet] as DataTable);
                    }
                    else
                    {
                        return null;
                    } 
                }
                else
                {
                    return null;
                }               
            }
        }

        // get the active sheet name
        private string m_name = string.Empty;
        public override string Name
        {
            get
            {
                // The name is read from the provider each time, so it follows whatever either
                // indexer last selected.
                return this.m_provider.ActiveSheet;
            }
        }        
      
        // get the total rows of active sheet
        public override int RowCount
        {
            get 
            {
                if (ActiveSheet != null)
                {
                    return ActiveSheet.Rows.Count;
                }
                else
                {
                    return 0;
                }                
            }
        }

        // get the total columns of active sheet
        public override int ColCount
        {
            get 
            {                
                if(ActiveSheet != null)
                {
                    return ActiveSheet.Columns.Count;
                }
                else
                {
                    return 0;
                }               
            }
        }

        // select the active sheet by its name
        public override CSheet this[string SheetName]
        {
            get
            {
                // The name is not checked. An unknown name leaves ActiveSheetTable null, so counts
                // report 0 and reads return empty values.
                this.m_provider.ActiveSheet = SheetName;
                return this;
            }
        }

        // select the active sheet by its 1-based position
        public override CSheet this[int SheetId]
        {
            get
            {
                if (this.m_provider.htSheets != null)
                {
                    // Positions count from 1 in Hashtable enumeration order. SheetId 2 selects the
                    // second key enumerated; a position past the end clears the active name.
                    int id = 1;
                    foreach (string key in this.m_provider.htSheets.Keys)
                    {
                        if (id++ == SheetId)
                        {
                            this.m_provider.ActiveSheet = key;
                            return this;
                        }
                    }
                }
                this.m_provider.ActiveSheet = string.Empty;
                return this;
            }
        }

        // new sheet of excelDataProvider
        public ExcelOleDbProviderSheet(ExcelProvider xProv)
        {
            this.m_provider = xProv;
            base.Cell = new ExcelOleDbProviderCell(xProv);
        }

        // get the whole data of excel sheet
        public override DataTable GetData()
        {
            // Builds ColCount + 1 text columns named "0" to ColCount. For example, ColCount 3
            // gives "0" through "3". Column "0" holds the 0-based row number and the rest hold the
            // cells.
            DataTable newTable = new DataTable();
            for (int i = 0; i <= xFile.ColCount; i++)
            {
                DataColumn dataCol = new DataColumn(i.ToString(), typeof(string));
                newTable.Columns.Add(dataCol);
            }
            for (int i = 0; i < xFile.RowCount; i++)
            {
                DataRow dataRow = newTable.NewRow();
                // add row id
                dataRow[0] = i;
                for (int j = 0; j < xFile.ColCount; j++)
                {
                    // Counts come from the XlsFile, but the values are read from the provider's
                    // active table, so this needs both sources to be set.
                    dataRow[j + 1] = this.ActiveSheet.Rows[i][j];
                }
                newTable.Rows.Add(dataRow);
            }
            return newTable;
        }

        // provide support for partial loading of excel sheet
        // from minRow to maxRow, from minCol to maxCol
        public override void LoadTable(DataTable targetTable, int minRow, int minCol, int maxRow, int maxCol)
        {
            // Coordinates below 1 are rejected before the target table is looked at.
            if (minRow < 1 || minCol < 1 || maxRow < 1 || maxCol < 1)
            {
                throw new ArgumentOutOfRangeException("parameter should not be less than 1");
            }

            if (targetTable == null || targetTable.Columns.Count == 0)
            {
                return;
            }
     
            // maxCol is exclusive and maxRow is inclusive. minCol 2 and maxCol 5 give three values
            // per row, from columns 2, 3 and 4. The target table needs at least that many columns,
            // or Rows.Add throws.
            object[] cellValues = new object[maxCol - minCol];
            int curRow = minRow;
            int curCol = minCol;

            int ColumnIndex = 0;
            if (this.m_provider.ActiveSheetTable != null)
            {
                for (; curRow <= maxRow; curRow++)
                {
                    curCol = minCol;
                    ColumnIndex = 0;
                    while (curCol < maxCol)
                    {
                        string cellValue = string.Empty;
                        // Cells past the end of the table become empty strings, so rows past the
                        // data are still added as blank rows.
                        if ((curRow <= this.m_provider.ActiveSheetTable.Rows.Count) && (curCol <= this.m_provider.ActiveSheetTable.Columns.Count))
                        {
                            cellValue = this.m_provider.ActiveSheetTable.Rows[curRow - 1][curCol - 1].ToString();
                        }
                        cellValues[ColumnIndex] = cellValue;
                        curCol++;
                        ColumnIndex++;
                    }
                    // Rows.Add copies the array into a new row, which is why the one buffer can be
                    // reused for every row.
                    targetTable.Rows.Add(cellValues);
                }
            }
        }

        /// <summary>
        /// Returns the 0-based index of the first column whose Caption equals p, or -1 when none
        /// matches.
        /// </summary>
        private int GetColumnIndex(string p, DataColumnCollection dataColumnCollection)
        {
            for (int i = 0; i <= dataColumnCollection.Count - 1; i++)
            {
                if (dataColumnCollection[i].Caption == p)
                {
                    return i;
                }
            }
            return -1;
        }
        // provide support for partial loading of excel sheet
        // from minRow to maxRow, from minCol to maxCol
        public override System.Collections.ArrayList LoadTable(int minRow, int minCol, int maxRow, int maxCol)
        {
            // Reads straight from the XlsFile. Each row becomes a List<object> of strings, maxCol
            // is exclusive, and null cells become empty strings.
            if (minRow < 1 || minCol < 1 || maxRow < 1 || maxCol < 1)
            {
                throw new ArgumentOutOfRangeException("parameter should not be less than 1");
            }

            ArrayList tbData = new ArrayList();
            int curRow = minRow;
            int curCol = minCol;
            int cellStyle = 0;
            for (; curRow <= maxRow; curRow++)
            {
                // Reading stops at the first empty row, so rows after a gap are not returned, even
                // when maxRow is larger.
                if (this.xFile.IsEmptyRow(curRow))
                {
                    break;
                }
                curCol = minCol;
                List<object> cellData = new List<object>();
                while (curCol < maxCol)
                {
                    object curValue = xFile.GetCellValue(curRow, curCol, ref cellStyle);
                    if (curValue != null)
                    {
                        cellData.Add(curValue.ToString());
                    }
                    else
                    {
                        cellData.Add(string.Empty);
                    }
                    curCol++;
                }
                tbData.Add(cellData);
            }
            return tbData;
        }

        public override List<string> GetRow(int row)
        {
            if (row < 1)
            {
                throw new ArgumentOutOfRangeException("parameter should not be less than 1");
            }
            // The end column is exclusive in the three-argument overload, so this returns 254
            // entries, columns 1 to 254, padded with empty strings.
            return GetRow(row, 1, 255);
        }

        public override int FirstRow()
        {
            return 1;
        }

        #region First non-empty column
        /// <summary>
        /// Scans column by column and then down each row. It returns the 1-based index of the
        /// leftmost column holding any non-empty cell, or 0 when every cell is empty.
        /// </summary>
        public override int FirstColumn()
        {
            DataTable activesheet = this.m_provider.ActiveSheetTable;
            if (activesheet != null)
            {
                for (int i = 0; i < activesheet.Columns.Count; i++)
                {
                    for (int j = 0; j < activesheet.Rows.Count; j++)
                    {
                        // Cells read through OLE DB hold DBNull rather than null, so empty cells
                        // are recognised by their empty text.
                        if (activesheet.Rows[j][i] != null && activesheet.Rows[j][i].ToString() != string.Empty)
                        {
                            return i + 1;
                        }
                    }
                }
            }
            // if the active sheet is nothing return 0
            return 0;
        }

        public override int FirstColInRow(int row)
        {
            if (row < 1)
            {
                throw new ArgumentOutOfRangeException("parameter should not be less than 1");
            }
            DataTable activesheet = this.m_provider.ActiveSheetTable;
            // Row is 1-based here, like the other row methods.
            if (activesheet != null && row <= activesheet.Rows.Count)
            {
                for (int i = 0; i < activesheet.Columns.Count; i++)
                {
                    // Returns the 1-based column of the first non-empty cell in the row. It
                    // returns 0 for a row past the table's end or a row that is all empty.
                    if (activesheet.Rows[row - 1][i].ToString() != string.Empty)
                    {
                        return i + 1;
                    }
                }
            }
            // if active sheet is null return 0
            return 0;
        }
        #endregion

        /// <summary>
        /// Returns the texts of the table's first data row, one per column, or an empty list when
        /// the table is missing or has no rows.
        /// </summary>
        public override ArrayList LoadFirstRow()
        {
            ArrayList tableHeader = new ArrayList();
            DataTable activesheet = this.m_provider.ActiveSheetTable;
            if (activesheet != null && activesheet.Rows.Count > 0)
            {
                for (int i = 0; i < activesheet.Columns.Count; i++)
                {
                    tableHeader.Add(activesheet.Rows[0][i].ToString());
                }
            }
            return tableHeader;
        }

        /// <summary>
        /// The row is only validated; every row reports the full table width.
        /// </summary>
        public override int ColCountInRow(int row)
        {
            if (row < 1)
            {
                throw new ArgumentOutOfRangeException("parameter should not be less than 1");
            }
            DataTable activesheet = this.m_provider.ActiveSheetTable;
            if (activesheet != null)
            {
                return activesheet.Columns.Count;
            }
            else
            {
                return 0;
            }
        }

        public override List<string> GetRow(int row, int startCol)
        {
            if (row < 1 || startCol < 1)
            {
                throw new ArgumentOutOfRangeException("parameter should not be less than 1");
            }
            List<string> rowitems = new List<string>();
            int curCol = startCol;
            // The loop stops at the table width; with no active sheet, it stops at once and
            // returns an empty list.
            while (true)
            {
                object itemValue = null;
                DataTable activesheet = this.m_provider.ActiveSheetTable;
               
                if (activesheet == null)
                {
                    break;
                }
                if (activesheet != null)
                {
                    if (curCol > activesheet.Columns.Count)
                    {
                        break;
                    }
                    // For a row past the table's end, each column from startCol to the table width
                    // is added as an empty string.
                    if (row <= activesheet.Rows.Count)
                    {
                        itemValue = activesheet.Rows[row - 1][curCol - 1].ToString();
                    }
                }              
                if (itemValue != null)
                {
                    rowitems.Add(itemValue.ToString());
                }
                else
                {
                    rowitems.Add(string.Empty);
                }
                curCol++;
            }
            return rowitems;
        }

        public override List<string> GetRow(int row, int startCol, int endcol)
        {
            // Unlike the other overloads, bad arguments return an empty list instead of throwing.
            if (row < 1 || startCol < 1 || endcol < 1)
            {
                return new List<string>();
            }

            List<string> rowitems = new List<string>();
            int curCol = startCol;
            // endcol is exclusive: startCol 2 and endcol 5 give three entries. Columns past the
            // table width are padded with empty strings rather than ending the list.
            while (curCol < endcol)
            {
                object itemValue = null;
                DataTable activesheet = this.m_provider.ActiveSheetTable;

                if (activesheet != null  && row <= activesheet.Rows.Count && curCol <= activesheet.Columns.Count)
                {                   
                    itemValue = activesheet.Rows[row - 1][curCol - 1].ToString();                    
                }
                if (itemValue != null)
                {
                    rowitems.Add(itemValue.ToString());
                }
                else
                {
                    rowitems.Add(string.Empty);
                }
                curCol++;
            }
            return rowitems;
        }

        private void setActiveSheet(string sheetname)
        {
            // Selects the sheet inside the XlsFile, so this needs the XlsFile-based instance.
            this.xFile.ActiveSheetByName = sheetname;
        }
    }
}
