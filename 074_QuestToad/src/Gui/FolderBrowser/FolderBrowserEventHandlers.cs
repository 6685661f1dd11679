namespace Quest.Toad.Gui.FolderBrowser
{
    /// <summary>
    /// Represents the method that handles the <see cref="Quest.Toad.Gui.FolderBrowser.FolderBrowserControl.SelectionChanged"/> event.
    /// </summary>
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
    /// <summary>
    /// Represents the method that handles the <see cref="Quest.Toad.Gui.FolderBrowser.FolderBrowserControl.ValidationFailed"/> event.
    /// </summary>
    public delegate void ValidationFailedEventHandler(object sender, ValidationFailedEventArgs e);
}
