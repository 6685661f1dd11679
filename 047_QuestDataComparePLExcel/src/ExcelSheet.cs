using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Quest.DataCompare.PL;
using System.Data.Common;


namespace Quest.DataCompare.PLExcel
{
    /// <summary>
    /// provides sheet object 
    /// </summary>
    public abstract class CSheet
    {
        /// <summary>
        /// Rows are 1-based, as in Excel.
        /// </summary>
        protected int firstDataRow = 1;
        private CCell m_Cell;
       
        /// <summary>
        /// sheet name
        /// </summary>
        public abstract String Name { get;}
               
        /// <summary>
        /// returns a count of rows
        /// </summary>
        public abstract int RowCount { get;}
        
        /// <summary>
        /// returns a count of columns
        /// </summary>
        public abstract int ColCount { get;}
        
        /// <summary>
        /// returns sheet by name
        /// </summary>
        public abstract CSheet this[ string SheetName] { get;}
        
        /// <summary>
        /// returns sheet by id
        /// </summary>
        public abstract CSheet this[ int SheetId] { get;}
        
        /// <summary>
        /// returns data from the current sheet
        /// </summary>
        /// <returns></returns>
        public abstract DataTable GetData();
        
        
        /// <summary>
        /// fill the passed sheet with the data
        /// </summary>
        /// <param name="sheet"></param>
        public abstract DataSheet GetData(DataSheet sheet);
        
        /// <summary>
        /// fills the passed sheet with the metadata
        /// </summary>
        /// <param name="sheet"></param>
        public abstract void FillColumnsInfo( DataSheet sheet);
         
        /// <summary>
        /// load from the current sheet data to the target table
        /// </summary>
        /// <param name="targetTable"></param>
        public abstract void LoadTable(DataTable targetTable, int minRow, int minCol, int maxRow, int maxCol);

        /// <summary>
        /// load from the current sheet to the data collection
        /// </summary>
        /// <returns></returns>
        public abstract ArrayList LoadTable(int minRow, int minCol, int maxRow, int maxCol);

        /// <summary>
        /// get the index of first row
        /// </summary>
        /// <returns></returns>
        public abstract int FirstRow();
        
        /// <summary>
        /// get the index of first column
        /// </summary>
        /// <returns></returns>
        public abstract int FirstColumn();
    
        /// <summary>
        /// gets index of the first cell key column 
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public abstract int FirstColInRow( int row);
        
        /// <summary>
        /// load from the current sheet to data colletion column names of the first row
        /// </summary>
        /// <returns></returns>
        public abstract ArrayList LoadFirstRow();
        
        /// <summary>
        /// get columns cnt for the specified row
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public abstract int ColCountInRow( int row);

        /// <summary>
        /// Gets cell
        /// </summary>
        public virtual CCell Cell
        {
            get { return m_Cell; }
            protected set { m_Cell = value; }
        }

        /// <summary>
        /// Gets range list.
        /// </summary>
        /// <returns></returns>
        public virtual ArrayList GetRangeList()
        {
            return new ArrayList();
        }

        public virtual List<string> GetRow(int row)
        {
            // Row numbers are 1-based; 0 or a negative number is refused.
            if (row < 1) throw new ArgumentOutOfRangeException("parameter should not be less than 1");
            // Reads columns 1 through 255 of the row.
            return GetRow(row, 1, 255);
        }

        public abstract List<string> GetRow(int row, int startCol);
        public abstract List<string> GetRow(int row, int startCol, int endcol);
    }

    /// <summary>
    /// provides cell access
    /// </summary>
    public abstract class CCell
    {
        /// <summary>
        /// cell type
        /// </summary>
        public abstract String Type { get;}
        
        /// <summary>
        /// cell value
        /// </summary>
        public abstract Object Value { get;}

        /// <summary>
        /// gets the specified cell
        /// </summary>
        public abstract CCell this[int row, int col] { get;}
        
        /// <summary>
        /// retrieves the current cell value
        /// </summary>
        protected abstract void getValue( );
        
    }
}
