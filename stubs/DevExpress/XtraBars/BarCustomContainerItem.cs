// Stand-in for DevExpress: a bar item that holds links of its own: a sub menu shown as a drop-down.
using System;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public class BarCustomContainerItem : BarItem, BarLinksHolder
    {
        public BarCustomContainerItem()
        {
            ItemLinks = new BarItemLinkCollection(this, OnLinksChanged);
            LinksPersistInfo = new LinksInfo(ItemLinks);
        }

        public BarItemLinkCollection ItemLinks { get; }
        public LinksInfo LinksPersistInfo { get; }
        /// <summary>
        /// MenuCaption and ShowMenuCaption are only stored in this stub, and the drop-down shows no
        /// caption header, unlike DevExpress, which draws the caption above the sub menu when
        /// ShowMenuCaption is true.
        /// </summary>
        public string MenuCaption { get; set; }
        public bool ShowMenuCaption { get; set; }

        public event EventHandler Popup;
        public event EventHandler CloseUp;
        public event EventHandler GetItemData;

        public BarItemLink AddItem(BarItem item) => ItemLinks.Add(item);
        public BarItemLink InsertItem(BarItemLink beforeLink, BarItem item) => ItemLinks.Insert(beforeLink, item);
        public void AddItems(BarItem[] items) => ItemLinks.AddRange(items);
        public void RemoveLink(BarItemLink link) => ItemLinks.Remove(link);
        public void ClearLinks() => ItemLinks.Clear();
        public void SetCurrentStateAsDefault() => LinksPersistInfo.SyncFromLinks();

        protected virtual void OnGetItemData() => GetItemData?.Invoke(this, EventArgs.Empty);

        internal override BarItemLink CreateLink(BarLinksHolder holder) => new BarSubItemLink(this, holder);

        /// <summary>Open sub menus refill when their links change; closed ones refill when they open.</summary>
        void OnLinksChanged()
        {
            if (this is BarLinkContainerItem)
                foreach (var l in Links) l.Holder?.ItemLinks.Changed();
            foreach (var l in Links)
                if (l.View is ToolStripDropDownItem d && d.DropDown.Visible) Fill(d);
        }

        void Fill(ToolStripDropDownItem view)
        {
            view.DropDownItems.Clear();
            ItemLinks.Fill(view.DropDownItems, true);
            if (view.DropDownItems.Count == 0) view.DropDownItems.Add(new ToolStripMenuItem { Available = false });
        }

        internal override ToolStripItem CreateView(BarItemLink link, bool inMenu, int depth)
        {
            ToolStripDropDownItem view = inMenu || link.Bar?.Strip is MenuStrip ? new ToolStripMenuItem() : (ToolStripDropDownItem)new ToolStripDropDownButton();
            view.DropDownItems.Add(new ToolStripMenuItem { Available = false });
            view.DropDownOpening += (s, e) =>
            {
                OnGetItemData();
                Popup?.Invoke(this, EventArgs.Empty);
                Fill(view);
            };
            view.DropDownClosed += (s, e) => CloseUp?.Invoke(this, EventArgs.Empty);
            return view;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) ItemLinks.Clear();
            base.Dispose(disposing);
        }
    }
}
