/*
 * Wizard page that runs the tree sync script command through its embedded CNSCommander and shows
 * progress while it works. StartScriptGeneration resets the page and launches the command. The
 * start and executing callbacks are marshalled to the UI thread with BeginInvoke, where the
 * interval they carry drives the progress bar and step label. When the command stops successfully,
 * the resulting script object and its text are stored and AutoForwardCompleted is raised. On any
 * stop of this command the wizard state is marked as no longer processing.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Quest.Compare.General.Sys;
using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.MySQL.UI.WizardPages
{
    public class SyncGenerationScriptPage : Quest.Compare.Schema.MySQL.UI.WizardPages.WizardBaseDC, Quest.Compare.General.SysInterfaces.ICNSInstantiated
    {
        /// <summary>
        /// Format string used with two arguments, CurrentStep and StepCount, wherever the step
        /// label is rewritten.
        /// </summary>
        public static readonly string My_UI_SyncGenerationPage_Processed = ResourceLoader.GetResString("My_UI_SyncGenerationPage_Processed");

        #region Fields (9)

        private System.Windows.Forms.Label lblServerAndDatabase;
        private System.Windows.Forms.Label lblStep;
        private System.Windows.Forms.Label lblProgress;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lbl_Autoforward;
        private DevExpress.XtraEditors.ProgressBarControl pbGenerateScript;
        private string m_ScriptText;
        private CNSCommander cnscmder;
        /// <summary>
        /// Public, and also exposed through GetInstance and SetInstance; Init copies the wizard's
        /// instance environment here.
        /// </summary>
        public object m_oEnvironment = null;
        private ITreeSyncScript m_ITreeScript = null;

        #endregion Fields

        #region Constructors (1)

        public SyncGenerationScriptPage(Parameters link)
            : base(link)
        {
            // InitializeComponent must run before the subscriptions below, because it is what
            // creates cnscmder.
            this.InitializeComponent();
            this.cnscmder.CmdStop += new Quest.Compare.Schema.Common.PlInterfaces.CmdStopEventHandler(this.OnCmdStop);
            this.cnscmder.CmdStart += new CmdStartEventHandler(cnsmcmder_CmdStart);
            this.cnscmder.CmdExecuting += new CmdExecutingEventHandler(cnsmcmder_CmdExecuting);
        }

        #endregion Constructors

        #region Methods (10)

        // Protected Methods (2) 

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removing with new delegate instances works because delegates compare equal when
                // their target and method match. These lines therefore detach exactly the handlers
                // the constructor added.
                this.cnscmder.CmdStop -= new Quest.Compare.Schema.Common.PlInterfaces.CmdStopEventHandler(this.OnCmdStop);
                this.cnscmder.CmdStart -= new CmdStartEventHandler(cnsmcmder_CmdStart);
                this.cnscmder.CmdExecuting -= new CmdExecutingEventHandler(cnsmcmder_CmdExecuting);
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblServerAndDatabase = new System.Windows.Forms.Label();
            this.lblStep = new System.Windows.Forms.Label();
            this.lblProgress = new System.Windows.Forms.Label();
            this.pbGenerateScript = new DevExpress.XtraEditors.ProgressBarControl();
            this.lbl_Autoforward = new System.Windows.Forms.Label();
            this.cnscmder = new Quest.Compare.Schema.Common.Pl.CNSCommander();
            ((System.ComponentModel.ISupportInitialize)(this.pbGenerateScript.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // lblServerAndDatabase
            // 
            this.lblServerAndDatabase.Location = new System.Drawing.Point(16, 24);
            this.lblServerAndDatabase.Name = "lblServerAndDatabase";
            this.lblServerAndDatabase.Size = new System.Drawing.Size(424, 13);
            this.lblServerAndDatabase.TabIndex = 0;
            this.lblServerAndDatabase.Text = "Scripting in progress. Please wait. This might take a few minutes.";
            // 
            // lblStep
            // 
            this.lblStep.Location = new System.Drawing.Point(16, 52);
            this.lblStep.Name = "lblStep";
            this.lblStep.Size = new System.Drawing.Size(424, 13);
            this.lblStep.TabIndex = 4;
            this.lblStep.Text = "Script processed {0} of {1}.";
            // 
            // lblProgress
            // 
            this.lblProgress.Location = new System.Drawing.Point(16, 84);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(56, 13);
            this.lblProgress.TabIndex = 5;
            this.lblProgress.Text = "Progress:";
            // 
            // pbGenerateScript
            // 
            this.pbGenerateScript.Location = new System.Drawing.Point(72, 84);
            this.pbGenerateScript.Name = "pbGenerateScript";
            this.pbGenerateScript.Properties.Maximum = 60;
            this.pbGenerateScript.Size = new System.Drawing.Size(368, 16);
            this.pbGenerateScript.TabIndex = 6;
            this.pbGenerateScript.TabStop = false;
            // 
            // lbl_Autoforward
            // 
            this.lbl_Autoforward.Location = new System.Drawing.Point(16, 113);
            this.lbl_Autoforward.Name = "lbl_Autoforward";
            this.lbl_Autoforward.Size = new System.Drawing.Size(424, 13);
            this.lbl_Autoforward.TabIndex = 7;
            this.lbl_Autoforward.Text = "Auto forward in {0} seconds.";
            // 
            // cnscmder
            // 
            this.cnscmder.Location = new System.Drawing.Point(464, 168);
            this.cnscmder.Name = "cnscmder";
            this.cnscmder.Size = new System.Drawing.Size(75, 23);
            this.cnscmder.TabIndex = 8;
            this.cnscmder.Text = "cnsmCommander1";
            // 
            // SyncGenerationScriptPage
            // 
            this.Controls.Add(this.cnscmder);
            this.Controls.Add(this.lbl_Autoforward);
            this.Controls.Add(this.pbGenerateScript);
            this.Controls.Add(this.lblProgress);
            this.Controls.Add(this.lblStep);
            this.Controls.Add(this.lblServerAndDatabase);
            this.Name = "SyncGenerationScriptPage";
            this.Size = new System.Drawing.Size(536, 176);
            ((System.ComponentModel.ISupportInitialize)(this.pbGenerateScript.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        public object GetInstance()
        {
            return this.m_oEnvironment;
        }

        public void SetInstance(object oEnvironment)
        {
            this.m_oEnvironment = oEnvironment;
        }

        public override void Init()
        {
            base.Init();
            // Formatted before StepCount is reset below, so the total shown is whatever the
            // progress bar maximum is at this moment (60 from the designer on first use).
            // RefreshProgress rewrites the label once progress arrives.
            lblStep.Text = string.Format(My_UI_SyncGenerationPage_Processed, CurrentStep, StepCount);
            SetInstance(base.LinkParameters.InstanceEnvironment);
            this.lbl_Autoforward.Visible = false;
            // StartScriptGeneration then sets CurrentStep to 0, so IsValid stays false until
            // progress brings CurrentStep up to StepCount.
            StepCount = 1;
            ICNSCommander ficncommander = GetCurrentCommander();
            // The as-cast result from GetCurrentCommander is used without a null check, so
            // CNSCommander must implement ICNSCommander.
            ficncommander.SetCurrentCmdManager(true);
        }

        public void StartScriptGeneration(bool direction)
        {
            this.ScriptText = string.Empty;
            this.CurrentStep = 0;
            // The direction flag is passed straight to the command, with empty logical command
            // arguments.
            this.cnscmder.GetTreeSyncScript(direction, LogicalCommandArgs.Empty);
            base.OnChanged(new Quest.Windows.UI.WizardControlEventArgs(this));
        }

        // Private Methods (2) 

        private Quest.Compare.Schema.Common.PlInterfaces.ICNSCommander GetCurrentCommander()
        {
            return this.cnscmder as Quest.Compare.Schema.Common.PlInterfaces.ICNSCommander;
        }

        private void OnCmdStop(System.Type typeCmd, Quest.Compare.General.SysInterfaces.CommandStopEventArgs e, params object[] oParams)
        {
            // Only stops of CNSCmdGetTreeSyncScript or a subclass are handled; other commands run
            // by the same commander are ignored here.
            if (typeCmd == typeof(Quest.Compare.Schema.Common.Pl.CNSCmdGetTreeSyncScript) || typeCmd.IsSubclassOf(typeof(Quest.Compare.Schema.Common.Pl.CNSCmdGetTreeSyncScript)))
            {
                if (e.ExecutionResult == Quest.Compare.General.SysInterfaces.CommandExecutionResult.Successful)
                {
                    // On success the command supplies its ITreeSyncScript as the second extra
                    // parameter. The cast throws if that slot holds another type.
                    Quest.Compare.Schema.Common.PlInterfaces.ITreeSyncScript m_ITreeScript = (Quest.Compare.Schema.Common.PlInterfaces.ITreeSyncScript)oParams[1];
                    this.ScriptText = m_ITreeScript.Text;
                    this.ITreeScript = m_ITreeScript;
                    // Raised only on success, after ScriptText and ITreeScript are set, so
                    // subscribers can read both.
                    this.DoAfterTimer();
                }
                else if (e.ErrorException != null)
                {
                    ExceptionCore.SendException(e.ErrorException);
                }

                // Runs after success, after an error, and after a stop with neither, so the
                // processing state is cleared whenever this command ends.
                base.LinkParameters.State.Processing = false;
                base.LinkParameters.RaiseRefreshStates();
            }
        }

        private void cnsmcmder_CmdStart(Type typeCmd, CommandStartEventArgs e, params object[] oParams)
        {
            CallBackFunction(typeCmd, e.Progress);
        }

        private void cnsmcmder_CmdExecuting(Type typeCmd, CommandExecutingEventArgs e, params object[] oParams)
        {
            CallBackFunction(typeCmd, e.Progress);
        }

        private void CallBackFunction(Type typeCmd, ICommandProgress progress)
        {
            if (typeCmd == typeof(CNSCmdGetTreeSyncScript) || typeCmd.IsSubclassOf(typeof(CNSCmdGetTreeSyncScript)))
            {
                EventArgsAdv oArgAdv = new EventArgsAdv(progress);
                // BeginInvoke queues RefreshProgress on the thread that owns this control and
                // returns without waiting, so the label and progress bar are only touched there.
                // The progress object travels in the EventArgsAdv tag.
                this.BeginInvoke(new EventHandlerAdv(RefreshProgress), new object[] { this, oArgAdv });
            }
        }

        private void RefreshProgress(object sender, EventArgsAdv e)
        {
            object oTag = e.Tag;
            if (oTag != null) 
            {
                ICommandProgress commandprogress = oTag as ICommandProgress;
                Interval oInterval = commandprogress.GetIndexInterval();

                // StepCount is assigned before CurrentStep, so the label written by the
                // CurrentStep setter already shows the new total. Example: an interval with End 40
                // and Current 12 sets maximum 40 and value 12, and the label shows 12 and 40.
                this.StepCount = oInterval.End;
                this.CurrentStep = oInterval.Current;
                lblStep.Text = string.Format(My_UI_SyncGenerationPage_Processed, CurrentStep, StepCount);
            }
        }

        #endregion Methods

        #region Properties (4)

        public string ScriptText
        {
            get 
            {
                return m_ScriptText;
            }
            set 
            {
                m_ScriptText = value;
            }
        }

        public int StepCount
        {
            get
            {
                return this.pbGenerateScript.Properties.Maximum;
            }
            set
            {
                this.pbGenerateScript.Properties.Maximum = value;

            }
        }

        /// <summary>
        /// Backed directly by the progress bar. Each set rewrites the step label and raises a
        /// change notification, so every progress update produces one notification.
        /// </summary>
        public int CurrentStep
        {
            get
            {
                return (int)this.pbGenerateScript.EditValue;
            }
            set
            {
                this.pbGenerateScript.EditValue = value;
                this.lblStep.Text = string.Format(My_UI_SyncGenerationPage_Processed, CurrentStep, StepCount);
                base.OnChanged(new Quest.Windows.UI.WizardControlEventArgs(this));
            }
        }

        public Quest.Compare.Schema.Common.PlInterfaces.ITreeSyncScript ITreeScript
        {
            get
            {
                return m_ITreeScript;
            }
            set
            {
                if (!object.ReferenceEquals(m_ITreeScript, value))
                {
                    m_ITreeScript = value;
                }
            }
        }

        #endregion Properties
        #region virtual functions

        public override bool IsValid()
        {
            // Example: with StepCount 40 the page is valid only when CurrentStep is exactly 40 and
            // the base check passes; at 39 it is not.
            bool bValid = (base.IsValid() && CurrentStep == StepCount);
            return bValid;
        }

        #endregion

        #region AFTER

        public event EventHandler AutoForwardCompleted;
        private void DoAfterTimer()
        {
            // Raised synchronously, right when the script arrives. Nothing happens if no handler
            // is attached.
            if (this.AutoForwardCompleted != null)
            {
                this.AutoForwardCompleted(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
