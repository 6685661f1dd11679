// Stand-in for DevExpress: the key combination that runs a bar item.
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public class BarShortcut
    {
        public static readonly BarShortcut Empty = new BarShortcut();

        public BarShortcut() : this(Keys.None, Keys.None) { }
        public BarShortcut(Keys key) : this(key, Keys.None) { }
        public BarShortcut(Keys key, Keys secondKey) { Key = key; SecondKey = secondKey; }
        public BarShortcut(Shortcut shortcut) : this((Keys)shortcut) { }

        public Keys Key { get; }
        public Keys SecondKey { get; }
        public bool IsExist => Key != Keys.None;

        public override string ToString()
        {
            if (!IsExist) return "";
            var conv = new KeysConverter();
            string s = conv.ConvertToString(Key);
            return SecondKey == Keys.None ? s : s + ", " + conv.ConvertToString(SecondKey);
        }
    }
}
