/*
 * Saves the comparison to a project file from a small modal form. Execute asks for a file when
 * none is given and then shows the form. Loading the form starts the save on the commander. The
 * commander's stop event sets the dialog result, which closes the form and gives Execute its
 * answer.
 */
using System;
using System.Windows.Forms;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.MySQL.UI
{
    /// <summary>
    /// Saves the comparison as a project file: asks for the file when none is given, runs the
    /// save command and waits, with a short notice, until it stops.
    /// </summary>
    public class FormSaveProject : FormBaseSC
    {
        private readonly CNSCommander m_cmder;
        private readonly string m_FileName;

        /// <summary>
        /// Private, so forms are only made through Execute.
        /// </summary>
        private FormSaveProject(CNSMInstance instance, CNSCommander cmder, string fileName)
        {
            SetInstance(instance);
            m_FileName = fileName;
            m_cmder = cmder;
            // When no commander is given, a hidden one is made and added to Controls, so it is
            // disposed with the form.
            if (m_cmder == null)
            {
                m_cmder = new CNSCommander();
                m_cmder.Visible = false;
                Controls.Add(m_cmder);
            }
            Text = "Save Project";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(320, 48);
            ShowInTaskbar = false;
            Controls.Add(new Label { Dock = DockStyle.Fill, Text = "Saving " + fileName, TextAlign = System.Drawing.ContentAlignment.MiddleCenter });
            // Subscribed before the form is shown, so the stop of the save started in OnLoad
            // cannot be missed.
            m_cmder.CmdStop += new CmdStopEventHandler(OnCmdStop);
        }

        public static bool Execute(IWin32Window owner, CNSMInstance instance, CNSCommander cmder, string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                using (SaveFileDialog dialog = new SaveFileDialog())
                {
                    dialog.DefaultExt = "mcp";
                    dialog.Filter = "Schema compare projects (*.mcp)|*.mcp|All files (*.*)|*.*";
                    // Cancelling the file dialog returns false without showing the form.
                    if (dialog.ShowDialog(owner) != DialogResult.OK)
                        return false;
                    fileName = dialog.FileName;
                }
            }
            using (FormSaveProject form = new FormSaveProject(instance, cmder, fileName))
                return form.ShowDialog(owner) == DialogResult.OK;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The comparison's current command manager does the saving.
            if (m_cmder.GetCurrentCmdManager() == null)
                ((ICNSCommander)m_cmder).SetCurrentCmdManager(true);
            // Runs while the form loads, so the stop handler and the form both exist when the
            // command reports back.
            m_cmder.SaveProject(m_FileName, new CNSProjectOptions(), LogicalCommandArgs.Empty);
        }

        private void OnCmdStop(Type typeCmd, CommandStopEventArgs e, params object[] oParams)
        {
            // Stops of other commands on a shared commander are ignored.
            if (typeCmd != typeof(CNSCmdSaveProject) && !typeCmd.IsSubclassOf(typeof(CNSCmdSaveProject)))
                return;
            // Unsubscribes so that a commander which outlives the form makes no more calls into
            // it.
            m_cmder.CmdStop -= new CmdStopEventHandler(OnCmdStop);
            if (e.ErrorException != null)
                ExceptionCore.SendException(e.ErrorException);
            // Setting DialogResult closes the modal form. Any result other than Successful becomes
            // Abort, so Execute returns false.
            DialogResult = e.ExecutionResult == CommandExecutionResult.Successful ? DialogResult.OK : DialogResult.Abort;
        }
    }
}
