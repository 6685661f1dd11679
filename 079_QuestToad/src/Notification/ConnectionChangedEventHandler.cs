namespace Quest.Toad.Notification
{
    /// <summary>
    /// Summary description for ConnectionChangedEventHandler.
    /// </summary>
    public delegate void ConnectionChangedEventHandler(object sender, ConnectionEventArgs e);
}
