// Stand-in for DevExpress: a table on a report: rows of cells, each cell a report control.
namespace DevExpress.XtraReports.UI
{
    public class XRTable : XRControl
    {
        public XRControlCollection Rows => Controls;
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class XRTableRow : XRControl
    {
        public XRControlCollection Cells => Controls;
    }

    public class XRTableCell : XRLabel { }
}
