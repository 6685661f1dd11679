namespace Quest.Toad.Notification
{
    /// <summary>
    /// Summary description for CurrentDocumentChangedHandler.
    /// </summary>
    public delegate void CurrentDocumentChangedHandler(object sender, EditControlEventArgs args);
}
