namespace Quest.Toad.Notification
{
    /// <summary>
    /// Summary description for ADOCommandCancelledHandler.
    /// </summary>
    public delegate void ADOCommandCancelledHandler(object sender, ADOConnectionEventArgs args);
}
