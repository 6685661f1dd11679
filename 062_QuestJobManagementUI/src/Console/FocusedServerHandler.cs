namespace Quest.JobManagement.UI.Console
{
    /// <summary>
    /// A request about the server focused in a servers tree, by its name.
    /// </summary>
    public delegate void FocusedServerHandler(object sender, string serverName);
}
