// Stand-in for DevExpress: shows a printing system's document (a WinForms print preview) and runs its commands.
using System.Windows.Forms;

namespace DevExpress.XtraPrinting.Control
{
    public class PrintControl : UserControl
    {
        PrintingSystemBase printingSystem;
        readonly PrintPreviewControl preview = new PrintPreviewControl { Dock = DockStyle.Fill, AutoZoom = true };

        public PrintControl() { Controls.Add(preview); }

        public PrintingSystemBase PrintingSystem
        {
            get => printingSystem;
            set { printingSystem = value; UpdateDocument(); }
        }

        public void UpdateDocument() { preview.Document = printingSystem?.CreatePrintDocument(); preview.InvalidatePreview(); }

        public void ExecCommand(PrintingSystemCommand command)
        {
            if (printingSystem == null) return;
            if (command == PrintingSystemCommand.Print) printingSystem.PrintDlg();
            else if (command == PrintingSystemCommand.PrintDirect) printingSystem.Print();
        }
    }
}
