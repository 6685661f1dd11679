/*
 * Shows a progress dialog that runs a supplied operation once the form loads. The Load handler
 * queues InternalInvoke through Util.BeginInvoke. InternalInvoke calls the handler with the form
 * as sender, then closes the form with Cancel or OK depending on whether cancelling was requested.
 * The handler reports progress through Label, Minimum, Maximum and Position, and checks Cancel to
 * decide when to stop. A background button is shown only while BackgroundEvent has subscribers;
 * clicking it forwards the event and closes the form.
 */
using System;
using System.ComponentModel;
using DevExpress.XtraEditors;
using System.Threading;

namespace Quest.VersionControl.Controls {
	public sealed class ProgressForm : VersionControlDialogForm {
		private DevExpress.XtraEditors.LabelControl progressLabel;
		private DevExpress.XtraEditors.ProgressBarControl progressBarControl;
		private ButtonPanelControl buttonPanelControl;
		private DevExpress.XtraEditors.MarqueeProgressBarControl indeterminedProgress;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Set only by the cancel buttons. The running operation must poll it, because setting it
		/// does not interrupt the handler.
		/// </summary>
		private bool cancel;
		private EventHandler executeDelegate;
		private DevExpress.XtraEditors.SimpleButton sbtnBackground;
		private DevExpress.XtraEditors.SimpleButton sbtnCancel;
		private object data;

		/// <summary>
		/// The background button stays hidden until a BackgroundEvent handler is added. Assigning
		/// CancelButton lets the Escape key trigger the same cancel flag.
		/// </summary>
		public ProgressForm(EventHandler executeDelegate, object data) {
			this.InitializeComponent();
			this.sbtnBackground.Visible = false;
			this.CancelButton = this.sbtnCancel;
			this.executeDelegate = executeDelegate;
			this.data = data;
		}

		public ProgressForm(EventHandler executeDelegate)
			: this(executeDelegate, null) {
		}

		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (this.components != null) {
					this.components.Dispose();
				}

				// Dropping both delegates releases the caller's handlers once the form is
				// disposed.
				this.backgroundEvent = null;
				this.executeDelegate = null;
			}

			base.Dispose(disposing);
		}

		public string Label {
			get { return this.progressLabel.Text; }
			set { this.progressLabel.Text = value; }
		}

		public int Maximum {
			get { return this.progressBarControl.Properties.Maximum; }
			// A negative value switches to the marquee bar, for example -1 for work of unknown
			// length, and is not stored. The getter then still returns the determinate bar's old
			// maximum. Zero or more shows the determinate bar and stops the marquee.
			set {
				if (value >= 0) {
					this.progressBarControl.Properties.Maximum = value;
					this.progressBarControl.Visible = true;
					this.indeterminedProgress.Visible = false;
					this.indeterminedProgress.Properties.Stopped = true;
				}
				else {
					this.progressBarControl.Visible = false;
					this.indeterminedProgress.Visible = true;
					this.indeterminedProgress.Properties.Stopped = false;
				}
			}
		}

		public int Minimum {
			get { return this.progressBarControl.Properties.Minimum; }
			set { this.progressBarControl.Properties.Minimum = value; }
		}

		public int Position {
			get { return this.progressBarControl.Position; }
			set { this.progressBarControl.Position = value; }
		}

		public bool Cancel {
			get { return this.cancel; }
		}

		public object Data {
			get { return this.data; }
		}

		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressForm));
			this.progressBarControl = new DevExpress.XtraEditors.ProgressBarControl();
			this.progressLabel = new DevExpress.XtraEditors.LabelControl();
			this.buttonPanelControl = new ButtonPanelControl();
			this.sbtnBackground = new DevExpress.XtraEditors.SimpleButton();
			this.sbtnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.indeterminedProgress = new DevExpress.XtraEditors.MarqueeProgressBarControl();
			((System.ComponentModel.ISupportInitialize)(this.progressBarControl.Properties)).BeginInit();
			this.buttonPanelControl.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.indeterminedProgress.Properties)).BeginInit();
			this.SuspendLayout();
			resources.ApplyResources(this.progressBarControl, "progressBarControl");
			this.progressBarControl.Name = "progressBarControl";
			resources.ApplyResources(this.progressLabel, "progressLabel");
			this.progressLabel.Name = "progressLabel";
			this.buttonPanelControl.ButtonDistance = 8;
			this.buttonPanelControl.ButtonMargin = 4;
			this.buttonPanelControl.ButtonOkExtendedSizeOn = false;
			this.buttonPanelControl.Buttons.Add(this.sbtnBackground);
			this.buttonPanelControl.Buttons.Add(this.sbtnCancel);
			this.buttonPanelControl.ButtonType = ButtonPanelType.Custom;
			this.buttonPanelControl.Controls.Add(this.sbtnBackground);
			this.buttonPanelControl.Controls.Add(this.sbtnCancel);
			this.buttonPanelControl.DefaultResult = System.Windows.Forms.DialogResult.None;
			resources.ApplyResources(this.buttonPanelControl, "buttonPanelControl");
			this.buttonPanelControl.DrawSeparator = true;
			this.buttonPanelControl.Expanded = false;
			this.buttonPanelControl.Name = "buttonPanelControl";
			this.buttonPanelControl.CancelButtonClick += new System.EventHandler(this.buttonPanelControl_CancelButtonClicked);
			resources.ApplyResources(this.sbtnBackground, "sbtnBackground");
			this.sbtnBackground.Name = "sbtnBackground";
			this.sbtnBackground.Tag = "LEFT";
			this.sbtnBackground.Click += new System.EventHandler(this.sbtnBackground_Click);
			this.sbtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.sbtnCancel, "sbtnCancel");
			this.sbtnCancel.Name = "sbtnCancel";
			this.sbtnCancel.Click += new System.EventHandler(this.buttonPanelControl_CancelButtonClicked);
			resources.ApplyResources(this.indeterminedProgress, "indeterminedProgress");
			this.indeterminedProgress.Name = "indeterminedProgress";
			this.indeterminedProgress.Properties.Stopped = true;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.buttonPanelControl);
			this.Controls.Add(this.progressLabel);
			this.Controls.Add(this.progressBarControl);
			this.Controls.Add(this.indeterminedProgress);
			this.Name = "ProgressForm";
			this.Load += new System.EventHandler(this.ProgressForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.progressBarControl.Properties)).EndInit();
			this.buttonPanelControl.ResumeLayout(false);
			this.buttonPanelControl.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.indeterminedProgress.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		/// Both the Cancel button's Click and the panel's CancelButtonClick lead here. It only
		/// records the request.
		/// </summary>
		private void buttonPanelControl_CancelButtonClicked(object sender, System.EventArgs e) {
			this.cancel = true;
		}

		private void ProgressForm_Load(object sender, System.EventArgs e) {
			Common.Util.BeginInvoke(new ThreadStart(this.InternalInvoke));
		}

		private void InternalInvoke() {
			// The form is passed as sender so the handler can reach Label, Position, Cancel and
			// Data. Cancel is read only after the handler returns.
			this.executeDelegate(this, new System.EventArgs());
			this.DialogResult = this.cancel
				? System.Windows.Forms.DialogResult.Cancel
				: System.Windows.Forms.DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// Allows the operation to go to background by providing and Event object that will be
		/// invoked when the user presses the background button.
		/// </summary>
		public event System.EventHandler BackgroundEvent {
			// Button visibility is recomputed after every add or remove, so it hides again when
			// the last handler is removed.
			add {
				this.backgroundEvent += value;
				this.sbtnBackground.Visible = this.backgroundEvent != null;
			}
			remove {
				this.backgroundEvent -= value;
				this.sbtnBackground.Visible = this.backgroundEvent != null;
			}
		}

		// Allows the operation to go to background by providing aan Event object that will be
		// invoked when the user presses the background button.
		private event System.EventHandler backgroundEvent;

		/// <summary>
		/// Notifies subscribers, then closes the dialog with OK unless a cancel had already been
		/// requested.
		/// </summary>
		private void sbtnBackground_Click(object sender, System.EventArgs e) {
			#region Forward event to the application's code
			if (this.backgroundEvent != null) {
				this.backgroundEvent(this, new System.EventArgs());
			}
			#endregion

			this.DialogResult = this.cancel
				? System.Windows.Forms.DialogResult.Cancel
				: System.Windows.Forms.DialogResult.OK;
			this.Close();
		}
	}
}
