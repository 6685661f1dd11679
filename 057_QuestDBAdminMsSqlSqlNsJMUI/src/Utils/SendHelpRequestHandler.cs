namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils
{
    public delegate void SendHelpRequestHandler(object sender, HelpTopics topic);
}
