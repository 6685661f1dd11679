// Stand-in for DevExpress: owns the bars and bar items of a form or control, shows the bars in its
// bar dock controls, shows popup menus set for controls and runs items whose shortcut is pressed.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public class BarManager : Component, ISupportInitialize, DevExpress.Utils.Menu.IDXMenuManager
    {
        static readonly List<BarManager> managers = new List<BarManager>();
        static readonly List<ToolStripItem> disposeQueue = new List<ToolStripItem>();
        Control form;
        object images;
        Bar mainMenu, statusBar;
        int initCount, updateCount, maxItemId;
        readonly Dictionary<Control, PopupMenu> contextMenus = new Dictionary<Control, PopupMenu>();

        public BarManager()
        {
            Bars = new Bars(this);
            Items = new BarManagerItems(this);
            DockControls = new BarDockControls(this);
            lock (managers) managers.Add(this);
            BarShortcutFilter.Install();
        }
        public BarManager(IContainer container) : this() { container?.Add(this); }

        public Bars Bars { get; }
        public BarManagerItems Items { get; }
        public BarDockControls DockControls { get; }
        public BarManagerCategoryCollection Categories { get; } = new BarManagerCategoryCollection();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public DevExpress.XtraBars.Docking.DockManager DockManager { get; set; }
        /// <summary>
        /// ToolTipController is only stored in this stub, and views show each item's Hint as a
        /// plain WinForms tooltip, unlike DevExpress, which shows bar tooltips through the set
        /// controller.
        /// </summary>
        public ToolTipController ToolTipController { get; set; }
        /// <summary>
        /// LargeImages is only stored here, and views draw from Images alone, unlike DevExpress,
        /// which takes large button images from it.
        /// </summary>
        public object LargeImages { get; set; }
        /// <summary>
        /// These customization and menu flags, through DockingEnabled, are only stored in this
        /// stub: no customization window, toolbars menu or full-menu switch ever appears, unlike
        /// DevExpress, where they turn those features on or off.
        /// </summary>
        public bool AllowCustomization { get; set; } = true;
        public bool AllowQuickCustomization { get; set; } = true;
        public bool AllowShowToolbarsPopup { get; set; } = true;
        public bool AllowMoveBarOnToolbar { get; set; } = true;
        public bool ShowFullMenus { get; set; }
        public bool ShowFullMenusAfterDelay { get; set; } = true;
        public bool ShowScreenTipsInToolbars { get; set; } = true;
        public bool HideBarsWhenMerging { get; set; } = true;
        public bool DockingEnabled { get; set; } = true;
        public bool DockWindowTabFont { get; set; }
        public BarItemLink HighlightedLink { get; private set; }
        /// <summary>The editor of a bar edit item that has the focus; its Tag is the item's repository item.</summary>
        public DevExpress.XtraEditors.BaseEdit ActiveEditor { get; internal set; }
        /// <summary>Old-style dock windows; this stand-in docks through DockManager, so the list stays empty.</summary>
        public System.Collections.ArrayList DockWindows { get; } = new System.Collections.ArrayList();
        public bool IsLoading => initCount > 0;
        public bool IsUpdateLocked => updateCount > 0;

        public int MaxItemId { get => maxItemId; set => maxItemId = Math.Max(maxItemId, value); }

        /// <summary>The form or control whose bar dock controls show the bars.</summary>
        public Control Form
        {
            get => form;
            set
            {
                if (form == value) return;
                if (form != null) form.HandleCreated -= OnFormHandleCreated;
                form = value;
                if (form != null) form.HandleCreated += OnFormHandleCreated;
                RealizeAll();
            }
        }

        /// <summary>An ImageList or ImageCollection; item ImageIndex values index it.</summary>
        public object Images
        {
            get => images;
            set { images = value; RefreshAll(); }
        }

        public Bar MainMenu
        {
            get => mainMenu;
            set { var old = mainMenu; mainMenu = value; old?.Realize(); value?.Realize(); }
        }

        public Bar StatusBar
        {
            get => statusBar;
            set { var old = statusBar; statusBar = value; old?.Realize(); value?.Realize(); }
        }

        public event ItemClickEventHandler ItemClick;
        public event QueryShowPopupMenuEventHandler QueryShowPopupMenu;
        public event ShowToolbarsContextMenuEventHandler ShowToolbarsContextMenu;
        /// <summary>
        /// The stub never raises CreateCustomizationForm or ShowToolbarsContextMenu, because it
        /// opens no customization form and no toolbars menu, unlike DevExpress, which raises them
        /// as it shows those.
        /// </summary>
        public event CreateCustomizationFormEventHandler CreateCustomizationForm;
        public event ShortcutItemClickEventHandler ShortcutItemClick;
        public event HighlightedLinkChangedEventHandler HighlightedLinkChanged;

        internal bool CanRealize => form != null && initCount == 0 && updateCount == 0;

        public void BeginInit() => initCount++;
        public void EndInit() { if (initCount > 0 && --initCount == 0) RealizeAll(); }
        public void BeginUpdate() => updateCount++;
        public void EndUpdate() { if (updateCount > 0 && --updateCount == 0) RealizeAll(); }

        /// <summary>Brings every bar up to date and writes each holder's links back to its LinksPersistInfo.</summary>
        public void ForceInitialize()
        {
            foreach (var bar in Bars) bar.LinksPersistInfo.SyncFromLinks();
            foreach (var item in Items.OfType<BarCustomContainerItem>()) item.LinksPersistInfo.SyncFromLinks();
            RealizeAll();
        }

        public void ForceLinkCreate() => RealizeAll();

        public void SetPopupContextMenu(Control control, PopupMenu menu)
        {
            if (control == null) return;
            if (!contextMenus.ContainsKey(control)) control.MouseUp += OnContextControlMouseUp;
            if (menu == null) { contextMenus.Remove(control); control.MouseUp -= OnContextControlMouseUp; }
            else { contextMenus[control] = menu; if (menu.Manager == null) menu.Manager = this; }
        }

        public PopupMenu GetPopupContextMenu(Control control) => control != null && contextMenus.TryGetValue(control, out var m) ? m : null;

        void OnContextControlMouseUp(object sender, MouseEventArgs e)
        {
            var control = (Control)sender;
            if (e.Button != MouseButtons.Right || !contextMenus.TryGetValue(control, out var menu)) return;
            var position = control.PointToScreen(e.Location);
            var args = new QueryShowPopupMenuEventArgs(menu, control, position);
            QueryShowPopupMenu?.Invoke(this, args);
            if (!args.Cancel) menu.ShowPopup(this, position);
        }

        internal void RaiseItemClick(ItemClickEventArgs e) => ItemClick?.Invoke(this, e);

        internal void SetHighlightedLink(BarItemLink link)
        {
            if (HighlightedLink == link) return;
            var prev = HighlightedLink;
            HighlightedLink = link;
            HighlightedLinkChanged?.Invoke(this, new HighlightedLinkChangedEventArgs(link, prev));
        }

        internal int GetNewItemId() => maxItemId++;

        void OnFormHandleCreated(object sender, EventArgs e) => RealizeAll();

        void RealizeAll()
        {
            if (!CanRealize) return;
            foreach (var bar in Bars.ToArray()) bar.Realize();
        }

        void RefreshAll()
        {
            if (!CanRealize) return;
            foreach (var bar in Bars.ToArray()) bar.Rebuild();
        }

        /// <summary>The dock control that shows a bar; made and docked on the form when the manager has none.</summary>
        internal BarDockControl DockControlFor(Bar bar)
        {
            if (bar.DockStyle == BarDockStyle.Standalone && bar.StandaloneBarDockControl != null)
            {
                bar.StandaloneBarDockControl.Manager = this;
                return bar.StandaloneBarDockControl;
            }
            var style = bar.DockStyle == BarDockStyle.None || bar.DockStyle == BarDockStyle.Standalone ? BarDockStyle.Top : bar.DockStyle;
            var dock = DockControls.FirstOrDefault(d => d.DockStyle == style);
            if (dock == null && form != null)
            {
                dock = new BarDockControl { Dock = (DockStyle)Enum.Parse(typeof(DockStyle), style.ToString()) };
                DockControls.Add(dock);
                form.Controls.Add(dock);
            }
            return dock;
        }

        /// <summary>Index into an ImageList or ImageCollection.</summary>
        internal static Image ImageOf(object images, int index)
        {
            if (index < 0) return null;
            var list = images is ImageList il ? il.Images : images is ImageCollection ic ? ic.Images : null;
            return list != null && index < list.Count ? list[index] : null;
        }

        /// <summary>Views replaced while a click may still be running on them are disposed when the application is idle.</summary>
        internal static void DisposeLater(IEnumerable<ToolStripItem> items)
        {
            lock (disposeQueue)
            {
                if (disposeQueue.Count == 0) Application.Idle += DisposeQueued;
                disposeQueue.AddRange(items);
            }
        }

        static void DisposeQueued(object sender, EventArgs e)
        {
            ToolStripItem[] items;
            lock (disposeQueue)
            {
                Application.Idle -= DisposeQueued;
                items = disposeQueue.ToArray();
                disposeQueue.Clear();
            }
            foreach (var i in items) if (i.Owner == null) i.Dispose();
        }

        /// <summary>
        /// Runs the item whose shortcut is the key, looking first in the managers whose form holds the
        /// focus (innermost first).
        /// </summary>
        internal static bool ProcessShortcut(Keys key)
        {
            List<BarManager> candidates;
            lock (managers)
                candidates = managers.Where(m => m.form != null && !m.form.IsDisposed && m.form.IsHandleCreated && m.form.ContainsFocus).ToList();
            foreach (var m in candidates.OrderByDescending(m => Depth(m.form)))
            {
                var item = m.Items.ToArray().FirstOrDefault(i => i.ItemShortcut.IsExist && i.ItemShortcut.Key == key && i.Enabled && i.IsShown);
                if (item == null) continue;
                var e = new ShortcutItemClickEventArgs(item, item.ItemShortcut);
                m.ShortcutItemClick?.Invoke(m, e);
                if (e.Cancel) continue;
                item.OnClick(item.Links.FirstOrDefault());
                return true;
            }
            return false;
        }

        static int Depth(Control c)
        {
            int d = 0;
            for (; c != null; c = c.Parent) d++;
            return d;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                lock (managers) managers.Remove(this);
                foreach (var bar in Bars.ToArray()) bar.Unrealize();
                foreach (var c in contextMenus.Keys) c.MouseUp -= OnContextControlMouseUp;
                contextMenus.Clear();
                Form = null;
            }
            base.Dispose(disposing);
        }
    }
}
