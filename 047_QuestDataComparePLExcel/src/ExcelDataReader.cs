using System;
using System.Collections.Generic;
using System.Data;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Enumerators;
using System.Collections;
using System.Data.Common;

namespace Quest.DataCompare.PLExcel
{
    /// <summary>
    /// Excel data reader
    /// </summary>
    public class ExcelDataReader : DbDataReader
    {
        private ExcelConnection m_connection;
        private ExcelAnalyzer analyzer;

        ExcelObjectWithColumns m_table;

        private DataTable m_data;
        private DataRow m_Row;
        private DataRow[] m_rows;
        private int curRec = 0;

        private bool m_firstread = true;

        /// <summary>
        /// Construction
        /// </summary>
        /// <param name="conn">Excel connection</param>
        /// <param name="query">Query</param>
        /// <param name="obj"></param>
        public ExcelDataReader(ExcelConnection conn, string query, ExcelObjectWithColumns obj)
        {
            m_connection = conn;
            analyzer = conn.Analyzer;
            m_table = obj;

            // The sheet and its column info load on first use only; ServerExcel clears Data to
            // force a reload.
            if (m_table.DataSheet.Data == null)
            {
                m_table.DataSheet = analyzer.LoadSheet(m_table.Name, m_table.DataSheet);
                analyzer.FillColumnsInfo(m_table.Name, m_table.DataSheet);
            }

            // The first data row is one past the 0-based header row, and LastRow is inclusive.
            int FirstRow = m_table.DataSheet.FirstRow - 1;
            int firstLoadedRow = FirstRow + 1;
            int LastRow = m_table.DataSheet.LastRow - 1;

            // Column bounds stay as given, because the -1 and +1 cancel.
            int firstColumn = m_table.DataSheet.FirstColumn - 1 + 1;
            int lastColumn = m_table.DataSheet.LastColumn - 1 + 1;

            // The pair's source or target filter is chosen by which side this table is.
            string rowFilter = m_table == m_table.PairObject.Source ? m_table.PairObject.CustomFilterSource : m_table.PairObject.CustomFilterTarget;
            bool needFilter = !String.IsNullOrEmpty(rowFilter);
            string orderBy;
            HashSet<string> notComparedColumns = new HashSet<string>();
            // Add all columns which will be shown in grid and we will be need to before or after smart comparison
            List<string> columns = GetColumns(needFilter, out orderBy, notComparedColumns);

            m_data = new DataTable(m_table.Name);
            foreach (string columnName in columns)
            {
                string adjustedColumnName = columnName;
                // Duplicate names get "1" appended until unique, so "A","A","A" become
                // "A","A1","A11".
                while (m_data.Columns.Contains(adjustedColumnName))
                {
                    adjustedColumnName += "1";
                }

                CommonDatatype datatype = ((ObjectColumn)m_table.Columns[columnName]).GetCompatibleType();
                m_data.Columns.Add(adjustedColumnName, Quest.DataCompare.PL.Column.CommonDatatypeToType(datatype));
            }

            // Load current spreadsheet.
            m_data.BeginLoadData();

            // Column positions are resolved once, against the header row's "Name" extended
            // property.
            int[] columnsIndexesInDataSource = GetColumnIndexesInDataSource(columns, FirstRow, firstColumn, lastColumn);
            for (int i = firstLoadedRow; i <= LastRow; i++)
            {
                DataRow copyRow = m_data.NewRow();
                DataRow fromRow = m_table.DataSheet.Data.Rows[i];
                for (int j = 0; j < columns.Count; j++)
                {
                    // A column not found in the sheet maps to index 0 by default.
                    copyRow[j] = fromRow[columnsIndexesInDataSource[j]];
                }
                m_data.Rows.Add(copyRow);
            }

            m_data.EndLoadData();

            // Filter and sort run before the extra filter-only columns are dropped, so the filter
            // can use them.
            m_rows = m_data.Select(rowFilter, orderBy);

            for (int j = 0; j < m_data.Columns.Count; j++)
            {
                if (notComparedColumns.Contains(m_data.Columns[j].ColumnName))
                {
                    // j is decremented so the column shifted into the removed slot is still
                    // checked.
                    m_data.Columns.RemoveAt(j--);
                }
            }
        }

        /// <summary>
        /// Key columns come first in compare order, then other compared columns; non-compared
        /// columns are added only when a filter needs them.
        /// </summary>
        private List<string> GetColumns(bool needFilter, out string orderBy, HashSet<string> notComparedColumns)
        {
            List<string> columns = new List<string>();
            int insertPosition = 0;
            orderBy = String.Empty;

            foreach (ColumnPair columnPair in m_table.PairObject.ColumnPairs)
            {
                if (!columnPair.NeedCompare)
                {
                    continue;
                }

                ExcelColumn column = (ExcelColumn)(m_table == m_table.PairObject.Source ? columnPair.Source : columnPair.Target);

                if (columnPair.IsKeyColumn)
                {
                    columns.Insert(insertPosition, column.Name);
                    insertPosition++;

                    // orderBy lists the key columns in order and ascending, comma-separated; with
                    // no keys it stays empty and Select keeps table order.
                    orderBy += column.Name + ',';
                }
                else
                {
                    columns.Add(column.Name);
                }
            }

            if (needFilter)
            {
                foreach (ExcelColumn column in m_table.Columns.Values)
                {
                    if (!columns.Contains(column.Name))
                    {
                        columns.Add(column.Name);
                        notComparedColumns.Add(column.Name);
                    }
                }
            }

            orderBy = orderBy.TrimEnd(',');
            return columns;
        }

        private int[] GetColumnIndexesInDataSource(List<string> columns, int columnsRowIndex, int firstCol, int lastCol)
        {
            int[] indexesInDataSource = new int[columns.Count];
            for( int i = 0; i < columns.Count; i++ )
            {
                for( int j = firstCol; j <= lastCol; j++ )
                {
                    if( (string)m_table.DataSheet.Data.Columns[j].ExtendedProperties["Name"] == columns[i] )
                    {
                        indexesInDataSource[i] = j;
                        break;
                    }
                }
            }		

            return indexesInDataSource;
        }

        #region DbDataReader implementation

        /// <summary>
        /// Reads the next record
        /// </summary>
        /// <returns>True if record was read successfully</returns>
        public override bool Read()
        {
            if (m_firstread == true)
            {
                if (m_rows.Length < 1)
                {
                    return false;
                }
                // The first read takes row 0; the branch differs from the general path only for an
                // empty result.
                m_Row = m_rows[curRec++];
                m_firstread = false;
                return true;
            }

            if (curRec >= m_rows.Length)
            {
                return false;
            }

            m_Row = m_rows[curRec++];
            return true;
        }

        /// <summary>
        /// Returns values of the columns of the current row
        /// </summary>
        /// <param name="values">Target array</param>
        /// <returns>Values of the columns of the current row</returns>
        public override int GetValues(object[] values)
        {
            if (m_Row == null)
            {
                // Assigning the parameter does not reach the caller; the caller's array is
                // unchanged.
                values = null;
                return 0;
            }
            object[] values1 = m_Row.ItemArray;
            for (int i = 0; i < values1.Length; i++)
            {
                // values must be at least as long as the row or indexing throws; the return value
                // is the array length, not the number copied.
                values[i] = values1[i];
            }
            return values.Length;
        }

        /// <summary>
        /// Closes the reader
        /// </summary>
        public override void Close()
        {
            m_data = null;
            m_rows = null;
        }

        /// <summary>
        /// Columns count
        /// </summary>
        public override int FieldCount
        {
            // After Close, m_data is null and this throws.
            get { return m_data.Columns.Count; }
        }

        /// <summary>
        /// Returns value of table cell with coordinates ordinal.i
        /// </summary>
        /// <param name="ordinal">Cell column index</param>
        /// <returns>I</returns>
        public override object this[int ordinal]
        {
            get
            {
                if (m_Row == null)
                {
                    return null;
                }
                return m_Row[ordinal];
            }
        }
        #endregion

        #region Not implemented
        /// <summary>
        /// Get nested depth of reader
        /// </summary>
        public override int Depth
        {
            get { return 0;  }
        }
    
        /// <summary>
        /// Check if data was returned
        /// </summary>
        /// <returns>False</returns>
        public override bool HasRows
        {
            // Always false, even when rows exist; callers must rely on Read.
            get { return false; }
        }

        /// <summary>
        /// Check if reader is closed
        /// </summary>
        public override bool IsClosed
        {
            get { return false; }
        }

        /// <summary>
        /// Get records changed count
        /// </summary>
        public override int RecordsAffected
        {
            get { return 0; }
        }

        /// <summary>
        /// Always returns null
        /// </summary>
        /// <param name="name">Cell column name</param>
        public override object this[string name]
        {
            get { return null; }
        }

        /// <summary>
        /// Always returns false
        /// </summary>
        /// <param name="ordinal"/>
        public override bool GetBoolean(int ordinal)
        {
            return false;
        }

        /// <summary>
        /// Always returns 0
        /// </summary>
        /// <param name="ordinal"/>
        public override byte GetByte(int ordinal)
        {
            return 0;
        }

        /// <summary>
        /// Always returns 0
        /// </summary>
        /// <param name="ordinal"/>
        /// <param name="dataOffset"/>
        /// <param name="buffer"/>
        /// <param name="bufferOffset"/>
        /// <param name="length"/>
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            return 0;
        }

        /// <summary>
        /// Always returns space
        /// </summary>
        /// <param name="ordinal"/>
        public override char GetChar(int ordinal)
        {
            return ' ';
        }

        /// <summary>
        /// Always returns 0
        /// </summary>
        /// <param name="ordinal"/>
        /// <param name="dataOffset"/>
        /// <param name="buffer"/>
        /// <param name="bufferOffset"/>
        /// <param name="length"/>
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            return 0;
        }

        /// <summary>
        /// Always returns null
        /// </summary>
        /// <param name="ordinal"/>
        public override string GetDataTypeName(int ordinal)
        {
            return null;
        }

        /// <summary>
        /// Alway returns DataTime.MinValue
        /// </summary>
        /// <param name="ordinal"/>
        public override DateTime GetDateTime(int ordinal)
        {
            return DateTime.MinValue;
        }

        /// <summary>
        /// Alway returns 0
        /// </summary>
        /// <param name="ordinal"/>
        public override decimal GetDecimal(int ordinal)
        {
            return 0;
        }

        /// <summary>
        /// Alway returns 0
        /// </summary>
        /// <param name="ordinal"/>
        public override double GetDouble(int ordinal)
        {
            return 0;
        }

        /// <summary>
        /// Alway returns null
        /// </summary>
        public override IEnumerator GetEnumerator()
        {
            return null;
        }

        /// <summary>
        /// Alway returns null
        /// </summary>
        /// <param name="ordinal"/>
        public override Type GetFieldType(int ordinal)
        {
            return null;
        }

        /// <summary>
        /// Alway returns 0
        /// </summary>
        /// <param name="ordinal"/>
        public override float GetFloat(int ordinal)
        {
            return 0;
        }

        /// <summary>
        /// Alway returns Guid.Empty
        /// </summary>
        /// <param name="ordinal"/>
        public override Guid GetGuid(int ordinal)
        {
            return Guid.Empty;
        }

        /// <summary>
        /// Alway returns 0
        /// </summary>
        /// <param name="ordinal"/>
        public override short GetInt16(int ordinal)
        {
            return 0;
        }

        /// <summary>
        /// Alway returns 0
        /// </summary>
        /// <param name="ordinal"/>
        public override int GetInt32(int ordinal)
        {
            return 0;
        }

        /// <summary>
        /// Alway returns 0
        /// </summary>
        /// <param name="ordinal"/>
        public override long GetInt64(int ordinal)
        {
            return 0;
        }

        /// <summary>
        /// Alway returns null
        /// </summary>
        /// <param name="ordinal"/>
        public override string GetName(int ordinal)
        {
            return null;
        }

        /// <summary>
        /// Alway returns 0
        /// </summary>
        /// <param name="name"/>
        public override int GetOrdinal(string name)
        {
            return 0;
        }

        /// <summary>
        /// Alway returns null
        /// </summary>
        public override DataTable GetSchemaTable()
        {
            return null;
        }

        /// <summary>
        /// Alway returns String.Empty
        /// </summary>
        /// <param name="ordinal"/>
        public override string GetString(int ordinal)
        {
            return String.Empty;
        }

        /// <summary>
        /// Alway returns null
        /// </summary>
        /// <param name="ordinal"/>
        public override object GetValue(int ordinal)
        {
            return null;
        }

        /// <summary>
        /// Alway returns false
        /// </summary>
        /// <param name="ordinal"/>
        public override bool IsDBNull(int ordinal)
        {
            return false;
        }

        /// <summary>
        /// Alway returns false
        /// </summary>
        public override bool NextResult()
        {
            return false;
        }
        #endregion
    }
}
