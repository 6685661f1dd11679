namespace Quest.Toad.Notification
{
    /// <summary>
    /// Summary description for ADOConnectionCreatedHandler.
    /// </summary>
    public delegate void ADOConnectionCreatedHandler(object sender, ADOConnectionEventArgs args);
}
