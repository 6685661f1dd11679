// Stand-in for Actipro UIStudio TabStrip: a strip of tabs over pages (a TabStrip shows the selected
// page), and the renderers that draw the tabs.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.Drawing;

namespace ActiproSoftware.UIStudio.TabStrip
{
    public enum TabStripTabAlignment { Top, Bottom, Left, Right }

    public class TabStripPage : Panel
    {
        public TabStrip TabStrip { get { return Parent as TabStrip; } }
        public bool IsSelected { get { return TabStrip != null && TabStrip.SelectedPage == this; } }
        public Image ContextImage { get; set; }
        public Image Image { get; set; }
        public Color TabDisabledForeColor { get; set; }
        public Color TabSelectedForeColor { get; set; }
        public Color TabUnselectedForeColor { get; set; }
        public Font TabSelectedFont { get; set; }
        public Font TabUnselectedFont { get; set; }
        public BackgroundFill TabSelectedBackgroundFill { get; set; }
        public BackgroundFill TabUnselectedBackgroundFill { get; set; }

        public virtual Image GetImage()
        {
            return Image;
        }
    }

    public class TabStripTab
    {
        internal TabStripTab(TabStripPage page)
        {
            TabStripPage = page;
        }

        public TabStripPage TabStripPage { get; private set; }
    }

    /// <summary>Tabs drawn along one side by the renderer; clicking a tab shows its page.</summary>
    public class TabStrip : Control
    {
        private TabStripPage selected;
        private const int TabHeight = 22, TabWidth = 110;

        public TabStrip()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            Renderer = new VisualStudio2005DocumentWindowTabStripRenderer();
        }

        public TabStripTabAlignment TabAlignment { get; set; }
        public Orientation Orientation { get { return TabAlignment == TabStripTabAlignment.Left || TabAlignment == TabStripTabAlignment.Right ? Orientation.Vertical : Orientation.Horizontal; } }
        public bool ForceUnselectedFont { get; set; }
        public TabStripRenderer Renderer { get; set; }
        public event EventHandler SelectedPageChanged;

        /// <summary>
        /// Pages is rebuilt from the child controls on every get, so adding to or removing from the
        /// returned list adds or removes no page, unlike the library's page collection, which
        /// changes the tab strip.
        /// </summary>
        public List<TabStripPage> Pages
        {
            get
            {
                var pages = new List<TabStripPage>();
                foreach (Control c in Controls) if (c is TabStripPage p) pages.Add(p);
                return pages;
            }
        }

        public TabStripPage SelectedPage
        {
            get { return selected ?? (Pages.Count > 0 ? Pages[0] : null); }
            set
            {
                selected = value;
                foreach (TabStripPage p in Pages) p.Visible = p == SelectedPage;
                Invalidate();
                SelectedPageChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is TabStripPage p)
            {
                p.Dock = DockStyle.Fill;
                p.Visible = p == SelectedPage;
            }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            Padding = TabAlignment == TabStripTabAlignment.Bottom ? new Padding(0, 0, 0, TabHeight) : new Padding(0, TabHeight, 0, 0);
            base.OnLayout(e);
        }

        private Rectangle TabBounds(int i)
        {
            return new Rectangle(i * TabWidth, TabAlignment == TabStripTabAlignment.Bottom ? Height - TabHeight : 0, TabWidth, TabHeight);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Renderer.DrawTabStripBackground(e, new Rectangle(0, TabBounds(0).Y, Width, TabHeight), this);
            List<TabStripPage> pages = Pages;
            for (int i = 0; i < pages.Count; i++) Renderer.DrawTabStripTab(e, TabBounds(i), new TabStripTab(pages[i]));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            List<TabStripPage> pages = Pages;
            for (int i = 0; i < pages.Count; i++)
                if (TabBounds(i).Contains(e.Location) && pages[i].Enabled) SelectedPage = pages[i];
        }
    }

    public class TabStripRenderer : IDisposable
    {
        public TabStripRenderer()
        {
            TabStripTabImageMargin = 3;
            TabStripTabTextMargin = 4;
            TabStripTabOverlap = 2;
            TabStripTabTextStringTrimming = StringTrimming.EllipsisCharacter;
            TabStripTabSelectedForeColor = TabStripTabUnselectedForeColor = SystemColors.ControlText;
            TabStripTabDisabledForeColor = SystemColors.GrayText;
            TabStripTabSelectedBorderColor = TabStripTabUnselectedBorderColor = SystemColors.ControlDark;
            TabStripTabSelectedBackgroundFill = new SolidColorBackgroundFill(SystemColors.Window);
            TabStripTabUnselectedBackgroundFill = new SolidColorBackgroundFill(SystemColors.Control);
        }

        public int TabStripTabImageMargin { get; set; }
        public int TabStripTabIndent { get; set; }
        public BackgroundFill TabStripBackgroundFill { get; set; }
        public BackgroundFill TabStripTabContainerBackgroundFill { get; set; }
        public int TabStripTabTextMargin { get; set; }
        public int TabStripTabOverlap { get; set; }
        public StringTrimming TabStripTabTextStringTrimming { get; set; }
        public Color TabStripTabSelectedForeColor { get; set; }
        public Color TabStripTabUnselectedForeColor { get; set; }
        public Color TabStripTabDisabledForeColor { get; set; }
        public Color TabStripTabSelectedBorderColor { get; set; }
        public Color TabStripTabUnselectedBorderColor { get; set; }
        public Font TabStripTabSelectedFont { get; set; }
        public Font TabStripTabUnselectedFont { get; set; }
        public BackgroundFill TabStripTabSelectedBackgroundFill { get; set; }
        public BackgroundFill TabStripTabUnselectedBackgroundFill { get; set; }
        public BackgroundFill TabStripButtonHotBackgroundFill { get; set; }
        public BackgroundFill TabStripButtonHotPressedBackgroundFill { get; set; }

        protected Pen GetPen(Color color)
        {
            return new Pen(color);
        }

        public virtual void DrawTabStripBackground(PaintEventArgs e, Rectangle bounds, TabStrip tabStrip)
        {
            if (TabStripBackgroundFill != null) TabStripBackgroundFill.Draw(e.Graphics, bounds);
            else e.Graphics.FillRectangle(SystemBrushes.Control, bounds);
        }

        public virtual void DrawTabStripTab(PaintEventArgs e, Rectangle bounds, TabStripTab tabStripTab)
        {
            TabStripPage page = tabStripTab.TabStripPage;
            BackgroundFill fill = page.IsSelected ? (page.TabSelectedBackgroundFill ?? TabStripTabSelectedBackgroundFill) : (page.TabUnselectedBackgroundFill ?? TabStripTabUnselectedBackgroundFill);
            using (Brush b = fill.GetBrush(bounds, Sides.Top)) e.Graphics.FillRectangle(b, bounds);
            using (Pen p = GetPen(page.IsSelected ? TabStripTabSelectedBorderColor : TabStripTabUnselectedBorderColor)) e.Graphics.DrawRectangle(p, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
            Color fore = !page.Enabled ? TabStripTabDisabledForeColor : page.IsSelected ? TabStripTabSelectedForeColor : TabStripTabUnselectedForeColor;
            TextRenderer.DrawText(e.Graphics, page.Text, page.Font, Rectangle.Inflate(bounds, -TabStripTabTextMargin, 0), fore, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    /// <summary>
    /// This renderer and the two below it are empty here, so all three draw exactly as the base
    /// TabStripRenderer does, while the library's renderers each draw tabs in their own visual
    /// style.
    /// </summary>
    public class VisualStudio2005DocumentWindowTabStripRenderer : TabStripRenderer
    {
    }

    public class VisualStudio2005ToolWindowTabStripRenderer : TabStripRenderer
    {
    }

    public class Office2003DocumentWindowTabStripRenderer : TabStripRenderer
    {
    }
}
