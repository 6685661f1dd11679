using System.Windows.Forms;
using Quest.JobManagement.UI.Console;

namespace Quest.JobManagement.UI
{
    /// <summary>
    /// The help file of the console. A host installs its own subclass in m_HelpFile to show topics
    /// its own way.
    /// </summary>
    public class HelpFile
    {
        protected static HelpFile m_HelpFile = new HelpFile();

        private static string m_path;

        public static HelpFile Instance
        {
            get { return m_HelpFile; }
        }

        public static string Path
        {
            get { return m_path; }
            set { m_path = value; }
        }

        public virtual void ShowHelp(string strTopic)
        {
            if (!string.IsNullOrEmpty(m_path))
                Help.ShowHelp(null, m_path, HelpNavigator.Topic, strTopic);
        }

        public void ShowHelp(HelpTopics topic)
        {
            ShowHelp(topic.ToString());
        }
    }
}
