namespace Quest.DBAdmin.MsSql.SqlNsJM.Helper
{
    /// <summary>
    /// Represents the method that handles a help request.
    /// </summary>
    /// <param name="sender">The source of the request.</param>
    /// <param name="helpTopic">The requested help topic.</param>
    public delegate void HelpRequestDelegate(object sender, string helpTopic);

    /// <summary>
    /// Represents the method that sends a help request.
    /// </summary>
    /// <param name="sender">The source of the request.</param>
    /// <param name="helpTopic">The requested help topic.</param>
    public delegate void SendHelpRequestHandler(object sender, string helpTopic);
}
