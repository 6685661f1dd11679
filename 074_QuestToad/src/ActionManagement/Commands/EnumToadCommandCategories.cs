namespace Quest.Toad.ActionManagement.Commands
{
	/// <summary>Where a command sent from another program applies (CommandService).</summary>
	public enum EnumToadCommandCategories
	{
		/// <summary>The database objects of a connection (the database browser's tree).</summary>
		DBTree
	}
}
