// Stand-in for DevExpress: a panel a popup container editor drops down.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public class PopupContainerControl : PanelControl
    {
        public PopupContainerControl() { Visible = false; }

        public PopupContainerEdit OwnerEdit { get; internal set; }
    }
}
