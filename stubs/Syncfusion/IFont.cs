// Stand-in for Syncfusion XlsIO: a style's font.
using System;
using ClosedXML.Excel;

namespace Syncfusion.XlsIO
{
    public interface IFont
    {
        bool Bold { get; set; }
    }
}
