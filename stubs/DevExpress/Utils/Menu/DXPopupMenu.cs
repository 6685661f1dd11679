// Stand-in for DevExpress: a context menu of DX menu items, shown as a WinForms ContextMenuStrip.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils.Menu
{
    public enum MenuViewType { Menu, Toolbar, RibbonMiniToolbar }

    public class DXPopupMenu : DXSubMenuItem
    {
        public DXPopupMenu() { }
        public DXPopupMenu(string caption) : base(caption) { }

        public MenuViewType MenuViewType { get; set; }

        /// <summary>Shows the menu at a point of the control.</summary>
        public virtual void ShowPopup(Control control, Point pos)
        {
            OnBeforePopup();
            var strip = new ContextMenuStrip();
            AddItems(strip.Items, Items);
            strip.Closed += (s, e) => strip.BeginInvoke(new MethodInvoker(strip.Dispose));
            strip.Show(control, pos);
        }
    }
}
