namespace Quest.Toad.DatabaseBrowser
{
	/// <summary>
	/// A left-pane tab of the browser changed.
	/// </summary>
	public delegate void PaletteTabUpdateEventHandler(object sender, PaletteTabUpdateEventArgs e);
}
