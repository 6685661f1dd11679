/*
 * Hosts a DecisionPointIntegrationControl that fills the dialog above a right-aligned Cancel and
 * OK pair. Both buttons close the dialog through their DialogResult with no checks, so after OK
 * the caller reads the choices from Control.
 */
using System.Windows.Forms;
using Quest.Toad.Gui;
using Quest.Toad.Util;

namespace Quest.Toad.DecisionPointIntegration
{
    /// <summary>
    /// Asks where and how the data goes to Decision Point (see <see cref="DecisionPointIntegrationControl"/>).
    /// </summary>
    public class DecisionPointIntegrationForm : BaseDialogForm
    {
        private readonly DecisionPointIntegrationControl control = new DecisionPointIntegrationControl();

        public DecisionPointIntegrationForm()
        {
            Text = Global.GetString(typeof(DecisionPointIntegrationForm), "Send to Decision Point");
            control.Dock = DockStyle.Fill;
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            // Right to left, so Cancel, which is added first, sits at the far right with OK to its
            // left.
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Height = 36;
            Button cancel = new Button();
            cancel.Text = Global.GetString(typeof(DecisionPointIntegrationForm), "Cancel");
            cancel.DialogResult = DialogResult.Cancel;
            Button ok = new Button();
            ok.Text = Global.GetString(typeof(DecisionPointIntegrationForm), "OK");
            ok.DialogResult = DialogResult.OK;
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;
            // Added before the bottom bar so that, under WinForms docking order, the bar takes its
            // strip first and the filled control gets the remaining space.
            Controls.Add(control);
            Controls.Add(buttons);
            ClientSize = new System.Drawing.Size(460, 240);
        }

        public DecisionPointIntegrationControl Control
        {
            get { return control; }
        }
    }
}
