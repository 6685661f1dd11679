using System;
using Quest.JobManagement.UI.OptionPages;
using Quest.JobManagement.UI.Plugin;

namespace Quest.JobManagement.UI.Plugin.Options
{
    /// <summary>
    /// base page hosting a job management option control
    /// </summary>
	class ConfigControlBase : Quest.Toad.Settings.ConfigControl
    {
        protected Quest.JobManagement.IOptionControl m_optCtrl;

        public ConfigControlBase()
        {
            // Every option page opens the same help file and topic unless a subclass overrides
            // help handling.
            this.helpTopicProvider.SetHelpFile(this, "JobScheduler.chm");
            this.helpTopicProvider.SetHelpTopic(this, "JM_Job_Management");
        }

        public override void SaveConfig()
        {
            // The base call runs even when no control was set.
            if (m_optCtrl != null)
            {
                /// save settings
                m_optCtrl.Save();
            }

            /// Call base method so that "Saved" is updated in GUI
            base.SaveConfig();
        }

        protected override void OnLoad(EventArgs e)
        {
            //add user control to config window
            AddControl(m_optCtrl);
            // The control is added on load, after the subclass constructor has assigned m_optCtrl.
            base.OnLoad(e);
        }

        protected override void OnHelpRequested(System.Windows.Forms.HelpEventArgs hevent)
        {
 	        base.OnHelpRequested(hevent);
        }

        /// <summary>
        /// called when config window's Default button is clicked
        /// </summary>
        protected override void UpdateDefaultButton()
        {
 	        base.UpdateDefaultButton();
        }

        /// <summary>
        /// add new control
        /// </summary>
        /// <param name="optCtrl">control to be added</param>
        protected virtual void AddControl(Quest.JobManagement.IOptionControl optCtrl)
        {
            // A null control leaves the page unchanged.
            if (optCtrl == null) return;

            this.SuspendLayout();

            //clear previous settings
            this.Controls.Clear();

            //add option control to this config page
            optCtrl.Ctrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Controls.Add(optCtrl.Ctrl);
            this.ResumeLayout();

        }
    }

    class JMAdvanced : ConfigControlBase
    {
        private AdvancedJMOptionsDer m_Advanced;

        public JMAdvanced()
        {
            m_Advanced = new AdvancedJMOptionsDer();
            m_optCtrl = m_Advanced;
        }

        protected override void OnHelpRequested(System.Windows.Forms.HelpEventArgs hevent)
        {
            base.OnHelpRequested(hevent);
        }

        protected override void UpdateDefaultButton()
        {
            // The options are reset before the base call, which updates the window's Default
            // state.
            m_Advanced.ResetToDefault();
 	        base.UpdateDefaultButton();
        }
    }
}
