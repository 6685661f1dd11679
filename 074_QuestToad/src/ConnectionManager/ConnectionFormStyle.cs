namespace Quest.Toad.ConnectionManager
{
	/// <summary>
	/// What a connection panel is shown for.
	/// </summary>
	public enum ConnectionFormStyle
	{
		NewConnection,
		PropertiesDisconnected,
		PropertiesConnected,
		PromptForPassword,
		EnterPassword,
		ChangePassword
	}
}
