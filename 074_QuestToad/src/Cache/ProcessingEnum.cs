namespace Quest.Toad.Cache
{
	/// <summary>
	/// Whether a live cache is being filled, and on which thread.
	/// </summary>
	public enum ProcessingEnum
	{
		None,
		Background,
		Foreground
	}
}
