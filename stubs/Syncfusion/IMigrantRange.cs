// Stand-in for Syncfusion XlsIO: one movable cell, for writing many cells in turn.
using System;
using ClosedXML.Excel;

namespace Syncfusion.XlsIO
{
    public interface IMigrantRange
    {
        void ResetRowColumn(int row, int column);
        string Text { get; set; }
        string Value { get; set; }
        double Number { get; set; }
        DateTime DateTime { get; set; }
        TimeSpan TimeSpan { get; set; }
        string NumberFormat { get; set; }
        string CellStyleName { get; set; }
    }

    internal class MigrantRange : IMigrantRange
    {
        private readonly Worksheet sheet;
        private IXLCell cell;
        private string cellStyleName;

        public MigrantRange(Worksheet sheet)
        {
            this.sheet = sheet;
            cell = sheet.Sheet.Cell(1, 1);
        }

        public void ResetRowColumn(int row, int column)
        {
            cell = sheet.Sheet.Cell(row, column);
        }

        public string Text { get { return cell.GetFormattedString(); } set { cell.Value = value; } }
        public string Value { get { return cell.Value.ToString(); } set { cell.Value = value; } }
        public double Number { get { return cell.Value.IsNumber ? cell.Value.GetNumber() : double.NaN; } set { cell.Value = value; } }
        public DateTime DateTime { get { return cell.Value.IsDateTime ? cell.Value.GetDateTime() : DateTime.MinValue; } set { cell.Value = value; } }
        public TimeSpan TimeSpan { get { return cell.Value.IsTimeSpan ? cell.Value.GetTimeSpan() : TimeSpan.Zero; } set { cell.Value = value; } }
        public string NumberFormat { get { return cell.Style.NumberFormat.Format; } set { cell.Style.NumberFormat.Format = value; } }

        public string CellStyleName
        {
            get { return cellStyleName; }
            set
            {
                cellStyleName = value;
                Style style;
                // The stub copies the named style onto the cell once, and a name not yet added is
                // only remembered; in XlsIO the cell keeps the named style itself.
                if (value != null && sheet.Book.NamedStyles.TryGetValue(value, out style)) style.ApplyTo(cell.Style);
            }
        }
    }
}
