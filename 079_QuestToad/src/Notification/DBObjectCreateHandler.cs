namespace Quest.Toad.Notification
{
    /// <summary>
    /// Summary description for DBObjectCreateHandler.
    /// </summary>
    public delegate void DBObjectCreateHandler(object sender, DBObjectEventArgs args);
}
