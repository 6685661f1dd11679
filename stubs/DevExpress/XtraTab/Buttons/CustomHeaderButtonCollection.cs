// Stand-in for DevExpress: the buttons of a tab control's header.
using System.Collections.ObjectModel;
using System.Drawing;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraTab.Buttons
{
    public class CustomHeaderButtonCollection : Collection<CustomHeaderButton>
    {
        public void AddRange(CustomHeaderButton[] buttons) { foreach (var b in buttons) Add(b); }
    }
}
