using System;

namespace Quest.JobManagement.Events
{
	/// <summary>
	/// Describes SQL Server Object. This class uses for events about SQL Server jobs.
	/// </summary>
	public class SQLServerObject
	{
		/// <summary>
		/// Immutable after construction: every property is read-only.
		/// </summary>
		private SQLServerObjects m_object;
		private string m_name;
		/// <summary>
		/// Owner defaults to an empty string rather than null when a constructor does not supply
		/// it.
		/// </summary>
		private string m_owner = string.Empty;
		/// <summary>
		/// -1 marks an ID that could not be determined, as for delete events.
		/// </summary>
		private int m_id = -1;
		/// <summary>
		/// Contructor. ID will be -1. 
		/// </summary>
		/// <remarks>
		/// This constructor uses, when ID can't be detected, as in Delete events.
		/// </remarks>
		/// <param name="ObjectType">Type of object.</param>
		/// <param name="Name">Name of object.</param>
		public SQLServerObject(SQLServerObjects ObjectType, string Name)
		{
			m_object = ObjectType;
			m_name = Name;
		}
		/// <summary>
		/// Contructor.
		/// </summary>
		/// <param name="ObjectType">Type of object.</param>
		/// <param name="Name">Name of object.</param>
		/// <param name="Owner">Owner of object.</param>
		public SQLServerObject(SQLServerObjects ObjectType, string Name, string Owner)
		{
			m_object = ObjectType;
			m_name = Name;
			m_owner = Owner;
		}

		/// <summary>
		/// Contructor.
		/// </summary>
		/// <param name="ObjectType">Type of object.</param>
		/// <param name="Name">Name of object.</param>
		/// <param name="ID">ID of Database in syscomments in Master.</param>
		/// <remarks>
		/// This constructor is for calling from RenameDatabase event. 
		/// At this moment name of Database is new already, so we need ID
		/// </remarks>
		public SQLServerObject(SQLServerObjects ObjectType, string Name, int ID)
		{
			m_object = ObjectType;
			m_name = Name;
			m_id = ID;
		}

		/// <summary>
		/// Contructor.
		/// </summary>
		/// <param name="ObjectType">Type of object.</param>
		/// <param name="Name">Name of object.</param>
		/// <param name="ID">ID of Database in syscomments in Master.</param>
		/// <param name="Owner">Owner of database.</param>
		public SQLServerObject(SQLServerObjects ObjectType, string Name, string Owner, int ID)
		{
			m_object = ObjectType;
			m_name = Name;
			m_id = ID;
			m_owner = Owner;
		}
		/// <summary>
		/// Gets type of object.
		/// </summary>
		public SQLServerObjects ObjectType
		{
			get { return m_object; }
		}
		/// <summary>
		/// Gets name of object.
		/// </summary>
		public string Name
		{
			get { return m_name; }
		}
		/// <summary>
		/// Gets owner of object.
		/// </summary>
		public string Owner
		{
			get { return m_owner; }
		}
		/// <summary>
		/// Gets ID of object in syscommetns in Master.
		/// </summary>
		public int ID
		{
			get { return m_id; }
		}
	}
}
