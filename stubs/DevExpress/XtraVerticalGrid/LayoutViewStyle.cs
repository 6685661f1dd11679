// Stand-in for DevExpress: how a vertical grid lays out its records.
namespace DevExpress.XtraVerticalGrid
{
    public enum LayoutViewStyle { BandsView, SingleRecordView, MultiRecordView }
}
