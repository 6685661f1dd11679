// Stand-in for DevExpress: a navigation bar that draws its groups' captions and links one under another;
// clicking a caption expands it, clicking a link presses and selects it (LinkClicked), and links can be
// dragged out (ItemDrag).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraNavBar.ViewInfo;

namespace DevExpress.XtraNavBar
{
    public class NavBarControl : ScrollableControl, ISupportInitialize, ISupportLookAndFeel
    {
        const int CaptionHeight = 24, LinkHeight = 22;
        readonly List<(Rectangle bounds, NavBarGroup group, NavBarItemLink link)> rows = new List<(Rectangle, NavBarGroup, NavBarItemLink)>();
        NavBarGroup activeGroup;
        ToolTipController toolTipController;
        Point dragStart;
        int lockLayout;

        public NavBarControl()
        {
            Groups = new NavGroupCollection(this);
            Items = new NavItemCollection(this);
            LookAndFeel = new UserLookAndFeel(this);
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            AutoScroll = true;
            BackColor = SystemColors.Window;
        }

        public NavGroupCollection Groups { get; }
        public NavItemCollection Items { get; }
        public UserLookAndFeel LookAndFeel { get; }
        public bool IgnoreChildren => false;
        NavBarDragDrop dragDropFlags;
        /// <summary>A bar whose items drag also takes drops (its own drag enters it first).</summary>
        public NavBarDragDrop DragDropFlags { get { return dragDropFlags; } set { dragDropFlags = value; AllowDrop = value != NavBarDragDrop.None; } }
        public NavBarItemLink PressedLink { get; private set; }
        public NavBarItemLink HotTrackedLink { get; private set; }
        public bool AllowSelectedLink { get; set; }
        public bool EachGroupHasSelectedLink { get; set; }
        public object SmallImages { get; set; }
        public object LargeImages { get; set; }
        /// <summary>
        /// View, PaintStyleKind, OptionsNavPane, the ExplorerBar indents and LargeImages are only
        /// stored in this stub. The bar always paints the same plain list of captions and
        /// small-image links, while in DevExpress these settings choose how the bar is drawn.
        /// </summary>
        public BaseViewInfoRegistrator View { get; set; }
        public NavBarViewKind PaintStyleKind { get; set; }
        public OptionsNavPane OptionsNavPane { get; } = new OptionsNavPane();
        public int ExplorerBarGroupOuterIndent { get; set; }
        public int ExplorerBarGroupInterval { get; set; }
        public string ContentButtonHint { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public ToolTipController ToolTipController
        {
            get => toolTipController;
            set { toolTipController = value; value?.AddClientControl(this); }
        }

        NavBarItemLink selectedLink;
        public NavBarItemLink SelectedLink
        {
            get => selectedLink;
            set { selectedLink = value; if (value?.Group != null) value.Group.SelectedLink = value; Invalidate(); }
        }

        public NavBarGroup ActiveGroup
        {
            get => activeGroup;
            set
            {
                if (activeGroup == value) return;
                activeGroup = value;
                if (value != null) value.Expanded = true;
                ActiveGroupChanged?.Invoke(this, new NavBarGroupEventArgs(value));
                Invalidate();
            }
        }

        public event NavBarGroupEventHandler ActiveGroupChanged;
        public event NavBarLinkEventHandler LinkClicked;
        public event NavBarLinkEventHandler LinkPressed;

        public void BeginUpdate() => lockLayout++;
        public void EndUpdate() { if (--lockLayout <= 0) { lockLayout = 0; Relayout(); } }
        public void BeginInit() => lockLayout++;
        public void EndInit() => EndUpdate();

        /// <summary>Works out the rows of the captions and links and places the group containers.</summary>
        internal void Relayout()
        {
            if (lockLayout > 0) return;
            rows.Clear();
            int y = 0, w = ClientSize.Width;
            foreach (var g in Groups)
            {
                if (!g.Visible) { if (g.ControlContainer != null) g.ControlContainer.Visible = false; continue; }
                rows.Add((new Rectangle(0, y, w, CaptionHeight), g, null));
                y += CaptionHeight;
                bool container = g.GroupStyle == NavBarGroupStyle.ControlContainer && g.ControlContainer != null;
                if (container)
                {
                    var c = g.ControlContainer;
                    if (c.Parent != this) Controls.Add(c);
                    c.Visible = g.Expanded;
                    if (g.Expanded) { c.Bounds = new Rectangle(0, y + AutoScrollPosition.Y, w, g.GroupClientHeight); y += g.GroupClientHeight; }
                }
                else if (g.Expanded)
                    foreach (var l in g.ItemLinks)
                    {
                        if (!l.Visible) continue;
                        rows.Add((new Rectangle(0, y, w, LinkHeight), g, l));
                        y += LinkHeight;
                    }
            }
            // A width of at least 1: Mono gives a horizontal bar of an empty canvas a negative range.
            AutoScrollMinSize = new Size(1, y);
            Invalidate();
        }

        protected override void OnResize(EventArgs e) { base.OnResize(e); Relayout(); }

        public NavBarHitInfo CalcHitInfo(Point p)
        {
            var q = new Point(p.X - AutoScrollPosition.X, p.Y - AutoScrollPosition.Y);
            foreach (var r in rows)
                if (r.bounds.Contains(q)) return new NavBarHitInfo(this, p, r.group, r.link, r.link == null);
            return new NavBarHitInfo(this, p, null, null, false);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            var hit = CalcHitInfo(e.Location);
            PressedLink = hit.Link;
            dragStart = e.Location;
            if (hit.Link != null) { LinkPressed?.Invoke(this, new NavBarLinkEventArgs(hit.Link)); hit.Link.Item.RaiseLinkPressed(hit.Link); }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            var link = CalcHitInfo(e.Location).Link;
            if (link != HotTrackedLink) { HotTrackedLink = link; Invalidate(); }
            if (e.Button == MouseButtons.Left && PressedLink != null && (DragDropFlags & (NavBarDragDrop.ItemDrag | NavBarDragDrop.AllowDrag)) != 0
                && (Math.Abs(e.X - dragStart.X) > SystemInformation.DragSize.Width || Math.Abs(e.Y - dragStart.Y) > SystemInformation.DragSize.Height))
            {
                var link0 = PressedLink;
                PressedLink = null;
                DoDragDrop(link0, DragDropEffects.Copy | DragDropEffects.Move);
            }
        }

        protected override void OnMouseLeave(EventArgs e) { base.OnMouseLeave(e); HotTrackedLink = null; Invalidate(); }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            var hit = CalcHitInfo(e.Location);
            if (e.Button == MouseButtons.Left)
            {
                if (hit.InGroupCaption) { hit.Group.Expanded = !hit.Group.Expanded; ActiveGroup = hit.Group; }
                else if (hit.Link != null && hit.Link.Enabled)
                {
                    if (AllowSelectedLink || EachGroupHasSelectedLink) SelectedLink = hit.Link;
                    LinkClicked?.Invoke(this, new NavBarLinkEventArgs(hit.Link));
                    hit.Link.Item.RaiseLinkClicked(hit.Link);
                }
            }
            base.OnMouseClick(e);
        }

        protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); PressedLink = null; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            g.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
            foreach (var r in rows)
            {
                if (r.link == null)
                {
                    g.FillRectangle(SystemBrushes.Control, r.bounds);
                    g.DrawLine(SystemPens.ControlDark, r.bounds.Left, r.bounds.Bottom - 1, r.bounds.Right, r.bounds.Bottom - 1);
                    var f = r.group == activeGroup ? new Font(Font, FontStyle.Bold) : Font;
                    TextRenderer.DrawText(g, (r.group.Expanded ? "▾ " : "▸ ") + r.group.Caption, f, new Rectangle(r.bounds.X + 4, r.bounds.Y, r.bounds.Width - 4, r.bounds.Height), SystemColors.ControlText, TextFormatFlags.VerticalCenter);
                    continue;
                }
                var item = r.link.Item;
                bool sel = r.link == selectedLink, hot = r.link == HotTrackedLink;
                if (sel || hot) g.FillRectangle(sel ? SystemBrushes.Highlight : SystemBrushes.ControlLight, r.bounds);
                int x = r.bounds.X + 8;
                var img = item.SmallImage ?? (SmallImages is ImageList il && item.SmallImageIndex >= 0 && item.SmallImageIndex < il.Images.Count ? il.Images[item.SmallImageIndex] : null);
                if (img != null) { g.DrawImage(img, x, r.bounds.Y + (r.bounds.Height - 16) / 2, 16, 16); x += 20; }
                TextRenderer.DrawText(g, item.Caption, Font, new Rectangle(x, r.bounds.Y, r.bounds.Right - x, r.bounds.Height),
                    !item.Enabled ? SystemColors.GrayText : sel ? SystemColors.HighlightText : ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
        }
    }
}
