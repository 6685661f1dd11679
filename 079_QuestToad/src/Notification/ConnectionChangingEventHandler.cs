namespace Quest.Toad.Notification
{
    /// <summary>
    /// Summary description for ConnectionChangingEventHandler.
    /// </summary>
    public delegate void ConnectionChangingEventHandler(object sender, ConnectionChangingEventArgs e);
}
