namespace Quest.Toad.Db
{
	#region ConnectionType
	/// <summary>
	/// ConnectionType.
	/// </summary>
	public enum ConnectionType
	{
		/// <summary>
		/// Foreground = 0
		/// </summary>
		Foreground,
		/// <summary>
		/// Background = 1
		/// </summary>
		Background,
		/// <summary>
		/// Long = 2
		/// </summary>
		Long,
		/// <summary>
		/// NoTransaction = 3
		/// </summary>
		NoTransaction,
		/// <summary>
		/// NewConnection = 4
		/// </summary>
		NewConnection,
		/// <summary>
		/// SqlDebugConnection = 5
		/// </summary>
		SqlDebugConnection,
	}
	#endregion
}
