// Stand-in for DevExpress: a button in a tab control's header.
using System.Collections.ObjectModel;
using System.Drawing;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraTab.Buttons
{
    public class CustomHeaderButton : EditorButton
    {
        public CustomHeaderButton() { }
        public CustomHeaderButton(ButtonPredefines kind) : base(kind) { }
    }

    public class CustomHeaderButtonCollection : Collection<CustomHeaderButton>
    {
        public void AddRange(CustomHeaderButton[] buttons) { foreach (var b in buttons) Add(b); }
    }
}
