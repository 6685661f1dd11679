// Stand-in for Syncfusion XlsIO: a workbook over a ClosedXML workbook.
using System.Collections;
using System.Collections.Generic;
using ClosedXML.Excel;

namespace Syncfusion.XlsIO
{
    public interface IWorkbook
    {
        IWorksheets Worksheets { get; }
        IWorksheet ActiveSheet { get; }
        int ActiveSheetIndex { get; set; }
        INames Names { get; }
        IStyles Styles { get; }
        ExcelVersion Version { get; set; }
        bool DetectDateTimeInValue { get; set; }
        bool HasMacros { get; }
        void SaveAs(string fileName);
        void Close();
    }

    internal class Workbook : IWorkbook, IWorksheets, INames, IStyles
    {
        internal readonly XLWorkbook Book;
        internal readonly Dictionary<string, Style> NamedStyles = new Dictionary<string, Style>();
        private int activeSheetIndex;

        public Workbook(XLWorkbook book, ExcelVersion version)
        {
            Book = book;
            Version = version;
        }

        public IWorksheets Worksheets { get { return this; } }
        public IWorksheet ActiveSheet { get { return this[activeSheetIndex]; } }
        public int ActiveSheetIndex { get { return activeSheetIndex; } set { activeSheetIndex = value; } }
        public INames Names { get { return this; } }
        public IStyles Styles { get { return this; } }
        public ExcelVersion Version { get; set; }
        /// <summary>
        /// The stub only stores this flag and no text is parsed, whereas XlsIO uses it to read date
        /// text written as a value as a date.
        /// </summary>
        public bool DetectDateTimeInValue { get; set; }
        /// <summary>
        /// Always false in this stub, even for a macro-enabled workbook, for which XlsIO reports
        /// true.
        /// </summary>
        public bool HasMacros { get { return false; } }

        public void SaveAs(string fileName)
        {
            // ClosedXML names only .xlsx/.xlsm files; a workbook asked for under another name (the
            // 97-2003 .xls of a machine without Excel 2007) is written in the 2007 format under it.
            using (System.IO.FileStream stream = System.IO.File.Create(fileName))
                Book.SaveAs(stream);
        }

        public void Close()
        {
            Book.Dispose();
        }

        // worksheets
        public int Count { get { return Book.Worksheets.Count; } }
        public IWorksheet this[int index] { get { return new Worksheet(this, Book.Worksheet(index + 1)); } }
        public IWorksheet this[string name] { get { IXLWorksheet s; return Book.Worksheets.TryGetWorksheet(name, out s) ? new Worksheet(this, s) : null; } }

        public IWorksheet Create()
        {
            return Create("Sheet" + (Count + 1));
        }

        public IWorksheet Create(string name)
        {
            return new Worksheet(this, Book.Worksheets.Add(name));
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < Count; i++) yield return this[i];
        }

        // names
        int INames.Count { get { return System.Linq.Enumerable.Count(Book.DefinedNames); } }
        IName INames.this[int index] { get { return new DefinedName(this, System.Linq.Enumerable.ElementAt(Book.DefinedNames, index)); } }
        IName INames.this[string name] { get { IXLDefinedName n; return Book.DefinedNames.TryGetValue(name, out n) ? new DefinedName(this, n) : null; } }
        bool INames.Contains(string name) { return Book.DefinedNames.Contains(name); }

        // styles
        bool IStyles.Contains(string name) { return NamedStyles.ContainsKey(name); }
        IStyle IStyles.Add(string name) { return NamedStyles[name] = new Style(); }
    }
}
