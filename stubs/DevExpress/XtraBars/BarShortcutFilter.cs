// Stand-in for DevExpress: watches key presses for the bar managers' item shortcuts.
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    sealed class BarShortcutFilter : IMessageFilter
    {
        const int WM_KEYDOWN = 0x100, WM_SYSKEYDOWN = 0x104;
        static bool installed;

        internal static void Install()
        {
            if (installed) return;
            installed = true;
            Application.AddMessageFilter(new BarShortcutFilter());
        }

        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg != WM_KEYDOWN && m.Msg != WM_SYSKEYDOWN) return false;
            var code = (Keys)(m.WParam.ToInt64() & 0xFFFF) & Keys.KeyCode;
            if (code == Keys.ControlKey || code == Keys.ShiftKey || code == Keys.Menu || code == Keys.None) return false;
            return BarManager.ProcessShortcut(code | Control.ModifierKeys);
        }
    }
}
