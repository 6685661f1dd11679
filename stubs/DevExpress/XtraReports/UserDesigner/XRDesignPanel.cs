// Stand-in for DevExpress: the report designer panel. It holds the open report and shows it on tabs:
// a designer tab listing the bands and their controls, and a preview tab with the created document
// (the HTML view and scripts tabs keep their places and show nothing). A panel shown with no report
// starts on a new blank one. A field dragged from the field list onto a band adds a label bound to it.
// Commands go to the command handlers first; the panel itself runs the clipboard-free ones it can
// (select all, delete, bring to front, send to back, font and colour of the selected control).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraPrinting.Control;
using DevExpress.XtraReports.Design;
using DevExpress.XtraReports.UI;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraReports.UserDesigner
{
    public class XRDesignPanel : UserControl, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        readonly ReportTabControl tabs = new ReportTabControl { Dock = DockStyle.Fill };
        readonly TreeView tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
        readonly PrintControl preview = new PrintControl { Dock = DockStyle.Fill };
        readonly ServiceContainer services = new ServiceContainer();
        readonly List<ICommandHandler> handlers = new List<ICommandHandler>();
        readonly Dictionary<CommandID, MenuCommand> menus = new Dictionary<CommandID, MenuCommand>();
        XtraReport report;
        ReportState reportState;

        public XRDesignPanel()
        {
            tabs.AddPage(tree, "Designer");
            tabs.AddPage(preview, "Preview");
            tabs.AddPage(new Panel(), "HTML View");
            tabs.AddPage(new Panel(), "Scripts");
            tabs.SelectedIndexChanged += (s, e) => { if (tabs.SelectedIndex == 1) ShowPreview(); SelectedTabIndexChanged?.Invoke(this, EventArgs.Empty); };
            tree.AfterSelect += (s, e) => { tabs.Logic.Status.Caption = e.Node.Text; SelectionChanged?.Invoke(this, EventArgs.Empty); };
            tree.AllowDrop = true;
            tree.DragOver += (s, e) => e.Effect = e.Data.GetDataPresent(typeof(TreeListNode)) ? DragDropEffects.Copy : DragDropEffects.None;
            tree.DragDrop += (s, e) => DropField((TreeListNode)e.Data.GetData(typeof(TreeListNode)), tree.GetNodeAt(tree.PointToClient(new Point(e.X, e.Y))));
            Controls.Add(tabs);
            services.AddService(typeof(ReportTabControl), tabs);
        }

        public XtraReport Report => report;
        public string FileName { get; set; } = "";
        public ReportState ReportState { get => reportState; set { reportState = value; ReportStateChanged?.Invoke(this, EventArgs.Empty); } }
        public int SelectedTabIndex { get => tabs.SelectedIndex; set { if (value >= 0 && value < tabs.TabPages.Count) tabs.SelectedIndex = value; } }
        public XRControl SelectedControl => tree.SelectedNode?.Tag as XRControl;

        public event EventHandler Activated;
        public event EventHandler SelectedTabIndexChanged;
        public event EventHandler SelectionChanged;
        public event EventHandler ReportStateChanged;
        public event ComponentEventHandler ComponentAdded;
        public event ComponentChangedEventHandler ComponentChanged;

        public void OpenReport(XtraReport report)
        {
            this.report = report;
            if (report.Site == null)
                new ReportDesignerHost(services) { RootComponent = report }.Add(report);
            ReportState = ReportState.Opened;
            RefreshTree();
            Activated?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (report == null) OpenReport(new XtraReport { Bands = { new DetailBand() } });
        }

        public void CloseReport() { report = null; tree.Nodes.Clear(); ReportState = ReportState.None; }

        public void AddService(Type type, object service) { services.RemoveService(type); services.AddService(type, service); }
        public new object GetService(Type type) => services.GetService(type);
        public void AddCommandHandler(ICommandHandler handler) { if (!handlers.Contains(handler)) handlers.Add(handler); }
        public void RemoveCommandHandler(ICommandHandler handler) { handlers.Remove(handler); }
        public MenuCommand FindMenuCommand(CommandID id) { MenuCommand c; return menus.TryGetValue(id, out c) ? c : null; }
        public void AddMenuCommand(MenuCommand command) { menus[command.CommandID] = command; }

        /// <summary>Adds a control to the selected band (or the first band) and tells the handlers.</summary>
        public void AddControl(XRControl control)
        {
            Band band = (SelectedControl as Band) ?? (report != null && report.Bands.Count > 0 ? report.Bands[0] : null);
            if (band == null) return;
            band.Controls.Add(control);
            ComponentAdded?.Invoke(this, new ComponentEventArgs(control));
            Changed(control);
        }

        /// <summary>A field (a node of the field list under its table) dropped on a band: a label bound to it.</summary>
        void DropField(TreeListNode field, TreeNode target)
        {
            if (field == null || field.HasChildren || report == null) return;
            string member = Convert.ToString(field.GetValue(0));
            if (field.ParentNode != null) member = field.ParentNode.GetValue(0) + "." + member;
            if (target != null) tree.SelectedNode = target;
            var label = new XRLabel { Name = Convert.ToString(field.GetValue(0)) };
            label.DataBindings.Add(new XRBinding("Text", null, member));
            AddControl(label);
        }

        public void ExecCommand(ReportCommand command) => ExecCommand(command, new object[0]);
        public void ExecCommand(ReportCommand command, object[] args)
        {
            bool handled = false;
            foreach (ICommandHandler h in handlers.ToArray()) if (h.CanHandleCommand(command)) { h.HandleCommand(command, args, ref handled); if (handled) return; }
            XRControl c = SelectedControl;
            // Commands without a case here, such as Undo, Redo, Copy, Paste, SaveFile or the align
            // and size ones, do nothing in this stub unless a handler takes them, whereas the
            // DevExpress design panel carries them out itself.
            switch (command)
            {
                case ReportCommand.Delete when c != null && !(c is XtraReport): c.Parent?.Controls.Remove(c); if (c is Band b) report?.Bands.Remove(b); Changed(c); break;
                case ReportCommand.BringToFront when c != null: c.BringToFront(); Changed(c); break;
                case ReportCommand.SendToBack when c != null: c.SendToBack(); Changed(c); break;
                case ReportCommand.FontName when c != null && args.Length > 0: c.Font = new Font(Convert.ToString(args[0]), (c.Font ?? Font).Size, (c.Font ?? Font).Style); Changed(c); break;
                case ReportCommand.FontSize when c != null && args.Length > 0: c.Font = new Font((c.Font ?? Font).FontFamily, Convert.ToSingle(args[0]), (c.Font ?? Font).Style); Changed(c); break;
                case ReportCommand.FontBold when c != null: c.Font = new Font(c.Font ?? Font, (c.Font ?? Font).Style ^ FontStyle.Bold); Changed(c); break;
                case ReportCommand.FontItalic when c != null: c.Font = new Font(c.Font ?? Font, (c.Font ?? Font).Style ^ FontStyle.Italic); Changed(c); break;
                case ReportCommand.FontUnderline when c != null: c.Font = new Font(c.Font ?? Font, (c.Font ?? Font).Style ^ FontStyle.Underline); Changed(c); break;
                case ReportCommand.ForeColor when c != null && args.Length > 0 && args[0] is Color fc: c.ForeColor = fc; Changed(c); break;
                case ReportCommand.BackColor when c != null && args.Length > 0 && args[0] is Color bc: c.BackColor = bc; Changed(c); break;
                case ReportCommand.JustifyLeft when c != null: c.TextAlignment = XtraPrinting.TextAlignment.TopLeft; Changed(c); break;
                case ReportCommand.JustifyCenter when c != null: c.TextAlignment = XtraPrinting.TextAlignment.TopCenter; Changed(c); break;
                case ReportCommand.JustifyRight when c != null: c.TextAlignment = XtraPrinting.TextAlignment.TopRight; Changed(c); break;
                case ReportCommand.JustifyJustify when c != null: c.TextAlignment = XtraPrinting.TextAlignment.TopJustify; Changed(c); break;
            }
        }

        void Changed(XRControl c)
        {
            ReportState = ReportState.Changed;
            ComponentChanged?.Invoke(this, new ComponentChangedEventArgs(c, null, null, null));
            RefreshTree();
        }

        void RefreshTree()
        {
            tree.Nodes.Clear();
            if (report == null) return;
            TreeNode root = tree.Nodes.Add(string.IsNullOrEmpty(report.Name) ? "Report" : report.Name);
            root.Tag = report;
            foreach (Band b in report.Bands) AddNode(root, b);
            root.ExpandAll();
        }

        static void AddNode(TreeNode parent, XRControl c)
        {
            TreeNode n = parent.Nodes.Add((string.IsNullOrEmpty(c.Name) ? c.GetType().Name : c.Name) + (string.IsNullOrEmpty(c.Text) ? "" : ": " + c.Text)
                + (c.DataBindings.Count == 0 ? "" : " [" + c.DataBindings[0].DataMember + "]"));
            n.Tag = c;
            if (c is XtraReportBase rb) foreach (Band b in rb.Bands) AddNode(n, b);
            foreach (XRControl child in c.Controls) AddNode(n, child);
        }

        void ShowPreview()
        {
            if (report == null) return;
            report.CreateDocument();
            preview.PrintingSystem = report.PrintingSystem;
        }
    }
}
