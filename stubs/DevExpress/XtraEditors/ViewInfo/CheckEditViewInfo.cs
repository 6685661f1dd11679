// Stand-in for DevExpress: where a check box's glyph and caption lie.
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.ViewInfo
{
    public class CheckEditViewInfo : BaseEditViewInfo
    {
        public CheckEditViewInfo(RepositoryItem item) : base(item) { }

        public CheckObjectInfoArgs CheckInfo { get; } = new CheckObjectInfoArgs();
    }
}
