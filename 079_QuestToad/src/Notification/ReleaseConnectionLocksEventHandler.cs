namespace Quest.Toad.Notification
{
    /// <summary>
    /// Summary description for ReleaseConnectionLocksEventHandler.
    /// </summary>
    public delegate void ReleaseConnectionLocksEventHandler(object sender, ConnectionEventArgs e);
}
