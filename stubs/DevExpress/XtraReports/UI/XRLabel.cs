// Stand-in for DevExpress: report controls that show text, the page number or date, a picture, a
// sub-report or a chart.
using System;
using System.Drawing;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI
{
    public class XRLabel : XRControl
    {
        public bool Multiline { get; set; }
        public bool WordWrap { get; set; } = true;
        public bool CanGrow { get; set; } = true;
    }

    public class XRPageInfo : XRLabel
    {
        public string Format { get; set; } = "";
        public PageInfo PageInfo { get; set; } = PageInfo.NumberOfTotal;
        public int StartPageNumber { get; set; } = 1;
    }

    public class XRPictureBox : XRControl
    {
        public Image Image { get; set; }
        public string ImageUrl { get; set; } = "";
        public ImageSizeMode Sizing { get; set; }
    }

    public class XRPivotGrid : XRControl
    {
        public object DataSource { get; set; }
        public string DataMember { get; set; } = "";
    }

    public class XRSubreport : XRControl
    {
        public XtraReport ReportSource { get; set; }
    }
}
