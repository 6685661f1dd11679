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
		// The names the core uses for the same connections: the user's work runs on the
		// foreground connection, work done aside on the background one, reads and adapters that
		// may run beside other work on a pooled long connection.
		ForeGround = Foreground,
		BackGround = Background,
		LongOperation = Long,
		CrossDatabase = NewConnection,
		HostDebug = SqlDebugConnection,
		Debugging = SqlDebugConnection,
		Default = Foreground,
		Normal = Foreground,
		Application = Foreground,
		AppMain = Foreground,
		Toad = Foreground,
		Script = Foreground,
		Base = Foreground,
		CurrentSchema = Foreground,
		Local = Foreground,
		AppBackground = Background,
		Both = Background,
		Query = Long,
		Read = Long,
		Executing = Long,
		Data = Long,
		Evaluate = Long,
		AdapterSpecial = Long,
		MasterDetail = Long,
		Odbc = Long,
		Import = Long,
		Standard = Foreground,
		None = Foreground,
		Adhoc = Long,
		// Reads of an object aside from the user's work (whether it still exists).
		Object = Long,
		// A code object's script run by the script debugger: on the user's connection.
		TrlExecute = Foreground,
		// Data cleansing: its query on the user's connection, its reference reads on a long one.
		Exe = Foreground,
		ProviderAndRef = Long,
	}
	#endregion
}
