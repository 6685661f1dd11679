// Stand-in for DevExpress: raised before a bar item runs because its shortcut was pressed.
using System.ComponentModel;

namespace DevExpress.XtraBars
{
    public delegate void ShortcutItemClickEventHandler(object sender, ShortcutItemClickEventArgs e);

    public class ShortcutItemClickEventArgs : CancelEventArgs
    {
        public ShortcutItemClickEventArgs(BarItem item, BarShortcut shortcut) { Item = item; Shortcut = shortcut; }

        public BarItem Item { get; }
        public BarShortcut Shortcut { get; }
    }
}
