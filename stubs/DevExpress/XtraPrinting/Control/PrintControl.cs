// Stand-in for DevExpress: shows a printing system's document (its pages drawn as pictures, one under the
// other, so that no printer is needed to look at them) and runs its commands.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraPrinting.Control
{
    public class PrintControl : UserControl
    {
        PrintingSystemBase printingSystem;
        bool pending;
        readonly FlowLayoutPanel pages = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, FlowDirection = FlowDirection.TopDown, WrapContents = false, BackColor = SystemColors.AppWorkspace };

        public PrintControl() { Controls.Add(pages); }

        public PrintingSystemBase PrintingSystem
        {
            get => printingSystem;
            set { printingSystem = value; UpdateDocument(); }
        }

        /// <summary>The pages are drawn when the application is next idle (a document may still be loading).</summary>
        public void UpdateDocument()
        {
            if (pending) return;
            pending = true;
            if (IsHandleCreated) BeginInvoke((MethodInvoker)DrawPages);
        }

        protected override void OnHandleCreated(System.EventArgs e)
        {
            base.OnHandleCreated(e);
            if (pending) BeginInvoke((MethodInvoker)DrawPages);
        }

        void DrawPages()
        {
            if (!pending || IsDisposed) return;
            pending = false;
            foreach (PictureBox old in pages.Controls) old.Image.Dispose();
            while (pages.Controls.Count > 0) pages.Controls[0].Dispose();
            if (printingSystem == null) return;
            foreach (Bitmap page in printingSystem.RenderPages())
                pages.Controls.Add(new PictureBox { Image = page, Size = page.Size, Margin = new Padding(10) });
        }

        public void ExecCommand(PrintingSystemCommand command)
        {
            if (printingSystem == null) return;
            if (command == PrintingSystemCommand.Print) printingSystem.PrintDlg();
            else if (command == PrintingSystemCommand.PrintDirect) printingSystem.Print();
        }
    }
}
