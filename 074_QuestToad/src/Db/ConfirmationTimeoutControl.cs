using System;
using System.Windows.Forms;

using Quest.Toad.Util;

namespace Quest.Toad.Db
{
	/// <summary>
	/// Counts down under a confirmation's text ("... in {0} seconds") and answers Yes for the
	/// user when the time is up.
	/// </summary>
	public class ConfirmationTimeoutControl : Quest.Toad.Controls.BaseUserControl
	{
		private readonly Label label = new Label();
		private readonly Timer timer = new Timer();
		private string format = "{0}";
		private int remaining;

		public ConfirmationTimeoutControl()
		{
			Seconds = 60;
			label.Dock = DockStyle.Fill;
			Controls.Add(label);
			Height = 20;
			timer.Interval = 1000;
			timer.Tick += timer_Tick;
			Load += delegate {
				remaining = Seconds;
				ShowRemaining();
				timer.Start();
			};
		}

		/// <summary>The text shown, with {0} for the seconds left.</summary>
		public string Label
		{
			get { return format; }
			set { format = value; ShowRemaining(); }
		}

		/// <summary>How long the user has to answer.</summary>
		public int Seconds { get; set; }

		/// <summary>
		/// A control made on the UI thread, for a confirmation asked from another thread.
		/// </summary>
		public static ConfirmationTimeoutControl CreateInMainThread(string label)
		{
			if (Global.InvokeRequired)
				return (ConfirmationTimeoutControl)Global.Invoke(new Func<string, ConfirmationTimeoutControl>(CreateInMainThread), label);
			ConfirmationTimeoutControl control = new ConfirmationTimeoutControl();
			control.Label = label;
			return control;
		}

		private void ShowRemaining()
		{
			label.Text = string.Format(format, remaining);
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			remaining--;
			ShowRemaining();
			if (remaining > 0)
				return;
			timer.Stop();
			Form form = FindForm();
			if (form != null)
				form.DialogResult = DialogResult.Yes;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				timer.Dispose();
			base.Dispose(disposing);
		}
	}
}
