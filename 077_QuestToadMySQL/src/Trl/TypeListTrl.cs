/*
 * Builds the list of object-type folders for a MySQL connection, choosing folders by server
 * version. Tables, indexes, databases, users, sessions, variables and status are always listed.
 * Views, procedures, functions and triggers appear only from the versions checked below, and hosts
 * are left out when IsClustrix is true.
 */
using System;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Db;

namespace Quest.Toad.MySQL.Trl
{
	/// <summary>
	/// Summary description for TypeListTrl.
	/// </summary>
	public class TypeListTrl : BaseTrl, ITrlList, ITrlType
	{

		public TypeListTrl(string trl, IConnection conn)
			: base(trl, conn)
		{
		}

		#region ITrlList Members
		public TrlCollection GetTrls()
		{
			TrlCollection list=new TrlCollection();
			// Each child location is this location with the type name appended directly, with no
			// separator.
			list.Add(new TableListTrl(Location + "TABLE", Connection));
            if (Connection.Version >= new DatabaseVersion("5.0.1"))
            {
            list.Add(new TableListTrl(Location + "VIEW", Connection));
            }
            // Servers from 5.0.3 get IndexSchemaListTrl, and older servers get IndexListTrl.
            if (Connection.Version >= new DatabaseVersion("5.0.3"))
            {
			    list.Add(new IndexSchemaListTrl(Location + "INDEX", Connection));
            }
            else
            {
                list.Add(new IndexListTrl(Location + "INDEX", Connection));
            }
            if (Connection.Version >= new DatabaseVersion("5.0"))
            {
			    list.Add(new CodeListTrl(Location + "STOREDPROC", Connection));
			    list.Add(new CodeListTrl(Location + "FUNCTION", Connection));
            }
            if (Connection.Version >= new DatabaseVersion("5.0.10"))
            {
			    list.Add(new TriggerListTrl(Location + "TRIGGER", Connection));
            }
			list.Add(new DatabaseListTrl(Location + "DATABASE", Connection));
			list.Add(new UserListTrl(Location + "USER", Connection));
            // The cast requires the connection to be a MySQLConnection.
            if (!((MySQLConnection)Connection).IsClustrix)
            {
                list.Add(new HostListTrl(Location + "HOST", Connection));
            }
            list.Add(new SessionListTrl(Location + "SESSION", null, Connection, false, null));
			list.Add(new VariableListTrl(Location + "VARIABLE", null, Connection));
			// VARIABLE and STATUS share VariableListTrl and differ only by their location suffix.
			list.Add(new VariableListTrl(Location + "STATUS", null, Connection));
			return list;
		}

		public override string Name
		{
			get
			{
				return Global.GetString(typeof(TypeListTrl),"Types");
			}
		}

		#endregion

		#region ITrlType Members

		/// <summary>
		/// These values are fixed: the type folder is not inside a schema and has no parent
		/// description or subfolder.
		/// </summary>
		public bool InSchema
		{
			get
			{
				return false;
			}
		}

		public string ParentDescription
		{
			get
			{
				return null;
			}
		}

		public string SubFolder
		{
			get
			{
				return null;
			}
		}

		#endregion
	}
}
