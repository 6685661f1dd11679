namespace Quest.Toad.Notification
{
    /// <summary>
    /// Summary description for ConnectionClosedEventHandler.
    /// </summary>
    public delegate void ConnectionClosedEventHandler(object sender, ConnectionEventArgs e);
}
