namespace Quest.Toad.Notification
{
    /// <summary>
    /// Summary description for DBObjectDropHandler.
    /// </summary>
    public delegate void DBObjectDropHandler(object sender, DBObjectEventArgs args);
}
