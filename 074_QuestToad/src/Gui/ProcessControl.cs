/*
 * Hosts a long task in a small panel. Initialize sets the look for the view type, and
 * InitializeParams supplies the task and an optional error text. Run starts the task on a
 * background thread with a callback whose percent, text and caption events are marshalled back to
 * the UI thread. When the task returns, Finish records OK or Cancel and raises Closing; on an
 * exception it shows the error and waits for the button. The single button cancels a running task
 * and otherwise closes the window, and DialogResult holds the outcome.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Quest.Toad.Gui.StickerWindow;
using Quest.Toad.Processing;
using Quest.Toad.Util;

namespace Quest.Toad.Gui
{
	/// <summary>
	/// The progress window of a document task (shown in the document's sticker window): it runs
	/// the task on a background thread, shows its caption, text and percent, offers Cancel, and
	/// closes itself when the task ends. A failed task, or an error view, shows the error and
	/// waits for Close.
	/// </summary>
	public sealed class ProcessControl : UserControl, IProcessControl, ISupportClosingControl
	{
		private readonly Label captionLabel = new Label();
		private readonly Label messageLabel = new Label();
		private readonly ProgressBar progressBar = new ProgressBar();
		private readonly Button button = new Button();
		private ProcessControlConfig config = ProcessControlConfig.Default;
		private Action<ProcessControlCallBack> method;
		private ProcessControlCallBack callBack;
		/// <summary>
		/// Stays None until Finish or a closing click sets it. A value of None at click time
		/// becomes Cancel.
		/// </summary>
		private DialogResult dialogResult = DialogResult.None;
		/// <summary>
		/// Set on the UI thread once the task has returned. From then on the button closes the
		/// window instead of cancelling the task.
		/// </summary>
		private bool finished;

		public event EventHandler<CancelEventArgs> Closing;

		public ProcessControl()
		{
			Size = new Size(360, 110);
			BackColor = SystemColors.Control;
			captionLabel.SetBounds(10, 8, 340, 18);
			captionLabel.Font = new Font(Font, FontStyle.Bold);
			messageLabel.SetBounds(10, 28, 340, 30);
			progressBar.SetBounds(10, 60, 340, 16);
			button.SetBounds(275, 82, 75, 23);
			button.Text = Global.GetString(typeof(ProcessControl), "Cancel");
			button.Click += button_Click;
			Controls.AddRange(new Control[] { captionLabel, messageLabel, progressBar, button });
		}

		public DialogResult DialogResult
		{
			get { return dialogResult; }
		}

		public void Initialize(ProcessControlViews type, ProcessControlConfig options)
		{
			// A null options object falls back to the defaults, so config is never null
			// afterwards.
			config = options ?? ProcessControlConfig.Default;
			captionLabel.Text = config.RealStartCaption;
			captionLabel.Visible = config.RealShowCaption;
			messageLabel.Text = config.RealStartMessage;
			progressBar.Visible = type == ProcessControlViews.ProgressView;
			// The button is hidden only in the wait view when cancelling is not allowed. Every
			// other view shows it.
			button.Visible = type != ProcessControlViews.WaitView || config.RealCanCancel;
			// Views other than progress and wait have no task to cancel, so their button reads
			// Close.
			if (type != ProcessControlViews.ProgressView && type != ProcessControlViews.WaitView)
				button.Text = Global.GetString(typeof(ProcessControl), "Close");
		}

		public void InitializeParams(Exception exception, Action<ProcessControlCallBack> method)
		{
			this.method = method;
			if (exception != null)
				messageLabel.Text = exception.Message;
		}

		/// <summary>
		/// Starts the task; without one (error and message views) the window only waits for Close.
		/// </summary>
		public void Run()
		{
			if (method == null)
				return;
			// A fresh callback is created for each run. Its events fire on the task's thread,
			// which is why every handler goes through OnUI.
			callBack = new ProcessControlCallBack();
			// Percent is clamped to the ProgressBar's 0 to 100 range. For example, 130 shows as
			// 100 and -5 as 0, instead of throwing.
			callBack.PercentChange += (sender, e) => OnUI(() => progressBar.Value = Math.Max(0, Math.Min(100, e.Percent)));
			callBack.TextChange += (sender, e) => OnUI(() => messageLabel.Text = e.Text);
			callBack.CaptionChange += (sender, e) => OnUI(() => { captionLabel.Text = e.Text; captionLabel.Visible = true; });
			Thread thread = new Thread(RunMethod);
			// A background thread does not keep the process alive if the application exits while
			// the task is running.
			thread.IsBackground = true;
			thread.Name = "Process control";
			thread.Start();
		}

		private void RunMethod()
		{
			Exception error = null;
			// Any exception from the task is caught so that it is reported in this window rather
			// than escaping the worker thread.
			try
			{
				method(callBack);
			}
			catch (Exception ex)
			{
				error = ex;
			}
			// Finish touches controls, so it is posted to the UI thread.
			OnUI(() => Finish(error));
		}

		private void Finish(Exception error)
		{
			finished = true;
			if (error != null)
			{
				dialogResult = DialogResult.Abort;
				messageLabel.Text = error.Message;
				progressBar.Visible = false;
				button.Text = Global.GetString(typeof(ProcessControl), "Close");
				button.Visible = true;
				return;
			}
			// Cancellation is judged by the callback's own flag. A task that returns normally
			// after CancelProcess still counts as Cancel.
			dialogResult = callBack.Cancelled ? DialogResult.Cancel : DialogResult.OK;
			OnClosing(null);
		}

		private void button_Click(object sender, EventArgs e)
		{
			// While the task runs, a click only requests cancellation and disables the button. The
			// window closes later, through Finish, once the task returns.
			if (callBack != null && !finished)
			{
				callBack.CancelProcess();
				button.Enabled = false;
				messageLabel.Text = Global.GetString(typeof(ProcessControl), "Cancelling...");
				return;
			}
			// Closing after an error keeps Abort. Closing a view that never had a task yields
			// Cancel.
			if (dialogResult == DialogResult.None)
				dialogResult = DialogResult.Cancel;
			OnClosing(null);
		}

		private void OnUI(MethodInvoker action)
		{
			// Updates arriving after disposal are dropped, because BeginInvoke on a disposed
			// control would throw.
			if (IsDisposed)
				return;
			// BeginInvoke does not wait, so the task thread keeps running while the UI update is
			// queued.
			if (InvokeRequired)
				BeginInvoke(action);
			else
				action();
		}

		public void OnClosing(CancelEventArgs e)
		{
			if (Closing != null)
				Closing(this, e ?? new CancelEventArgs());
		}
	}
}
