// Stand-in for TMS FlexCel (FlexCel.XlsAdapter.XlsFile): a workbook read and written through ClosedXML.
using System;
using System.Collections.Generic;
using System.Linq;
using ClosedXML.Excel;
using FlexCel.Core;

namespace FlexCel.XlsAdapter
{
    /// <summary>
    /// A workbook with an active sheet; rows and columns count from 1. Numbers, dates and times
    /// read back as doubles (dates as OLE automation dates), as the number format tells them apart.
    /// </summary>
    public class XlsFile
    {
        /// <summary>Number formats that Excel numbers without naming them, by id; those of dates and times.</summary>
        private static readonly Dictionary<int, string> s_builtInFormats = new Dictionary<int, string>
        {
            { 14, "m/d/yyyy" }, { 15, "d-mmm-yy" }, { 16, "d-mmm" }, { 17, "mmm-yy" }, { 18, "h:mm AM/PM" }, { 19, "h:mm:ss AM/PM" },
            { 20, "h:mm" }, { 21, "h:mm:ss" }, { 22, "m/d/yyyy h:mm" }, { 45, "mm:ss" }, { 46, "[h]:mm:ss" }, { 47, "mm:ss.0" }
        };

        private readonly bool m_allowOverwritingFiles;
        private XLWorkbook m_workbook = new XLWorkbook();
        private int m_activeSheet = 1;

        public XlsFile(bool allowOverwritingFiles)
        {
            m_allowOverwritingFiles = allowOverwritingFiles;
        }

        public string ActiveFileName { get; private set; }

        public void Open(string fileName, TFileFormats fileFormat, char delimiter, int firstRow, int firstCol)
        {
            if (fileFormat != TFileFormats.Xlsx)
                throw new NotSupportedException("Only .xlsx workbooks are read: " + fileName);
            m_workbook = new XLWorkbook(fileName);
            m_activeSheet = 1;
            ActiveFileName = fileName;
        }

        public void Save(string fileName)
        {
            if (!m_allowOverwritingFiles && fileName != ActiveFileName && System.IO.File.Exists(fileName))
                throw new System.IO.IOException("The file already exists: " + fileName);
            m_workbook.SaveAs(fileName);
            ActiveFileName = fileName;
        }

        private IXLWorksheet Sheet
        {
            get { return m_workbook.Worksheet(m_activeSheet); }
        }

        public int SheetCount
        {
            get { return m_workbook.Worksheets.Count; }
        }

        public int ActiveSheet
        {
            get { return m_activeSheet; }
            set { m_activeSheet = value; }
        }

        public string ActiveSheetByName
        {
            get { return Sheet.Name; }
            set { m_activeSheet = m_workbook.Worksheet(value).Position; }
        }

        public string SheetName
        {
            get { return Sheet.Name; }
        }

        public int RowCount
        {
            get { IXLRow last = Sheet.LastRowUsed(); return last == null ? 0 : last.RowNumber(); }
        }

        public int ColCount
        {
            get { IXLColumn last = Sheet.LastColumnUsed(); return last == null ? 0 : last.ColumnNumber(); }
        }

        private List<IXLCell> cellsInRow(int row)
        {
            return Sheet.Row(row).CellsUsed().ToList();
        }

        /// <summary>The number of cells that hold something in the row.</summary>
        public int ColCountInRow(int row)
        {
            return cellsInRow(row).Count;
        }

        /// <summary>The column of the row's index-th cell that holds something; 0 past the last.</summary>
        public int ColFromIndex(int row, int index)
        {
            List<IXLCell> cells = cellsInRow(row);
            return index >= 1 && index <= cells.Count ? cells[index - 1].Address.ColumnNumber : 0;
        }

        public bool IsEmptyRow(int row)
        {
            return ColCountInRow(row) == 0;
        }

        public object GetCellValue(int row, int col)
        {
            int xf = 0;
            return GetCellValue(row, col, ref xf);
        }

        /// <summary>null, double, string, bool or TFormula; xf is given the cell's number format id.</summary>
        public object GetCellValue(int row, int col, ref int xf)
        {
            IXLCell cell = Sheet.Cell(row, col);
            xf = cell.Style.NumberFormat.NumberFormatId;
            if (cell.HasFormula)
                return new TFormula("=" + cell.FormulaA1, ToFlexCelValue(cell.CachedValue));
            return ToFlexCelValue(cell.Value);
        }

        private static object ToFlexCelValue(XLCellValue value)
        {
            switch (value.Type)
            {
                case XLDataType.Blank:
                    return null;
                case XLDataType.Boolean:
                    return value.GetBoolean();
                case XLDataType.Text:
                    return value.GetText();
                case XLDataType.Error:
                    return value.ToString();
            }
            // Numbers, dates and times alike, as serial numbers.
            return value.GetUnifiedNumber();
        }

        public void SetCellValue(int row, int col, object value)
        {
            Sheet.Cell(row, col).Value = XLCellValue.FromObject(value);
        }

        public TFlxFormat GetCellVisibleFormatDef(int row, int col)
        {
            IXLNumberFormat format = Sheet.Cell(row, col).Style.NumberFormat;
            string builtIn;
            return new TFlxFormat { Format = !string.IsNullOrEmpty(format.Format) ? format.Format
                : s_builtInFormats.TryGetValue(format.NumberFormatId, out builtIn) ? builtIn : string.Empty };
        }

        public void ClearSheet()
        {
            Sheet.Clear();
        }
    }
}
