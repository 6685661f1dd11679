// Stand-in for Syncfusion XlsIO: the defined names of a workbook.
using System;
using ClosedXML.Excel;

namespace Syncfusion.XlsIO
{
    public interface INames
    {
        int Count { get; }
        IName this[int index] { get; }
        IName this[string name] { get; }
        bool Contains(string name);
    }
}
