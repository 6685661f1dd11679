/*
 * Wizard step that runs a synchronization script through a hidden commander. Init takes the
 * environment from the wizard's link parameters and sets the commander's current command manager,
 * and StartScriptExecution then starts the run. When the script command stops, the page records
 * that it ran and any error message, clears the wizard's processing state, refreshes states and
 * raises AutoForwardCompleted. Until then IsValid stays false.
 */
using System;
using System.Windows.Forms;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.MySQL.UI.WizardPages
{
    /// <summary>
    /// Runs the generated synchronization script on the target (or source) server and tells,
    /// when the command stops, whether it ran and what went wrong.
    /// </summary>
    public class SyncScriptExecutionPage : WizardBaseDC, ICNSInstantiated
    {
        private Label lblInfo;
        private CNSCommander cnscmder;
        private object m_oEnvironment;
        private bool m_ScriptBeenExecuted;
        private bool m_Executing;
        private string m_ErrMessage = string.Empty;

        public SyncScriptExecutionPage(Parameters link) : base(link)
        {
            lblInfo = new Label { Location = new System.Drawing.Point(16, 24), Size = new System.Drawing.Size(424, 13), Text = "Executing the script. Please wait." };
            // Placed far outside the visible area, so it stays in the control tree without
            // showing.
            cnscmder = new CNSCommander { Location = new System.Drawing.Point(10000, 10000), TabStop = false };
            Controls.Add(cnscmder);
            Controls.Add(lblInfo);
            cnscmder.CmdStop += new CmdStopEventHandler(OnCmdStop);
        }

        public event EventHandler AutoForwardCompleted;

        public bool ScriptBeenExecuted
        {
            get { return m_ScriptBeenExecuted; }
        }

        public string ErrMessage
        {
            get { return m_ErrMessage; }
        }

        public object GetInstance()
        {
            return m_oEnvironment;
        }

        public void SetInstance(object oEnvironment)
        {
            m_oEnvironment = oEnvironment;
        }

        public override void Init()
        {
            base.Init();
            SetInstance(LinkParameters.InstanceEnvironment);
            ((ICNSCommander)cnscmder).SetCurrentCmdManager(true);
        }

        public void StartScriptExecution(bool direction, ITreeSyncScript script)
        {
            // Cleared first so a message from an earlier run does not outlast a new run.
            m_ErrMessage = string.Empty;
            m_Executing = true;
            cnscmder.ExecuteScript(direction, script, LogicalCommandArgs.Empty);
        }

        private void OnCmdStop(Type typeCmd, CommandStopEventArgs e, params object[] oParams)
        {
            // Stops of other commands are ignored.
            if (typeCmd != typeof(CNSCmdExecuteScript) && !typeCmd.IsSubclassOf(typeof(CNSCmdExecuteScript)))
                return;
            // Set even when the run failed; ErrMessage tells a failure apart.
            m_ScriptBeenExecuted = true;
            m_Executing = false;
            // Without an exception, the message stays empty.
            if (e.ErrorException != null)
                m_ErrMessage = e.ErrorException.Message;
            LinkParameters.State.Processing = false;
            LinkParameters.RaiseRefreshStates();
            if (AutoForwardCompleted != null)
                AutoForwardCompleted(this, EventArgs.Empty);
        }

        /// <summary>
        /// The wizard leaves this step once the script ran, or at once when Run was not chosen
        /// and the step is skipped.
        /// </summary>
        public override bool IsValid()
        {
            return base.IsValid() && !m_Executing;
        }
    }
}
