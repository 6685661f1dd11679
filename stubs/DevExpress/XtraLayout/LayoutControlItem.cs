// Stand-in for DevExpress: a layout item that holds a control, with its caption beside or above it.
using System.Windows.Forms;

namespace DevExpress.XtraLayout
{
    public class LayoutControlItem : BaseLayoutItem
    {
        Control control;

        public LayoutControlItem() { }
        public LayoutControlItem(LayoutControl layoutControl, Control control) { Control = control; }

        public Control Control
        {
            get => control;
            set { control = value; Owner?.Relayout(); }
        }

        protected override void OnVisibilityChanged() { if (control != null) control.Visible = Visible; }
    }
}
