namespace Quest.Toad.Notification
{
    /// <summary>
    /// Summary description for OutputHandler.
    /// </summary>
    public delegate void OutputHandler(object sender, OutputEventArgs args);
}
