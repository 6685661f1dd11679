// Stand-in for Syncfusion XlsIO: a block of cells (sheet coordinates, from 1); a one-cell range reads and writes its cell.
using System;
using ClosedXML.Excel;

namespace Syncfusion.XlsIO
{
    public interface IRange
    {
        int Row { get; }
        int Column { get; }
        int LastRow { get; }
        int LastColumn { get; }
        IRange this[int row, int column] { get; }
        string AddressGlobal { get; }
        string Text { get; set; }
        string Value { get; set; }
        double Number { get; set; }
        DateTime DateTime { get; set; }
        bool Boolean { get; set; }
        string NumberFormat { get; set; }
        bool IsBlank { get; }
        bool HasNumber { get; }
        bool HasDateTime { get; }
        bool HasBoolean { get; }
        bool HasFormula { get; }
        bool HasFormulaBoolValue { get; }
        bool HasFormulaDateTime { get; }
        bool FormulaBoolValue { get; }
        DateTime FormulaDateTime { get; }
        double FormulaNumberValue { get; }
        string FormulaStringValue { get; }
        void AutofitColumns();
        void Group(ExcelGroupBy groupBy, bool collapse);
    }

    internal class Range : IRange
    {
        private readonly Worksheet sheet;

        public Range(Worksheet sheet, int row, int column, int lastRow, int lastColumn)
        {
            this.sheet = sheet;
            Row = row;
            Column = column;
            LastRow = lastRow;
            LastColumn = lastColumn;
        }

        public int Row { get; private set; }
        public int Column { get; private set; }
        public int LastRow { get; private set; }
        public int LastColumn { get; private set; }
        public IRange this[int row, int column] { get { return new Range(sheet, row, column, row, column); } }
        private IXLCell Cell { get { return sheet.Sheet.Cell(Row, Column); } }
        private XLCellValue Cached { get { return Cell.HasFormula ? Cell.CachedValue : Cell.Value; } }

        public string AddressGlobal
        {
            get { return "'" + sheet.Name + "'!" + sheet.Sheet.Range(Row, Column, LastRow, LastColumn).RangeAddress.ToStringFixed(); }
        }

        /// <summary>
        /// On a range of several cells, these members read and write only its top-left cell,
        /// whereas XlsIO writes a value to every cell of the range; NumberFormat alone is set
        /// across the whole block.
        /// </summary>
        public string Text { get { return Cell.GetFormattedString(); } set { Cell.Value = value; } }
        public string Value { get { return Cell.Value.ToString(); } set { Cell.Value = value; } }
        public double Number { get { return Cell.Value.IsNumber ? Cell.Value.GetNumber() : double.NaN; } set { Cell.Value = value; } }
        public DateTime DateTime { get { return Cell.Value.IsDateTime ? Cell.Value.GetDateTime() : DateTime.MinValue; } set { Cell.Value = value; } }
        public bool Boolean { get { return Cell.Value.IsBoolean && Cell.Value.GetBoolean(); } set { Cell.Value = value; } }
        public string NumberFormat { get { return Cell.Style.NumberFormat.Format; } set { sheet.Sheet.Range(Row, Column, LastRow, LastColumn).Style.NumberFormat.Format = value; } }
        public bool IsBlank { get { return Cell.Value.IsBlank; } }
        public bool HasNumber { get { return !Cell.HasFormula && (Cell.Value.IsNumber || Cell.Value.IsDateTime); } }
        public bool HasDateTime { get { return !Cell.HasFormula && Cell.Value.IsDateTime; } }
        public bool HasBoolean { get { return !Cell.HasFormula && Cell.Value.IsBoolean; } }
        public bool HasFormula { get { return Cell.HasFormula; } }
        public bool HasFormulaBoolValue { get { return Cell.HasFormula && Cached.IsBoolean; } }
        public bool HasFormulaDateTime { get { return Cell.HasFormula && Cached.IsDateTime; } }
        public bool FormulaBoolValue { get { return Cached.IsBoolean && Cached.GetBoolean(); } }
        public DateTime FormulaDateTime { get { return Cached.IsDateTime ? Cached.GetDateTime() : DateTime.MinValue; } }
        public double FormulaNumberValue { get { return Cached.IsNumber ? Cached.GetNumber() : double.NaN; } }
        public string FormulaStringValue { get { return Cached.ToString(); } }

        public void AutofitColumns()
        {
            sheet.Sheet.Columns(Column, LastColumn).AdjustToContents();
        }

        public void Group(ExcelGroupBy groupBy, bool collapse)
        {
            if (groupBy == ExcelGroupBy.ByRows) sheet.Sheet.Rows(Row, LastRow).Group(collapse);
            else sheet.Sheet.Columns(Column, LastColumn).Group(collapse);
        }
    }
}
