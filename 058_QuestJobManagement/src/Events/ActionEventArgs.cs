using System;

namespace Quest.JobManagement.Events
{
	/// <summary>
	/// Event Agrs for give info about SQL Server Object and action, which happened to it.
	/// </summary>
	public class ActionEventArgs : EventArgs
	{
		/// <summary>
		/// Holds the action and the affected object; server, database and old name are optional and
		/// stay null until set.
		/// </summary>
		private SQLServerObjectAction m_action;
		private SQLServerObject m_object;
		private string m_oldName;
		private string m_serverName;
		private string m_databaseName;

		/// <summary>
		/// Constructor for ActionEventArgs, where is known instance of SQLServerObject.
		/// </summary>
		/// <param name="Action">Action that was done to object.</param>
		/// <param name="Object">An instance of SQLServerObject, which was affected.</param>

		public ActionEventArgs(SQLServerObjectAction  Action, SQLServerObject Object)
		{
			m_action = Action;
			m_object = Object;
		}
		/// <summary>
		/// Constructor for ActionEventArgs. Not all data are known about SQLServerObetc.
		/// </summary>
		/// <param name="Action">Action, that was done to object.</param>
		/// <param name="ObjectType">A type of object.</param>
		/// <param name="Name">A name of object.</param>
		/// <remarks>
		/// ID of Database will be -1.
		/// </remarks>
		public ActionEventArgs(SQLServerObjectAction Action, SQLServerObjects ObjectType, string Name)
		{
			m_action = Action;
			m_object = new SQLServerObject(ObjectType, Name);
		}
		/// <summary>
		/// Constructor for ActionEventArgs. Not all data are known about SQLServerObetc.
		/// </summary>
		/// <param name="Action">Action, that was done to object.</param>
		/// <param name="ObjectType">A type of object.</param>
		/// <param name="Name">A name of object.</param>
		/// <param name="ID">ID of the database in syscomments in Master.</param>

		public ActionEventArgs(SQLServerObjectAction Action, SQLServerObjects ObjectType, string Name, int ID)
		{
			m_action = Action;
			m_object = new SQLServerObject(ObjectType, Name, ID);
		}
		/// <summary>
		/// Getss action, which was done.
		/// </summary>
		public SQLServerObjectAction Action
		{
			get {	return m_action; }
		}
		/// <summary>
		/// Gets SQL Server object, affected by action.
		/// </summary>
		public SQLServerObject Object
		{
			get {	return m_object;}
		}

		/// <summary>
		/// Gets/Sets old name of object.
		/// </summary>
		public string OldName
		{
			// Only meaningful for rename actions; other actions leave it null.
			get { return m_oldName; }
			set { m_oldName = value; }
		}

		/// <summary>
		/// Gets/Sets name of server on which the object is located.
		/// </summary>
		public string ServerName
		{
			get { return m_serverName; }
			set { m_serverName = value; }
		}

		/// <summary>
		/// Gets/Sets name of database on which the object is located.
		/// </summary>
		public string DatabaseName
		{
			get { return m_databaseName; }
			set { m_databaseName = value; }
		}
	}
}
