// Stand-in for DevExpress: a toolbar, the main menu or the status bar of a bar manager, shown as a
// WinForms ToolStrip, MenuStrip or StatusStrip in the bar dock control of its dock style.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraBars
{
    [ToolboxItem(false), DesignTimeVisible(false)]
    public class Bar : Component, BarLinksHolder
    {
        BarManager manager;
        bool visible = true;
        string text = "";
        BarDockStyle dockStyle = BarDockStyle.Top;
        int dockRow, dockCol;

        public Bar()
        {
            ItemLinks = new BarItemLinkCollection(this, Rebuild, l => LinkAdded?.Invoke(this, new LinkEventArgs(l)));
            LinksPersistInfo = new LinksInfo(ItemLinks);
        }
        public Bar(BarManager manager) : this(manager, "") { }
        public Bar(BarManager manager, string name) : this()
        {
            BarName = name;
            text = name ?? "";
            manager?.Bars.Add(this);
        }

        public BarManager Manager { get => manager; internal set { manager = value; } }
        public BarItemLinkCollection ItemLinks { get; }
        public LinksInfo LinksPersistInfo { get; }
        public string BarName { get; set; } = "";
        public BarOptions OptionsBar { get; } = new BarOptions();
        public BarAppearances BarAppearance { get; } = new BarAppearances();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public BarCanDockStyle CanDockStyle { get; set; } = BarCanDockStyle.All;
        public int Offset { get; set; }
        public Point FloatLocation { get; set; }
        public Size FloatSize { get; set; }
        public int BarItemHorzIndent { get; set; }
        public int BarItemVertIndent { get; set; }
        public StandaloneBarDockControl StandaloneBarDockControl { get; set; }
        public bool IsMainMenu => manager != null && manager.MainMenu == this;
        public bool IsStatusBar => manager != null && manager.StatusBar == this;
        public BarDockControl DockControl => Strip?.Parent as BarDockControl;

        internal ToolStrip Strip { get; private set; }

        public string Text { get => text; set { text = value ?? ""; if (Strip != null) Strip.Text = text; } }
        public BarDockStyle DockStyle { get => dockStyle; set { if (dockStyle == value) return; dockStyle = value; Realize(); } }
        public int DockRow { get => dockRow; set { dockRow = value; DockControl?.PerformLayout(); } }
        public int DockCol { get => dockCol; set { dockCol = value; DockControl?.PerformLayout(); } }

        public bool Visible
        {
            get => visible;
            set
            {
                if (visible == value) return;
                visible = value;
                UpdateStripVisible();
                VisibleChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler VisibleChanged;
        public event LinkEventHandler LinkAdded;

        public BarItemLink AddItem(BarItem item) => ItemLinks.Add(item);
        public BarItemLink InsertItem(BarItemLink beforeLink, BarItem item) => ItemLinks.Insert(beforeLink, item);
        public void AddItems(BarItem[] items) => ItemLinks.AddRange(items);
        public void RemoveLink(BarItemLink link) => ItemLinks.Remove(link);
        public void ClearLinks() => ItemLinks.Clear();
        public void ApplyDockRowCol() => DockControl?.PerformLayout();
        public void SetCurrentStateAsDefault() => LinksPersistInfo.SyncFromLinks();
        public Control GetBarControl() => Strip;

        /// <summary>Puts the bar's strip into the dock control for its dock style and fills it.</summary>
        internal void Realize()
        {
            if (manager == null || !manager.CanRealize) return;
            var dock = manager.DockControlFor(this);
            if (dock == null) return;
            bool wrongKind = Strip != null && (Strip is MenuStrip != IsMainMenu || Strip is StatusStrip != IsStatusBar);
            if (wrongKind) Unrealize();
            if (Strip == null) Strip = CreateStrip();
            bool vertical = dock.Dock == System.Windows.Forms.DockStyle.Left || dock.Dock == System.Windows.Forms.DockStyle.Right;
            if (!IsMainMenu && !IsStatusBar) Strip.LayoutStyle = vertical ? ToolStripLayoutStyle.VerticalStackWithOverflow : ToolStripLayoutStyle.HorizontalStackWithOverflow;
            if (Strip.Parent != dock)
            {
                var old = Strip.Parent;
                dock.Controls.Add(Strip);
                old?.PerformLayout();
            }
            // The main menu of an MDI window is its MenuStrip: a maximized document's window
            // buttons go on it (Mono otherwise adds a menu band of its own above it).
            if (IsMainMenu && dock.FindForm() is Form form && form.IsMdiContainer && form.MainMenuStrip == null)
                form.MainMenuStrip = (MenuStrip)Strip;
            Rebuild();
        }

        ToolStrip CreateStrip()
        {
            ToolStrip strip = IsMainMenu ? new MenuStrip()
                : IsStatusBar ? new StatusStrip { SizingGrip = false }
                : new ToolStrip();
            strip.Dock = System.Windows.Forms.DockStyle.None;
            strip.GripStyle = ToolStripGripStyle.Hidden;
            strip.AutoSize = true;
            strip.Text = text;
            strip.ShowItemToolTips = true;
            if (BarAppearance.Normal.Font != null) strip.Font = BarAppearance.Normal.Font;
            strip.ImageList = null;
            strip.Renderer = new BarStripRenderer();
            return strip;
        }

        internal void Unrealize()
        {
            if (Strip == null) return;
            var parent = Strip.Parent;
            var strip = Strip;
            Strip = null;
            parent?.Controls.Remove(strip);
            strip.Dispose();
            parent?.PerformLayout();
        }

        /// <summary>Refills the strip from the links.</summary>
        internal void Rebuild()
        {
            // A strip gone with its form (idle updates still come after the main window closed) is not
            // filled again: its new drop-downs would take the disposed form as owner and throw.
            if (Strip == null || Strip.IsDisposed || Strip.Disposing || manager == null || !manager.CanRealize) return;
            Strip.SuspendLayout();
            ItemLinks.Fill(Strip.Items, false);
            // A menu bar never shows an overflow, yet Mono moves the items that don't fit (as a
            // maximized document's window buttons come and go) onto its hidden overflow strip and
            // back: an editor moved so left and re-entered the window, which activated a document
            // in the middle of the layout, and its bars were refilled under it ("Collection was
            // modified" on closing a document). Never-overflow items are just left out.
            if (IsMainMenu) foreach (ToolStripItem item in Strip.Items) item.Overflow = ToolStripItemOverflow.Never;
            Strip.ResumeLayout();
            UpdateStripVisible();
        }

        void UpdateStripVisible()
        {
            if (Strip == null) return;
            Strip.Visible = visible && Strip.Items.Cast<ToolStripItem>().Any(i => i.Available);
            Strip.Parent?.PerformLayout();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Unrealize();
                manager?.Bars.Remove(this);
            }
            base.Dispose(disposing);
        }
    }
}
