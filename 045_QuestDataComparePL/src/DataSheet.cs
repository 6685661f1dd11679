/*
 * Holds one sheet's row and column bounds, an exclude flag, the key column indexes and an optional
 * DataTable. It also keeps a snapshot of the initial bounds so edits can be detected and undone.
 * The six-argument constructor takes that snapshot through Clone. IsDefaultRange compares the
 * current bounds against the snapshot, and RestoreDefaultRange copies them back. Clones share the
 * same snapshot, so they also compare against and restore to the first sheet's initial range.
 */
using System;
using System.Collections.Generic;

namespace Quest.DataCompare.PL
{
    public class DataSheet : ICloneable
    {        
        private string _sheetName;
        private int m_firstRow;
        private int m_lastRow;
        private int m_firstColumn;
        private int m_lastColumn;
        private bool _excluded;
        /// <summary>
        /// Snapshot of the initial range. Only the six-argument constructor or a clone of such a
        /// sheet sets it. IsDefaultRange and RestoreDefaultRange need it to be set.
        /// </summary>
        private DataSheet _originalDataSheet;
        private System.Collections.Generic.List<int> m_keyColumnsIndexes;
        private System.Data.DataTable m_data;
        private bool m_columnInfoIsFilled;

        public DataSheet(string sheetName, int firstRow, int lastRow, int firstColumn, int lastColumn, bool exclude)
        {
            _sheetName = sheetName;
            m_firstRow = firstRow;
            m_firstColumn = firstColumn;
            m_lastRow = lastRow;
            m_lastColumn = lastColumn;
            _excluded = exclude;
            m_keyColumnsIndexes = new List<int>();            
            // Clone runs after every field is assigned, so the snapshot holds the constructor's
            // values. At this point _originalDataSheet is still null, so the snapshot itself has
            // no snapshot.
            _originalDataSheet = this.Clone() as DataSheet;
        }

        public DataSheet()
        {
            m_keyColumnsIndexes = new List<int>();
        }

        public string SheetName
        {
            get
            {
                return _sheetName;
            }
            set
            {
                _sheetName = value;
            }
        }

        /// <summary>
        /// The setter stores the caller's list as it is, so later changes to that list show up
        /// here.
        /// </summary>
        public System.Collections.Generic.List<int> KeyColumnsIndexes
        {
            get
            {
                return m_keyColumnsIndexes;
            }
            set
            {
                m_keyColumnsIndexes = value;
            }
        }

        public int FirstRow
        {
            get { return m_firstRow; }
            set { m_firstRow = value; }
        }

        public int LastRow
        {
            get { return m_lastRow; }
            set { m_lastRow = value; }
        }

        public int FirstColumn
        {
            get { return m_firstColumn; }
            set { m_firstColumn = value; }
        }

        public int LastColumn
        {
            get { return m_lastColumn; }
            set { m_lastColumn = value; }
        }

        public bool Excluded
        {
            get { return _excluded; }
            set { _excluded = value; }
        }

        public System.Data.DataTable Data
        {
            get { return m_data; }
            set { m_data = value; }
        }

        public bool ColumnInfoIsFilled
        {
            get { return m_columnInfoIsFilled; }
            set { m_columnInfoIsFilled = value; }
        }

        /// <summary>
        /// Clones selected DataSheet.
        /// </summary>
        /// <returns>DataSheet clone.</returns>
        public object Clone()
        {
            // Copies the bounds, name and exclude flag. The key indexes go into a new list so the
            // two sheets can change their keys independently. Data and ColumnInfoIsFilled are not
            // copied.
            DataSheet clone = new DataSheet();

            clone.SheetName = this._sheetName;
            clone.FirstColumn = this.m_firstColumn;
            clone.LastColumn = this.m_lastColumn;
            clone.FirstRow = this.m_firstRow;
            clone.LastRow = this.m_lastRow;
            clone.Excluded = this._excluded;
            // The clone points at the same snapshot instead of a new one, so its defaults are the
            // original sheet's defaults.
            clone._originalDataSheet = this._originalDataSheet;
            clone.KeyColumnsIndexes = new List<int>();
            
            foreach (int i in m_keyColumnsIndexes)
            {
                clone.KeyColumnsIndexes.Add(i);
            }
            
            return clone;
        }

        public bool IsDefaultRange
        {
            get
            {
                // True only when all four bounds and Excluded match the snapshot. SheetName and
                // the key columns play no part. For example, moving LastRow from 50 to 40 makes
                // this false until RestoreDefaultRange runs.
                return ((FirstRow == _originalDataSheet.FirstRow) 
                    && (FirstColumn == _originalDataSheet.FirstColumn) 
                    && (LastRow == _originalDataSheet.LastRow) 
                    && (LastColumn == _originalDataSheet.LastColumn) 
                    && (Excluded == _originalDataSheet.Excluded)
                    );
            }
        }

        /// <summary>
        /// Restores back a range to default value
        /// </summary>
        public void RestoreDefaultRange()
        {
            // Writes the backing fields directly, resetting the four bounds and Excluded.
            // SheetName, the key columns and Data are left unchanged.
            m_firstRow = _originalDataSheet.m_firstRow;
            m_firstColumn = _originalDataSheet.m_firstColumn;
            m_lastRow = _originalDataSheet.m_lastRow;
            m_lastColumn = _originalDataSheet.m_lastColumn;
            _excluded = _originalDataSheet._excluded;
        }
    }
}
