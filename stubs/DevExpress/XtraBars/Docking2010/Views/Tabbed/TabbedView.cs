// Stand-in for DevExpress: shows the documents as tabs: a tab strip above the MDI area with a button
// for each child form (click activates, middle click closes, the header buttons raise
// CustomHeaderButtonClick); the child forms show maximized.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTab.Buttons;

namespace DevExpress.XtraBars.Docking2010.Views.Tabbed
{
    public class TabbedView : BaseView
    {
        ToolStrip tabs;
        Form parent;

        public TabbedView() { Controller = new TabbedViewController(this); DocumentGroups = new List<DocumentGroup> { new DocumentGroup(this) }; }
        public TabbedView(IContainer container) : this() { container?.Add(this); }

        public DocumentGroupProperties DocumentGroupProperties { get; } = new DocumentGroupProperties();
        public TabbedViewController Controller { get; }
        public List<DocumentGroup> DocumentGroups { get; }

        public event CustomHeaderButtonEventHandler CustomHeaderButtonClick;

        protected override BaseDocument CreateDocument(Control control) => new Document();

        internal override void Attach(Form mdiParent)
        {
            if (parent == mdiParent) return;
            parent = mdiParent;
            tabs = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.Top, ShowItemToolTips = true, CanOverflow = true };
            parent.Controls.Add(tabs);
            // Layout runs from the last control to the first: the strip goes just after the controls
            // that fill the form, so it sits at the top of the MDI area.
            int fills = parent.Controls.Cast<Control>().Count(c => c.Dock == DockStyle.Fill || c is MdiClient);
            parent.Controls.SetChildIndex(tabs, fills);
            OnDocumentsChanged();
        }

        internal override void OnDocumentChanged(BaseDocument doc) => OnDocumentsChanged();

        /// <summary>Rebuilds the tab strip from the documents and marks the active one.</summary>
        internal override void OnDocumentsChanged()
        {
            if (tabs == null || tabs.IsDisposed) return;
            var active = ActiveDocument;
            tabs.SuspendLayout();
            var old = tabs.Items.Cast<ToolStripItem>().ToArray();
            tabs.Items.Clear();
            foreach (var doc in Documents.ToArray())
            {
                var d = doc;
                // The active document's tab never goes into the overflow: the header shows its title.
                var button = new ToolStripButton(d.Caption, d.Image) { Checked = d == active, ToolTipText = (d as Document)?.Tooltip, Overflow = d == active ? ToolStripItemOverflow.Never : ToolStripItemOverflow.AsNeeded };
                button.MouseUp += (s, e) =>
                {
                    if (e.Button == MouseButtons.Middle) d.Form?.Close();
                    else if (e.Button == MouseButtons.Left) Controller.Select(d as Document);
                };
                tabs.Items.Add(button);
            }
            foreach (var hb in DocumentGroupProperties.CustomHeaderButtons.Cast<CustomHeaderButton>())
            {
                var b = hb;
                var item = new ToolStripButton(b.Caption, b.Image) { Alignment = ToolStripItemAlignment.Right, Visible = b.Visible, Enabled = b.Enabled };
                item.Click += (s, e) => CustomHeaderButtonClick?.Invoke(this, new CustomHeaderButtonEventArgs(b, ActiveDocument));
                tabs.Items.Add(item);
            }
            tabs.ResumeLayout();
            foreach (var i in old) i.Dispose();
            tabs.Visible = DocumentGroupProperties.ShowTabHeader && Documents.Count > 0;
            if (active?.Form != null && active.Form.WindowState != FormWindowState.Maximized) active.Form.WindowState = FormWindowState.Maximized;
        }
    }
}
