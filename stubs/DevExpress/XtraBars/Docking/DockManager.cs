// Stand-in for DevExpress: docks its panels at the edges of its form, inside the bar dock controls
// and around the form's filling control, each with a splitter to resize it.
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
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

        /// <summary>Makes a panel docked at the given edge of the form; it grows to its control's designed size.</summary>
        public DockPanel AddPanel(DockingStyle style)
        {
            var panel = new DockPanel { Dock = style };
            panel.Size = new System.Drawing.Size(200, 200);
            panel.FitToContent = true;
            RootPanels.Add(panel);
            return panel;
        }

        /// <summary>Takes a panel off the form and out of the manager.</summary>
        public void RemovePanel(DockPanel panel)
        {
            if (panel == null) return;
            Panels.Remove(panel);
            RootPanels.Remove(panel);
            panel.Splitter?.Dispose();
            panel.Dispose();
        }

        public void SaveLayoutToXml(string xmlFile)
        {
            using (var stream = File.Create(xmlFile)) SaveLayoutToStream(stream);
        }

        public void RestoreLayoutFromXml(string xmlFile)
        {
            using (var stream = File.OpenRead(xmlFile)) RestoreLayoutFromStream(stream);
        }

        /// <summary>
        /// Writes each panel (id, caption, edge, visibility, size, image) as DevExpress's layout XML does,
        /// the panels on the form first, from the outermost one of each edge inwards.
        /// </summary>
        public void SaveLayoutToStream(Stream stream)
        {
            var ordered = Panels.Where(p => form != null && p.Parent == form).OrderByDescending(p => form.Controls.GetChildIndex(p))
                .Concat(Panels.Where(p => form == null || p.Parent != form)).ToList();
            var settings = new XmlWriterSettings { Indent = true, CloseOutput = false };
            using (var w = XmlWriter.Create(stream, settings))
            {
                w.WriteStartElement("XtraSerializer");
                w.WriteAttributeString("version", "1.0");
                w.WriteAttributeString("application", "DockManager");
                w.WriteStartElement("property");
                w.WriteAttributeString("name", "Panels");
                w.WriteAttributeString("iskey", "true");
                w.WriteAttributeString("value", ordered.Count.ToString(CultureInfo.InvariantCulture));
                for (int i = 0; i < ordered.Count; i++)
                {
                    var p = ordered[i];
                    w.WriteStartElement("property");
                    w.WriteAttributeString("name", "Item" + (i + 1).ToString(CultureInfo.InvariantCulture));
                    w.WriteAttributeString("isnull", "true");
                    w.WriteAttributeString("iskey", "true");
                    Property(w, "ID", p.ID.ToString());
                    Property(w, "Text", p.Text);
                    Property(w, "Dock", p.Dock.ToString());
                    Property(w, "Visibility", p.Visibility.ToString());
                    Property(w, "Size", string.Format(CultureInfo.InvariantCulture, "{0}, {1}", p.Width, p.Height));
                    Property(w, "ImageIndex", p.ImageIndex.ToString(CultureInfo.InvariantCulture));
                    w.WriteEndElement();
                }
                w.WriteEndElement();
                w.WriteEndElement();
            }
        }

        static void Property(XmlWriter w, string name, string value)
        {
            w.WriteStartElement("property");
            w.WriteAttributeString("name", name);
            w.WriteString(value ?? string.Empty);
            w.WriteEndElement();
        }

        /// <summary>
        /// Brings back the panels of a saved layout: a panel whose id exists is reused, others are added;
        /// each goes to its edge in the saved order with its size and visibility. Panels the layout does
        /// not name stay as they are.
        /// </summary>
        public void RestoreLayoutFromStream(Stream stream)
        {
            var doc = new XmlDocument();
            doc.Load(stream);
            var items = doc.SelectNodes("/XtraSerializer/property[@name='Panels']/property");
            var lastOnEdge = new System.Collections.Generic.Dictionary<DockingStyle, DockPanel>();
            foreach (XmlElement item in items)
            {
                string Value(string name) => (item.SelectSingleNode("property[@name='" + name + "']") as XmlElement)?.InnerText;
                if (!Guid.TryParse(Value("ID"), out Guid id)) continue;
                DockingStyle style;
                if (!Enum.TryParse(Value("Dock"), out style) || style == DockingStyle.Float) style = DockingStyle.Left;
                var panel = Panels[id];
                if (panel == null)
                {
                    panel = new DockPanel { ID = id, Dock = style };
                    RootPanels.Add(panel);
                }
                if (!string.IsNullOrEmpty(Value("Text"))) panel.Text = Value("Text");
                if (int.TryParse(Value("ImageIndex"), NumberStyles.Integer, CultureInfo.InvariantCulture, out int image)) panel.ImageIndex = image;
                var size = (Value("Size") ?? string.Empty).Split(',');
                if (size.Length == 2 && int.TryParse(size[0].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int width)
                    && int.TryParse(size[1].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int height))
                    panel.Size = new System.Drawing.Size(width, height);
                if (lastOnEdge.TryGetValue(style, out DockPanel outer)) panel.DockTo(outer);
                else panel.DockTo(style);
                lastOnEdge[style] = panel;
                if (Enum.TryParse(Value("Visibility"), out DockVisibility visibility)) panel.Visibility = visibility;
            }
        }

        /// <summary>The dock manager that docks on a form, if any.</summary>
        internal static DockManager For(Control form) => managers.FirstOrDefault(m => m.form != null && m.form == form);

        protected override void Dispose(bool disposing)
        {
            if (disposing) managers.Remove(this);
            base.Dispose(disposing);
        }

        /// <summary>
        /// A control that fills the form goes first, as Attach puts it: the designer adds it after the panels
        /// that its dock manager attached already (Mono's Controls.Add leaves a panel added again in place).
        /// </summary>
        void OnFormControlAdded(object sender, ControlEventArgs e)
        {
            FixSplitters();
            if (e.Control.Dock == DockStyle.Fill || e.Control is MdiClient) form.Controls.SetChildIndex(e.Control, 0);
        }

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
