// Stand-in for DevExpress: the state of the summary footer; this stand-in shows no footer.
namespace DevExpress.XtraTreeList.ViewInfo
{
    public class SummaryFooterInfo
    {
        public bool NeedsRecalcAll { get; set; }
    }
}
