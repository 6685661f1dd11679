// Stand-in for DevExpress: the names of script procedures a report control's events run (kept).
namespace DevExpress.XtraReports.UI
{
    public class XRControlScripts
    {
        public string OnBeforePrint { get; set; } = "";
        public string OnAfterPrint { get; set; } = "";
        public string OnPrintOnPage { get; set; } = "";
    }
}
