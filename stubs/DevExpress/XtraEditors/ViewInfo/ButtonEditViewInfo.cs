// Stand-in for DevExpress: where a button editor's text box and buttons lie.
using System.Drawing;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.ViewInfo
{
    public class ButtonEditViewInfo : BaseEditViewInfo
    {
        protected Rectangle fMaskBoxRect;

        public ButtonEditViewInfo(RepositoryItem item) : base(item) { }


        protected virtual Size CalcClientSize(Graphics g) => Size.Round(g.MeasureString(DisplayText ?? "", PaintAppearance.Font));
        protected virtual void CalcContentRect(Rectangle bounds) { fMaskBoxRect = bounds; ClientRect = bounds; }
    }
}
