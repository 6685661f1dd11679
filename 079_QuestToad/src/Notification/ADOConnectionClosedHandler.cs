namespace Quest.Toad.Notification
{
    /// <summary>
    /// Summary description for ADOConnectionClosedHandler.
    /// </summary>
    public delegate void ADOConnectionClosedHandler(object sender, ADOConnectionEventArgs args);
}
