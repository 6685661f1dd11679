/*
 * Maps HelpTopics values to help page paths such as "Jobs\\Alerts_Page.htm". The table is built
 * lazily on the first GetTopic call and then kept in a static Hashtable for the rest of the
 * process. Several topics share one page.
 */
using Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils;

namespace Quest.DBAdmin.MsSql.SqlNsJM.Helper.Help
{
    class Topics
    {
        private static System.Collections.Hashtable m_topics = null;

        /// <summary>
        /// When the topic has no entry, the indexer returns null and ToString throws; the catch
        /// then turns that into an empty string, so callers get "" for any unmapped value.
        /// </summary>
        public static string GetTopic(HelpTopics Topic)
        {
            if (m_topics == null)
            {
                m_topics = new System.Collections.Hashtable();
                FillTopics();
            }
            try
            {
                return m_topics[Topic].ToString();
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Runs only while m_topics is still null and empty. Hashtable.Add throws on a duplicate
        /// key, so each HelpTopics value may be listed only once.
        /// </summary>
        private static void FillTopics()
        {
            m_topics.Add(HelpTopics.ConnectionDialog, "Connection_Properties_Dialog.htm");
            m_topics.Add(HelpTopics.NewOperator, "Jobs\\Operator_Properties.htm");
            m_topics.Add(HelpTopics.PropertiesOperator, "Jobs\\Operator_Properties.htm");
            m_topics.Add(HelpTopics.PropertiesOperatorHistory, "Jobs\\Operator_Properties.htm");
            m_topics.Add(HelpTopics.PropertiesOperatorNotification, "Jobs\\Alerts_Page.htm");
            m_topics.Add(HelpTopics.PropertiesJobAlertNotifications, "Jobs\\Alerts_Page.htm");
            m_topics.Add(HelpTopics.PropertiesJobAlert, "Jobs\\Alerts_Page.htm");
            m_topics.Add(HelpTopics.NewJobAlert, "Jobs\\Alerts_Page.htm");
            m_topics.Add(HelpTopics.PropertiesJobAlertResponse, "Jobs\\Alerts_Page.htm");
            m_topics.Add(HelpTopics.NewJobAlertResponse, "Jobs\\Alerts_Page.htm");
            m_topics.Add(HelpTopics.JobGeneral, "Jobs\\General_Page.htm");
            m_topics.Add(HelpTopics.JobSteps, "Jobs\\Steps_Page.htm");
            m_topics.Add(HelpTopics.JobSchedules, "Jobs\\Schedules_Page.htm");
            m_topics.Add(HelpTopics.JobAlerts, "Jobs\\Alerts_Page.htm");
            m_topics.Add(HelpTopics.JobNotifications, "Jobs\\Notifications_Page.htm");
            m_topics.Add(HelpTopics.JobHistory, "Jobs\\History_Page.htm");
            m_topics.Add(HelpTopics.NewJobStep, "Jobs\\New_Job_Step_dialog.htm");
            m_topics.Add(HelpTopics.NewJobStepAdvanced, "Jobs\\New_Job_Step_Advanced_Dialog.htm");
            m_topics.Add(HelpTopics.NewJobSchedule, "Jobs\\Schedules_Page.htm");
        }
    }
}
