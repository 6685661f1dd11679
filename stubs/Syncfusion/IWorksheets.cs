// Stand-in for Syncfusion XlsIO: the sheets of a workbook.
using System.Collections;
using System.Collections.Generic;
using ClosedXML.Excel;

namespace Syncfusion.XlsIO
{
    public interface IWorksheets : IEnumerable
    {
        int Count { get; }
        IWorksheet this[int index] { get; }
        IWorksheet this[string name] { get; }
        IWorksheet Create();
        IWorksheet Create(string name);
    }
}
