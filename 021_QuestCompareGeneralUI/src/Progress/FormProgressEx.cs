using System;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.General.UI.Progress
{
    /// <summary>
    /// Progress dialog with overall progress, messages and cancellation.
    /// </summary>
    public class FormProgressEx : BaseForm, IProgressCallbackEx
    {
    #region Constructors
        private System.ComponentModel.IContainer components;
        private ProgressExControl progressExCtrl;

        /// <summary>
        /// Constructor
        /// </summary>
        public FormProgressEx()
        {
            InitializeComponent();
            // Runs after InitializeComponent so the control already exists; it makes the client
            // area match the control's size.
            MyInitializeComponents();
        }//FormProgressEx()

        /// <summary>
        /// Cleanning up the resources
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose( bool disposing )
        {
            if (disposing)
            {
                if (initEvent != null)
                {
                    initEvent.Close();
                    initEvent = null;
                }

                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }//Dispose()

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            progressExCtrl = new Quest.Compare.General.UI.Progress.ProgressExControl();
            SuspendLayout();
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
            this.Text = "Gathering information...";
            this.ResumeLayout(false);

        }//InitializeComponent()

        /// <summary>
        /// Additional initialization of the form
        /// </summary>
        private void MyInitializeComponents()
        {
            ResizeForm();
        }//MyInitializeComponents()

        /// <summary>
        /// Required to resize the form
        /// </summary>
        private void progressExCtrl_SizeChanged(object sender, EventArgs e)
        {
            // The control is docked to the top. When it grows or shrinks, for example when error
            // details appear, the dialog follows.
            ResizeForm();
        }//progressControl_SizeChanged()

        /// <summary>
        /// Resize the form appropriately
        /// </summary>
        private void ResizeForm()
        {
            // Client area equals the control size, e.g. 392 x 90 for the designer size of the
            // control.
            ClientSize = progressExCtrl.Size;
        }//ResizeForm()

        #endregion Constructors

        #region IProgressCallbackEx interface methods

        /// <summary>
        /// Initialize the overall progress
        /// </summary>
        /// <param name="minimum">lower bound</param>
        /// <param name="maximum">upper bound</param>
        public void Begin(int minimum, int maximum)
        {
            // Blocks the calling worker thread with no timeout until OnLoad or DoBegin sets the
            // event. Do not call this on the UI thread before the form has loaded.
            initEvent.WaitOne();    // Wait until form create or abort

            // accepting initial data
            if (!IsAborting && Accepted())
            {
                // Invoke is synchronous: the worker waits until the UI thread has applied the
                // range.
                RangeInvoker ri = new RangeInvoker(DoBegin);
                this.Invoke(ri, new object[] { minimum, maximum });
            }
            return;
        }//Begin()

        /// <summary>
        /// Initialize the overall progress
        /// </summary>
        public void Begin()
        {
            // Same wait as the ranged overload. Afterwards the bar keeps its current range and
            // mode.
            initEvent.WaitOne();

            // accepting initial data
            if (!IsAborting && Accepted())
            {
                this.Invoke(new MethodInvoker(this.DoBegin));
            }
            return;
        }//Begin()
        
        /// <summary>
        /// Set new range for the progress
        /// </summary>
        /// <param name="minimum">lower bound</param>
        /// <param name="maximum">upper bound</param>
        public void SetRange(int minimum, int maximum)
        {
            // Only Begin and SetRange wait for the form. SetText, Increment, Determine and StepTo
            // drop their data when the form is not ready yet.
            initEvent.WaitOne();
            
            // accepting initial data
            if (!IsAborting && Accepted())
            {
                RangeInvoker ri = new RangeInvoker(DoSetRange);
                this.Invoke(ri, new object[] { minimum, maximum });
            }
            return;
        }//SetRange()
        
        /// <summary>
        /// Set the message text
        /// </summary>
        /// <param name="text">text to be represented in the main text area</param>
        public void SetText(string text)
        {
            // accepting initial data
            if (!IsAborting && Accepted())
            {
                SetTextInvoker sti = new SetTextInvoker(DoSetText);
                this.Invoke(sti, new object[] { text, 0/*message text area*/ });
            }
            return;
        }//SetText()

        /// <summary>
        /// Increment the progress to the specified value
        /// </summary>
        /// <param name="val">specified increment value</param>
        public void Increment(int val)
        {
            // accepting initial data
            if (!IsAborting && Accepted())
            {
                IncrementInvoker ii = new IncrementInvoker(DoIncrement);
                this.Invoke(ii, new object[] { val });
            }
            return;
        }//Increment()

        /// <summary>
        /// Show the determinable progress bar
        /// </summary>
        /// <param name="val"></param>
        public void Determine(bool val)
        {
            // accepting initial data
            if (!IsAborting && Accepted())
            {
                DeterminedInvoker di = new DeterminedInvoker(DoDetermine);
                this.Invoke(di, new object[] { val });
            }
            return;
        }//Determine()

        /// <summary>
        /// Shift progress bar to the position specified
        /// </summary>
        /// <param name="val">position value</param>
        public void StepTo(int val)
        {
            // accepting initial data
            if (!IsAborting && Accepted())
            {
                StepToInvoker si = new StepToInvoker(DoStepTo);
                this.Invoke(si, new object[] { val });
            }
            return;
        }//StepTo()

        /// <summary>
        /// Get the current position value
        /// </summary>
        /// <returns>current position in determinable progress bar</returns>
        public int Position
        {
            get
            {
            	if (!IsAborting && Accepted())
                {
                    // Reads the bar on the UI thread. Returns 0 while aborting, before the handle
                    // exists, or in indeterminate mode.
                    return (int)this.Invoke(new GetCurrentPosition(CurrentPosition));
                }
            	return 0;
            }
            set
            {
                // Goes through StepTo, so the value is ignored while aborting or before the form
                // is ready.
                StepTo(value);
            }
            
        }//get Position

        /// <summary>
        /// Indicates whether to abort processing or not
        /// </summary>
        public bool IsAborting
        {
            get
            {
                // Polls without blocking: WaitOne with a zero timeout only reports whether cancel
                // was requested.
                return abortEvent != null && abortEvent.WaitOne(0, false);
            }
        }//get IsAborting

        /// <summary>
        /// Terminate the progress job
        /// </summary>
        public void End()
        {
            // A worker thread must marshal to the UI thread; on the UI thread itself DoEnd runs
            // directly.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.DoEnd));
                return;
            }
            
            // or just call
            DoEnd();
        }//End()
        #endregion IProgressCallbackEx interface methods

        #region IProgressCallback interface methods
        /// <summary>
        /// Set the main text. That text will appears allways on the upper
        /// area of the progress form independently of how the progress bar looks
        /// </summary>
        /// <param name="text"></param>
        public void SetMainText(string text)
        {
            // accepting initial data
            if (Accepted())
            {
                // Header, error and icon updates skip the IsAborting check, so they still reach
                // the form after a cancel.
                SetTextInvoker sti = new SetTextInvoker(DoSetText);
                this.Invoke(sti, new object[] { text, 1/*Header text area*/ });
            }
            return;
        }//SetMainText()

        // Is the form ready to accept data
        private bool Accepted()
        {
            // IsHandleCreated is tested before Handle, and && short-circuits, so reading Handle
            // here never creates the handle from a worker thread.
            return (Created && !Disposing && IsHandleCreated && Handle != IntPtr.Zero);
        }//Accepted()

        /// <summary>
        /// Append the error text
        /// </summary>
        /// <param name="text">error text to be appended</param>
        public void SetErrorText(string text)
        {
            // accepting initial data
            if (Accepted())
            {
                SetTextInvoker sti = new SetTextInvoker(DoSetText);
                this.Invoke(sti, new object[] { text, 2/*Error text area*/});
            }
            return;
        }//SetErrorText()

        /// <summary>
        /// Set the icon witch should appears. The icon refers
        /// to the operation being done witch bind to the progress form.
        /// </summary>
        /// <param name="nIconId"> int.identifier of the icon being used
        /// </param>
        public void SetIconId(int nIconId)
        {
            if (Accepted())
            {
                SetIconInvoker sii = new SetIconInvoker(DoSetIcoId);
                this.Invoke(sii, new object[] {nIconId, 0});
            }
            return;
        }//SetIconId()
        #endregion IProgressCallback interface methods

        #region Private method implemetation
        /// <summary>
        /// Set the text message
        /// </summary>
        private void DoSetText(string text, int param)
        {
            switch (param)
            {
                case 0: //message area
                    progressExCtrl.label_message.Text = text;
                    return;

                case 1: //Header area
                    progressExCtrl.labelHeader.Text = text;
                    return;

                case 2: //Error area
                    // Errors accumulate: each call appends to the earlier text, reveals the
                    // details view and retitles the form.
                    progressExCtrl.ErrMessage += text;
                    progressExCtrl.ViewDetailVisible = true;
                    this.Text = res_FormProgressEx_ErrorText;
                    return;

                // Unknown area codes are ignored.
                default:
                    return;
            };
        }//DoSetText()

        /// <summary>
        /// Set the icon number
        /// </summary>
        private void DoSetIcoId(int id, int param)
        {
            // verify icon index
            if (id < 0 || id >= progressExCtrl.LogoImages.Images.Count)
            {
                // Out-of-range ids fall back to the first image, so the list must hold at least
                // one image.
                id = 0;
            }
            progressExCtrl.pictureBox_logo.BackgroundImage = progressExCtrl.LogoImages.Images[id];
        }//DoSetIcoId()

        /// <summary>
        /// Increment the process bar
        /// </summary>
        private void DoIncrement(int val)
        {
            progressExCtrl.ProgressDeterm.Increment(val);
        }//DoIncrement()

        /// <summary>
        /// Set determinable progress bar
        /// </summary>
        private void DoDetermine(bool val)
        {
            if (progressExCtrl.IsDetermined != val)
            {
                progressExCtrl.IsDetermined = val;
            }
        }//DoDetermine()

        /// <summary>
        /// Shift bar to the position specified
        /// </summary>
        private void DoStepTo(int val)
        {
            progressExCtrl.ProgressDeterm.Position = val;
        }//DoStepTo()

        /// <summary>
        /// Get the current position of the determinable progress bar
        /// </summary>
        private int CurrentPosition()
        {
            if (progressExCtrl.IsDetermined)
            {
                return progressExCtrl.ProgressDeterm.Position;
            }

            return 0;
        }//CurrentPosition()

        /// <summary>
        /// Set the determinable mode as default and setup the process bar ranges.
        /// </summary>
        private void DoBegin(int minimum, int maximum)
        {
            // Order: set the init event and clear any abort request, then apply the range, then
            // force determinate mode regardless of earlier Determine calls.
            DoBegin();
            DoSetRange(minimum, maximum);
            progressExCtrl.IsDetermined = true;
        }//DoBegin()

        /// <summary>
        /// Special initializing routine
        /// </summary>
        private void DoBegin()
        {
            // Usually already set by OnLoad. Setting it again is harmless, since a manual-reset
            // event stays set.
            initEvent.Set();    // release lock and do initialization
            // Clears a previous cancel request so that IsAborting reads false for the new job.
            abortEvent.Reset(); // no abort request

            // Re-enables cancel and the close box for the new job.
            progressExCtrl.btn_cancel.Enabled = true;
            ControlBox = true;
        }//DoBegin()

        /// <summary>
        /// Set ranges for the determinable process bar
        /// </summary>
        private void DoSetRange(int minimum, int maximum)
        {
            // Position and step are reset as well, e.g. SetRange(0, 50) leaves the bar at 0,
            // advancing by 1 per step.
            progressExCtrl.ProgressDeterm.Properties.Minimum = minimum;
            progressExCtrl.ProgressDeterm.Properties.Maximum = maximum;
            progressExCtrl.ProgressDeterm.Position = minimum;
            progressExCtrl.ProgressDeterm.Properties.Step = 1;
        }//DoSetRange()

        /// <summary>
        /// Close form and set outer result
        /// </summary>
        private void DoEnd()
        {
            // Setting DialogResult on a form shown with ShowDialog closes it. The value OK keeps
            // OnClosing from raising the abort.
            DialogResult = DialogResult.OK;
        }//DoEnd()

        #endregion Private method implementation

        #region Protected method and functions
        /// <summary>
        /// Called when the form is loadind
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // From here on, worker calls blocked in Begin or SetRange continue.
            initEvent.Set();    // release lock and do initialization
            abortEvent.Reset(); // no abort request
        }//OnLoad()

        private Control m_InvokedControl;

        /// <summary>
        /// InvokedControl property
        /// </summary>
        public Control InvokedControl {
            set {
                if (m_InvokedControl != value) {
                    m_InvokedControl = value;
                }
            }
            get {
                return m_InvokedControl;
            }
        }//property InvokedControl

        /// <summary>
        /// Handle form closed action
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            // A modal dialog closed by the user gets Cancel and starts the abort. Closing through
            // End yields OK and does not abort.
            if (DialogResult == DialogResult.Cancel)
            {
                AbortWork();
            }
            base.OnClosing (e);
        }//OnClosing()
        #endregion Protected methods and functions

        #region Event related methods and functions
        // private data definition
        private ManualResetEvent initEvent = new ManualResetEvent(false);
        private ManualResetEvent abortEvent = new ManualResetEvent(false);

        // delegates declarations
        public delegate int GetCurrentPosition();      // delegate for getting the current position
        public delegate void StepToInvoker(int val);   // delegate for invoking control
        public delegate void SetIconInvoker(int nIconId, int param);    // delegate for setting icon
        public delegate void SetTextInvoker(string text, int param);    // delegate for invoking control
        public delegate void DeterminedInvoker(bool determined);        // delegate for invoking control
        public delegate void IncrementInvoker(int val);                 // delegate for invoking control
        public delegate void RangeInvoker(int minimum, int maximum);    // delegate for invoking control

        /// <summary>
        /// Handles cancelation action
        /// </summary>
        private void AbortWork()
        {
            // The event is set before handlers run, so handlers and polling workers already see
            // IsAborting as true.
            abortEvent.Set();   // Request abort
            // Raise abort event
            RaiseCancelAction();
        }//AbortWork()

        /// <summary>
        /// Raise cancel action event
        /// </summary>
        private void RaiseCancelAction()
        {
            // Raised on the UI thread, from inside OnClosing.
            if (cancelAction != null)
            {
                EventArgsAdv ea = new EventArgsAdv();
                cancelAction(this, ea);
            }
        }//RaiseCancelAction()

        // EventHandlerAdv implementation
        private EventHandlerAdv cancelAction;
        public event EventHandlerAdv CancelAction
        {
            // Synchronized locks on this instance, so subscribing from several threads does not
            // lose handlers.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { cancelAction += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { cancelAction -= value; }
        }//CancelAction()
        #endregion  Event related methods and functions

        #region Public properties

        private ProgressExControl m_ProgressControl;
        /// <summary>
        /// ProgressControl property definition.
        /// This control is only one on the form
        /// and should be set at the initialization phase
        /// </summary>
        public ProgressExControl ProgressControl {
            set {
                if (m_ProgressControl != value) {
                    m_ProgressControl = value;
                }
            }
            get {
                return m_ProgressControl;
            }
        }//ProgressControl()

        #endregion Public properties

        #region Public methods
        /// <summary>
        /// Redraw the whole progress form
        /// </summary>
        public void RepaintProgress()
        {
            progressExCtrl.Refresh();
        }//RepaintProgress()
        #endregion Public methods

        /// <summary>
        /// Read once, when the type is initialized.
        /// </summary>
        public static readonly string res_FormProgressEx_ErrorText = Quest.Compare.General.UI.Resources.GetResString("FormProgressEx_ErrorText");
    }//class FormProgressEx

}//namespace Quest.Compare.General.UI.Progress
