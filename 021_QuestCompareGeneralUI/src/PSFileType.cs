/*
 * String keys that ExecExport compares its fileType argument with to choose the filter list and
 * the preselected filter; Graphic, whose value is "Jpg", picks the image filter list.
 */
using DevExpress.XtraExport;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.Data.Filtering;

namespace Quest.Compare.General.UI
{
    public class PSFileType
    {
        public const string Htm = "Htm";
        public const string Graphic = "Jpg";
        public const string Pdf = "Pdf";
        public const string Txt = "Txt";
        public const string Csv = "Csv";
        public const string Mht = "Mht";
        public const string Xls = "Xls";
        public const string Rtf = "Rtf";

    }
}
