namespace Quest.Toad.ConnectionManager
{
	/// <summary>Indexes of connection manager glyphs in the global image list (its image names carry them).</summary>
	public enum StdEnlargedIcons
	{
		NewGroup = 627
	}
}
