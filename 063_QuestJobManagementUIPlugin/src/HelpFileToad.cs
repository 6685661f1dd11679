/*
 * Installs itself as the shared HelpFile instance through SetInstance, after which ShowHelp opens
 * the requested topic in JobScheduler.chm.
 */
namespace Quest.JobManagement.UI.Plugin
{
    public class HelpFileToad : HelpFile
    {
        public static void SetInstance()
        {
            HelpFile.m_HelpFile = new HelpFileToad();
        }

        public override void ShowHelp(string strTopic)
        {
            Quest.Toad.Plugin.Plugin.ShowTopic(strTopic, "JobScheduler.chm", true); 
        }
    }
}
