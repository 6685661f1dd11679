namespace Quest.Toad.ConnectionManager
{
	/// <summary>
	/// Overlays laid on a glyph (CompositeImageManager) to tell one connection from all of them;
	/// this build has no overlay pictures for them, so both leave the glyph as it is (-1).
	/// </summary>
	public enum Overlay
	{
		Global = -1,
		All = -1
	}
}
