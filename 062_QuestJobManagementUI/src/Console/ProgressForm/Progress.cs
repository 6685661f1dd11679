/*
 * A borderless progress dialog with a task counter, a progress bar and a message, which switches
 * to an error layout once exceptions are added. CreateProgress picks this form or the hidden
 * BackgroundProgress variant. Callers set CountOfTasks, call CompleteOneTask, update Position and
 * Message, and report failures through AddException. While errors exist, the first close attempt
 * turns the form into the error view instead of closing it. The Cancel and Interrupt buttons raise
 * events for the caller.
 */
namespace Quest.JobManagement.UI.Console.ProgressForm
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using Quest.JobManagement.UI.Resources;

    public class Progress : XtraForm
    {
        public bool IsToad;
        /// <summary>
        /// The count starts at -1 because setting CountOfTasks also calls CompleteOneTask, so the
        /// first caption shows 0 completed.
        /// </summary>
        private int m_completedTasks = -1;
        private int m_countOfTasks;
        private bool m_close;
        private bool m_isOpenDetails;
        public Pen borderPen;
        private Font m_boldFont;
        private bool m_isActivated;
        private IContainer components;
        private ProgressBarControl m_progressBar;
        public MemoEdit lblMessage;
        private LabelControl lblProgress;
        private MemoEdit tbErrors;
        private Label lblImage;
        private ImageList imageList1;
        private SimpleButton sbDetails;
        private ImageList imageList2;
        private SimpleButton sbCancel;
        private LabelControl lblCaption;
        private SimpleButton sbInterrupt;

        public event EventHandler CancelClick;

        public event EventHandler InterruptClick;

        public event EventHandler OnActivated;

        protected Progress()
        {
            this.m_boldFont = new Font("Tahoma", 8f, FontStyle.Bold);
            this.InitializeComponent();
            this.InitializeStyles();
        }

        public static Progress CreateProgress(bool BackgroundProgress)
        {
            if (!BackgroundProgress)
            {
                return new Progress();
            }
            return new BackgroundProgress();
        }

        public virtual DialogResult ShowDialog(IWin32Window owner)
        {
            return base.ShowDialog(owner);
        }

        public virtual void Close()
        {
            base.Close();
        }

        public int CountOfTasks
        {
            get
            {
                return this.m_countOfTasks;
            }
            set
            {
                // Each set also advances the completed count by one. On a new form, setting 5
                // formats the caption with 0 and 5.
                this.m_countOfTasks = value;
                this.CompleteOneTask();
            }
        }

        public int MaxPosition
        {
            get
            {
                return this.m_progressBar.Properties.Maximum;
            }
            set
            {
                this.m_progressBar.Properties.Maximum = value;
            }
        }

        public int Position
        {
            get
            {
                return this.m_progressBar.Position;
            }
            set
            {
                // When the value reaches the maximum, the maximum grows by a tenth of itself using
                // integer division. For example, a maximum of 100 with value 100 becomes 110, but
                // a maximum of 5 with value 7 becomes 7.
                if (this.m_progressBar.Properties.Maximum <= value)
                {
                    this.m_progressBar.Properties.Maximum = value + (this.m_progressBar.Properties.Maximum/10);
                }
                this.m_progressBar.Position = value;
            }
        }

        public string Message
        {
            set
            {
                this.lblMessage.Text = value;
                // The message box is a read-only MemoEdit used as a label, so any selection is
                // cleared after the text changes.
                this.lblMessage.DeselectAll();
            }
        }

        /// <summary>
        /// A null exception adds nothing. Each error appends a server line and an exception line,
        /// and any non-empty error text makes IsHasErrors true, which changes how closing and
        /// Interrupt behave.
        /// </summary>
        public virtual void AddException(string serverName, Exception ex)
        {
            if (ex == null)
            {
                return;
            }
            var builder = new System.Text.StringBuilder(this.tbErrors.Text);
            builder.Append(Resource.strServer);
            builder.Append(serverName);
            builder.Append(Environment.NewLine);
            builder.Append(Resource.strException);
            builder.Append(ex.Message);
            builder.Append(Environment.NewLine);
            this.tbErrors.Text = builder.ToString();
        }

        public void CompleteOneTask()
        {
            // The counter is incremented first, and the new value is formatted together with the
            // total.
            var temp1 = this.m_completedTasks + 1; this.lblCaption.Text = string.Format(Resource.strProgress, (this.m_completedTasks = temp1).ToString(), this.m_countOfTasks.ToString());
        }

        protected bool IsHasErrors
        {
            get
            {
                return (this.tbErrors.Text != string.Empty);
            }
        }

        protected void OnCancelClick()
        {
            if (this.CancelClick != null)
            {
                this.CancelClick(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// This runs from the constructor, before any caller can set IsToad, so the defaults of
        /// border width 1 and a white message background apply unless it is called again.
        /// </summary>
        public void InitializeStyles()
        {
            this.lblMessage.SelectionStart = 0;
            this.lblMessage.SelectionLength = 0;
            this.borderPen = new Pen(Color.FromArgb(150, 180, 206));
            this.borderPen.Width = this.IsToad ? 3 : 1;
            this.tbErrors.Visible = false;
            this.lblMessage.BackColor = this.IsToad ? BackColor : Color.White;
        }

        private void btnCancel_Click_1(object sender, EventArgs e)
        {
            this.OnCancelClick();
            // The virtual Close is used, so BackgroundProgress's override decides what happens
            // after the cancel event.
            this.Close();
        }

        protected void Progress_Shown(object sender, EventArgs e)
        {
            // The guard raises OnActivated only once, even when BackgroundProgress triggers this
            // from ShowDialog and the real Shown event fires later for the error dialog.
            if (this.m_isActivated)
            {
                return;
            }
            this.m_isActivated = true;
            if (this.OnActivated != null)
            {
                this.OnActivated(sender, e);
            }
        }

        protected void PrepareFormForError()
        {
            this.lblMessage.Top = this.lblImage.Top;
            this.lblMessage.Height = this.lblImage.Height + 15;
            this.lblMessage.Left = this.m_progressBar.Left;
            this.lblMessage.Width = this.m_progressBar.Width;
            this.Message = Resource.strOperations;
            this.lblCaption.Font = this.m_boldFont;
            this.m_progressBar.Visible = false;
            this.lblProgress.Visible = false;
            this.lblImage.Visible = true;
            this.sbCancel.Text = "Stop";
            this.sbDetails.Visible = true;
            this.sbInterrupt.Visible = false;
            // With this flag set, the next FormClosing is let through, so closing the error view
            // works.
            this.m_close = true;
        }

        private void Progress_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Without errors the form closes at once. Otherwise, the first attempt is cancelled
            // and converted into the error layout.
            if (!this.IsHasErrors)
            {
                return;
            }
            if (this.m_close)
            {
                return;
            }
            this.PrepareFormForError();
            e.Cancel = true;
        }

        private void btnDetails_Click(object sender, EventArgs e)
        {
            // The height toggles between 119 and 338 pixels scaled by DPI over 96. At 144 DPI the
            // factor is 1.5, which gives 178 or 507. The error box then takes the new client
            // height minus its top and an 11-pixel margin.
            var graphics = this.CreateGraphics();
            var dd = graphics.DpiY / 96f;
            this.Height = this.m_isOpenDetails ? (int)(119f * dd) : (int)(338f * dd);
            this.tbErrors.Height = this.ClientSize.Height - this.tbErrors.Top - (int)(11f * dd);
            this.tbErrors.Visible = this.m_isOpenDetails = !this.m_isOpenDetails;
            this.sbDetails.Text = this.m_isOpenDetails ? "Details <<" : "Details >>";
            // A repaint is run on this Graphics, which is disposed afterwards, so the border and
            // the error-box frame match the new size.
            this.OnPaint(new PaintEventArgs(graphics, this.ClientRectangle));
            graphics.Dispose();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!this.IsToad)
            {
                e.Graphics.FillRectangle(Brushes.White, this.ClientRectangle);
            }
            else
            {
                e.Graphics.FillRectangle(new SolidBrush(BackColor), this.ClientRectangle);
            }
            // The border is drawn inside the form's full size, and the error box is framed one
            // pixel outside its bounds when it is visible and taller than 10 pixels.
            e.Graphics.DrawRectangle(this.borderPen, 0, 0, (this.Width - 1), (this.Height - 1));
            if (this.tbErrors.Visible && (this.tbErrors.Height > 10))
            {
                e.Graphics.DrawRectangle(this.borderPen, (this.tbErrors.Left - 1), (this.tbErrors.Top - 1),
                                         (this.tbErrors.Width + 1), (this.tbErrors.Height + 1));
            }
        }

        private void OnInterruptClick()
        {
            if (this.InterruptClick != null)
            {
                this.InterruptClick(this, EventArgs.Empty);
            }
        }

        private void sbInterrupt_Click(object sender, EventArgs e)
        {
            this.OnInterruptClick();
            // When errors exist, the form stays open after the event so they can still be read.
            if (!this.IsHasErrors)
            {
                this.Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            var resources = new ComponentResourceManager(typeof(Progress));
            this.m_progressBar = new ProgressBarControl();
            this.lblMessage = new MemoEdit();
            this.lblProgress = new LabelControl();
            this.tbErrors = new MemoEdit();
            this.lblImage = new Label();
            this.imageList1 = new ImageList(this.components);
            this.sbDetails = new SimpleButton();
            this.imageList2 = new ImageList(this.components);
            this.sbCancel = new SimpleButton();
            this.lblCaption = new LabelControl();
            this.sbInterrupt = new SimpleButton();
            this.m_progressBar.Properties.BeginInit();
            this.lblMessage.Properties.BeginInit();
            this.tbErrors.Properties.BeginInit();
            base.SuspendLayout();
            resources.ApplyResources(this.m_progressBar, "m_progressBar");
            this.m_progressBar.Name = "m_progressBar";
            this.m_progressBar.Properties.Appearance.ForeColor = Color.FromArgb(150, 180, 206);
            this.m_progressBar.Properties.Appearance.Options.UseForeColor = true;
            this.m_progressBar.ShowToolTips = false;
            resources.ApplyResources(this.lblMessage, "lblMessage");
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Properties.AllowFocused = false;
            this.lblMessage.Properties.BorderStyle = BorderStyles.NoBorder;
            this.lblMessage.Properties.ReadOnly = true;
            this.lblMessage.Properties.ScrollBars = ScrollBars.None;
            resources.ApplyResources(this.lblProgress, "lblProgress");
            this.lblProgress.Name = "lblProgress";
            resources.ApplyResources(this.tbErrors, "tbErrors");
            this.tbErrors.Name = "tbErrors";
            this.tbErrors.Properties.Appearance.BackColor = Color.White;
            this.tbErrors.Properties.Appearance.Options.UseBackColor = true;
            this.tbErrors.Properties.BorderStyle = BorderStyles.NoBorder;
            this.tbErrors.Properties.ReadOnly = true;
            resources.ApplyResources(this.lblImage, "lblImage");
            this.lblImage.ImageList = this.imageList1;
            this.lblImage.Name = "lblImage";
            this.imageList1.ImageStream = ((ImageListStreamer)resources.GetObject("imageList1.ImageStream"));
            this.imageList1.TransparentColor = Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "failure_mom.GIF");
            this.sbDetails.ImageList = this.imageList2;
            resources.ApplyResources(this.sbDetails, "sbDetails");
            this.sbDetails.Name = "sbDetails";
            this.sbDetails.Click += new EventHandler(this.btnDetails_Click);
            this.imageList2.ImageStream = ((ImageListStreamer)resources.GetObject("imageList2.ImageStream"));
            this.imageList2.TransparentColor = Color.Transparent;
            this.imageList2.Images.SetKeyName(0, "cancel.png");
            this.imageList2.Images.SetKeyName(1, "details1.png");
            this.imageList2.Images.SetKeyName(2, "details2.png");
            this.imageList2.Images.SetKeyName(3, "close.png");
            this.imageList2.Images.SetKeyName(4, "stop.png");
            this.sbCancel.ImageList = this.imageList2;
            resources.ApplyResources(this.sbCancel, "sbCancel");
            this.sbCancel.Name = "sbCancel";
            this.sbCancel.Click += new EventHandler(this.btnCancel_Click_1);
            resources.ApplyResources(this.lblCaption, "lblCaption");
            this.lblCaption.Name = "lblCaption";
            this.sbInterrupt.ImageList = this.imageList2;
            resources.ApplyResources(this.sbInterrupt, "sbInterrupt");
            this.sbInterrupt.Name = "sbInterrupt";
            this.sbInterrupt.Click += new EventHandler(this.sbInterrupt_Click);
            resources.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.sbInterrupt);
            base.Controls.Add(this.lblCaption);
            base.Controls.Add(this.sbCancel);
            base.Controls.Add(this.sbDetails);
            base.Controls.Add(this.lblImage);
            base.Controls.Add(this.tbErrors);
            base.Controls.Add(this.lblProgress);
            base.Controls.Add(this.lblMessage);
            base.Controls.Add(this.m_progressBar);
            base.FormBorderStyle = FormBorderStyle.None;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "Progress";
            base.ShowInTaskbar = false;
            base.Shown += new EventHandler(this.Progress_Shown);
            base.FormClosing += new FormClosingEventHandler(this.Progress_FormClosing);
            this.m_progressBar.Properties.EndInit();
            this.lblMessage.Properties.EndInit();
            this.tbErrors.Properties.EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
