using System;
using System.Drawing;
using System.Windows.Forms;
using Quest.Toad.Util;

namespace Quest.Toad.Exceptions
{
	/// <summary>
	/// The error dialog: the message, and the full exception text below it.
	/// </summary>
	public sealed class ExceptionForm : Form
	{
		private ExceptionForm(Exception exception)
		{
			Text = Global.ApplicationTitle;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(520, 300);
			MinimizeBox = false;
			ShowInTaskbar = false;

			Label message = new Label();
			message.Text = exception.Message;
			message.Dock = DockStyle.Top;
			message.Height = 60;
			message.Padding = new Padding(8);

			TextBox details = new TextBox();
			details.Multiline = true;
			details.ReadOnly = true;
			details.ScrollBars = ScrollBars.Both;
			details.Dock = DockStyle.Fill;
			details.Text = exception.ToString();

			Button ok = new Button();
			ok.Text = Global.GetString(typeof(ExceptionForm), "OK");
			ok.DialogResult = DialogResult.OK;
			ok.Dock = DockStyle.Bottom;
			AcceptButton = ok;
			CancelButton = ok;

			Controls.Add(details);
			Controls.Add(message);
			Controls.Add(ok);
		}

		/// <summary>
		/// Shows the exception modally over the main window (or on its own before it exists).
		/// </summary>
		public static void ShowDialog(Exception exception)
		{
			using (ExceptionForm form = new ExceptionForm(exception))
			{
				Form owner = Global.MainForm != null && Global.MainForm.Visible ? Global.MainForm : null;
				if (owner != null)
					form.ShowDialog(owner);
				else
					form.ShowDialog();
			}
		}
	}
}
