using System;
using System.Drawing;
using System.Windows.Forms;
using Quest.Toad.Util;

namespace Quest.Toad.Animation
{
	/// <summary>
	/// A progress dialog for a long operation done in steps: Start shows the dialog over the
	/// parent window and calls the operation until it reports all of Total complete or the user
	/// cancels. Before each step BeforeProgressUpdate lets the caller set the dialog's lines.
	/// </summary>
	public sealed class WinProgressDialog : IDisposable
	{
		[Flags]
		public enum ProgressFlags
		{
			Normal = 0,
			Modal = 1,
			AutoTime = 2,
			NoMinimize = 4,
			NoCancel = 8,
			Progress = 16,
			PointProgress = 32
		}

		[Flags]
		public enum ProgressAnimations
		{
			None = 0,
			File = 1,
			FileCopy = 2,
			FillBackwards = 4,
			Fade = 8
		}

		public enum ProgressLines
		{
			LineOne = 1,
			LineTwo = 2,
			LineThree = 3
		}

		public delegate void UserCancelledHandler(object sender, EventArgs e);
		public delegate void BeforeProgressUpdateHandler(object sender, EventArgs e);
		/// <summary>Does one step and returns how much of Total is now complete.</summary>
		public delegate uint ProgressOperationCallback();

		public event UserCancelledHandler UserCancelled;
		public event BeforeProgressUpdateHandler BeforeProgressUpdate;

		private readonly IntPtr parentHandle;
		private readonly Form form = new Form();
		private readonly Label[] lines = new Label[3];
		private readonly ProgressBar progressBar = new ProgressBar();
		private readonly Button cancelButton = new Button();
		private bool cancelled;

		public WinProgressDialog(IntPtr parentHandle)
		{
			this.parentHandle = parentHandle;
			form.FormBorderStyle = FormBorderStyle.FixedDialog;
			form.StartPosition = FormStartPosition.CenterParent;
			form.ShowInTaskbar = false;
			form.MaximizeBox = false;
			form.ClientSize = new Size(400, 130);
			for (int i = 0; i < lines.Length; i++)
			{
				lines[i] = new Label();
				lines[i].SetBounds(12, 10 + i * 20, 376, 18);
				form.Controls.Add(lines[i]);
			}
			progressBar.SetBounds(12, 72, 376, 16);
			cancelButton.Text = Global.GetString(typeof(WinProgressDialog), "Cancel");
			cancelButton.SetBounds(313, 98, 75, 25);
			cancelButton.Click += delegate { Cancel(); };
			form.FormClosing += delegate(object sender, FormClosingEventArgs e)
			{
				if (e.CloseReason == CloseReason.UserClosing && !cancelled)
				{
					e.Cancel = true;
					Cancel();
				}
			};
			form.Controls.AddRange(new Control[] { progressBar, cancelButton });
		}

		public string Title
		{
			get { return form.Text; }
			set { form.Text = value; }
		}

		/// <summary>The text shown while a cancellation completes.</summary>
		public string CancelMessage { get; set; }

		public ProgressFlags Flags { get; set; }

		public ProgressAnimations Animation { get; set; }

		public uint Total { get; set; }

		public uint Complete { get; set; }

		public void SetLine(ProgressLines line, string text, bool compactPath)
		{
			Label label = lines[(int)line - 1];
			label.AutoEllipsis = compactPath;
			label.Text = text;
		}

		/// <summary>
		/// Shows the dialog and runs the operation step by step until it is complete or cancelled.
		/// </summary>
		public void Start(ProgressOperationCallback callback)
		{
			cancelButton.Visible = (Flags & ProgressFlags.NoCancel) == 0;
			form.MinimizeBox = (Flags & ProgressFlags.NoMinimize) == 0;
			progressBar.Maximum = (int)Math.Max(1, Total);
			Control parent = Control.FromHandle(parentHandle);
			if (parent != null && (Flags & ProgressFlags.Modal) != 0)
				parent.Enabled = false;
			form.Show(parent == null ? null : parent.FindForm());
			try
			{
				while (Complete < Total && !cancelled)
				{
					if (BeforeProgressUpdate != null)
						BeforeProgressUpdate(this, EventArgs.Empty);
					Complete = callback();
					progressBar.Value = (int)Math.Min(Complete, (uint)progressBar.Maximum);
					Application.DoEvents();
				}
			}
			finally
			{
				if (parent != null)
					parent.Enabled = true;
				form.Hide();
			}
		}

		private void Cancel()
		{
			if (cancelled)
				return;
			cancelled = true;
			lines[0].Text = CancelMessage;
			lines[1].Text = string.Empty;
			if (UserCancelled != null)
				UserCancelled(this, EventArgs.Empty);
		}

		public void Dispose()
		{
			form.Dispose();
		}
	}
}
