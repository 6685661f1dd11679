namespace Quest.Toad.ConnectionManager
{
	/// <summary>
	/// Where a moved node goes relative to the target: into it (first child), below or above it.
	/// </summary>
	public enum MoveEffect
	{
		InsideFist,
		Below,
		Above
	}
}
