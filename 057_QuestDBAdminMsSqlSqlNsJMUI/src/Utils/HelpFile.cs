namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils
{
    /// <summary>
    /// The dialogs ask for help through this event; the host shows the page.
    /// </summary>
    public class HelpFile
    {
        public static event SendHelpRequestHandler HelpRequest;

        public static void ShowHelp(object sender, HelpTopics topic)
        {
            if (HelpRequest != null)
                HelpRequest(sender, topic);
        }
    }
}
