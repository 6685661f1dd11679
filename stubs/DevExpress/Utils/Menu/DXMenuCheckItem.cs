// Stand-in for DevExpress: a context menu item with a check mark that choosing it toggles.
using System;
using System.Windows.Forms;

namespace DevExpress.Utils.Menu
{
    public class DXMenuCheckItem : DXMenuItem
    {
        bool isChecked;

        public DXMenuCheckItem() { }
        public DXMenuCheckItem(string caption) : base(caption) { }
        public DXMenuCheckItem(string caption, bool check) : base(caption) { isChecked = check; }
        public DXMenuCheckItem(string caption, bool check, System.Drawing.Image image, EventHandler checkedChanged) : this(caption, check)
        {
            Image = image;
            if (checkedChanged != null) CheckedChanged += checkedChanged;
        }

        public bool Checked
        {
            get => isChecked;
            set { if (isChecked == value) return; isChecked = value; CheckedChanged?.Invoke(this, EventArgs.Empty); }
        }

        public event EventHandler CheckedChanged;

        protected override void OnClick() { Checked = !Checked; base.OnClick(); }

        public override ToolStripItem CreateToolStripItem()
        {
            var t = (ToolStripMenuItem)base.CreateToolStripItem();
            t.Checked = Checked;
            return t;
        }
    }
}
