using System;
using System.Windows.Forms;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI
{
    /// <summary>
    /// Hosts a property control with OK and Cancel; the control does the work and asks to quit.
    /// </summary>
    public class SqlNSADOForm : SqlNSFormBase
    {
        private IPageAbleADOControl m_control;

        public SqlNSADOForm(IPageAbleADOControl control, string databaseName)
        {
            m_control = control;
            Text = control.Caption;
            Size = new System.Drawing.Size(520, 480);
            Panel buttons = new Panel();
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 36;
            Button ok = new Button();
            ok.Text = "OK";
            ok.Location = new System.Drawing.Point(340, 6);
            ok.Click += new EventHandler(control.OKHandler);
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.Location = new System.Drawing.Point(425, 6);
            cancel.Click += new EventHandler(control.CancelHandler);
            cancel.DialogResult = DialogResult.Cancel;
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
            control.ControlPanel.Dock = DockStyle.Fill;
            Controls.Add(control.ControlPanel);
            Controls.Add(buttons);
            control.WantToQuit += new EventHandler(control_WantToQuit);
            if (databaseName != null)
                control.ChangeDatabase(this, databaseName);
        }

        private void control_WantToQuit(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }
    }
}
