using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Workflow.ComponentModel;

using Quest.Toad.Util;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Expression builder dialog around BindVarExpressionControl: Execute shows an expression for
    /// the given step (its variables can be tested when a step is given) and returns the edited
    /// expression, or the one passed in when the dialog is cancelled.
    /// </summary>
    public class BindVarExpressionForm : Form
    {
        private readonly BindVarExpressionControl expressionControl = new BindVarExpressionControl();

        public BindVarExpressionForm()
        {
            Text = Global.GetString(typeof(BindVarExpressionForm), "Expression Builder");
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(expressionControl.Width, expressionControl.Height + 40);

            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Top | AnchorStyles.Right, Location = new Point(ClientSize.Width - 168, 8) };
            Button cancel = new Button { Text = Global.GetString(typeof(BindVarExpressionForm), "Cancel"), DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Top | AnchorStyles.Right, Location = new Point(ClientSize.Width - 84, 8) };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            expressionControl.Dock = DockStyle.Fill;
            Controls.Add(expressionControl);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public static string Execute(string expression)
        {
            return Execute(null, expression, null);
        }

        public static string Execute(Activity activity, string expression)
        {
            return Execute(activity, expression, null);
        }

        public static string Execute(Activity activity, string expression, IWindowsFormsEditorService service)
        {
            using (BindVarExpressionForm form = new BindVarExpressionForm())
            {
                form.expressionControl.Activity = activity;
                form.expressionControl.Expression = expression;
                DialogResult result = service != null ? service.ShowDialog(form) : form.ShowDialog();
                return result == DialogResult.OK ? form.expressionControl.Expression : expression;
            }
        }
    }
}
