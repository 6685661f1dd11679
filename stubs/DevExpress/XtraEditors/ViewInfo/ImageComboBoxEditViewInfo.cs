// Stand-in for DevExpress: where an image combo box's image and text lie.
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.ViewInfo
{
    public class ImageComboBoxEditViewInfo : ButtonEditViewInfo
    {
        public ImageComboBoxEditViewInfo(RepositoryItem item) : base(item) { }
    }
}
