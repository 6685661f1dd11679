// Stand-in for DevExpress: asked before a bar manager shows the context menu set for a control.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public delegate void QueryShowPopupMenuEventHandler(object sender, QueryShowPopupMenuEventArgs e);

    public class QueryShowPopupMenuEventArgs : CancelEventArgs
    {
        public QueryShowPopupMenuEventArgs(PopupMenu menu, Control control, Point position) { Menu = menu; Control = control; Position = position; }

        public PopupMenu Menu { get; }
        public Control Control { get; }
        /// <summary>Screen position where the menu opens.</summary>
        public Point Position { get; }
    }
}
