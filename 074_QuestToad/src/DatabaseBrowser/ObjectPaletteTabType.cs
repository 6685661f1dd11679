namespace Quest.Toad.DatabaseBrowser
{
	/// <summary>
	/// Kind of a left-pane tab of the object palette.
	/// </summary>
	public enum ObjectPaletteTabType
	{
		Global,
		Server,
		Schema,
		VersionControlServer,
		VersionControlSchema
	}
}
