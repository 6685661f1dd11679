// Stand-in for DevExpress: the tabs of the report designer panel (designer, preview, added pages).
using System.Windows.Forms;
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
    }

    /// <summary>The part of the designer's tabs that owns its status bar (none in the stand-in).</summary>
    public class TabControlLogic
    {
        internal XtraBars.Bar StatusBar => null;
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
