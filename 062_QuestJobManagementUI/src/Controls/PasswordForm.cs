/*
 * Builds a fixed-size dialog in code with three labelled text boxes and OK and Cancel buttons. The
 * caller reads TaskName, RunAs and Password after ShowDialog returns. The two constructors differ
 * only in whether the name box is read only.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Quest.JobManagement.UI.Controls
{
	/// <summary>
	/// Asks for a task's name and the account (and its password) the task runs as, before a task
	/// is renamed, copied or moved. On a copy or move the name stays as it is.
	/// </summary>
	public class PasswordForm : Form
	{
		private TextBox m_txtTaskName = new TextBox();
		private TextBox m_txtRunAs = new TextBox();
		private TextBox m_txtPassword = new TextBox();

		public PasswordForm(string caption, string taskName, string runAs) : this(caption, taskName, runAs, false)
		{
		}

		public PasswordForm(string caption, string taskName, string runAs, bool isReadOnlyTaskName)
		{
			Text = caption;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(320, 136);
			m_txtTaskName.Text = taskName;
			m_txtTaskName.ReadOnly = isReadOnlyTaskName;
			m_txtRunAs.Text = runAs;
			m_txtPassword.UseSystemPasswordChar = true;
			string[] labels = { "Task name:", "Run as:", "Password:" };
			TextBox[] boxes = { m_txtTaskName, m_txtRunAs, m_txtPassword };
			// Each row sits 28 pixels below the one before. The label is at y = 12 + i*28 and its
			// box 3 pixels higher. For example, at i = 2 (Password) the label is at y 68 and the
			// box at 65.
			for (int i = 0; i < boxes.Length; i++)
			{
				Controls.Add(new Label() { Text = labels[i], Location = new Point(8, 12 + i * 28), AutoSize = true });
				boxes[i].Location = new Point(100, 9 + i * 28);
				boxes[i].Width = 210;
				Controls.Add(boxes[i]);
			}
			// Each button has a DialogResult and is set as the Accept or Cancel button. So Enter
			// or OK closes the dialog with OK, and Escape or Cancel closes it with Cancel.
			Button btnOK = new Button() { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(154, 100) };
			Button btnCancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(236, 100) };
			Controls.Add(btnOK);
			Controls.Add(btnCancel);
			AcceptButton = btnOK;
			CancelButton = btnCancel;
		}

		public string TaskName
		{
			get { return m_txtTaskName.Text; }
		}

		public string RunAs
		{
			get { return m_txtRunAs.Text; }
		}

		public string Password
		{
			get { return m_txtPassword.Text; }
		}
	}
}
