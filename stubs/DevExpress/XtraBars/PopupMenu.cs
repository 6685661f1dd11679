// Stand-in for DevExpress: a context menu of item links, shown as a WinForms ContextMenuStrip built
// from the links each time it opens.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraBars
{
    [ToolboxItem(false)]
    public class PopupMenu : Component, BarLinksHolder, DevExpress.Utils.Menu.IDXDropDownControl, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        ContextMenuStrip strip;

        public PopupMenu()
        {
            ItemLinks = new BarItemLinkCollection(this, OnLinksChanged);
            LinksPersistInfo = new LinksInfo(ItemLinks);
        }
        public PopupMenu(IContainer container) : this() { container?.Add(this); }
        public PopupMenu(BarManager manager) : this() { Manager = manager; }

        /// <summary>
        /// Only stored in this stub, which shows the menu without a manager; DevExpress needs a
        /// manager or ribbon to show a popup menu.
        /// </summary>
        public BarManager Manager { get; set; }
        public BarItemLinkCollection ItemLinks { get; }
        public LinksInfo LinksPersistInfo { get; }
        public string Name { get; set; }
        public string MenuCaption { get; set; }
        public bool ShowCaption { get; set; }
        /// <summary>
        /// Never applied to the shown strip in this stub; DevExpress paints the menu with these
        /// appearances.
        /// </summary>
        public PopupMenuAppearance MenuAppearance { get; } = new PopupMenuAppearance();
        public bool Visible => strip != null && strip.Visible;
        public bool Opened => Visible;
        public object Tag { get; set; }

        public event CancelEventHandler BeforePopup;
        public event EventHandler Popup;
        public event EventHandler CloseUp;

        public BarItemLink AddItem(BarItem item) => ItemLinks.Add(item);
        public BarItemLink InsertItem(BarItemLink beforeLink, BarItem item) => ItemLinks.Insert(beforeLink, item);
        public void AddItems(BarItem[] items) => ItemLinks.AddRange(items);
        public void RemoveLink(BarItemLink link) => ItemLinks.Remove(link);
        public void ClearLinks() => ItemLinks.Clear();
        /// <summary>
        /// Empty here; in DevExpress they hold the menu's visual updates until EndUpdate.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() { }

        public void ShowPopup() => ShowPopup(Control.MousePosition);
        public void ShowPopup(BarManager manager, Point screenPoint) { if (manager != null) Manager = manager; ShowPopup(screenPoint); }

        /// <summary>Raises BeforePopup (which may cancel) and Popup, then shows the links at the screen point.</summary>
        public void ShowPopup(Point screenPoint)
        {
            var e = new CancelEventArgs();
            BeforePopup?.Invoke(this, e);
            if (e.Cancel) return;
            Popup?.Invoke(this, EventArgs.Empty);
            if (strip == null)
            {
                strip = new ContextMenuStrip { ShowItemToolTips = true };
                strip.Closed += (s, a) => OnCloseUp();
            }
            ItemLinks.Fill(strip.Items, true);
            // The caption becomes a bold label item inserted first in this stub; DevExpress draws
            // it as the menu's header.
            if (ShowCaption && !string.IsNullOrEmpty(MenuCaption))
                strip.Items.Insert(0, new ToolStripLabel(MenuCaption) { Font = new Font(strip.Font, FontStyle.Bold) });
            if (strip.Items.Count == 0) { OnCloseUp(); return; }
            strip.Show(screenPoint);
        }

        public void HidePopup() => strip?.Close();

        /// <summary>Shows the menu at a point of a control (a drop-down button shows its menu so).</summary>
        public void Show(DevExpress.Utils.Menu.IDXMenuManager manager, Control control, Point pos) =>
            ShowPopup(manager as BarManager, control == null ? pos : control.PointToScreen(pos));
        public void Hide() => HidePopup();

        internal void OnCloseUp() => CloseUp?.Invoke(this, EventArgs.Empty);

        /// <summary>Fills the drop-down of a button that shows this menu.</summary>
        internal void FillDropDown(ToolStripItemCollection items)
        {
            var e = new CancelEventArgs();
            BeforePopup?.Invoke(this, e);
            Popup?.Invoke(this, EventArgs.Empty);
            ItemLinks.Fill(items, true);
            if (e.Cancel || items.Count == 0) { items.Clear(); items.Add(new ToolStripMenuItem { Available = false }); }
        }

        void OnLinksChanged()
        {
            if (Visible) ItemLinks.Fill(strip.Items, true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) { strip?.Dispose(); strip = null; }
            base.Dispose(disposing);
        }
    }

}
