// Stand-in for DevExpress: one appearance of a bar item in a bar, popup menu or sub menu; shown as a
// WinForms tool strip item.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public class BarItemLink : IDisposable
    {
        string caption;
        bool beginGroup, visible = true, built;
        BarItemPaintStyle? userPaintStyle;
        ToolStripItem view;
        bool viewInMenu;

        internal BarItemLink(BarItem item, BarLinksHolder holder) { Item = item; Holder = holder; }

        public BarItem Item { get; }
        public BarLinksHolder Holder { get; }
        public object LinkedObject => Holder;
        public Bar Bar => Holder as Bar;
        public BarManager Manager => Item.Manager ?? Holder?.Manager;
        public bool MostRecentlyUsed { get; set; } = true;
        public int Width { get; set; }
        public BarItemLinkAlignment Alignment => Item.Alignment;

        public string Caption
        {
            get => caption ?? Item.Caption;
            set { caption = value == Item.Caption ? null : value; Refresh(); }
        }

        public bool BeginGroup
        {
            get => beginGroup;
            set { if (beginGroup == value) return; beginGroup = value; Holder?.ItemLinks.Changed(); }
        }

        public bool Visible
        {
            get => visible;
            set { if (visible == value) return; visible = value; Refresh(); }
        }

        public bool Enabled { get => Item.Enabled; set => Item.Enabled = value; }
        public int ImageIndex { get => Item.ImageIndex; set => Item.ImageIndex = value; }

        public BarItemPaintStyle UserPaintStyle
        {
            get => userPaintStyle ?? Item.PaintStyle;
            set { userPaintStyle = value; Refresh(); }
        }

        public BarItemPaintStyle PaintStyle => UserPaintStyle;

        /// <summary>Bounds of the link's view in its bar or menu.</summary>
        public Rectangle Bounds => view == null ? Rectangle.Empty : view.Bounds;

        /// <summary>Screen bounds of the link's view.</summary>
        public Rectangle ScreenBounds => view?.Owner == null ? Rectangle.Empty : view.Owner.RectangleToScreen(view.Bounds);

        internal bool IsShown => visible && Item.IsShown;
        internal ToolStripItem View => view;

        internal ToolStripItem CreateView(bool inMenu, int depth)
        {
            built = true;
            viewInMenu = inMenu;
            view = Item.CreateView(this, inMenu, depth);
            view.MouseEnter += (s, e) => Manager?.SetHighlightedLink(this);
            view.MouseLeave += (s, e) => { if (Manager?.HighlightedLink == this) Manager.SetHighlightedLink(null); };
            UpdateView();
            return view;
        }

        internal void UpdateView()
        {
            if (view == null) return;
            var oldText = view.Text;
            var oldImage = view.Image;
            Item.UpdateView(view, this, viewInMenu);
            // A bar's strip has a fixed size in its dock control, which arranges it again when its content changes size.
            if (!viewInMenu && (view.Text != oldText || (view.Image == null) != (oldImage == null))) view.Owner?.Parent?.PerformLayout();
        }

        /// <summary>Brings the view up to date; a link that appears or disappears rebuilds its holder.</summary>
        internal void Refresh()
        {
            if (!built) return;
            bool shown = IsShown;
            if (view == null || view.IsDisposed) { if (shown) Holder?.ItemLinks.Changed(); return; }
            if (!shown) { view = null; Holder?.ItemLinks.Changed(); return; }
            UpdateView();
        }

        internal void ClearView() { view = null; built = true; }

        public void Focus() => view?.Select();

        public void Dispose() => Holder?.ItemLinks.Remove(this);
    }
}
