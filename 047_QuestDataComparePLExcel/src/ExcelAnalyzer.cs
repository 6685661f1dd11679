/*
 * Finds the data block on an Excel sheet, infers a type name for each of its columns and turns the
 * block into a typed DataTable, working through the provider that Connect opens. GetTypedColumns
 * calls getRange, which either scans the sheet for the block or, after SetMinRowCol, copies the
 * bounds from a matching DataSheet. The bounds are kept in minRow, minCol, maxRow and maxCol.
 * GetTypedColumns also caches each sheet's column-to-type map in dictionary, and GetEmptyTable
 * reads that map. So for a given sheet, GetTypedColumns must run before GetEmptyTable or GetTable,
 * and GetTable uses the bounds left by the most recent getRange call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Quest.DataCompare.PL;
using System.Data;

namespace Quest.DataCompare.PLExcel
{
    #region ExcelAnalyzer

    public class ExcelAnalyzer
        {

        #region Constructors

        /// <summary>
        /// The analyzer always works through a FlexCel-backed provider built with overwrite turned
        /// off.
        /// </summary>
        public ExcelAnalyzer(bool AllowOverwrite, ExcelProviderTypes type)
        {
            m_excelProv = new ExcelFlexCell.ExcelFlexCellProvider(false);
        }

        #endregion

        #region Public Methods

        public void Disconnect()
        {
            m_excelProv.CloseFile();
        }

        public void Connect(string FileName)
        {
            m_excelProv.OpenFile(FileName);
        }

        /// <summary>
        /// Copies the provider's sheet names into a typed list; the foreach casts each ArrayList
        /// element to string.
        /// </summary>
        public List<string> GetSheetsNames()
        {
            List<string> SheetsListOfNames = new List<string>();
            foreach (string val in m_excelProv.Sheets())
            {
                SheetsListOfNames.Add(val);
            }

            return SheetsListOfNames;
        }
              

        /// <summary>
        /// Drops every cached column map, so GetEmptyTable and GetTable fail for a sheet until
        /// GetTypedColumns runs for it again.
        /// </summary>
        public void DictionaryReset()
        {
            dictionary = new Dictionary<string, Dictionary<string, string>>();
        }

        /// <summary>
        /// Returns a map from header name to type name for the sheet's data block, inferring each
        /// type from the data cells under the header.
        /// </summary>
        public Dictionary<string, string> GetTypedColumns(string SheetName)
        {              
            Dictionary<string, string> retVal = new Dictionary<string, string>();
            getRange(SheetName);
            // A zero bound means getRange found no block or the sheet's DataSheet is marked
            // Excluded; the empty map returned here is not cached.
            if (minRow == 0 || minCol == 0) return retVal;
            CSheet Sheet = m_excelProv.Sheet[SheetName];
            // The header is the first row of the block, and NoRepeatColumns suffixes repeated
            // names in place (for example A, A becomes A, A_1) so they can serve as dictionary
            // keys.
            List<string> Columns = Sheet.GetRow(minRow, minCol, maxCol);
            Columns = m_excelProv.NoRepeatColumns(Columns);
            int emptyCols = 0;
            // _minCol walks the sheet columns in step with the header names, starting at the
            // block's first column and rising by one per name.
            int _minCol = minCol;
            foreach (string colName in Columns)
            {
                string curType = string.Empty;
                // Each cell type seen in the column sets its own bit: number 1, double 2, datetime
                // 4, timespan 8, string 16; empty and unknown types set none.
                BitVector32 TypeConverted = new BitVector32(0);
                // The scan runs over the block's data rows, from the row below the header row to
                // maxRow.
                for (int i = minRow + 1; i <= maxRow; i++)
                {
                    switch (Sheet.Cell[i, _minCol].Type.ToLowerInvariant())
                    {
                        case "number":
                            TypeConverted[1] = true;
                            break;
                        case "double":
                            TypeConverted[2] = true;
                            break;
                        case "datetime":
                            TypeConverted[4] = true;
                            break;
                        case "timespan":
                            TypeConverted[8] = true;
                            break;
                        case "string":
                            TypeConverted[16] = true;
                            break;
                        case "empty":
                        default:
                            break;
                    }
                }
                // The bit sum picks the type: numbers alone give 1, Number; doubles alone or mixed
                // with numbers give 2 or 3, Double; dates with timespans give 12, DateTime. Any
                // mix including text, any other mix, and a wholly empty column (0) fall to String.
                // Example: cells 5, 2.5 and a blank set 1|2 = 3, so Double.
                switch (TypeConverted.Data)
                {
                    case 1 :
                        // The enum name Number is lowercased by GetEmptyTable and mapped there to
                        // Int32.
                        curType = FlexCel.Core.TCellType.Number.ToString();
                        break;
                    case 2:
                        curType = "Double";
                        break;
                    case 3:
                        curType = "Double";
                        break;
                    case 4:
                        curType = "DateTime";
                        break;
                    case 8:
                        curType = "TimeSpan";
                        break;
                    case 12:
                        curType = "DateTime";
                        break;
                    default:
                        curType = "String";
                        break;
                }
                _minCol++;
                // Blank header names become Empty0, Empty1 and so on in order; Dictionary.Add
                // throws if two keys still collide.
                retVal.Add(string.IsNullOrEmpty(colName) ? "Empty" + emptyCols++ : colName, curType);
                }
 
            // Only the first successful map per sheet is stored; a later call returns fresh
            // results, but the cache is unchanged until DictionaryReset.
            if (!dictionary.ContainsKey(SheetName))
            {
                dictionary.Add(SheetName, retVal);
            }
            return retVal;
    }

        /// <summary>
        /// Reads header names from any row and column range; blank names are numbered Empty0,
        /// Empty1 as in GetTypedColumns, but repeated names are kept as read, with no suffixes.
        /// </summary>
        public List<string> GetColumns(string SheetName,int row, int firstCol, int lastCol)
        {
            List<string> retVal = new List<string>();
            List<string >Columns=m_excelProv.Sheet[SheetName].GetRow(row, firstCol, lastCol);
            int emptyNames=0;
            foreach (string colName in Columns)
                if (string.IsNullOrEmpty(colName))
                    retVal.Add("Empty" + emptyNames++);
                else
                    retVal.Add(colName);
            return retVal;
        }

        /// <summary>
        /// Builds an empty DataTable from the cached type names: number becomes Int32, double
        /// becomes Double, datetime becomes DateTime, and string, timespan or anything else becomes
        /// String. The sheet must already be in dictionary and every name in colNames must be a key
        /// of its map, or the indexers throw KeyNotFoundException.
        /// </summary>
        public DataTable GetEmptyTable(string TableName, List<string> colNames)
        {
            DataTable dt = new DataTable(TableName);
            Dictionary<string, string> dictionaryColumns = dictionary[TableName]; 
           
            foreach (string colname in colNames)
            {
                switch (dictionaryColumns[colname].ToLowerInvariant())
                {
                    case "string":
                        dt.Columns.Add(colname, System.Type.GetType("System.String"));
                        break;
                    case "datetime":
                        dt.Columns.Add(colname, System.Type.GetType("System.DateTime"));
                        break;
                    case "number":
                        dt.Columns.Add(colname, System.Type.GetType("System.Int32"));
                        break;
                    case "double":
                        dt.Columns.Add(colname, System.Type.GetType("System.Double"));
                        break;
                    default:
                        dt.Columns.Add(colname, System.Type.GetType("System.String"));
                        break;
                }
            }
            return dt;
        }

        /// <summary>
        /// ExtendedProperties.Add throws on an existing key, so an existing entry is overwritten
        /// through the indexer instead.
        /// </summary>
        private void addProperty(DataTable dt, string propName, int propVal)
        {
            if (dt.ExtendedProperties.Contains(propName))
            {
                dt.ExtendedProperties[propName] = propVal;
            }
            else
            {
                dt.ExtendedProperties.Add(propName, propVal);
            }
        }

        public DataSheet LoadSheet(string tableName, DataSheet sheet)
        {
            return m_excelProv.Sheet[tableName].GetData(sheet);
        }

        public void FillColumnsInfo(string tableName, DataSheet sheet)
        {
            m_excelProv.Sheet[tableName].FillColumnsInfo(sheet);
        }

        public ArrayList GetRangeList(string TableName)
        {
            ArrayList retVal = new ArrayList();
            retVal = m_excelProv.Sheet[TableName].GetRangeList();
            return retVal;
        }
        #endregion

        #region private

        /// <summary>
        /// Loads the block's rows below the header into the typed table using the bounds from the
        /// last getRange call, so GetTypedColumns for the same sheet should run first.
        /// </summary>
        public DataTable GetTable(string TableName, List<string> m_Columns)
        {
            DataTable retVal = GetEmptyTable(TableName, m_Columns);
            m_excelProv.Sheet[TableName].LoadTable(retVal, minRow + 1, minCol, maxRow, maxCol);
            return retVal;
        }
       
        private void getRange(int SheetId)
        {
            getRange(m_excelProv.Sheet[SheetId].Name);
        }

        /// <summary>
        /// A cell counts as filled when it exists and holds a value other than null or an empty
        /// string; numbers, including 0, count as filled.
        /// </summary>
        private bool cellNotEmpty(CCell cell)
        {
            bool retVal = cell != null &&
            cell.Value != null &&
            (cell.Value is string ? (string)cell.Value != string.Empty : true);
            return retVal;
        }

        /// <summary>
        /// One-based sheet coordinates of the block last found by getRange; 0 means no block.
        /// </summary>
        int minRow = 0;
        int minCol = 0;
        int maxRow = 0;
        int maxCol = 0;
        /// <summary>
        /// When set through SetMinRowCol, holds DataSheet entries whose stored bounds replace the
        /// sheet scan in getRange.
        /// </summary>
        ArrayList m_DataSheets=null;
        /// <summary>
        /// Maps a sheet name to its column-name-to-type-name map; GetTypedColumns fills it and
        /// GetEmptyTable reads it.
        /// </summary>
        Dictionary<string, Dictionary<string, string>> dictionary = new Dictionary<string, Dictionary<string, string>>();
        private void getRange(string SheetName)
        {
            if (m_DataSheets == null)
            {
                CSheet Sheet = m_excelProv.Sheet[SheetName];

                // The bounds are cleared first, so a sheet with no block reports zeros rather than
                // the previous sheet's values.
                minRow = 0;
                minCol = 0;
                maxRow = 0;
                maxCol = 0;

                int r = 0;
                int c = 0;
                bool firstFound = false;

                int rowCount = Sheet.RowCount;
                int colCount = Sheet.ColCount;

                //first left up corner
                for (r = 1; r < rowCount; r++)
                {
                    // The top-left corner is the first cell, scanning row by row from (1,1), whose
                    // right, lower and lower-right neighbours are also filled. A 2x2 filled square
                    // is therefore needed, and a lone label or a single row or column of data is
                    // passed over.
                    for (c = 1; c < colCount; c++)
                    {
                        if (cellNotEmpty(Sheet.Cell[r, c]) &&
                            cellNotEmpty(Sheet.Cell[r, c + 1]) &&
                            cellNotEmpty(Sheet.Cell[r + 1, c]) &&
                            cellNotEmpty(Sheet.Cell[r + 1, c + 1])
                            )
                        {
                            minRow = r;
                            minCol = c;
                            firstFound = true;
                            break;
                        }
                    }
                    if (firstFound) break;
                }

                // Here r and c still hold the corner. The last row is the one above the first
                // empty cell going down the corner's column, or RowCount if none is empty, so a
                // blank in the first column ends the block even if other columns continue.
                if (minRow != 0 && minCol != 0)
                {
                    firstFound = false;
                    for (; r <= rowCount; r++)
                    {
                        if (!cellNotEmpty(Sheet.Cell[r, c]))
                        {
                            maxRow = r - 1;
                            firstFound = true;
                            break;
                        }
                    }
                    if (!firstFound)
                        maxRow = rowCount;

                    // The last column is the one before the first column, from the corner
                    // rightwards, that has no filled cell in rows minRow to maxRow; hasCell stays
                    // true only for such a column. Example: filled cells B2:D5 with column E empty
                    // give minRow 2, minCol 2, maxRow 5, maxCol 4.
                    firstFound = false;
                    for (; c <= colCount; c++)
                    {
                        bool hasCell = true;
                        for (int i = minRow; i <= maxRow; i++)
                        {
                            if (cellNotEmpty(Sheet.Cell[i, c]))
                            {
                                hasCell = false;
                                break;
                            }
                        }
                        if (hasCell)
                        {
                            maxCol = c - 1;
                            firstFound = true;
                            break;
                        }
                        hasCell = true;
                    }
                    if (!firstFound)
                    {
                        maxCol = colCount;
                        return;
                    }
                }
            }
            else
            {
                // With DataSheet bounds available, the entry whose name matches makes the sheet
                // active in the provider and supplies the bounds; an Excluded entry zeroes them,
                // so GetTypedColumns returns an empty map.
                foreach (DataSheet val in m_DataSheets)
                {
                    if (val.SheetName == SheetName)
                    {
                        m_excelProv.ActiveSheet = SheetName;
                        minCol = val.FirstColumn;
                        minRow = val.FirstRow;
                        maxCol = val.LastColumn;
                        maxRow = val.LastRow;
                        if (val.Excluded)
                        {
                            minCol = 0;
                            minRow = 0;
                            maxCol = 0;
                            maxRow = 0;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Once a non-null list is set, every later getRange call uses its entries instead of
        /// scanning; setting null brings the scan back.
        /// </summary>
        public void SetMinRowCol(ArrayList dslist)
        {
            this.m_DataSheets = dslist;
        }

        public bool ConnectionIsOpen
        {
            // Reports false instead of throwing when no provider exists.
            get { return m_excelProv != null ? m_excelProv.ConnectionIsOpen : false; }
        }
        #endregion

        #region Private Fields

        private ExcelProvider m_excelProv;

        #endregion
    }
    #endregion
}
