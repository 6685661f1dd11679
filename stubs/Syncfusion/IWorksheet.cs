// Stand-in for Syncfusion XlsIO: a worksheet; rows and columns count from 1.
using System.Collections;
using System.Collections.Generic;
using ClosedXML.Excel;

namespace Syncfusion.XlsIO
{
    public interface IWorksheet
    {
        string Name { get; set; }
        int Index { get; }
        IRange this[int row, int column] { get; }
        IRange this[int row, int column, int lastRow, int lastColumn] { get; }
        IRange UsedRange { get; }
        bool UsedRangeIncludesFormatting { get; set; }
        IRange[] Rows { get; }
        IMigrantRange MigrantRange { get; }
        string GetText(int row, int column);
        void SetText(int row, int column, string text);
        void AutofitRow(int row);
        void Clear();
    }

    internal class Worksheet : IWorksheet
    {
        internal readonly Workbook Book;
        internal readonly IXLWorksheet Sheet;

        public Worksheet(Workbook book, IXLWorksheet sheet)
        {
            Book = book;
            Sheet = sheet;
        }

        public string Name { get { return Sheet.Name; } set { Sheet.Name = value; } }
        public int Index { get { return Sheet.Position - 1; } }
        public IRange this[int row, int column] { get { return new Range(this, row, column, row, column); } }
        public IRange this[int row, int column, int lastRow, int lastColumn] { get { return new Range(this, row, column, lastRow, lastColumn); } }
        /// <summary>
        /// This flag starts as false in this stub, so UsedRange counts only cells with contents
        /// until it is set; XlsIO starts it as true.
        /// </summary>
        public bool UsedRangeIncludesFormatting { get; set; }

        public IRange UsedRange
        {
            get
            {
                IXLRange used = Sheet.RangeUsed(UsedRangeIncludesFormatting ? XLCellsUsedOptions.All : XLCellsUsedOptions.Contents);
                if (used == null) return new Range(this, 1, 1, 0, 0);
                return new Range(this, used.FirstRow().RowNumber(), used.FirstColumn().ColumnNumber(), used.LastRow().RowNumber(), used.LastColumn().ColumnNumber());
            }
        }

        public IRange[] Rows
        {
            get
            {
                IRange used = UsedRange;
                var rows = new IRange[used.LastRow < used.Row ? 0 : used.LastRow - used.Row + 1];
                for (int i = 0; i < rows.Length; i++) rows[i] = this[used.Row + i, used.Column, used.Row + i, used.LastColumn];
                return rows;
            }
        }

        public IMigrantRange MigrantRange { get { return new MigrantRange(this); } }

        public string GetText(int row, int column)
        {
            return Sheet.Cell(row, column).GetFormattedString();
        }

        public void SetText(int row, int column, string text)
        {
            Sheet.Cell(row, column).Value = text;
        }

        public void AutofitRow(int row)
        {
            Sheet.Row(row).AdjustToContents();
        }

        public void Clear()
        {
            Sheet.Clear();
        }
    }
}
