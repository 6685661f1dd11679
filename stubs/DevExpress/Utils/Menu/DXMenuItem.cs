// Stand-in for DevExpress: an item of the suite's context menus (grid column and footer menus...).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils.Menu
{
    public enum DXMenuItemPriority { Low, Normal, High }

    public class DXMenuItem
    {
        public DXMenuItem() : this("") { }
        public DXMenuItem(string caption) { Caption = caption; }
        public DXMenuItem(string caption, EventHandler click) : this(caption) { if (click != null) Click += click; }
        public DXMenuItem(string caption, EventHandler click, Image image) : this(caption, click) { Image = image; }

        public string Caption { get; set; }
        public Image Image { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public bool BeginGroup { get; set; }
        public object Tag { get; set; }
        public Keys Shortcut { get; set; }
        public DXMenuItemPriority Priority { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public event EventHandler Click;

        protected virtual void OnClick() => Click?.Invoke(this, EventArgs.Empty);

        /// <summary>The WinForms menu item that shows this item and runs its Click.</summary>
        public virtual ToolStripItem CreateToolStripItem()
        {
            // Appearance and Priority never reach the WinForms item, so unlike in DevExpress they
            // change nothing; its Tag holds this item, not the item's own Tag.
            var t = new ToolStripMenuItem(Caption, Image) { Enabled = Enabled, Visible = Visible, Tag = this, ShortcutKeys = Shortcut };
            t.Click += (s, e) => OnClick();
            return t;
        }
    }
}
