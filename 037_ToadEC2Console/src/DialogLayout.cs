/*
 * Places the given editors one per 30-pixel row, each with an optional label on the left. It puts
 * OK and Cancel under the last row, aligned to the rightmost editor edge, then sizes the form to
 * fit and makes it a fixed, centred dialog. Labels and editors are paired by index, so labels must
 * have at least as many entries as editors. It returns the OK button, which the shown callers
 * ignore.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Toad.EC2.Console
{
    /// <summary>
    /// Lays out the console's small dialogs: one labelled editor a row, OK and Cancel below.
    /// </summary>
    internal static class DialogLayout
    {
        public static DevExpress.XtraEditors.SimpleButton Build(Form form, string caption, string[] labels, Control[] editors)
        {
            form.SuspendLayout();
            // Width tracks the right edge of the widest editor and is never below 150. For
            // example, a labelled 200-pixel editor at x=150 ends at 350, which puts OK at 194 and
            // Cancel at 275 and makes the client area 364 wide.
            int width = 150;
            for (int i = 0; i < editors.Length; i++)
            {
                // A null label adds no Label control, and the editor below starts at x=12 instead
                // of 150.
                if (labels[i] != null)
                    form.Controls.Add(new Label() { Text = labels[i], Location = new Point(12, 15 + i * 30), AutoSize = true });
                editors[i].Location = new Point(labels[i] != null ? 150 : 12, 12 + i * 30);
                // Editors shorter than 24 pixels are set to 200×20. Taller ones, such as the
                // console output box, keep their own size.
                if (editors[i].Size.Height < 24)
                    editors[i].Size = new Size(200, 20);
                width = System.Math.Max(width, editors[i].Right);
                form.Controls.Add(editors[i]);
            }
            // The buttons sit 15 pixels below the last editor. With three 20-pixel rows the last
            // one ends at 92, so the buttons go at y=107 and the client height is 142. With no
            // editors they sit at 12.
            int bottom = editors.Length == 0 ? 12 : editors[editors.Length - 1].Bottom + 15;
            var btnOK = new DevExpress.XtraEditors.SimpleButton() { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(width - 156, bottom) };
            var btnCancel = new DevExpress.XtraEditors.SimpleButton() { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(width - 75, bottom) };
            form.Controls.Add(btnOK);
            form.Controls.Add(btnCancel);
            // AcceptButton and CancelButton map Enter and Escape to these buttons. Each button's
            // DialogResult closes a modal dialog with that result.
            form.AcceptButton = btnOK;
            form.CancelButton = btnCancel;
            form.ClientSize = new Size(width + 14, bottom + 35);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.MaximizeBox = false;
            form.MinimizeBox = false;
            form.StartPosition = FormStartPosition.CenterParent;
            form.Text = caption;
            // Layout stays suspended while the controls are added, then one layout pass runs over
            // the finished form.
            form.ResumeLayout(false);
            form.PerformLayout();
            return btnOK;
        }
    }
}
