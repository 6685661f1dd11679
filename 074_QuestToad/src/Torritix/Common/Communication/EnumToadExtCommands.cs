namespace Torritix.Common.Communication
{
	/// <summary>
	/// What another program asks Toad to do with a database (IToadExtCommandContract): make the
	/// connection the current one, show it in the database browser, or open an editor on it.
	/// </summary>
	public enum EnumToadExtCommands
	{
		Connect,
		ShowDatabaseBrowser,
		NewEditor
	}
}
