// Stand-in for DevExpress: a small window that shows a wait message from when it is made until it is hidden.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public class WaitDialogForm : Form
    {
        public WaitDialogForm(string caption, string title)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(260, 50);
            ShowInTaskbar = false;
            TopMost = true;
            Controls.Add(new Label { Text = caption, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
            Show();
            Refresh();
        }
    }
}
