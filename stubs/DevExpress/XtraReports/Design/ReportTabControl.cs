// Stand-in for DevExpress: the tabs of the report designer panel (designer, preview, HTML view, scripts,
// added pages) and the status bar below them, where pages added by the host get their buttons.
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraReports.UserDesigner;

namespace DevExpress.XtraReports.Design
{
    public class ReportTabControl : TabControl
    {
        internal TabControlLogic Logic { get; } = new TabControlLogic();

        public void AddPage(Control control, string text)
        {
            var page = new TabPage(text);
            control.Dock = DockStyle.Fill;
            page.Controls.Add(control);
            TabPages.Add(page);
        }

        public void AddPage(Control control, XtraTabControl.TabPage page) => AddPage(control, page.Text);

        /// <summary>The status bar is shown on the control that holds the tabs.</summary>
        protected override void OnParentChanged(System.EventArgs e)
        {
            base.OnParentChanged(e);
            Logic.Manager.Form = Parent;
        }
    }

    /// <summary>The part of the designer's tabs that owns its status bar: the selected control's name.</summary>
    public class TabControlLogic
    {
        internal TabControlLogic()
        {
            StatusBar = new Bar(Manager, "Status Bar") { DockStyle = BarDockStyle.Bottom };
            Manager.StatusBar = StatusBar;
            Status.Manager = Manager;
            StatusBar.ItemLinks.Add(Status);
        }

        internal BarManager Manager { get; } = new BarManager();
        internal BarStaticItem Status { get; } = new BarStaticItem { AutoSize = BarStaticItemSize.Spring, TextAlignment = System.Drawing.StringAlignment.Near };
        internal Bar StatusBar { get; }
    }

    /// <summary>Describes a page added to the report designer's tabs.</summary>
    public static class XtraTabControl
    {
        public class TabPage
        {
            public TabPage(Control control, string text, ReportCommand command) { Control = control; Text = text; Command = command; }
            public Control Control { get; }
            public string Text { get; }
            public ReportCommand Command { get; }
        }
    }
}
