// Stand-in for DevExpress: where an editor's parts lie and what it shows; the editors here lay out WinForms controls, so this only keeps the values.
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.ViewInfo
{
    public class BaseEditViewInfo
    {
        public BaseEditViewInfo(RepositoryItem item) { Item = item; }

        public RepositoryItem Item { get; }
        public object EditValue { get; set; }
        public string DisplayText => Item.GetDisplayText(EditValue);
        public Rectangle Bounds { get; set; }
        public Rectangle ClientRect { get; set; }
        public AppearanceObject PaintAppearance => Item.Appearance;
        public BaseEdit OwnerEdit => Item.OwnerEdit;
    }
}
