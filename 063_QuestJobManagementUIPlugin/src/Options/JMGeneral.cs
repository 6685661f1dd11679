/*
 * Options page hosting a GeneralDer control: the constructor hides its SQL Server options unless
 * "SqlServer" is among the licensed providers, and the Default button resets the control before
 * the base handling runs.
 */
using Quest.JobManagement.UI.OptionPages;
using Quest.JobManagement.UI.Plugin;

namespace Quest.JobManagement.UI.Plugin.Options
{
    class JMGeneral : ConfigControlBase
    {
        private GeneralDer m_GeneralDer;

        public JMGeneral()
            : base()
        {
            m_GeneralDer = new GeneralDer();
            bool bIsSQLServer = false;
            foreach (string str in Quest.Toad.Util.Global.LicensedProviders)
            {
                // The comparison is case-sensitive, so only the exact spelling "SqlServer" keeps
                // the SQL options visible.
                if (string.Compare("SqlServer", str) == 0)
                {
                    bIsSQLServer = true;
                }
            }
            if (!bIsSQLServer)
            {
                m_GeneralDer.HideSQLOptions();
            }

            m_optCtrl = m_GeneralDer;
        }

        protected override void OnHelpRequested(System.Windows.Forms.HelpEventArgs hevent)
        {
            base.OnHelpRequested(hevent);
        }

        protected override void UpdateDefaultButton()
        {
            m_GeneralDer.ResetToDefault();
            base.UpdateDefaultButton();
        }
    }
}
