/*
 * Reads worksheets of a FlexCel XlsFile for the Excel comparison provider.
 * ExcelFlexCellProviderSheet switches the file's active sheet through its indexers and loads the
 * whole used area into a DataTable. It also works out the table range and infers column names and
 * types. ExcelFlexCellProviderCell, shared as the sheet's Cell, reads one cell at a time and turns
 * raw values into int, double, DateTime or string. Both classes work on the same XlsFile and its
 * active sheet, and use 1-based row and column numbers. A number counts as a date when its visible
 * number format matches a date/time regular expression.
 */
using System;
using System.Collections;
using System.Data;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Quest.DataCompare.PL;
using System.Collections.Specialized;
using Quest.DataCompare.PL.Enumerators;
using FlexCel.Core;
using FlexCel.XlsAdapter;

namespace Quest.DataCompare.PLExcel.ExcelFlexCell
{
    public class ExcelFlexCellProviderSheet : CSheet
    {
        private string m_name = string.Empty;
		private XlsFile xFile;
		private int formatId;
		private ExcelProvider m_provider;

		/// <summary>
		/// Looks up the table for the provider's active sheet name in htSheets, and returns null
		/// when no name is set or htSheets is null.
		/// </summary>
		private DataTable ActiveSheet
		{
            get
            {
				if(m_provider.ActiveSheet != string.Empty)
				{
					if(m_provider.htSheets != null)
					{						
						return m_provider.htSheets[m_provider.ActiveSheet] as DataTable;
					}
					else
						return null;
				}
				else
					return null;
            }
		}

		public override string Name
		{
            get
            {
                return xFile.ActiveSheetByName;
            }
		}

		public override int RowCount
		{
			get
			{
				return xFile.RowCount;
			}
		}

        /// <summary>
        /// -1 means not read yet. The sheet indexers set it back to -1 when they change sheet, so
        /// ColCount reads xFile.ColCount again for the new sheet.
        /// </summary>
        private int m_colCount = -1;
		public override int ColCount
		{
			get
			{
                if (m_colCount == -1)
                {
                    m_colCount = xFile.ColCount;
                }
                return m_colCount;
            }
		}
		/// <summary>
		/// The cell reader gets the same XlsFile, so it always reads from whichever sheet is active
		/// here.
		/// </summary>
		public ExcelFlexCellProviderSheet(XlsFile xlsFile)
		{
            if (xlsFile == null)
                throw new ArgumentNullException("");


            this.xFile = xlsFile;
            this.Cell = new ExcelFlexCellProviderCell(xFile);
            m_regexFormat = new System.Text.RegularExpressions.Regex(
                    DateTimeFormatRegexTmpl,
                      RegexOptions.Singleline |
                      RegexOptions.IgnorePatternWhitespace |
                      RegexOptions.IgnoreCase |
                      RegexOptions.ExplicitCapture |
            	    RegexOptions.IgnoreCase |
            	    RegexOptions.ExplicitCapture |
            	    RegexOptions.Compiled |
            	    RegexOptions.Singleline |
            	    RegexOptions.IgnorePatternWhitespace
            	);
		}		

		/// <summary>
		/// Changes the active sheet only when the name differs, and returns this same object. Any
		/// earlier reference to it therefore now sees the new sheet.
		/// </summary>
		public override CSheet this[string SheetName]
		{
			get
			{
				if(xFile.ActiveSheetByName != SheetName)
				{
                    setActiveSheet(SheetName);
                    m_colCount = -1;
				}
				return this;
			}
		}

		/// <summary>
		/// Same as the name indexer, keyed by sheet index; the cached column count is reset only on
		/// an actual change.
		/// </summary>
		public override CSheet this[int SheetId]
		{
			get
			{
				if(xFile.ActiveSheet != SheetId)
				{
					xFile.ActiveSheet = SheetId;
					m_colCount = -1;
				}
				return this;
			}
        }

        /// <summary>
        /// Matches one to three runs of m, d, y, h or s, each followed by at least one character
        /// other than ?, @, %, e, b, m, y, d, brackets or *, or by the end. GetRow(int,int,int)
        /// treats a successful DateTime group as a date format.
        /// </summary>
        private const string DateTimeFormatRegexTmpl = @"(?<DateTime>((m{1,2}|d{1,2}|y{1,4}|h{1,2}|m{1,2}|s{1,2})([^?@%ebmyd\]\[\*]|$)+){1,3})";
		System.Text.RegularExpressions.Match m_match;
        System.Text.RegularExpressions.Regex m_regexFormat;

		/// <summary>
		/// The whole sheet, as GetData(DataSheet) reads it.
		/// </summary>
		public override DataTable GetData()
		{
			return GetData(new DataSheet()).Data;
		}

		/// <summary>
		/// Copies every stored cell into an all-object DataTable, with column 0 holding the 1-based
		/// row number and column n holding sheet column n. It then describes the table range: the
		/// given sheet's range clipped to the used area, or a range detected from the cells when
		/// currentSheet is null.
		/// </summary>
		public override DataSheet GetData(DataSheet currentSheet)
		{
            DataTable xTable = new DataTable();
            xTable.BeginLoadData();

            int maxColumnCount;
            int[] columnCountByRow;

            columnCountByRow = GetColumnCountInEachRow(out maxColumnCount);

			int iColumncount;
            // The <= gives maxColumnCount + 1 columns: index 0 for the row number plus one per
            // sheet column. A last used column of 5 gives columns "0" to "5".
            for (iColumncount = 0; iColumncount <= maxColumnCount; iColumncount++)
            {
                DataColumn xColumn = new DataColumn(iColumncount.ToString(), typeof(object));
                xTable.Columns.Add(xColumn);				
			}

			int itotalRows = RowCount;
            
            object[] temparry = new object[maxColumnCount + 1];
			for(int iRowcount =1; iRowcount<=itotalRows; iRowcount++)
			{
                // The buffer is reused for every row, so it is cleared first; otherwise gaps in
                // this row would keep values from the previous row.
                System.Array.Clear(temparry, 0, temparry.Length);

                //get all cells in the row, and add them into the data row
                temparry[0] = iRowcount;

                int locColCount = columnCountByRow[iRowcount - 1];
                // Only stored cells are visited: ColFromIndex turns the n-th stored cell of the
                // row into its sheet column, so gaps stay null.
                for (int iColumnCount = 1; iColumnCount <= locColCount; iColumnCount++)
                {
                    int columnIndexCell = xFile.ColFromIndex(iRowcount, iColumnCount);
                    // The shared Cell indexer does the value conversion (numbers to int, double or
                    // DateTime, formulas to their result).
                    ExcelFlexCellProviderCell cell = (ExcelFlexCellProviderCell)this.Cell[iRowcount, columnIndexCell];
                    temparry[columnIndexCell] = cell.Value;
				}
				xTable.Rows.Add(temparry);
            }

            xTable.EndLoadData();

            int firstRow = 0;
            int lastRow = RowCount;

            int firstColunm = 0;
            int lastColunm = 0;
            if (currentSheet != null)
			{
                // Given bounds are clipped to RowCount and to the widest used column, so a range
                // past the data shrinks to its edge.
                firstRow = Math.Min(currentSheet.FirstRow, this.RowCount);
                lastRow = Math.Min(currentSheet.LastRow, this.RowCount);

                firstColunm = Math.Min(currentSheet.FirstColumn, maxColumnCount);
                lastColunm = Math.Min(currentSheet.LastColumn, maxColumnCount);

            }
            else
			{
                // A detected table starts at the first 2x2 block of non-empty cells and ends just
                // before the first empty cell to its right; lastRow stays RowCount.
                if (FindTableStart(out firstRow, out firstColunm))
                {
                    FindLastColumn(firstRow, firstColunm, out lastColunm);
                }
            }

            // A given sheet is excluded if it is already marked so or if its range has one row
            // (firstRow == lastRow). A detected table is excluded when no start was found.
            bool isExcluded = currentSheet != null ? 
                              currentSheet.Excluded || firstRow == lastRow : 
                              firstRow == 0 || firstColunm == 0;

            DataSheet retval = new DataSheet(Name, firstRow, lastRow, firstColunm, lastColunm, isExcluded);
            retval.Data = xTable;

            if (currentSheet != null)
            {
                // copy key information
                foreach (int keyCol in currentSheet.KeyColumnsIndexes)
                {
                    // Key columns past the possibly clipped last column are dropped.
                    if (keyCol <= lastColunm)
                        retval.KeyColumnsIndexes.Add(keyCol);

                }
			}

            return retval;
        }

        /// <summary>
        /// Returns the stored-cell count of each row at index row-1, and through maxColumnCount the
        /// highest sheet column used in any row. A row with cells in columns 2 and 7 gives count 2
        /// and column 7.
        /// </summary>
        private int[] GetColumnCountInEachRow(out int maxColumnCount)
        {
            int[] columnCountByRow = new int[RowCount];
            maxColumnCount = 0;

            for (int iRowcount = 1, iIters=RowCount; iRowcount <= iIters; iRowcount++)
            {
                int locColcount = xFile.ColCountInRow(iRowcount);
                int locMaxColumn = xFile.ColFromIndex(iRowcount, locColcount);

                columnCountByRow[iRowcount-1] = locColcount;
                if (locMaxColumn > maxColumnCount)
                {
                    maxColumnCount = locMaxColumn;
                }
            }
            return columnCountByRow;
        }

        /// <summary>
        /// Scans at most the top-left 100 by 100 cells, row by row. The first cell whose right,
        /// lower and lower-right neighbours are all non-empty is the start; otherwise it returns
        /// false with (0, 0).
        /// </summary>
        private bool FindTableStart(out int row, out int column)
        {
            row = 0; 
            column = 0;

            int maxRow = Math.Min(xFile.RowCount, 100);
            int maxCol = Math.Min(xFile.ColCount, 100);

            for (int r = 1; r <= maxRow; r++)
            {
                for (int c = 1; c <= maxCol; c++)
                {
                    if (!IsEmpty(r, c) &&
                        !IsEmpty(r, c + 1) &&
                        !IsEmpty(r + 1, c) &&
                        !IsEmpty(r + 1, c + 1))
                    {
                        row = r;
                        column = c;

                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Only null or an empty string counts as empty; whitespace, zero or false do not.
        /// </summary>
        private bool IsEmpty(int row, int col)
        {
            object v = xFile.GetCellValue(row, col);
            return v == null || ((v is string) && ((string)v == string.Empty));
        }

        /// <summary>
        /// Walks right from the start column and stops before the first empty cell; with no gap,
        /// the row's last used column is the end. Cells in columns 2 to 4 and 6 give lastColumn 4.
        /// </summary>
        private void FindLastColumn(int firstRow, int firstColumn, out int lastColumn)
        {
            int locColcount = xFile.ColCountInRow(firstRow);
            int locMaxColumn = xFile.ColFromIndex(firstRow, locColcount);

            for (int c = firstColumn + 1; c <= locMaxColumn; c++)
            {
                if (IsEmpty(firstRow, c))
                {
                    lastColumn = c - 1;
                    return;
                }
            }
            lastColumn = locMaxColumn;
        }

        /// <summary>
        /// Empty names become Empty_1, Empty_2 and so on in order. Each repeated name then gets _1,
        /// _2 until unused, so [A, A, A] becomes [A, A_1, A_2]. The list is replaced by a new one,
        /// hence ref.
        /// </summary>
        private static void EnsureUniqueColumnNames(ref List<string> cols)
        {
            int i = 0;
            int j = 0;
            while (i < cols.Count)
            {
                if (String.IsNullOrEmpty(cols[i]))
                    cols[i] = "Empty_" + (++j).ToString();
                i++;
            }

            List<string> colsCopy = new List<string>();
            for (int cc = 0; cc < cols.Count; cc++)
            {
                int loopNo = 0;
                string newStr = cols[cc];
                while (colsCopy.Contains(newStr) || (loopNo > 0 && cols.IndexOf(newStr, cc + 1) > 0))
                {
                    newStr = cols[cc] + '_' + (++loopNo).ToString();
                }
                colsCopy.Add(newStr);
            }
            cols = colsCopy;
        }

		/// <summary>
		/// Takes names from the range's first row and infers each column's type from the values
		/// below it. Both are stored as "Name" and "Type" extended properties on the matching
		/// DataTable columns. Columns right of the range lose these tags. DataTable column numbers
		/// equal sheet column numbers because column 0 holds the row number.
		/// </summary>
		public override void FillColumnsInfo(DataSheet sheet)
		{
            // read the first row
            List<string> coumnNames = this.GetRow(sheet.FirstRow, sheet.FirstColumn, sheet.LastColumn);
            EnsureUniqueColumnNames(ref coumnNames);

            BitVector32[] columnsTypesInfo = new BitVector32[coumnNames.Count];

			// DataTable row i holds sheet row i + 1, so starting at index FirstRow skips the
			// header row, and < LastRow ends at sheet row LastRow.
			int locFirstRowIndex = sheet.FirstRow + 1 - 1;
            int locFirstColumnIndex = sheet.FirstColumn + 1 - 1;
			for (int itemRow = locFirstRowIndex; itemRow < sheet.LastRow; itemRow++)
			{
                for (int itemCol = locFirstColumnIndex; itemCol <= sheet.LastColumn; itemCol++)
				{
                    CalcColumnType(ref columnsTypesInfo[itemCol - locFirstColumnIndex], sheet.Data.Rows[itemRow][itemCol]);
				}
			}

            for (int itemCol = locFirstColumnIndex; itemCol <= sheet.LastColumn; itemCol++)
			{
                // Bits are 1 int, 2 double, 4 date and 8 anything else, and Data is their sum.
                // Only ints gives 1, ints with doubles 3, only dates 4. Any other mix, text, or an
                // all-empty column (0) falls to Unknown.
                CommonDatatype colType = columnsTypesInfo[itemCol - locFirstColumnIndex].Data switch
				{
					1 => CommonDatatype.Int, // int
					2 => CommonDatatype.VarChar, // double
					3 => CommonDatatype.VarChar, // int+double
					4 => CommonDatatype.DateTime, // date
                    _ => CommonDatatype.Unknown // Unknown
                };

                sheet.Data.Columns[itemCol].ExtendedProperties["Name"] = coumnNames[itemCol - locFirstColumnIndex];
                sheet.Data.Columns[itemCol].ExtendedProperties["Type"] = colType;
            }

            for (int itemCol = sheet.LastColumn + 1; itemCol < sheet.Data.Columns.Count; itemCol++)
            {
                sheet.Data.Columns[itemCol].ExtendedProperties.Remove("Name");
                sheet.Data.Columns[itemCol].ExtendedProperties.Remove("Type");
            }

            sheet.ColumnInfoIsFilled = true;
		}

        /// <summary>
        /// DBNull cells, left by gaps in GetData, set no flag, so empty cells do not affect a
        /// column's type.
        /// </summary>
        private void CalcColumnType(ref BitVector32 columnTypeInfo, object val)
        {
            if (val is int)
            {
                columnTypeInfo[1] = true;
                return;
            }

            if (val is double)
            {
                columnTypeInfo[2] = true;
                return;
            }

            if (val is DateTime)
            {
                columnTypeInfo[4] = true;
                return;
            }

            if (val != System.DBNull.Value)
		    {
				columnTypeInfo[8] = true;
            }
        }

		/// <summary>
		/// Fills targetTable from the sheet range. Headers come from the row above minRow, and each
		/// cell goes into the target column whose Caption equals its header. Values are converted
		/// by that column's type, and empty cells become 0, an empty string or DateTime.MinValue.
		/// Reading stops at the first empty row, and rows before firstDataRow are read but not
		/// added.
		/// </summary>
		public override void LoadTable(DataTable targetTable, int minRow, int minCol, int maxRow, int maxCol)
		{
			if(minRow < 1 || minCol < 1 || maxRow < 1 || maxCol < 1)
			{
				throw new ArgumentOutOfRangeException("parameter should not be less than 1");
			}
			if (targetTable == null || targetTable.Columns.Count == 0)
			{
				return;
			}

            double floatValue;

			object[] rowValue = new object[maxCol - minCol + 1];
			int row = minRow;
			int col = minCol;
			int i=0;
			int locColIndex = 0;

			//find column names
			string[] columnNames = new string[maxCol-minCol+1];
			int j = 0;

			for (int colIndex = minCol; colIndex <= maxCol; colIndex++)
			{
				object o = xFile.GetCellValue(minRow-1, colIndex, ref locColIndex);
				if (o != null)
				{
					columnNames[colIndex - minCol] = o.ToString();
				}
				else
				{
					// Headers with no value are named Empty0, Empty1 and so on, left to right.
					columnNames[colIndex - minCol] = "Empty" + j.ToString();
					j++;
				}
			}


			for( ; row<=maxRow; row++)
			{
                if (xFile.IsEmptyRow(row))
					break;

				col = minCol;
                i = 0;

                for (; col <= maxCol; col++)
				{
					object strValue;
                    
					strValue = xFile.GetCellValue(row, col, ref locColIndex);
                    int locTargetTableColIndex = GetColumnIndex(columnNames[col - minCol], targetTable.Columns);
					if (strValue!=null)
					{
                        switch (targetTable.Columns[locTargetTableColIndex].DataType.Name.ToLowerInvariant())
                        {
                            case "int32":
                            case "int16":
                                rowValue[locTargetTableColIndex] = Convert.ToInt32(strValue);
                                break;
                            case "int64":
                                rowValue[locTargetTableColIndex] = Convert.ToInt64(strValue);
                                break;
                            case "string":
                                rowValue[locTargetTableColIndex] = strValue.ToString();
                                break;
                            case "double":
                                // Text that does not parse as a number leaves the cell null for a
                                // double column.
                                if (double.TryParse(strValue.ToString(), out floatValue))
                                    rowValue[locTargetTableColIndex] = Convert.ToDouble(strValue);
                                break;
                            case "datetime":
                                // A numeric value is read as an OLE Automation date serial and
                                // turned into a DateTime; any other value is stored as read.
                                if (double.TryParse(strValue.ToString(), out floatValue))
                                    strValue = DateTime.FromOADate(floatValue);

                                rowValue[locTargetTableColIndex] = strValue;

                                break;
                            default:
                                rowValue[locTargetTableColIndex] = strValue.ToString();
                                break;
                        }
					}
					else
					{						
                        switch (targetTable.Columns[locTargetTableColIndex].DataType.Name.ToLowerInvariant())
                        {
                            case "int32":
                            case "int16":
                            case "int64":
                                rowValue[locTargetTableColIndex] = 0;
                                break;
                            case "string":
                                rowValue[locTargetTableColIndex] = string.Empty;
                                break;
                            case "double":
                                rowValue[locTargetTableColIndex] = 0;
                                break;
                            case "datetime":
                                rowValue[locTargetTableColIndex] = DateTime.MinValue;
                                break;
                            default:
                                rowValue[locTargetTableColIndex] = string.Empty;
                                break;
						}
					}

					i++;
				}
				if (row >= this.firstDataRow)
				{
					targetTable.Rows.Add(rowValue);
				}
				// The same buffer is reused for the next row, so it is cleared after the row is
				// added.
				for (int j2 = 0; j2 <= rowValue.Length - 1; j2++)
				{
					rowValue[j2] = null;
				}
			}
		}

		/// <summary>
		/// Returns the index of the first column whose Caption equals p, or -1 when none does.
		/// </summary>
		private int GetColumnIndex(string p, DataColumnCollection dataColumnCollection)
		{
			for (int i = 0; i <= dataColumnCollection.Count-1; i++)
			{
				if (dataColumnCollection[i].Caption == p)
				{
					return i;
				}
			}
			return -1;
		}
		
		/// <summary>
		/// Returns one List&lt;object&gt; of string values per row until the first empty row or
		/// maxRow. Empty cells become empty strings.
		/// </summary>
		public override ArrayList LoadTable(int minRow, int minCol, int maxRow, int maxCol)
		{
			if(minRow < 1 || minCol < 1 || maxRow < 1 || maxCol < 1)
			{
				throw new ArgumentOutOfRangeException("parameter should not be less than 1");
			}
            ArrayList allVal = new ArrayList();
			int row = minRow;
			int col = minCol;
			int i=0;

			for( ; row<=maxRow; row++)
			{
                if (xFile.IsEmptyRow(row))
					break;

				col = minCol;
				List<object> rowData = new List<object>();

				while(true)
				{
					// The row ends when col reaches maxCol, so columns minCol to maxCol - 1 are
					// read.
					if(col >= maxCol)
					{
						allVal.Add(rowData);
						break;
					}
					
					object strValue;

                    strValue = xFile.GetCellValue(row, col, ref i);
					if (strValue!=null)
					{
                        rowData.Add(strValue.ToString());
					}
					else
					{
                        rowData.Add(string.Empty);
					}
                    col++;
				}
			}
			return allVal;
		}

		public override List<string> GetRow(int row)
		{			
			if(row < 1)
			{
				throw new ArgumentOutOfRangeException("parameter should not be less than 1");
			}
			// Reads columns 1 to 255 of the row.
			return GetRow(row,1,255);
		}
        
        public override int FirstRow()
		{
            // Rows are checked from 1 up to and including RowCount, and 0 means no non-empty
            // row was found.
            for (int rowIndex = 1; rowIndex <= xFile.RowCount; rowIndex++)
            {
                if (!xFile.IsEmptyRow(rowIndex))
                    return rowIndex;
			}
			return 0;
		}

        /// <summary>
        /// Scans column by column, top to bottom in each, and returns the first 1-based column
        /// holding any non-null value, or 0.
        /// </summary>
        public override int FirstColumn()
        {
            for (int cellIdx = 0; cellIdx < xFile.ColCount; cellIdx++ )
            {
                for (int rowIdx = 0; rowIdx < xFile.RowCount; rowIdx++)
                {
                    if (xFile.GetCellValue(rowIdx + 1, cellIdx + 1) != null)
                        return cellIdx + 1;
                }
            }
            return 0;
        }

		public override int FirstColInRow(int row)
		{
			if(row < 1)
			{
				throw new ArgumentOutOfRangeException("parameter should not be less than 1");
			}

            for (int i = 1; i <= xFile.ColCount; i++)
			{
                // formatId only serves as GetCellValue's by-ref argument; its value is not read
                // afterwards.
                object cellValue = xFile.GetCellValue(row, i, ref formatId);
				if (cellValue != null)
				{
					return i;
				}
			}

			return 0;
		}

		/// <summary>
		/// Returns the cells of the first non-empty row only, from column 1 to that row's last used
		/// column, with empty cells as empty strings.
		/// </summary>
		public override ArrayList LoadFirstRow()
		{
            ArrayList allVal = new ArrayList();
            int maxRow = xFile.RowCount;
			int firstRow = FirstRow();

			for (int row = firstRow; ((maxRow == -1) || (row <= maxRow)); row++)
			{
                if (xFile.IsEmptyRow(row))
                    break;

				for(int col=1; col <= xFile.ColFromIndex(row, xFile.ColCountInRow(row)); col++)
				{
					object strValue;
                    strValue = xFile.GetCellValue(row, col, ref formatId);
					if (strValue!=null)
					{
						allVal.Add(strValue.ToString());
					}
					else
					{
						allVal.Add(string.Empty);
					}
				}
				// The loop always ends after one row.
				break;
			}
			return allVal;
		}

		public override int ColCountInRow(int row)
		{			
			if(row < 1)
			{
				throw new ArgumentOutOfRangeException("parameter should not be less than 1");
			}
            return xFile.ColCountInRow(row);
		}

		/// <summary>
		/// Returns null for an empty row; otherwise it returns cells from startCol to the row's
		/// last used column, with empty cells as empty strings.
		/// </summary>
		public override List<string> GetRow(int row, int startCol)
		{	
			if(row < 1 || startCol < 1)
			{
				throw new ArgumentOutOfRangeException("parameter should not be less than 1");
			}
			List<string> res = new List<string>();

            if (xFile.IsEmptyRow(row))
                return null;

            for (int i = startCol; i <= xFile.ColFromIndex(row, xFile.ColCountInRow(row)); i++)
			{
				object cellVal = null;
                cellVal = xFile.GetCellValue(row, i, ref formatId);
				if (cellVal!=null)
				{
					res.Add(cellVal.ToString());
				}
				else
				{
					res.Add(string.Empty);
				}				
			}
			return res;
		}

		/// <summary>
		/// Bad arguments give an empty list, and an empty row gives endcol - startCol + 1 empty
		/// strings, so callers get one entry per requested column. Numbers whose visible format
		/// matches the date pattern are returned as DateTime text.
		/// </summary>
		public override List<string> GetRow(int row,int startCol,int endcol)
		{
            if (row < 1 || startCol < 1 || endcol < 1)
			{
                return new List<string>();
			}
            List<string> res = new List<string>();

            if (xFile.IsEmptyRow(row))
            {
                List<string> emptyList = new List<string>();
                for (int i = 0; i < endcol - startCol + 1; i++)
                {
                    emptyList.Add(string.Empty);
                }
                return emptyList;
            }

			for (int i = startCol; i <= endcol; i++)
			{
				object cellVal=null;
                cellVal = xFile.GetCellValue(row, i, ref formatId);

				TCellType type = TExcelTypes.ObjectToCellType(cellVal);
				string cellType = type.ToString();

				if (cellType == TCellType.Number.ToString())
				{
                    TFlxFormat format = xFile.GetCellVisibleFormatDef(row, i);
					if (!string.IsNullOrEmpty(format.Format))
					{
                        // The format is lowercased before matching; the regex also ignores case.
                        m_match = m_regexFormat.Match(format.Format.ToLowerInvariant());
                        if (m_match.Success && m_match.Groups["DateTime"].Success)
                        {
							double val = (double)cellVal;
							DateTime dVal = DateTime.FromOADate(val);
							cellVal = dVal;
						}
					}
				}
				if (cellVal!=null)
				{
					res.Add(cellVal.ToString());
				}
				else
				{
					res.Add(string.Empty);
				}	
			}
			return res;
		}
		private void setActiveSheet(string sheetname)
		{			
            xFile.ActiveSheetByName = sheetname;
		}
	}

    /// <summary>
    /// Reads one cell of the active sheet per indexer call. The last position is cached, so asking
    /// again for the same cell returns the stored Value and Type without reading the file.
    /// </summary>
    public class ExcelFlexCellProviderCell : CCell
    {
        /// <summary>
        /// Unlike the sheet's pattern, month runs here may be up to five letters and day runs up to
        /// four.
        /// </summary>
        private const string DateTimeFormatRegexTmpl = @"(?<DateTime>((m{1,5}|d{1,4}|y{1,4}|h{1,2}|m{1,2}|s{1,2})([^?@%ebmyd\]\[\*]|$)+){1,3})";

		private XlsFile xFile;
		private object m_value;
		public override object Value
		{
			get { return m_value;}
		}

		private string m_type;
		public override string Type
		{
			get { return m_type;}
		}

		private TCellType m_nativeType;
		public TCellType NativeType
		{
			get { return m_nativeType; }
		}

        System.Text.RegularExpressions.Match m_match;
        System.Text.RegularExpressions.Regex m_regexFormat;


        public ExcelFlexCellProviderCell(XlsFile xlsFile)
		{
            if (xlsFile == null)
                throw new ArgumentNullException("");


            this.xFile = xlsFile;
            m_regexFormat = new System.Text.RegularExpressions.Regex(
                    DateTimeFormatRegexTmpl,
                      RegexOptions.Singleline |
                      RegexOptions.IgnorePatternWhitespace |
                      RegexOptions.IgnoreCase |
                      RegexOptions.ExplicitCapture |
            	    RegexOptions.IgnoreCase |
            	    RegexOptions.ExplicitCapture |
            	    RegexOptions.Compiled |
            	    RegexOptions.Singleline |
            	    RegexOptions.IgnorePatternWhitespace
            	);
		}

        /// <summary>
        /// -1 means no cell has been read yet.
        /// </summary>
        private int m_row = -1;
        private int m_col = -1;

        public override CCell this[int row, int col]
        {
            get 
            {
                if (m_row == row && m_col == col)
                {
                    return this;
                }
                m_row = row;
                m_col = col;

                getValue();
                return this;
            }
        }


        /// <summary>
        /// A number becomes a DateTime when its format matches the pattern. Otherwise a whole
        /// number within Int32 range becomes int (42.0 to 42), and any other number, like 2.5,
        /// stays double with Type "Double". Strings go through CheckIfStringIsNumber, and formulas
        /// are replaced by their result as text, then checked the same way.
        /// </summary>
        protected override void getValue()
        {
            int locColIndex = 0;
            m_value = xFile.GetCellValue(m_row, m_col, ref locColIndex);
            m_nativeType = FlexCel.Core.TExcelTypes.ObjectToCellType(m_value);
            m_type = m_nativeType.ToString();
            if (m_nativeType == TCellType.Number)
            {
                double numberValue = (double)m_value;

                bool conversionNeeded = true;
                
                TFlxFormat format = xFile.GetCellVisibleFormatDef(m_row, m_col);
                if (!string.IsNullOrEmpty(format.Format))
                {
                    m_match = m_regexFormat.Match(format.Format);
                    if (m_match.Success)
                    {
                        conversionNeeded = false;
                        if (m_match.Groups["DateTime"].Success)
                        {
                            m_type = "DateTime";
                            m_value = DateTime.FromOADate((double)m_value);
                        }
                    }
                }

                if (conversionNeeded)
                {
                    // % 1 == 0 finds whole numbers; the range check keeps the int cast from
                    // overflowing.
                    if (numberValue % 1 == 0 && numberValue >= Int32.MinValue && numberValue <= Int32.MaxValue)
                    {
                        m_value = (int)numberValue;
                    }
                    else
                    {
                        m_type = "Double";
                    }
                }
                return;
            }

            if (m_nativeType == TCellType.String)//string
            {
                CheckIfStringIsNumber();
                return;
            }

            if (m_nativeType == TCellType.DateTime)//datetime
            {
                // The cast requires the stored value to be a double date serial.
                m_value = DateTime.FromOADate((double)m_value);
                return;
            }

            if (m_nativeType == TCellType.Formula)
            {
                m_type = "String";
                // Convert.ToString gives an empty string for a null result, and Type stays
                // "String" unless the text parses as a number.
                m_value = Convert.ToString(((TFormula)m_value).Result);
                this.CheckIfStringIsNumber();
            }
        }

        /// <summary>
        /// Text that parses as a number in the current culture is replaced by an int with Type
        /// "Number" when it is whole and in Int32 range, else by a double with Type "Double". E.g.
        /// "12" becomes 12. Other text is left as it is.
        /// </summary>
        private void CheckIfStringIsNumber()
        {
            double numberValue;
            if (double.TryParse(m_value.ToString(), out numberValue))
            {
                if (numberValue % 1 == 0 && numberValue >= Int32.MinValue && numberValue <= Int32.MaxValue)
                {
                    m_type = "Number";
                    m_value = (int)numberValue;
                }
                else
                {
                    m_type = "Double";
                    m_value = numberValue;
                }
            }
        }
    }
}
