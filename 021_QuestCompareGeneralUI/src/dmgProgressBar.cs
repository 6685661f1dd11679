/*
 * Modal dialog that runs a caller's delegate on a worker thread while showing its progress.
 * ExecuteProgress stores the delegate and its data, then calls ShowDialog. The first Activated
 * event starts the thread, which calls the delegate with this form as its IProgressAdapter.
 * BeginStep and EndStep move display updates onto the UI thread through Invoke. When the delegate
 * ends, threadStop closes the dialog, ShowDialog returns, and any caught exception is rethrown to
 * the caller. Closing while the worker runs asks the user to confirm. A confirmed close sets
 * Canceled for the delegate to read and, with AbortOnCancel, aborts the thread.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;

using Quest.Compare.General.UI.Progress;
using Quest.Compare.General.UI.Interfaces;

namespace Quest.Compare.General.UI
{
	public class dmgProgressBar : System.Windows.Forms.Form, IProgressAdapter
	{
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Non-null only while the worker runs. OnClosing checks it under lock(this) to decide
		/// whether the close may proceed.
		/// </summary>
		private Thread m_thread;
		private ExecuteWithProgressDelegate m_executor;
		private bool m_isCanceled;
		private bool m_abortOnCancel;
		private object m_data;
		/// <summary>
		/// Written on the worker thread and read by ExecuteProgress after ShowDialog returns.
		/// </summary>
		private Exception m_exception;
 
		private System.Windows.Forms.Timer m_timer;
		
		private Image m_stepImage = null;
		private string m_stepName = string.Empty;
		
		private System.Windows.Forms.PictureBox m_pictureBox;
		public ProgressControl progressCtrl;

		public dmgProgressBar()
		{
			InitializeComponent();
			MyInitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.m_pictureBox = new System.Windows.Forms.PictureBox();
			this.m_timer = new System.Windows.Forms.Timer(this.components);
			this.progressCtrl = new Quest.Compare.General.UI.ProgressControl();
			this.SuspendLayout();
			// 
			// m_pictureBox
			// 
			this.m_pictureBox.Location = new System.Drawing.Point(24, 16);
			this.m_pictureBox.Name = "m_pictureBox";
			this.m_pictureBox.Size = new System.Drawing.Size(16, 16);
			this.m_pictureBox.TabIndex = 2;
			this.m_pictureBox.TabStop = false;
			// 
			// m_timer
			// 
			this.m_timer.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// progressCtrl
			// 
			this.progressCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.progressCtrl.IsDetermined = false;
			this.progressCtrl.Location = new System.Drawing.Point(0, 0);
			this.progressCtrl.Name = "progressCtrl";
			this.progressCtrl.Size = new System.Drawing.Size(386, 90);
			this.progressCtrl.TabIndex = 4;
			// 
			// dmgProgressBar
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(386, 90);
			this.Controls.Add(this.progressCtrl);
			this.Controls.Add(this.m_pictureBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dmgProgressBar";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Progressbar";
			this.Activated += new EventHandler(Progressbar_Activated);
			this.ResumeLayout(false);
			
		}
		#endregion
		/// <summary>
		/// Overrides the designer's indeterminate setting. CancelButton makes Escape trigger
		/// progressCtrl's cancel button.
		/// </summary>
		private void MyInitializeComponent()
		{
			this.progressCtrl.IsDetermined = true;
			this.progressCtrl.label_message.Text = "Prepare to load";
			this.progressCtrl.pictureBox_logo.Image = null;
			this.CancelButton = this.progressCtrl.btn_cancel;
		}
		
		private void Progressbar_Activated(object sender, EventArgs e)
		{
			// Unsubscribing first means later activations, such as returning from the confirmation
			// box, do not start a second worker.
			Activated -= new EventHandler(Progressbar_Activated);
			this.Exec(); 
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			DialogResult	dr		=	DialogResult.No;
			lock(this)
			{
				// A null thread means the worker has finished or never started, so the close goes
				// ahead. While the thread exists, every close is cancelled, and only threadStop
				// can end the dialog.
				if(m_thread != null)
				{
					// Once cancellation is confirmed, further close requests are refused without
					// asking again.
					if(!m_isCanceled)
					{
						// The worker is paused while the question is open and resumed in both
						// branches.
						m_thread.Suspend();
						dr	=	MessageBox.Show(this,"Are you sure, you want to cancel?","Cancel",MessageBoxButtons.YesNo,MessageBoxIcon.Question);
						if(dr == DialogResult.Yes)
						{
							m_isCanceled = true;
							// Called on the UI thread, so its Invoke runs beginStep directly and
							// the label shows the message at once.
							BeginStep("Canceling...",null);
							m_thread.Resume();

							if(m_abortOnCancel)
							{
								m_thread.Abort();
							}
						}
						else
						{
							m_thread.Resume();
						}
					}
					e.Cancel = true;
				}
			}
			base.OnClosing (e);
		}

		public bool Canceled
		{
			get{return m_isCanceled;}
			set{m_isCanceled = value;}
		}
		
		public bool AbortOnCancel
		{
			get{return m_abortOnCancel;}
			set{m_abortOnCancel = value;}
		}

		/// <summary>
		/// Every exception is stored in m_exception, with interrupt and abort replaced by a fixed
		/// message. The finally block always marshals threadStop, so the dialog closes after
		/// success or failure.
		/// </summary>
		private void threadExec()
		{
			try
			{
				try
				{
					if(m_executor != null)
                    {
                        m_executor(this, m_data);
                    }
                }
                catch (ThreadInterruptedException)
                {
                    m_exception = new Exception("Process terminated by user.");
                }
                catch (ThreadAbortException)
                {
                    m_exception = new Exception("Process terminated by user.");
                }
                catch (Exception E)
                {
                    m_exception = E;
                }
                catch
                {
                    m_exception = new Exception("Process terminated by user.");
                }
			}
			finally
			{
				// stop thread and close dialog
				this.Invoke(new ThreadStart(threadStop));
			}
		}

		private void threadStop()
		{
			lock(this)
			{
				// Cleared before Close so that OnClosing sees no running thread and lets this
				// close through. lock(this) can be re-entered on the same UI thread.
				m_thread = null;
				this.Close();
			}
		}

		private void Exec()
		{
			m_thread = new Thread(new ThreadStart(this.threadExec));
			m_thread.Start();
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			m_timer.Stop();
		}	

		#region IProgressAdapter Members

		public void Initialize(int stepCount, string caption)
		{			
			// clear exception
			m_exception = null;
			
			// initialize progress bar
			this.Text = caption;
			// With Step 1, Maximum equals stepCount. For example, stepCount 5 gives a range of 0
			// to 5, and five EndStep calls fill the bar. An indeterminate bar only gets the
			// caption.
			if(IsDetermined)
			{
				this.progressCtrl.ProgressDeterm.Properties.Step = 1;							// прирощение шага прогрессбара
				this.progressCtrl.ProgressDeterm.Properties.Minimum = 0;						// минимальное значение прогрессбара
				this.progressCtrl.ProgressDeterm.Properties.Maximum = this.progressCtrl.ProgressDeterm.Properties.Step * stepCount;		// максимальное значение прогрессбара
				this.progressCtrl.ProgressDeterm.Position = 0;									// положение прогрессбара 
			}
		}

		/// <summary>
		/// Blocks until the dialog closes. The handler is removed before it is added so repeated
		/// calls never subscribe twice, and Canceled is reset so a reused form starts uncancelled.
		/// </summary>
		public void ExecuteProgress(ExecuteWithProgressDelegate executor, object data)
		{
			m_executor = executor;
			m_exception = null;
			m_data = data;
			m_isCanceled = false;
			Activated -= new EventHandler(Progressbar_Activated);
			Activated += new EventHandler(Progressbar_Activated);
			ShowDialog();
			// The delegate and data are released before any worker exception is rethrown on the
			// caller's thread.
			m_data = null;
			m_executor = null;
			
			if(m_exception != null)
			{
				throw m_exception;
			}
		}

		public void BeginStep(string StepName, Image StepImage)
		{
			// An empty name or a null image keeps the previous value, so a call can change just
			// one of the two. Invoke blocks the worker until the UI has applied it.
			if (StepName != string.Empty)
			{
				m_stepName = StepName;
			}
			if (StepImage != null)
			{
				m_stepImage = StepImage;
			}

			Invoke(new ThreadStart(beginStep));
		}

		/// <summary>
		/// stepOk is not used; each call advances the bar by one Step.
		/// </summary>
		public void EndStep(bool stepOk)
		{
			Invoke(new ThreadStart(endStep));
		}

		public bool IsDetermined
		{
			get
			{
				return this.progressCtrl.IsDetermined;
			}
			set
			{
				this.progressCtrl.IsDetermined = value;
			}
		}

		#endregion

		private void beginStep()
		{
			this.progressCtrl.label_message.Text	= m_stepName;
			this.progressCtrl.pictureBox_logo.Image = m_stepImage;
		}

		private void endStep()
		{
			
			this.progressCtrl.ProgressDeterm.PerformStep();
		}
	}
}
