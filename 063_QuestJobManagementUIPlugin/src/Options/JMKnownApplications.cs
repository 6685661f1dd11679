/*
 * Options page hosting a GeneralKnownApplicationsDer control. Without a licensed SqlServer
 * provider its SQL options are hidden; otherwise the active platform is chosen by whether
 * MapValidation reports the analysts application. The Default button resets the control before the
 * base handling.
 */
using Quest.JobManagement.UI.OptionPages;
using Quest.JobManagement.UI.Plugin;
using Quest.Toad.Util;
using Quest.Toad;
using Quest.Toad.Map;

namespace Quest.JobManagement.UI.Plugin.Options
{
    class JMKnownApplications : ConfigControlBase
    {
        private GeneralKnownApplicationsDer m_GeneralKnownApp;

        public JMKnownApplications()
            : base()
        {
            m_GeneralKnownApp = new GeneralKnownApplicationsDer();

            bool bIsSQLServer = false;
            foreach (string str in Quest.Toad.Util.Global.LicensedProviders)
            {
                if (string.Compare("SqlServer", str) == 0)
                {
                    bIsSQLServer = true;
                }
            }
            if (!bIsSQLServer)
            {
                m_GeneralKnownApp.HideSQLOptions();
            }
            else
            {
                // Goliath is chosen for the analysts application and Toad for any other, each
                // passed as its int value.
                if (MapValidation.IsAnalystsApp())
                {
                    m_GeneralKnownApp.SetActivePlatform((int)OptionsPlatform.Goliath);
                }
                else
                {
                    m_GeneralKnownApp.SetActivePlatform((int)OptionsPlatform.Toad);
                }
            }

            m_optCtrl = m_GeneralKnownApp;
        }

        /// <summary>
        /// Empty body, so the base help handling is not called for this page.
        /// </summary>
        protected override void OnHelpRequested(System.Windows.Forms.HelpEventArgs hevent)
        {

        }

        protected override void UpdateDefaultButton()
        {
            m_GeneralKnownApp.ResetToDefault();
            base.UpdateDefaultButton();
        }
    }
}
