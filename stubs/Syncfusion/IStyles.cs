// Stand-in for Syncfusion XlsIO: the named styles of a workbook.
using System;
using ClosedXML.Excel;

namespace Syncfusion.XlsIO
{
    public interface IStyles
    {
        bool Contains(string name);
        IStyle Add(string name);
    }
}
