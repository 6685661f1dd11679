// Stand-in for DevExpress: a bar item that toggles its Checked state when clicked.
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public class BarCheckItem : BarItem
    {
        bool isChecked;

        public BarCheckItem() { }
        public BarCheckItem(BarManager manager) : this(manager, false) { }
        public BarCheckItem(BarManager manager, bool isChecked) { this.isChecked = isChecked; Manager = manager; }

        public int GroupIndex { get; set; }
        /// <summary>
        /// The stub stores this flag but never reads it, so a click closes the menu as WinForms
        /// does, unlike DevExpress, which keeps the sub menu open when it is false.
        /// </summary>
        public bool CloseSubMenuOnClick { get; set; } = true;
        public DevExpress.XtraBars.Ribbon.RibbonItemStyles RibbonStyle { get; set; }
        public BarCheckStyles CheckStyle { get; set; }

        public bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                if (value && GroupIndex != 0 && Manager != null)
                    foreach (var other in Manager.Items.OfType<BarCheckItem>().Where(c => c != this && c.GroupIndex == GroupIndex && c.isChecked))
                        other.Checked = false;
                Changed();
                CheckedChanged?.Invoke(this, new ItemClickEventArgs(this, null));
            }
        }

        public event ItemClickEventHandler CheckedChanged;

        internal override void OnClick(BarItemLink link)
        {
            if (!Enabled) return;
            if (!(isChecked && GroupIndex != 0)) Checked = !Checked;
            base.OnClick(link);
        }

        internal override void UpdateView(ToolStripItem view, BarItemLink link, bool inMenu)
        {
            base.UpdateView(view, link, inMenu);
            if (view is ToolStripButton b) b.Checked = isChecked;
            else if (view is ToolStripMenuItem m) m.Checked = isChecked;
        }
    }

    public enum BarCheckStyles { Standard, Radio }
}
