// Stand-in for DevExpress: raised before a view shows a context menu.
using System.ComponentModel;
using DevExpress.Utils.Menu;

namespace DevExpress.XtraBars.Docking2010.Views
{
    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    public class PopupMenuShowingEventArgs : CancelEventArgs
    {
        public PopupMenuShowingEventArgs(DXPopupMenu menu, BaseViewHitInfo hitInfo) { Menu = menu; HitInfo = hitInfo; }

        public DXPopupMenu Menu { get; }
        public BaseViewHitInfo HitInfo { get; }
    }
}
