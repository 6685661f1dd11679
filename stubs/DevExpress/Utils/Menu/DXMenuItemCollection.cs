// Stand-in for DevExpress: the items of a sub-menu or popup menu.
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace DevExpress.Utils.Menu
{
    public class DXMenuItemCollection : Collection<DXMenuItem>
    {
        public void AddRange(DXMenuItem[] items) { foreach (var i in items) Add(i); }
    }
}
