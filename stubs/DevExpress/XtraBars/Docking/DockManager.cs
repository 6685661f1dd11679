// Stand-in for DevExpress: docks its panels at the edges of its form, inside the bar dock controls
// and around the form's filling control, each with a splitter to resize it.
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking.Helpers;

namespace DevExpress.XtraBars.Docking
{
    public class DockManager : Component, ISupportInitialize
    {
        ContainerControl form;
        int initCount;

        static readonly System.Collections.Generic.List<DockManager> managers = new System.Collections.Generic.List<DockManager>();

        public DockManager()
        {
            managers.Add(this);
            Panels = new DockPanelCollection();
            RootPanels = new DockPanelCollection(p => Attach(p, null));
        }
        public DockManager(IContainer container) : this() { container?.Add(this); }

        public DockPanelCollection Panels { get; }
        public DockPanelCollection RootPanels { get; }
        public DockingOptions DockingOptions { get; } = new DockingOptions();
        public StringCollection TopZIndexControls { get; } = new StringCollection();
        public DockMode DockMode { get; set; }
        public object Images { get; set; }
        public object MenuManager { get; set; }
        public DockPanel ActivePanel { get; set; }

        public ContainerControl Form
        {
            get => form;
            set
            {
                if (form != null) form.ControlAdded -= OnFormControlAdded;
                form = value;
                if (form != null) form.ControlAdded += OnFormControlAdded;
                foreach (var p in RootPanels) Attach(p, null);
            }
        }

        public event DockPanelEventHandler ClosedPanel;

        public void BeginInit() => initCount++;
        public void EndInit() { if (initCount > 0) initCount--; }

        /// <summary>Makes a panel docked at the given edge of the form.</summary>
        public DockPanel AddPanel(DockingStyle style)
        {
            var panel = new DockPanel { Dock = style };
            panel.Size = new System.Drawing.Size(200, 200);
            RootPanels.Add(panel);
            return panel;
        }

        /// <summary>The dock manager that docks on a form, if any.</summary>
        internal static DockManager For(Control form) => managers.FirstOrDefault(m => m.form != null && m.form == form);

        protected override void Dispose(bool disposing)
        {
            if (disposing) managers.Remove(this);
            base.Dispose(disposing);
        }

        void OnFormControlAdded(object sender, ControlEventArgs e) => FixSplitters();

        /// <summary>Keeps each panel's splitter just after the panel in layout order (one index below it).</summary>
        void FixSplitters()
        {
            var controls = form.Controls;
            foreach (var p in Panels)
            {
                if (p.Parent != form || p.Splitter?.Parent != form) continue;
                int pi = controls.GetChildIndex(p), si = controls.GetChildIndex(p.Splitter);
                if (si == pi - 1) continue;
                controls.SetChildIndex(p.Splitter, si > pi ? pi : pi - 1);
            }
        }

        internal void OnClosedPanel(DockPanel panel) => ClosedPanel?.Invoke(this, new DockPanelEventArgs(panel));

        /// <summary>
        /// Puts a panel on the form, docked inside the bar dock controls (or next to a target panel), with
        /// a splitter on its inner side.
        /// </summary>
        internal void Attach(DockPanel panel, DockPanel nextTo)
        {
            panel.DockManager = this;
            if (!Panels.Contains(panel)) Panels.Add(panel);
            if (form == null) return;
            var controls = form.Controls;
            if (panel.Parent != form) controls.Add(panel);
            if (panel.Splitter == null)
            {
                panel.Splitter = new Splitter();
                panel.Splitter.Disposed += (s, e) => panel.Splitter = null;
                panel.Disposed += (s, e) => panel.Splitter?.Dispose();
                panel.Dock = panel.Dock;
            }
            panel.Splitter.Visible = panel.Visible;

            // Layout runs from the last control to the first: the panel goes just before the target panel
            // (or before the first bar dock control), the splitter just before the panel, and controls
            // that fill the form go first so that they take what is left.
            int index = nextTo != null && nextTo.Parent == form ? controls.GetChildIndex(nextTo.Splitter ?? (Control)nextTo)
                : controls.Cast<Control>().Where(c => c is BarDockControl && !(c is StandaloneBarDockControl)).Select(c => controls.GetChildIndex(c)).DefaultIfEmpty(controls.Count - 1).Min();
            controls.SetChildIndex(panel, index);
            if (panel.Splitter.Parent != form) controls.Add(panel.Splitter);
            FixSplitters();
            foreach (var fill in controls.Cast<Control>().Where(c => c.Dock == DockStyle.Fill || c is MdiClient).ToArray()) controls.SetChildIndex(fill, 0);
        }
    }
}
