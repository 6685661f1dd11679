// Stand-in for DevExpress: a context menu item that opens a list of items.
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace DevExpress.Utils.Menu
{
    public class DXSubMenuItem : DXMenuItem
    {
        public DXSubMenuItem() { }
        public DXSubMenuItem(string caption) : base(caption) { }

        public DXMenuItemCollection Items { get; } = new DXMenuItemCollection();

        public event EventHandler BeforePopup;

        protected internal void OnBeforePopup() => BeforePopup?.Invoke(this, EventArgs.Empty);

        public override ToolStripItem CreateToolStripItem()
        {
            var t = new ToolStripMenuItem(Caption, Image) { Enabled = Enabled, Visible = Visible, Tag = this };
            t.DropDownOpening += (s, e) => OnBeforePopup();
            AddItems(t.DropDownItems, Items);
            return t;
        }

        /// <summary>Adds the WinForms items for these menu items, with separators where a group begins.</summary>
        internal static void AddItems(ToolStripItemCollection target, DXMenuItemCollection items)
        {
            foreach (var i in items)
            {
                if (!i.Visible) continue;
                if (i.BeginGroup && target.Count > 0) target.Add(new ToolStripSeparator());
                target.Add(i.CreateToolStripItem());
            }
        }
    }
}
