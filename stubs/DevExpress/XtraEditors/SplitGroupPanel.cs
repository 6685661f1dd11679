// Stand-in for DevExpress: a panel of a split container (its caption hidden unless asked for).
namespace DevExpress.XtraEditors
{
    public class SplitGroupPanel : GroupControl
    {
        public SplitGroupPanel() { ShowCaption = false; BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder; }

        public int MinSize { get; set; }
        public bool UseDisabledStatePainter { get; set; } = true;
    }
}
