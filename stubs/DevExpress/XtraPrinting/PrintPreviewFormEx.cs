// Stand-in for DevExpress: the print preview window of a printing system (a WinForms print preview).
using System.Windows.Forms;

namespace DevExpress.XtraPrinting
{
    public class PrintPreviewFormEx
    {
        readonly PrintingSystemBase ps;
        internal PrintPreviewFormEx(PrintingSystemBase ps) { this.ps = ps; }

        PrintPreviewDialog Create() => new PrintPreviewDialog { Document = ps.CreatePrintDocument(), Text = ps.Document.Name, Width = 800, Height = 600 };
        public void Show() { Create().Show(); }
        public void Show(IWin32Window owner) { Create().Show(owner); }
        public DialogResult ShowDialog() { using (var f = Create()) return f.ShowDialog(); }
        public DialogResult ShowDialog(IWin32Window owner) { using (var f = Create()) return f.ShowDialog(owner); }
    }
}
