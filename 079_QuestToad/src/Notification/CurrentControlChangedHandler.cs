namespace Quest.Toad.Notification
{
    /// <summary>
    /// Summary description for CurrentControlChangedHandler.
    /// </summary>
    public delegate void CurrentControlChangedHandler(object sender, EditControlEventArgs args);
}
