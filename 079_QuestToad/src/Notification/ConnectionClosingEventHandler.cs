namespace Quest.Toad.Notification
{
    /// <summary>
    /// Summary description for ConnectionClosingEventHandler.
    /// </summary>
    public delegate void ConnectionClosingEventHandler(object sender, ConnectionClosingEventArgs e);
}
