namespace Quest.Toad.ConnectionManager
{
	/// <summary>
	/// Which connections an action takes: all, or only those shown to the user.
	/// </summary>
	public enum ConnectionVisibility
	{
		All,
		Visible
	}
}
