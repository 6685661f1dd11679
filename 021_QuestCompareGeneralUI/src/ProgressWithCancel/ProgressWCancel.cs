/*
 * Shows a modal progress dialog and keeps a CommandProgress object as the record of progress
 * state. Each setter first stores its value in that object, and the caption, message, index range,
 * position, step and error setters also push it to the embedded ProgressExControl. Getters read
 * only from the stored object. Init subscribes to the control's cancel event and blocks in
 * ShowDialog until Deinit sets a dialog result. A cancel click reaches subscribers of Abort
 * through OnAbort, with this form as sender.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms; 
using Quest.Compare.General.Sys;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.General.UI;
using Quest.Compare.General.UI.Progress;

namespace Quest.Compare.General.UI.ProgressWithCancel
{
	/// <summary>
	/// Progress form with a cancel button.
	/// </summary>
	public class ProgressWCancel : BaseForm, IProgressStatus, ICommandProgress, ISynchronizedObj
	{
        /// <summary>
        /// Default window title, read from resources once; ClearErrorText restores it after an
        /// error has replaced it.
        /// </summary>
        public static readonly string CommonUI_ProgressHeader = 
            Resources.GetResString("CommonUI_ProgressHeader");

        /// <summary>
        /// Window title used once SetErrorText has been called.
        /// </summary>
        public static readonly string FormProgressEx_ErrorText = 
            Resources.GetResString("FormProgressEx_ErrorText");

		/// <summary>
		/// Holds all progress values; it is created in InitializeComponentOwn, so members that use
		/// it need the constructor to have finished.
		/// </summary>
		private CommandProgress m_cmdprogress;
	
		#region Windows Forms 
		private System.ComponentModel.Container components = null;
		private ProgressExControl progressExCtrl;

		public ProgressWCancel()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Runs after InitializeComponent because it hooks events on the control created there
			// and sizes the form to it.
			InitializeComponentOwn();
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.progressExCtrl = new ProgressExControl();
			this.SuspendLayout();
			// 
			// progressExCtrl
			// 
			this.progressExCtrl.Dock = System.Windows.Forms.DockStyle.Top;
			this.progressExCtrl.IsDetermined = true;
			this.progressExCtrl.Location = new System.Drawing.Point(0, 0);
			this.progressExCtrl.Name = "progressExCtrl";
			this.progressExCtrl.OpenMessageWindow = false;
			this.progressExCtrl.Size = new System.Drawing.Size(392, 90);
			this.progressExCtrl.TabIndex = 0;
			this.progressExCtrl.ViewDetailVisible = false;
			this.progressExCtrl.SizeChanged += new System.EventHandler(this.progressExCtrl_SizeChanged);
			// 
			// FormProgressEx
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(392, 88);
			this.Controls.Add(this.progressExCtrl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormProgressEx";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = ProgressWCancel.CommonUI_ProgressHeader;
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#endregion
        public Interval GetIndexInterval()
        {
            return m_cmdprogress.GetIndexInterval();
        }

		/// <summary>
		/// Устанавливает описание
		/// </summary>
		/// <param name="sDescription"></param>
		public void SetDescription(string sDescription)
		{
            m_cmdprogress.SetDescription(sDescription);
		}
		
		/// <summary>
		/// Устанавливает границы индекса команды
		/// </summary>
		/// <param name="nBeginIndex"></param>
		/// <param name="nEndIndex"></param>
		public void SetIndexInterval(int nBeginIndex, int nEndIndex)
		{
			// The bar range follows the index range and the position goes back to the start, so
			// SetIndexInterval(10, 50) leaves the bar empty at 10 with a step of 1.
			m_cmdprogress.SetIndexInterval(nBeginIndex,nEndIndex);
			progressExCtrl.ProgressDeterm.Properties.Minimum = nBeginIndex;
			progressExCtrl.ProgressDeterm.Properties.Maximum = nEndIndex;
			progressExCtrl.ProgressDeterm.Position = nBeginIndex; 
			progressExCtrl.ProgressDeterm.Properties.Step = 1; 
		}
		/// <summary>
		/// Same as the integer overload, except that the bar position comes from the interval's
		/// Current value, not its Begin.
		/// </summary>
		void ICommandProgress.SetIndexInterval(Interval intervalIndex)
		{
			m_cmdprogress.SetIndexInterval(intervalIndex);
			progressExCtrl.ProgressDeterm.Properties.Minimum = intervalIndex.Begin;
			progressExCtrl.ProgressDeterm.Properties.Maximum = intervalIndex.End;
			progressExCtrl.ProgressDeterm.Position = intervalIndex.Current; 
			progressExCtrl.ProgressDeterm.Properties.Step = 1; 
		}

		public void SetMessage(string sMessage)
		{
			m_cmdprogress.SetMessage(sMessage);
			progressExCtrl.label_message.Text = sMessage; 
		}

		public string GetMessage() 
		{
			return  m_cmdprogress.GetMessage();
		}

		public Interval GetStepInterval() 
		{
			return m_cmdprogress.GetStepInterval();
		}

		public void SetCaption(string sCaption)
		{
			m_cmdprogress.SetCaption(sCaption);
			progressExCtrl.labelHeader.Text = sCaption;
		}

		public int GetCurrentStep() 
		{
			return m_cmdprogress.GetCurrentStep();
		}

		public void SetCurrentIndex(int nIndex)
		{
			m_cmdprogress.SetCurrentIndex(nIndex);
			progressExCtrl.ProgressDeterm.Position = nIndex;
		}

		public string GetCaption()
		{
            return m_cmdprogress.GetCaption();
		}

		/// <summary>
		/// Switches the logo to the image for the given step, first mapping the step to an
		/// image-list index when an image helper is set. Any exception from the lookup, such as an
		/// index outside the image list, is ignored; the stored step has already been updated by
		/// then.
		/// </summary>
		public void SetCurrentStep(int nStep)
		{
			try
			{
                m_cmdprogress.SetCurrentStep(nStep);
				if(progressExCtrl.ImageHelper !=null)
				{
					progressExCtrl.pictureBox_logo.BackgroundImage = 
						 progressExCtrl.LogoImages.Images[progressExCtrl.ImageHelper.GetRealIndex(nStep)];
				}
				else
				{
					progressExCtrl.pictureBox_logo.BackgroundImage = 
						 progressExCtrl.LogoImages.Images[nStep];
				}
			}
			catch
			{
			}
		}//End SetCurrentStep(int nStep)

		public void SetStepInterval(int nBeginStep, int nEndStep)
		{
            m_cmdprogress.SetStepInterval(nBeginStep, nEndStep);
		}
		void ICommandProgress.SetStepInterval(Interval intervalStep)
		{
            m_cmdprogress.SetStepInterval(intervalStep);
		}

		public string GetDescription()
		{
            return m_cmdprogress.GetDescription();
		}
 
		public int GetCurrentIndex() 
		{
            return m_cmdprogress.GetCurrentIndex();
		}	

		public string GetErrorText() 
		{
			return m_cmdprogress.GetErrorText();
		}

		/// <summary>
		/// Text is appended to what the control already holds, so repeated calls accumulate until
		/// ClearErrorText. The details view is shown and the title switches to the error title.
		/// </summary>
		public void SetErrorText( string text)
		{
			m_cmdprogress.SetErrorText(text);
			progressExCtrl.ErrMessage += text;
			progressExCtrl.ViewDetailVisible = true;
			this.Text = ProgressWCancel.FormProgressEx_ErrorText;
		}//End SetErrorText 

		/// <summary>
		/// Undoes SetErrorText on both the stored state and the control, and restores the default
		/// title.
		/// </summary>
		public void ClearErrorText()
		{
            m_cmdprogress.ClearErrorText();
			progressExCtrl.ClearErrors();
			this.Text = CommonUI_ProgressHeader;
		}

		/// <summary>
		/// Если true, то класс синхронизирован
		/// </summary>
		public bool IsSynchronized
		{
			get
			{
				return m_cmdprogress.IsSynchronized;
			}
		}

		/// <summary>
		/// Объект для синхронизации
		/// </summary>
		public object SyncRoot
		{
			get
			{
				return m_cmdprogress.SyncRoot;
			}
		}

		/// <summary>
		/// Blocks until the dialog closes; only Deinit closes it here, so Deinit has to run while
		/// the dialog is up.
		/// </summary>
		public void Init() 
		{
			progressExCtrl.Abort+=new EventHandler(OnAbort);
			ShowDialog();
		}
		
		
		/// <summary>
		/// Removes the handler added in Init; a new delegate for the same method on the same
		/// instance matches the one added.
		/// </summary>
		public void Deinit()
		{
			progressExCtrl.Abort-=new EventHandler(OnAbort);
			// A dialog result ends its ShowDialog call; under Mono a modal form ended by Hide
			// leaves the program's other windows disabled.
			this.DialogResult = DialogResult.OK;
		}

		public void RepaintProgress() 
		{
			this.Refresh();
		}

		public bool AbortEnable 
		{
			get
			{
				return progressExCtrl.btn_cancel.Enabled;
			}
			set
			{
				progressExCtrl.btn_cancel.Enabled = value;
			}
		}

		public Quest.Compare.General.SysInterfaces.Progress.IProgressHelper ProgressImageHelper
		{
			get
			{
				return progressExCtrl.ImageHelper;
			}
			set
			{
				progressExCtrl.ImageHelper = value;
			}
		}

		//---Обработка нажатия кнопки Abort -------------------------------//
		private EventHandlerAdv  m_OnAbort;
		/// <summary>
		/// Custom accessors keep subscribers in the private delegate that OnAbort invokes.
		/// </summary>
		public event EventHandlerAdv  Abort
		{
			add
			{
				m_OnAbort+=value;
			}
			remove
			{
				m_OnAbort-=value;
			}
		}	

		private void InitializeComponentOwn()
		{
			m_cmdprogress		= new CommandProgress();
			progressExCtrl.OnViewDetail+=new EventHandlerAdv(progressExCtrl_OnViewDetail);
			ResizeForm();
		}//End InitializeComponentOwn

		private void progressExCtrl_SizeChanged(object sender, EventArgs e)
		{
			ResizeForm();
		}

		/// <summary>
		/// The client area follows the docked control's size, and the SizeChanged handler calls
		/// here, so the dialog grows and shrinks with the control.
		/// </summary>
		private void ResizeForm()
		{
			this.ClientSize = progressExCtrl.Size;
		}

		/// <summary>
		/// Forwards the control's cancel click with this form as sender; nothing happens when there
		/// are no subscribers.
		/// </summary>
		private void OnAbort(object sender , EventArgs e)
		{
			if (m_OnAbort != null)
			{
				m_OnAbort(this, new EventArgsAdv());     
			}
		}
		/// <summary>
		/// Opening the details view sets the logo to the image for step 1.
		/// </summary>
		void progressExCtrl_OnViewDetail(object sender , EventArgsAdv e)
		{
			SetCurrentStep(1);
		}


	}
}
