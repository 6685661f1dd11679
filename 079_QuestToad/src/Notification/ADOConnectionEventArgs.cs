using System;
using System.Data;
using Quest.Toad.Db;

namespace Quest.Toad.Notification
{
	///<summary>
	/// An ADO.NET connection event: the Toad connection, its ADO.NET connection and, for a
	/// cancelled command, the command
	///</summary>
	public sealed class ADOConnectionEventArgs : EventArgs
	{
		///<summary>
		/// The Toad connection that owns the ADO.NET connection
		///</summary>
		public readonly IConnection Connection;
		///<summary>
		/// The ADO.NET connection
		///</summary>
		public readonly IDbConnection ADOConnection;
		///<summary>
		/// The command, only for command events; otherwise null
		///</summary>
		public readonly IDbCommand ADOCommand;
		///<summary>
		/// Constructor
		///</summary>
		public ADOConnectionEventArgs(IConnection connection, IDbConnection adoConnection, IDbCommand adoCommand)
		{
			Connection = connection;
			ADOConnection = adoConnection;
			ADOCommand = adoCommand;
		}
	}
}
