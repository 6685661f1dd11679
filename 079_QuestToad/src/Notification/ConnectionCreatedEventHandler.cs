namespace Quest.Toad.Notification
{
    /// <summary>
    /// Summary description for ConnectionCreatedEventHandler.
    /// </summary>
    public delegate void ConnectionCreatedEventHandler(object sender, ConnectionEventArgs e);
}
