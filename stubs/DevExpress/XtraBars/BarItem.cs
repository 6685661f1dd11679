// Stand-in for DevExpress: the base of the bar items. An item belongs to a bar manager and appears
// through its links; its settings reach every link's WinForms view at once.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraBars
{
    [ToolboxItem(false), DesignTimeVisible(false)]
    public class BarItem : Component
    {
        BarManager manager;
        string caption = "", hint = "", name = "";
        bool enabled = true;
        BarItemVisibility visibility = BarItemVisibility.Always;
        int imageIndex = -1, imageIndexDisabled = -1, updateCount;
        Image glyph;
        BarShortcut shortcut = BarShortcut.Empty;
        BarItemPaintStyle paintStyle;
        BarItemLinkAlignment alignment;
        Guid categoryGuid;
        BarManagerCategory category;
        readonly List<BarItemLink> links = new List<BarItemLink>();

        public BarItem() { Links = new BarItemLinkReadOnlyCollection(links); }

        public BarManager Manager
        {
            get => manager;
            set
            {
                if (manager == value) return;
                var old = manager;
                manager = value;
                if (old != null && old.Items.Contains(this)) old.Items.Remove(this);
                if (value != null && !value.Items.Contains(this)) value.Items.Add(this);
                Changed();
            }
        }

        public string Name { get => name; set => name = value ?? ""; }
        public int Id { get; set; } = -1;
        public object Tag { get; set; }
        public int MergeOrder { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// SuperTip is only stored in this stub, and views show just Hint as a plain tooltip,
        /// unlike DevExpress, which shows the super tooltip.
        /// </summary>
        public SuperToolTip SuperTip { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public BarItemLinkReadOnlyCollection Links { get; }

        public string Caption { get => caption; set { caption = value ?? ""; Changed(); } }
        public virtual string Hint { get => hint; set { hint = value ?? ""; Changed(); } }
        public virtual bool Enabled { get => enabled; set { if (enabled == value) return; enabled = value; Changed(); } }
        public virtual BarItemVisibility Visibility { get => visibility; set { if (visibility == value) return; visibility = value; Changed(); } }
        public int ImageIndex { get => imageIndex; set { imageIndex = value; Changed(); } }
        public int ImageIndexDisabled { get => imageIndexDisabled; set { imageIndexDisabled = value; Changed(); } }
        public Image Glyph { get => glyph; set { glyph = value; Changed(); } }
        /// <summary>
        /// LargeGlyph is stored but never shown here, unlike DevExpress, which uses it for large
        /// buttons.
        /// </summary>
        public Image LargeGlyph { get; set; }
        public BarShortcut ItemShortcut { get => shortcut; set { shortcut = value ?? BarShortcut.Empty; Changed(); } }
        public BarItemPaintStyle PaintStyle { get => paintStyle; set { paintStyle = value; Changed(); } }
        public BarItemLinkAlignment Alignment { get => alignment; set { alignment = value; Changed(); } }
        public Font Font { get => Appearance.Font; set { Appearance.Font = value; Changed(); } }
        public DevExpress.XtraEditors.Controls.BorderStyles Border { get; set; }

        public Guid CategoryGuid
        {
            get => category?.Guid ?? categoryGuid;
            set { categoryGuid = value; category = null; }
        }

        public BarManagerCategory Category
        {
            get => category ?? manager?.Categories[categoryGuid];
            set { category = value; if (value != null) categoryGuid = value.Guid; }
        }

        public event ItemClickEventHandler ItemClick;

        public void PerformClick() => OnClick(null);
        public void PerformClick(BarItemLink link) => OnClick(link);

        public void BeginUpdate() => updateCount++;

        public void EndUpdate()
        {
            if (updateCount > 0 && --updateCount == 0) Changed();
        }

        public void Refresh() => Changed();

        /// <summary>Raises ItemClick on the item and on its manager.</summary>
        internal virtual void OnClick(BarItemLink link)
        {
            if (!Enabled) return;
            var e = new ItemClickEventArgs(this, link);
            ItemClick?.Invoke(this, e);
            manager?.RaiseItemClick(e);
        }

        internal bool IsShown => Visibility == BarItemVisibility.Always || Visibility == BarItemVisibility.OnlyInRuntime;

        internal void AddLink(BarItemLink link) => links.Add(link);
        internal void RemoveLink(BarItemLink link) => links.Remove(link);

        internal virtual BarItemLink CreateLink(BarLinksHolder holder) => new BarItemLink(this, holder);

        protected void Changed()
        {
            if (updateCount > 0) return;
            foreach (var l in links.ToArray()) l.Refresh();
        }

        /// <summary>The image the item shows: its glyph, else its image index in the manager's images.</summary>
        internal Image GetImage()
        {
            if (!Enabled && imageIndexDisabled >= 0) return BarManager.ImageOf(manager?.Images, imageIndexDisabled);
            return glyph ?? BarManager.ImageOf(manager?.Images, imageIndex);
        }

        internal virtual ToolStripItem CreateView(BarItemLink link, bool inMenu, int depth)
        {
            ToolStripItem view = inMenu ? new ToolStripMenuItem() : (ToolStripItem)new ToolStripButton();
            view.Click += (s, e) => OnClick(link);
            return view;
        }

        internal virtual void UpdateView(ToolStripItem view, BarItemLink link, bool inMenu)
        {
            view.Text = link.Caption;
            view.Enabled = Enabled;
            view.Available = link.IsShown;
            view.ToolTipText = string.IsNullOrEmpty(Hint) ? null : Hint;
            view.Alignment = Alignment == BarItemLinkAlignment.Right ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left;
            if (Appearance.Font != null) view.Font = Appearance.Font;
            // ImageList hands out a new bitmap on each read, so the image is read again only when its source changes.
            var source = (glyph, manager?.Images, Enabled || imageIndexDisabled < 0 ? imageIndex : imageIndexDisabled);
            if (!Equals(view.Tag, source)) { view.Image = GetImage(); view.Tag = source; }
            var image = view.Image;
            var style = link.UserPaintStyle;
            if (inMenu || image == null) view.DisplayStyle = image == null ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.ImageAndText;
            else if (style == BarItemPaintStyle.Caption) view.DisplayStyle = ToolStripItemDisplayStyle.Text;
            else if (style == BarItemPaintStyle.CaptionGlyph) view.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            else view.DisplayStyle = ToolStripItemDisplayStyle.Image;
            if (view is ToolStripMenuItem mi) mi.ShortcutKeyDisplayString = ItemShortcut.IsExist ? ItemShortcut.ToString() : null;
            if (link.Width > 0 && !inMenu) { view.AutoSize = false; view.Width = link.Width; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (var l in links.ToArray()) l.Dispose();
                if (manager != null && manager.Items.Contains(this)) manager.Items.Remove(this);
            }
            base.Dispose(disposing);
        }
    }
}
