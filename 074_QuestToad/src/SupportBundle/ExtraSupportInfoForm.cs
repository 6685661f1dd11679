/*
 * Collects a subject and a problem description in a fixed-size modal dialog, built in code with
 * absolute pixel bounds on a 420 by 250 client area. The static GetExtraSupportInfo is the only
 * entry point. The constructor is private, so every form is created, shown over Global.MainForm
 * and disposed within that one call.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Quest.Toad.Util;

namespace Quest.Toad.SupportBundle
{
	/// <summary>
	/// Asks for the subject and the description of the problem that the support bundle is sent
	/// for.
	/// </summary>
	public sealed class ExtraSupportInfoForm : Form
	{
		private readonly TextBox subject = new TextBox();
		private readonly TextBox description = new TextBox();

		private ExtraSupportInfoForm()
		{
			Text = Global.GetString(typeof(ExtraSupportInfoForm), "Support Bundle");
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			ClientSize = new Size(420, 250);
			Label subjectLabel = new Label();
			subjectLabel.Text = Global.GetString(typeof(ExtraSupportInfoForm), "Subject:");
			subjectLabel.SetBounds(12, 12, 396, 18);
			subject.SetBounds(12, 32, 396, 20);
			Label descriptionLabel = new Label();
			descriptionLabel.Text = Global.GetString(typeof(ExtraSupportInfoForm), "Description of the problem:");
			descriptionLabel.SetBounds(12, 60, 396, 18);
			description.Multiline = true;
			description.ScrollBars = ScrollBars.Vertical;
			description.SetBounds(12, 80, 396, 126);
			Button ok = new Button();
			ok.Text = Global.GetString(typeof(ExtraSupportInfoForm), "OK");
			ok.DialogResult = DialogResult.OK;
			// Both buttons sit 12 pixels from the right edge: Cancel ends at 333 + 75 = 408 = 420
			// - 12, and OK ends 6 pixels to the left of Cancel.
			ok.SetBounds(252, 216, 75, 25);
			Button cancel = new Button();
			cancel.Text = Global.GetString(typeof(ExtraSupportInfoForm), "Cancel");
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(333, 216, 75, 25);
			Controls.AddRange(new Control[] { subjectLabel, subject, descriptionLabel, description, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
		}

		/// <summary>
		/// False when the user cancels.
		/// </summary>
		public static bool GetExtraSupportInfo(out string subject, out string description)
		{
			using (ExtraSupportInfoForm form = new ExtraSupportInfoForm())
			{
				bool ok = form.ShowDialog(Global.MainForm) == DialogResult.OK;
				// The text is read even when the dialog was cancelled, so the out parameters are
				// always set. Callers must check the return value before using them.
				subject = form.subject.Text;
				description = form.description.Text;
				return ok;
			}
		}
	}
}
