namespace Quest.Toad.Notification
{
    /// <summary>
    /// Summary description for ExceptionHandler.
    /// </summary>
    public delegate void ExceptionHandler(object sender, ExceptionEventArgs args);
}
