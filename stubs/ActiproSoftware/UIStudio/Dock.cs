// Stand-in for Actipro UIStudio Dock: a plain docking manager. Tool windows and document windows
// are panels placed in the host control (docked to a side or filling it), the tool windows of one
// container behind tabs, the documents that fill it under a strip of their titles that brings one
// to the front; auto-hide, floating, layouts and the renderers' colours are kept as settings.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.Drawing;

namespace ActiproSoftware.UIStudio.Dock
{
    /// <summary>
    /// Windows are listed in the manager's ToolWindows and DocumentWindows but appear only once
    /// Place parents them into HostContainerControl, which does nothing while that host is null;
    /// the first document placed also adds a strip of toggle buttons at the top of the host,
    /// rebuilt on every placement, activation, close and disposal. Activating a window, through its
    /// own Activate or a strip button, shows it, brings it forward and reports to the manager,
    /// which records a document as selected and raises the activation and focus events. Closing a
    /// window removes it from its parent and both lists, keeping the parent so a later Activate
    /// puts it back, and passes the selection to the last remaining document. Tool windows that
    /// fill a ToolWindowContainer get tabs, shown only when there are two or more, and a container
    /// docked at an edge is held to at most half its host. A saved layout keeps only each tool
    /// window's key, state, visibility and docked size, matched by key on loading.
    /// </summary>
    public enum DockHintStyle { Office, VisualStudio, VisualStudio2002, Office2007, Modern, GuidelinesAndHighlight }
    public enum DockOperationType { MainFill, MarginFill, FloatWhenDragging, LeftOuter, RightOuter, TopOuter, BottomOuter }
    public enum DocumentMdiStyle { None, TabbedMdi, HostTabbed }
    public enum ToolWindowState { Docked, AutoHide, Floating, TabbedDocument }

    public class TabbedMdiWindowEventArgs : EventArgs
    {
        public TabbedMdiWindowEventArgs(TabbedMdiWindow window)
        {
            TabbedMdiWindow = window;
        }

        public TabbedMdiWindow TabbedMdiWindow { get; private set; }
    }

    public delegate void TabbedMdiWindowEventHandler(object sender, TabbedMdiWindowEventArgs e);

    public class VisualStudio2005DockRenderer
    {
        public BackgroundFill DockContainerTitleBarButtonHotBackgroundFill { get; set; }
        public BackgroundFill DockContainerTitleBarButtonHotPressedBackgroundFill { get; set; }
    }

    public class DockManager : Component, ISupportInitialize
    {
        /// <summary>The designer brackets its settings with these; they take effect as they are made.</summary>
        public void BeginInit() { }
        public void EndInit() { }

        private Control host;

        public DockManager()
        {
            ToolWindows = new ArrayList();
            DocumentWindows = new ArrayList();
            ToolWindowsCanFloat = true;
            ToolWindowsCanClose = true;
        }

        public DockManager(IContainer container) : this()
        {
            container.Add(this);
        }

        public ArrayList ToolWindows { get; private set; }
        public ArrayList DocumentWindows { get; private set; }
        private TabbedMdiWindow selectedDocument;
        /// <summary>The document window last activated; a change raises SelectedDocumentChanged.</summary>
        public TabbedMdiWindow SelectedDocument
        {
            get { return selectedDocument; }
            private set
            {
                if (selectedDocument == value) return;
                selectedDocument = value;
                SelectedDocumentChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        public event EventHandler SelectedDocumentChanged;
        /// <summary>The documents share one tabbed container here, so the selected container never changes.</summary>
        public event EventHandler SelectedTabbedMdiContainerChanged;
        public int AutoHideCloseDelay { get; set; }
        public int AutoHideHideSteps { get; set; }
        public int AutoHideShowSteps { get; set; }
        public bool AutoHideShowOnMouseHover { get; set; }
        public DockHintStyle DockHintStyle { get; set; }
        public object DockRenderer { get; set; }
        public DocumentMdiStyle DocumentMdiStyle { get; set; }
        public bool KeyboardNavigationEnabled { get; set; }
        public bool NextWindowNavigationEnabled { get; set; }
        public bool ToolWindowsCanFloat { get; set; }
        public bool ToolWindowsCanClose { get; set; }
        public object TabbedMdiContainerTabStripRenderer { get; set; }
        public object ToolWindowContainerTabStripRenderer { get; set; }

        /// <summary>The control the windows are placed in.</summary>
        public Control HostContainerControl
        {
            get { return host; }
            set { host = value; }
        }

        public bool DocumentWindowsCanClose { get; set; }
        public event EventHandler ToolWindowDragged;

        /// <summary>The tool window holding the focus.</summary>
        public ToolWindow FocusedToolWindow
        {
            get
            {
                foreach (ToolWindow t in ToolWindows) if (t.ContainsFocus) return t;
                return null;
            }
        }

        public event TabbedMdiWindowEventHandler WindowActivated;
        public event TabbedMdiWindowEventHandler WindowClosed;
        public event TabbedMdiWindowEventHandler WindowFocused;
        public event TabbedMdiWindowEventHandler AutoHideToolWindowDisplaying;

        internal void Activated(TabbedMdiWindow window)
        {
            if (window is DocumentWindow) SelectedDocument = window;
            RefreshTabs();
            WindowActivated?.Invoke(this, new TabbedMdiWindowEventArgs(window));
            WindowFocused?.Invoke(this, new TabbedMdiWindowEventArgs(window));
        }

        internal void Closed(TabbedMdiWindow window)
        {
            ToolWindows.Remove(window);
            DocumentWindows.Remove(window);
            if (SelectedDocument == window) SelectedDocument = DocumentWindows.Count > 0 ? (TabbedMdiWindow)DocumentWindows[DocumentWindows.Count - 1] : null;
            RefreshTabs();
            WindowClosed?.Invoke(this, new TabbedMdiWindowEventArgs(window));
        }

        /// <summary>A disposed document window leaves the manager without being closed.</summary>
        internal void Discarded(TabbedMdiWindow window)
        {
            DocumentWindows.Remove(window);
            if (SelectedDocument == window) SelectedDocument = null;
            RefreshTabs();
        }

        private FlowLayoutPanel tabs;

        /// <summary>The titles of the documents filling the host, the selected one pressed; a click activates one.</summary>
        private void RefreshTabs()
        {
            if (tabs == null || tabs.IsDisposed) return;
            tabs.SuspendLayout();
            tabs.Controls.Clear();
            foreach (DocumentWindow window in DocumentWindows)
            {
                if (window.IsDisposed || window.Parent != host || window.Dock != DockStyle.Fill) continue;
                DocumentWindow target = window;
                CheckBox tab = new CheckBox { Appearance = Appearance.Button, AutoSize = true, Text = window.Text, Checked = window == SelectedDocument, Margin = new Padding(0), FlatStyle = FlatStyle.Flat };
                tab.Click += delegate { target.Activate(); };
                tabs.Controls.Add(tab);
            }
            tabs.ResumeLayout();
        }

        internal void Place(Control window, DockStyle dock)
        {
            if (host == null) return;
            window.Dock = dock;
            if (window.Parent != host) host.Controls.Add(window);
            if (dock == DockStyle.Fill) window.BringToFront(); else window.SendToBack();
            if (window is DocumentWindow && tabs == null)
            {
                tabs = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, WrapContents = true };
                host.Controls.Add(tabs);
                tabs.SendToBack();
            }
            RefreshTabs();
        }

        /// <summary>Writes the tool windows' keys, states and sizes (document windows are not part of a layout).</summary>
        public void SaveToolWindowLayoutToFile(string path, bool documentWindows)
        {
            using (var w = System.Xml.XmlWriter.Create(path))
            {
                w.WriteStartElement("ToolWindowLayout");
                foreach (ToolWindow t in ToolWindows)
                {
                    w.WriteStartElement("ToolWindow");
                    w.WriteAttributeString("Key", t.Key ?? "");
                    w.WriteAttributeString("State", t.State.ToString());
                    w.WriteAttributeString("Visible", t.Visible.ToString());
                    w.WriteAttributeString("DockedSize", t.DockedSize.Width + "," + t.DockedSize.Height);
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
        }

        public void LoadToolWindowLayoutFromFile(string path)
        {
            var doc = new System.Xml.XmlDocument();
            doc.Load(path);
            foreach (System.Xml.XmlElement e in doc.GetElementsByTagName("ToolWindow"))
                foreach (ToolWindow t in ToolWindows)
                    if (t.Key == e.GetAttribute("Key"))
                    {
                        t.State = (ToolWindowState)Enum.Parse(typeof(ToolWindowState), e.GetAttribute("State"));
                        t.Visible = bool.Parse(e.GetAttribute("Visible"));
                        string[] size = e.GetAttribute("DockedSize").Split(',');
                        t.DockedSize = new Size(int.Parse(size[0]), int.Parse(size[1]));
                    }
        }
    }

    /// <summary>A window the manager holds: a panel with a title.</summary>
    public class TabbedMdiWindow : Panel
    {
        private DockManager dockManager;

        public DockManager DockManager
        {
            get { return dockManager; }
            set { dockManager = value; }
        }

        public string Key { get; set; }
        public string Title { get { return Text; } set { Text = value; } }
        public int ImageIndex { get; set; }
        public bool Active { get { return ContainsFocus || (dockManager != null && dockManager.SelectedDocument == this); } }
        public ActiproSoftware.ComponentModel.DefaultableBoolean CanClose { get; set; }

        /// <summary>Where the window was when it was closed: activating it puts it back there.</summary>
        private Control closedFrom;

        public void Activate()
        {
            if (Parent == null && closedFrom != null)
            {
                closedFrom.Controls.Add(this);
                if (Dock != DockStyle.Fill) SendToBack();
                closedFrom = null;
            }
            Visible = true;
            BringToFront();
            Focus();
            dockManager?.Activated(this);
        }

        public void Activate(bool focus)
        {
            Activate();
        }

        /// <summary>Docks the window at the bottom of the host, beside the documents.</summary>
        public void MoveToNewHorizontalTabbedMdiContainer()
        {
            dockManager?.Place(this, DockStyle.Bottom);
        }

        public void MoveToNewVerticalTabbedMdiContainer()
        {
            dockManager?.Place(this, DockStyle.Right);
        }

        public void Close()
        {
            Visible = false;
            if (Parent != null) closedFrom = Parent;
            Parent?.Controls.Remove(this);
            dockManager?.Closed(this);
        }
    }

    public class DocumentWindow : TabbedMdiWindow
    {
        public DocumentWindow()
        {
            CanClose = ActiproSoftware.ComponentModel.DefaultableBoolean.True;
        }

        public DocumentWindow(DockManager dockManager, string key, string title, Image image, Control child) : this()
        {
            DockManager = dockManager;
            Disposed += delegate { dockManager.Discarded(this); };
            Key = key;
            Text = title;
            if (child != null)
            {
                child.Dock = DockStyle.Fill;
                Controls.Add(child);
            }
            dockManager.DocumentWindows.Add(this);
            dockManager.Place(this, DockStyle.Fill);
            Activate();
        }
    }

    public class ToolWindow : TabbedMdiWindow
    {
        private ToolWindowState state;

        public ToolWindow()
        {
            CanClose = ActiproSoftware.ComponentModel.DefaultableBoolean.True;
            CanAutoHide = ActiproSoftware.ComponentModel.DefaultableBoolean.True;
            CanFloat = ActiproSoftware.ComponentModel.DefaultableBoolean.True;
            CanDockHostLeft = CanDockHostRight = CanDockHostTop = CanDockHostBottom = ActiproSoftware.ComponentModel.DefaultableBoolean.True;
            HasTitleBar = ActiproSoftware.ComponentModel.DefaultableBoolean.True;
            DockedSize = new Size(200, 200);
        }

        public ToolWindow(DockManager dockManager, string key, string title, int imageIndex, Control child) : this()
        {
            DockManager = dockManager;
            Key = key;
            Text = title;
            ImageIndex = imageIndex;
            if (child != null)
            {
                child.Dock = DockStyle.Fill;
                Controls.Add(child);
            }
            dockManager.ToolWindows.Add(this);
        }

        public ActiproSoftware.ComponentModel.DefaultableBoolean CanAutoHide { get; set; }
        public ActiproSoftware.ComponentModel.DefaultableBoolean CanBecomeDocument { get; set; }
        public ActiproSoftware.ComponentModel.DefaultableBoolean CanFloat { get; set; }
        public ActiproSoftware.ComponentModel.DefaultableBoolean CanDockHostLeft { get; set; }
        public ActiproSoftware.ComponentModel.DefaultableBoolean CanDockHostRight { get; set; }
        public ActiproSoftware.ComponentModel.DefaultableBoolean CanDockHostTop { get; set; }
        public ActiproSoftware.ComponentModel.DefaultableBoolean CanDockHostBottom { get; set; }
        public ActiproSoftware.ComponentModel.DefaultableBoolean HasOptions { get; set; }
        public ActiproSoftware.ComponentModel.DefaultableBoolean HasTitleBar { get; set; }
        public Size DockedSize { get; set; }
        public Size AutoHideSize { get; set; }
        public AutoHideContainer AutoHideContainer { get { return Parent as AutoHideContainer; } }
        public ToolWindowContainer ToolWindowContainer { get { return Parent as ToolWindowContainer; } }

        public bool AutoHide
        {
            get { return state == ToolWindowState.AutoHide; }
            set { State = value ? ToolWindowState.AutoHide : ToolWindowState.Docked; }
        }

        /// <summary>Auto-hidden windows are hidden until activated.</summary>
        public ToolWindowState State
        {
            get { return state; }
            set { state = value; if (value == ToolWindowState.AutoHide) Visible = false; }
        }

        public void DockTo(DockManager manager, DockOperationType operation)
        {
            DockManager = manager;
            if (!manager.ToolWindows.Contains(this)) manager.ToolWindows.Add(this);
            DockStyle side = operation == DockOperationType.LeftOuter ? DockStyle.Left : operation == DockOperationType.RightOuter ? DockStyle.Right : operation == DockOperationType.TopOuter ? DockStyle.Top : operation == DockOperationType.BottomOuter ? DockStyle.Bottom : DockStyle.Fill;
            if (side == DockStyle.Left || side == DockStyle.Right) Width = DockedSize.Width;
            if (side == DockStyle.Top || side == DockStyle.Bottom) Height = DockedSize.Height;
            manager.Place(this, side);
        }

        /// <summary>Docks below (MarginFill) or in place of (MainFill) another tool window.</summary>
        public void DockTo(ToolWindow target, DockOperationType operation)
        {
            DockManager = target.DockManager;
            if (DockManager != null && !DockManager.ToolWindows.Contains(this)) DockManager.ToolWindows.Add(this);
            Control parent = target.Parent;
            if (parent == null) return;
            Dock = operation == DockOperationType.MainFill ? DockStyle.Fill : DockStyle.Bottom;
            if (Dock == DockStyle.Bottom) Height = DockedSize.Height;
            parent.Controls.Add(this);
            if (Dock == DockStyle.Fill) BringToFront(); else SendToBack();
        }
    }

    public class ToolWindowContainer : Panel
    {
        readonly ToolStrip tabs = new ToolStrip { Dock = DockStyle.Bottom, GripStyle = ToolStripGripStyle.Hidden, Visible = false };

        public ToolWindowContainer() { Controls.Add(tabs); }

        public DockManager DockManager { get; set; }

        private Control host;
        private int extent, fitted = -1;

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (host != null) host.Layout -= FitInHost;
            host = Parent;
            if (host != null) host.Layout += FitInHost;
        }

        /// <summary>
        /// Docked at an edge, the container takes its given size but at most half of its host, so that the
        /// windows filling the host keep the rest; in a larger host it has its given size back.
        /// </summary>
        private void FitInHost(object sender, LayoutEventArgs e)
        {
            bool across = Dock == DockStyle.Top || Dock == DockStyle.Bottom;
            if (!across && Dock != DockStyle.Left && Dock != DockStyle.Right) return;
            int size = across ? Height : Width;
            if (size != fitted) extent = size;
            fitted = Math.Min(extent, (across ? host.DisplayRectangle.Height : host.DisplayRectangle.Width) / 2);
            if (across) Height = fitted; else Width = fitted;
        }

        /// <summary>Tool windows that share a container are its tabs: each fills it, its tab at the bottom brings it to the front.</summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            ToolWindow window = e.Control as ToolWindow;
            if (window == null || (window.Dock != DockStyle.None && window.Dock != DockStyle.Fill)) return;
            window.Dock = DockStyle.Fill;
            var tab = new ToolStripButton(window.Text) { Tag = window };
            window.TextChanged += (s, a) => tab.Text = window.Text;
            tab.Click += (s, a) => window.Activate();
            tabs.Items.Add(tab);
            tabs.Visible = tabs.Items.Count > 1;
            tabs.SendToBack();
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            foreach (ToolStripItem tab in tabs.Items) if (tab.Tag == e.Control) { tabs.Items.Remove(tab); break; }
            tabs.Visible = tabs.Items.Count > 1;
        }

        public System.Collections.Generic.List<ToolWindow> ToolWindows
        {
            get
            {
                var list = new System.Collections.Generic.List<ToolWindow>();
                foreach (Control c in Controls) if (c is ToolWindow t) list.Add(t);
                return list;
            }
        }
    }

    public class DockContainerContainer : Panel
    {
        public DockManager DockManager { get; set; }
        public Orientation Orientation { get; set; }
        public ToolWindow SelectedToolWindow { get; set; }
    }

    public class AutoHideContainer : Panel
    {
        public DockManager DockManager { get; set; }
        public AutoHideTabStripPanel AutoHideTabStripPanel { get; set; }
    }

    public class AutoHideTabStripPanel : Panel
    {
        public DockManager DockManager { get; set; }
    }

    public class TabbedMdiContainer : Panel
    {
        public DockManager DockManager { get; set; }
    }
}
