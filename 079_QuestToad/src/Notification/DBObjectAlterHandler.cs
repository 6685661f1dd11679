namespace Quest.Toad.Notification
{
    /// <summary>
    /// Summary description for DBObjectAlterHandler.
    /// </summary>
    public delegate void DBObjectAlterHandler(object sender, DBObjectEventArgs args);
}
