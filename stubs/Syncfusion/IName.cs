// Stand-in for Syncfusion XlsIO: a defined name.
using System;
using ClosedXML.Excel;

namespace Syncfusion.XlsIO
{
    public interface IName
    {
        string Name { get; }
        IRange RefersToRange { get; }
    }

    internal class DefinedName : IName
    {
        private readonly Workbook book;
        private readonly IXLDefinedName name;

        public DefinedName(Workbook book, IXLDefinedName name)
        {
            this.book = book;
            this.name = name;
        }

        public string Name { get { return name.Name; } }

        public IRange RefersToRange
        {
            get
            {
                foreach (IXLRange r in name.Ranges)
                {
                    var sheet = new Worksheet(book, r.Worksheet);
                    return sheet[r.FirstRow().RowNumber(), r.FirstColumn().ColumnNumber(), r.LastRow().RowNumber(), r.LastColumn().ColumnNumber()];
                }
                return null;
            }
        }
    }
}
