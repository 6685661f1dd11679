using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using Quest.Toad.Util;
using Quest.Toad.Exceptions;

namespace Quest.Toad.Gui.Dialogs
{
	/// <summary>
	/// A progress form shows a progress label and a progress bar control. An event handler
	/// will used to report progress. The progress bar will run from 0 to 100. A supplied
	/// delegate will invoked when the form is fully loaded.
	/// </summary>
	public sealed class ProgressForm: BaseDialogForm
	{
		private DevExpress.XtraEditors.ProgressBarControl progressBarControl;
        private Controls.ToadLabel progressLabel;
		private Controls.ButtonPanelControl buttonPanelControl;
		private DevExpress.XtraEditors.MarqueeProgressBarControl indeterminedProgress;
		private DevExpress.XtraEditors.SimpleButton sbtnBackground;
		private DevExpress.XtraEditors.SimpleButton sbtnCancel;
		/// <summary>
		/// Designer components container
		/// </summary>
		private IContainer components;
        /// <summary>
        /// Contains information about whether the cancel button was clicked
        /// </summary>
        private bool cancel;
        /// <summary>
        /// Delegate that should be invoked 
        /// </summary>
        private EventHandler executeDelegate;
        /// <summary>
        /// Optional data parameter 
        /// </summary>
        private object data;



        /// <summary>
        /// Instantiates an instance of progress form.
        /// </summary>
        /// <param name="executeDelegate">Delegate to be executed when the form is fully loaded.</param>
        public ProgressForm(EventHandler executeDelegate)
			: this(executeDelegate, null)
		{ 
			
		}

        /// <summary>
        /// Instantiates an instance of progress form.
        /// </summary>
        /// <param name="executeDelegate">Delegate to be executed when the form is fully loaded.</param>
        /// <param name="data">Optional data to pass</param>
        public ProgressForm(EventHandler executeDelegate, Object data)
		{
			InitializeComponent();
            // The background button stays hidden until a handler is added to BackgroundEvent.
            sbtnBackground.Visible = false;
			this.CancelButton = sbtnCancel;
			this.executeDelegate = executeDelegate;
            this.data = data;
		}

		/// <summary>
		/// Clears all resources consumed by this instance.
		/// </summary>
		/// <param name="disposing">Flag that indicates whether all resources should be disposed.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				// Releasing the handlers drops references that would otherwise keep the callers'
				// objects reachable from the form.
				this.backgroundEvent = null;
				this.executeDelegate = null;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Gets or sets progress form label text.
		/// </summary>
		public string Label
		{
			get { return this.progressLabel.Text; }
			set { this.progressLabel.Text = value; }
		}

		/// <summary>
		/// Gets or sets the maximum value of the progress bar control.
		/// If the value of maximum is negative, an undetermined progress bar will display instead of
		/// the progress bar control.
		/// </summary>
		public int Maximum
		{
			get { return this.progressBarControl.Properties.Maximum; }
			set
			{
				// Zero or more selects the determinate bar; a negative value shows the marquee
				// instead and leaves the stored Maximum unchanged.
				if (value >= 0)
				{
					this.progressBarControl.Properties.Maximum = value;
					this.progressBarControl.Visible = true;
					this.indeterminedProgress.Visible = false;
					this.indeterminedProgress.Properties.Stopped = true;
				}
				else
				{
					this.progressBarControl.Visible = false;
					this.indeterminedProgress.Visible = true;
					this.indeterminedProgress.Properties.Stopped = false;
				}
			}
		}

		/// <summary>
		/// Gets or sets the minimum value of the progress bar control.
		/// </summary>
		public int Minimum
		{
			get { return this.progressBarControl.Properties.Minimum; }
			set { this.progressBarControl.Properties.Minimum = value; }
		}

		/// <summary>
		/// Gets or sets the position of the progress bar control.
		/// </summary>
		public int Position
		{
			get { return this.progressBarControl.Position; }
			set { this.progressBarControl.Position = value; }
		}

		/// <summary>
		/// Gets whether a cancel button was pushed.
		/// </summary>
		public bool Cancel
		{
			get { return this.cancel; }
		}

        /// <summary>
        /// Gets optional data that was passed in when the instance was created
        /// </summary>
        public Object Data
        {
            get { return this.data; }
        }

		/// <summary>
		/// Builds the controls of the form.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ProgressForm));
			this.progressBarControl = new DevExpress.XtraEditors.ProgressBarControl();
			this.progressLabel = new Controls.ToadLabel();
			this.buttonPanelControl = new Controls.ButtonPanelControl();
			this.sbtnBackground = new DevExpress.XtraEditors.SimpleButton();
			this.sbtnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.indeterminedProgress = new DevExpress.XtraEditors.MarqueeProgressBarControl();
			((ISupportInitialize)(this.progressBarControl.Properties)).BeginInit();
			this.buttonPanelControl.SuspendLayout();
			((ISupportInitialize)(this.indeterminedProgress.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// progressBarControl
			// 
			resources.ApplyResources(this.progressBarControl, "progressBarControl");
			this.helpTopicProvider.SetHelpFile(this.progressBarControl, "");
			this.helpTopicProvider.SetHelpTopic(this.progressBarControl, "");
			this.progressBarControl.Name = "progressBarControl";
			// 
			// progressLabel
			// 
			resources.ApplyResources(this.progressLabel, "progressLabel");
			this.helpTopicProvider.SetHelpFile(this.progressLabel, "");
			this.helpTopicProvider.SetHelpTopic(this.progressLabel, "");
			this.progressLabel.Name = "progressLabel";
			this.toolTip.SetSuperTip(this.progressLabel, null);
			// 
			// buttonPanelControl
			// 
			this.buttonPanelControl.ButtonDistance = 8;
			this.buttonPanelControl.ButtonMargin = 4;
			this.buttonPanelControl.ButtonOkExtendedSizeOn = false;
			this.buttonPanelControl.Buttons.Add(this.sbtnBackground);
			this.buttonPanelControl.Buttons.Add(this.sbtnCancel);
			this.buttonPanelControl.ButtonType = Quest.Toad.Controls.ButtonPanelType.Custom;
			this.buttonPanelControl.Controls.Add(this.sbtnBackground);
			this.buttonPanelControl.Controls.Add(this.sbtnCancel);
			this.buttonPanelControl.DefaultResult = DialogResult.None;
			resources.ApplyResources(this.buttonPanelControl, "buttonPanelControl");
			this.buttonPanelControl.DrawSeparator = true;
			this.buttonPanelControl.Expanded = false;
			this.helpTopicProvider.SetHelpFile(this.buttonPanelControl, "");
			this.helpTopicProvider.SetHelpTopic(this.buttonPanelControl, "");
			this.buttonPanelControl.Name = "buttonPanelControl";
			this.toolTip.SetSuperTip(this.buttonPanelControl, null);
			this.buttonPanelControl.CancelButtonClick += new EventHandler(this.buttonPanelControl_CancelButtonClicked);
			// 
			// sbtnBackground
			// 
			this.helpTopicProvider.SetHelpFile(this.sbtnBackground, "");
			this.helpTopicProvider.SetHelpTopic(this.sbtnBackground, "");
			resources.ApplyResources(this.sbtnBackground, "sbtnBackground");
			this.sbtnBackground.Name = "sbtnBackground";
			this.sbtnBackground.Tag = "LEFT";
			this.sbtnBackground.Click += new EventHandler(this.sbtnBackground_Click);
			// 
			// sbtnCancel
			// 
			this.sbtnCancel.DialogResult = DialogResult.Cancel;
			this.helpTopicProvider.SetHelpFile(this.sbtnCancel, "");
			this.helpTopicProvider.SetHelpTopic(this.sbtnCancel, "");
			resources.ApplyResources(this.sbtnCancel, "sbtnCancel");
			this.sbtnCancel.Name = "sbtnCancel";
			this.sbtnCancel.Click += new EventHandler(this.buttonPanelControl_CancelButtonClicked);
			// 
			// indeterminedProgress
			// 
			resources.ApplyResources(this.indeterminedProgress, "indeterminedProgress");
			this.helpTopicProvider.SetHelpFile(this.indeterminedProgress, "");
			this.helpTopicProvider.SetHelpTopic(this.indeterminedProgress, "");
			this.indeterminedProgress.Name = "indeterminedProgress";
			this.indeterminedProgress.Properties.Stopped = true;
			// 
			// ProgressForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.buttonPanelControl);
			this.Controls.Add(this.progressLabel);
			this.Controls.Add(this.progressBarControl);
			this.Controls.Add(this.indeterminedProgress);
			this.helpTopicProvider.SetHelpFile(this, "");
			this.helpTopicProvider.SetHelpTopic(this, "");
			this.Name = "ProgressForm";
			this.toolTip.SetSuperTip(this, null);
			this.Load += new EventHandler(this.ProgressForm_Load);
			((ISupportInitialize)(this.progressBarControl.Properties)).EndInit();
			this.buttonPanelControl.ResumeLayout(false);
			this.buttonPanelControl.PerformLayout();
			((ISupportInitialize)(this.indeterminedProgress.Properties)).EndInit();
			this.ResumeLayout(false);
		}

        /// <summary>
        /// Handles the clicking of the cancel button.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void buttonPanelControl_CancelButtonClicked(object sender, EventArgs e)
		{
			// Both the button panel's cancel event and the cancel button's own Click are wired
			// here, so this can run twice; setting the flag again is harmless. The job has to poll
			// Cancel itself, because nothing here stops it.
			this.cancel = true;
		}

		/// <summary>
		/// Handles the loading of the form by invoking the delegate.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void ProgressForm_Load(object sender, EventArgs e)
		{
			// The job is posted instead of run directly, so it starts after Load returns and the
			// form can be shown first. It still runs on the thread that services
			// Global.BeginInvoke.
			Global.BeginInvoke(new ThreadStart(this.InternalInvoke));
		}

		/// <summary>
		/// Internal process handler.
		/// </summary>
		private void InternalInvoke()
		{
			try
			{
				this.executeDelegate(this, new EventArgs());
				// The result is read after the job returns, so a cancel clicked at any point
				// during the job yields Cancel.
				this.DialogResult = cancel ? DialogResult.Cancel : DialogResult.OK;
			}
			finally
			{
				// Close runs even when the job throws, so the dialog never stays open after a
				// failure; the exception still reaches the caller.
				this.Close();
			}
		}

        private event EventHandler backgroundEvent;
        /// <summary>
        /// Background support
        /// </summary>
        public event EventHandler BackgroundEvent
        {
            add
            {
                this.backgroundEvent += value;
                // Visibility tracks whether any subscriber remains, so removing the last handler
                // hides the button again.
                this.sbtnBackground.Visible = this.backgroundEvent != null;
            }
            remove
            {
                this.backgroundEvent -= value;
                this.sbtnBackground.Visible = this.backgroundEvent != null;
            }
        }
        private void sbtnBackground_Click(object sender, EventArgs e)
        {
            if (this.backgroundEvent != null)
            {
                // Subscribers are raised before the dialog closes, so they can take over the
                // running job before the modal call returns.
                this.backgroundEvent(this, new EventArgs());
            }
            this.DialogResult = cancel ? DialogResult.Cancel : DialogResult.OK;
            this.Close();
        }
	}
}
