// Stand-in for DevExpress: what is under a point of a view.
namespace DevExpress.XtraBars.Docking2010.Views
{
    public class BaseViewHitInfo
    {
        public BaseViewHitInfo(BaseDocument document) { Document = document; }

        public BaseDocument Document { get; }
    }
}
