/*
 * Keeps a per-connection open count so that nested callers can share one SqlConnection, and wraps
 * the catalog queries that list databases, objects, principals, logins and agent items on SQL
 * Server. Connect raises the count and opens the connection only when the count is zero or
 * unknown. Disconnect lowers it and closes at zero, so the two must be called in pairs, as
 * GetUsers, GetRoles, GetApplicationRoles and GetLogins do around their query. Most readers branch
 * on ServerMajorVersion: version 8 and earlier read the old system tables with smallint ids, and
 * later versions read the sys catalog views with int ids. The version-string helpers parse
 * @@version and turn failures into empty or null results.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.Resources;
using Quest.DBAdmin.Common.Sys;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils
{
	/// <summary>
	/// All members are static, and the open counts live in one hashtable shared by every caller in
	/// the process, keyed by the SqlConnection instance.
	/// </summary>
	public abstract class ADOHelper
	{
		#region Members
		// Store the connection and the count of open connections for each database
		private static System.Collections.Hashtable m_connections = new System.Collections.Hashtable();
		//connectionsCount==0 - ADO connection is closed or waiting for closing
		//connectionsCount>0 - count of opened connections
		#endregion

		#region Connect
		public static void Connect(SqlConnection Connection)
		{
			if(Connection == null)
			{
				throw new NullReferenceException("Connection is null");
			}

			// isClose marks the case that needs a real open: the connection has never been seen,
			// or its count has fallen to zero. A positive count is only raised by one, so a second
			// Connect on an open connection costs no round trip.
			bool isClose = false;
			if(m_connections.Contains(Connection))
			{
				if((int)m_connections[Connection] == 0)
				{
					isClose = true;
				}
				else if((int)m_connections[Connection] > 0)
				{
					m_connections[Connection] = (int)m_connections[Connection] + 1;
				}
			}
			else
				isClose = true;

			if (isClose)
			{
				try
				{
					// Calling Open on an already open connection throws, so an open connection,
					// for example one opened outside this class, is adopted as it is and its count
					// is set to 1.
					if (Connection.State == ConnectionState.Open)
					{
						//ADO connection is not closed, only DM connection created
						if(m_connections.Contains(Connection))
							Settings.Logger.Write(Settings.Resource.UtilsLog.GetResString("logConnectionAlreadyOpened"), SeverityLevels.Information);
					}
					else
					{
						Connection.Open();
					}
					Settings.Logger.Write(ProjectStringsLog.logConnectADO + " " + GetServerNameFromConnectionString(Connection.ConnectionString), SeverityLevels.Information, Settings.ADOHelperUnitName);
					// After a successful open the count is 1 whether or not the entry existed; for
					// example, a connection that an earlier Disconnect closed at count 0 is reused
					// with count 1.
					if(!m_connections.Contains(Connection))
						m_connections.Add(Connection, 1);
					else
						m_connections[Connection] = 1;
					Settings.Logger.Write(ProjectStringsLog.logConnectedADO + " " + ShareProperties.ServerVersion(Connection), SeverityLevels.Information, Settings.ADOHelperUnitName);
				}
				catch (Exception e)
				{
					// On failure the entry is set to 0 so that the next Connect tries to open
					// again, and the exception then goes back to the caller.
					if(!m_connections.Contains(Connection))
						m_connections.Add(Connection, 0);
					else
						m_connections[Connection] = 0;
					ConnectionsCountOutput(Connection);
					throw e;
				}
			}
			ConnectionsCountOutput(Connection);
		}

		/// <summary>
		/// Logs the current count, with 0 for an unknown connection. Any failure here is swallowed,
		/// so logging cannot change the outcome of Connect or Disconnect.
		/// </summary>
		private static void ConnectionsCountOutput(SqlConnection Connection)
		{
			try 
			{
				int count=0;
				if (m_connections.Contains(Connection))
					count = (int)m_connections[Connection];
				Settings.Logger.Write(" >> ADO connection count: " + count.ToString() + " to server: "+GetServerNameFromConnectionString(Connection.ConnectionString), SeverityLevels.Information);
			}
			catch
			{
			}
		}

		#endregion

		#region Disconnect
		public static void Disconnect(SqlConnection Connection)
		{
			if(Connection == null)
			{
				throw new NullReferenceException("Connection is null");
			}

			// Connections never registered through Connect, or already at 0, are left untouched,
			// so an extra Disconnect never drives the count negative or closes a connection opened
			// elsewhere.
			if(m_connections.Contains(Connection))
			{
				if((int)m_connections[Connection] > 0)
				{
					m_connections[Connection] = (int)m_connections[Connection] - 1;
					// Only the last matching Disconnect closes the connection; for example, two
					// Connect calls followed by one Disconnect leave the count at 1 and the
					// connection open. A failed Close is logged as a warning and not rethrown.
					if((int)m_connections[Connection] == 0)
					{
						Settings.Logger.Write(Settings.Resource.UtilsLog.GetResString("logDisconnect") + " " + GetServerNameFromConnectionString(Connection.ConnectionString), SeverityLevels.Information, Settings.ADOHelperUnitName);
						//No more need to hold this connection
						try{Connection.Close();}
						catch(Exception exc){Settings.Logger.Write(exc.Message,SeverityLevels.Warning,Settings.ADOHelperUnitName);}
					}
				}
			}
			ConnectionsCountOutput(Connection);
		}

		#endregion

		#region GetUserName
		/// <summary>
		/// Returns the session's login name from SUSER_SNAME(). Any failure, such as a closed
		/// connection, yields an empty string.
		/// </summary>
		public static string GetUserName(SqlConnection con)
		{
			string UserName = string.Empty;

			try
			{
				SqlCommand cmd = con.CreateCommand();
				cmd.CommandText = "select SUSER_SNAME()";
				UserName = ((string)cmd.ExecuteScalar());
			}
			catch
			{
			}

			return UserName;
		}

		#endregion

		#region GetServerNameFromConnectionString
		public static String GetServerNameFromConnectionString(string connectionString)
		{
			// The lookbehind finds text after "server=" or "data source=" (case-insensitive, with
			// spaces allowed around "="), and the lazy match stops at the next ';'. For example,
			// "Data Source=SRV1;Initial Catalog=db" gives "SRV1", while "Server=SRV1" with no ';'
			// after it gives no match and an empty string. The earliest occurrence wins.
			Regex r=new Regex(@"(?<=((server *= *)|(data *source *= *))).*?(?=;)", RegexOptions.IgnoreCase);
			MatchCollection matches=r.Matches(connectionString);
			if (matches.Count==0) 
				return string.Empty;
			else
				return matches[0].Value;
		}
		#endregion

		#region LoadDatabases
		/// <summary>
		/// Lists every database by name and id, sorted by name. The connection must already be
		/// open, because neither this method nor ServerMajorVersion opens it.
		/// </summary>
		public static List<ListObject> LoadDatabases(SqlConnection connection)
		{
			// Empty collection first
			List<ListObject> databases = new List<ListObject>();

			// Creates and executes an SQL command
			SqlCommand command = connection.CreateCommand();
			if (ServerMajorVersion(connection) <= 8)
				command.CommandText = "SELECT name, dbid as id FROM master..sysdatabases ORDER BY name";
			else 
				command.CommandText = "SELECT name, database_id as id FROM master.sys.databases ORDER BY name";

			// Fills the collection
			SqlDataReader reader = command.ExecuteReader();
			// The id column is smallint in sysdatabases and int in sys.databases, so the typed
			// getter must match the branch chosen above; SqlDataReader does not convert between
			// them.
			while(reader.Read())
				databases.Add(new ListObject(reader.GetString(0),(ServerMajorVersion(connection) <= 8) ? reader.GetInt16(1) : reader.GetInt32(1)));
			reader.Close();

			return databases;
		}
		#endregion

		#region LoadDatabaseObjects
		/// <summary>
		/// Returns the name, id and owner of objects of one xtype in the given database. xtype must
		/// arrive already quoted, such as "'V'", because it goes into the SQL text as it is. The
		/// database name passes through ScriptFormat.ObjectNameFieldsReplaceBracket and is wrapped
		/// in brackets. Version 8 and earlier join sysusers on uid, and later versions join
		/// database_principals on principal_id.
		/// </summary>
		private static List<ListObject> LoadDatabaseObjects(SqlConnection connection,string database,string xtype)
		{
			// Empty collection first
			List<ListObject> views = new List<ListObject>();

			// Creates and executes an SQL command
			SqlCommand command = connection.CreateCommand();
			if (ServerMajorVersion(connection) <= 8)
			{
				command.CommandText = 
					string.Format("SELECT o.name, o.id, u.name as owner\r\n" +
					"FROM [{0}]..sysobjects as o\r\n" +
					"LEFT OUTER JOIN [{0}]..sysusers as u\r\n"+  
					"ON o.uid=u.uid WHERE xtype={1}",ScriptFormat.ObjectNameFieldsReplaceBracket(database),xtype);
			}
			else
			{
				command.CommandText = 
					string.Format("SELECT o.name, o.id, p.name as owner\r\n"+
					"FROM [{0}].sys.sysobjects o\r\n"+
					"LEFT OUTER JOIN [{0}].sys.database_principals p\r\n"+
					"ON o.uid=p.principal_id WHERE xtype={1}",ScriptFormat.ObjectNameFieldsReplaceBracket(database),xtype);
			}

			// Fills the collection
			SqlDataReader reader = command.ExecuteReader();
			// Owner comes from a LEFT OUTER JOIN and can be NULL, in which case an empty string is used.
			while(reader.Read())
				views.Add(new ListObject(reader.GetString(0),reader.GetInt32(1),reader.IsDBNull(2) ? string.Empty : reader.GetString(2)));
			reader.Close();

			return views;
		}
		#endregion

		#region LoadLinkedServers
		/// <summary>
		/// Returns the first column of each sp_linkedservers row. On any error the reader is closed
		/// before the rethrow, since without MARS a connection with an open reader rejects further
		/// commands.
		/// </summary>
		public static List<ListObject> LoadLinkedServers(SqlConnection connection)
		{
			SqlDataReader reader=null;
			try
			{
				// Empty collection first
				List<ListObject> LinkedServers = new List<ListObject>();

				// Fills the collection
				reader=ExecuteReader(connection,"sp_linkedservers");
				while(reader.Read())
					LinkedServers.Add(new ListObject(reader.GetString(0)));
				reader.Close();
				return LinkedServers;
			}
			catch
			{
				if (reader!=null)
					reader.Close();
				throw;
			}
		}
		#endregion

		#region LoadViews
		public static List<ListObject> LoadViews(SqlConnection connection,string database)
		{
			return LoadDatabaseObjects(connection,database,"'V'");
		}
		#endregion 

		#region LoadTables
		public static List<ListObject> LoadTables(SqlConnection connection,string database)
		{
			return LoadDatabaseObjects(connection,database,"'U'");
		}
		#endregion
		#region LoadFunctions

		/// <summary>
		/// Combines scalar (FN), table-valued (TF) and inline (IF) functions in that order, with
		/// one query round trip each. The combined list is not sorted again.
		/// </summary>
		public static List<ListObject> LoadFunctions(SqlConnection connection,string database)
		{
			List<ListObject> objects=LoadDatabaseObjects(connection,database,"'FN'");
			objects.AddRange(LoadDatabaseObjects(connection,database,"'TF'"));
			objects.AddRange(LoadDatabaseObjects(connection,database,"'IF'"));
			return objects;
		}
		#endregion
		
		#region LoadProcedures
		public static List<ListObject> LoadProcedures(SqlConnection connection,string database)
		{
			return LoadDatabaseObjects(connection,database,"'P'");
		}
		#endregion
		
		#region LoadSchemas
		public static List<ListObject> LoadSchemas(SqlConnection connection,string DatabaseName)
		{
			List<ListObject> schemas = new List<ListObject>();

			// Creates and executes an sql command
			SqlCommand command = connection.CreateCommand();
			// Reads sys.schemas with no version branch, so the server's catalog must provide
			// sys.schemas, which the older system-table branches elsewhere in this class do not
			// rely on.
			command.CommandText = string.Format("SELECT name FROM [{0}].sys.schemas",ScriptFormat.ObjectNameFieldsReplaceBracket(DatabaseName));

			// Fills the collection
			SqlDataReader reader = command.ExecuteReader();
			while(reader.Read())
				schemas.Add(new ListObject(reader.GetString(0)));
			reader.Close();

			return schemas;
		}
		# endregion
		

		#region GetUsers
		/// <summary>
		/// Opens through Connect and closes through Disconnect on both the normal and the error
		/// path, so once Connect succeeds the count returns to where it started. Rows with
		/// principal_id or uid of 16384 and above are excluded. The exclude flag affects only the
		/// newer query, and the sysusers query ignores it.
		/// </summary>
		public static List<ListObject> GetUsers(SqlConnection con,string database,bool ExcludeInformationSchemaAndSys)
		{
			List<ListObject> users=new List<ListObject>();
			
			Connect(con);

			try
			{
				//Load Users
				IDbCommand command=con.CreateCommand();
				if (ServerMajorVersion(con)>8)
					command.CommandText =string.Format("SELECT name, principal_id FROM [{0}].[sys].[database_principals] WHERE principal_id<16384 AND type IN ('S', 'U', 'G'){1}",ScriptFormat.ObjectNameFieldsReplaceBracket(database),(ExcludeInformationSchemaAndSys?" AND name NOT IN ('INFORMATION_SCHEMA', 'sys')":string.Empty));
				else
					command.CommandText =string.Format("select name, uid from [{0}]..sysusers WHERE uid<16384 AND (isntgroup=1 OR isntuser=1 OR issqluser=1)",ScriptFormat.ObjectNameFieldsReplaceBracket(database));
				IDataReader reader=command.ExecuteReader();
				while(reader.Read())
					users.Add(new ListObject(reader.GetString(0),(ServerMajorVersion(con)>8)?reader.GetInt32(1):(int)reader.GetInt16(1)));
				reader.Close();
				Disconnect(con);
			}
			catch
			{
				Disconnect(con);
				throw;
			}

			return users;
		}

		#endregion

		#region GetRoles
		/// <summary>
		/// Same Connect/Disconnect pairing and version split as GetUsers, selecting database roles
		/// by type 'R' on newer servers and issqlrole=1 on older ones.
		/// </summary>
		public static List<ListObject> GetRoles(SqlConnection con,string database)
		{
			List<ListObject> roles=new List<ListObject>();

			Connect(con);

			try
			{
				//Load Roles
				IDbCommand command=con.CreateCommand();
				if (ServerMajorVersion(con)>8)
					command.CommandText =string.Format("SELECT name, principal_id FROM [{0}].[sys].[database_principals] WHERE principal_id<16384 AND type='R'",ScriptFormat.ObjectNameFieldsReplaceBracket(database));
				else
					command.CommandText =string.Format("select name, uid from [{0}]..sysusers WHERE uid<16384 AND issqlrole=1",ScriptFormat.ObjectNameFieldsReplaceBracket(database));
				IDataReader reader=command.ExecuteReader();
				while(reader.Read())
					roles.Add(new ListObject(reader.GetString(0),(ServerMajorVersion(con)>8)?reader.GetInt32(1):(int)reader.GetInt16(1)));
				reader.Close();
				Disconnect(con);
			}
			catch
			{
				Disconnect(con);
				throw;
			}
			return roles;
		}

		#endregion

		#region GetApplicationRoles
		/// <summary>
		/// Same pattern as GetRoles, selecting application roles by type 'A' or isapprole=1.
		/// </summary>
		public static List<ListObject> GetApplicationRoles(SqlConnection con,string database)
		{
			List<ListObject> applicationRoles=new List<ListObject>();
			
			Connect(con);

			try
			{
				//Load ApplicationRoles
				IDbCommand command=con.CreateCommand();
				if (ServerMajorVersion(con)>8)
					command.CommandText =string.Format("SELECT name, principal_id FROM [{0}].[sys].[database_principals] WHERE principal_id<16384 AND type='A'",ScriptFormat.ObjectNameFieldsReplaceBracket(database));
				else
					command.CommandText =string.Format("select name, uid from [{0}]..sysusers WHERE uid<16384 AND isapprole=1",ScriptFormat.ObjectNameFieldsReplaceBracket(database));
				IDataReader reader=command.ExecuteReader();
				while(reader.Read())
					applicationRoles.Add(new ListObject(reader.GetString(0),(ServerMajorVersion(con)>8)?reader.GetInt32(1):(int)reader.GetInt16(1)));
				reader.Close();
				Disconnect(con);
			}
			catch
			{
				Disconnect(con);
				throw;
			}
			return applicationRoles;
		}
		#endregion

		#region GetLogins
		public static List<ListObject> GetLogins(SqlConnection con,bool includeSQLLogins,bool includeWindowsLogins,bool includeWindowsGroupsLogins)
		{
			List<ListObject> logins=new List<ListObject>();

			Connect(con);

			try
			{
				//Load Logins
				string types=string.Empty;
				// Builds a comma-separated IN list from the flags; for example, SQL and group
				// logins only gives "'S', 'G'".
				if (includeSQLLogins)
					types += "'S'";
				if (includeWindowsLogins)
				{
					if (types!=string.Empty)
						types+=", ";
					types += "'U'";
				}
				if (includeWindowsGroupsLogins)
				{
					if (types!=string.Empty)
						types+=", ";
					types += "'G'";
				}

				string strCommand;
				if (ServerMajorVersion(con)>8)
				{
					strCommand=string.Format("SELECT name FROM master.sys.server_principals WHERE (type in ({0})) ORDER BY name",types);
				}
				else
				{
					// On version 8 and earlier the three flags are not used, and every syslogins
					// row with isntgroup=0 is returned.
					strCommand=string.Format("SELECT name FROM master..syslogins WHERE isntgroup=0 ORDER BY name");
				}

				SqlDataReader reader=ExecuteReader(con,strCommand);
				while(reader.Read())
					logins.Add(new ListObject(reader.GetString(0)));
				reader.Close();
				Disconnect(con);
			}
			catch
			{
				Disconnect(con);
				throw;
			}
			return logins;
		}
		#endregion

		
		#region ListJobs
		/// <summary>
		/// Takes ordinal 2 of each sp_help_job row. The three agent listers do not call Connect, so
		/// the connection must already be open; each closes its reader before rethrowing an error.
		/// </summary>
		internal static List<ListObject> ListJobs(SqlConnection con)
		{
			SqlDataReader reader=null;
			List<ListObject> Items=new List<ListObject>();
			try
			{
				reader=ExecuteReader(con,"exec msdb..sp_help_job");
				while(reader.Read())
					Items.Add(new ListObject(reader.GetString(2)));
				reader.Close();
			}
			catch (Exception)
			{
				if (reader!=null)
					reader.Close();
				throw;
			}
			return Items;
		}
		#endregion
		#region ListAlerts
		/// <summary>
		/// Takes ordinal 1 of each sp_help_alert row.
		/// </summary>
		internal static List<ListObject> ListAlerts(SqlConnection con)
		{
			SqlDataReader reader=null;
			List<ListObject> Items=new List<ListObject>();
			try
			{
				reader=ExecuteReader(con,"exec msdb..sp_help_alert");
				while(reader.Read())
					Items.Add(new ListObject(reader.GetString(1)));
				reader.Close();
			}
			catch 
			{
				if (reader!=null)
					reader.Close();
				throw;
			}
			return Items;
		}
		#endregion

		#region ListOperators
		/// <summary>
		/// Takes ordinal 1 of each sp_help_operator row.
		/// </summary>
		internal static List<ListObject> ListOperators(SqlConnection con)
		{
			SqlDataReader reader=null;
			List<ListObject> Items=new List<ListObject>();
			try
			{
				reader=ExecuteReader(con,"exec msdb..sp_help_operator");
				while(reader.Read())
					Items.Add(new ListObject(reader.GetString(1)));
				reader.Close();
			}
			catch (Exception)
			{
				if (reader!=null)
					reader.Close();
				throw;
			}
			return Items;
		}
		#endregion

		#region Wrappers

		/// <summary>
		/// Each wrapper builds a new command with default settings. The reader returned here stays
		/// open, and the caller must close it before running another command on the same
		/// connection.
		/// </summary>
		public static SqlDataReader ExecuteReader(SqlConnection connection,string script)
		{
			SqlCommand command = connection.CreateCommand();
			command.CommandText = script;
			return command.ExecuteReader();
		}

		public static int ExecuteNonQuery(SqlConnection connection,string script)
		{
			SqlCommand command = connection.CreateCommand();
			command.CommandText = script;
			return command.ExecuteNonQuery();
		}
		/// <summary>
		/// Needed while the connection has an active SqlTransaction, because SqlClient refuses to
		/// run a command whose Transaction is not set to it.
		/// </summary>
		public static int ExecuteNonQuery(SqlConnection connection,string script, SqlTransaction transaction)
		{
			SqlCommand command = connection.CreateCommand();
			command.CommandText = script;
			command.Transaction=transaction;
			return command.ExecuteNonQuery();
		}

		public static object ExecuteScalar(SqlConnection connection,string script)
		{
			SqlCommand command = connection.CreateCommand();
			command.CommandText = script;
			return command.ExecuteScalar();
		}

		#endregion

		#region GetProductName
		public static string GetProductName(SqlConnection con)
		{
			string productName=string.Empty;

			try
			{
				SqlCommand command = con.CreateCommand();
				command.CommandText = "SELECT @@version";
				string Version=(string)command.ExecuteScalar();
				string[] Strings=Version.Split('\n','\t');
				Strings[0] = Strings[0].Substring(Strings[0].IndexOf(' ') + 1).Replace("  "," ");
				productName=Strings[0].Substring(0,Strings[0].IndexOf('-')) + Strings[6].Substring(0,Strings[6].IndexOf(" on")); //6string
			}
			catch
			{
			}

			return productName;
		}
		#endregion

		#region GetProductLevel
		
		#region GetSPFromString
		private static string GetSPFromString(string ver)
		{
			string sp = "";
			if(ver.IndexOf("7.00.1063")>0)
				sp=ProjectStrings.sSP4;
			if(ver.IndexOf("7.00.961")>0)
				sp=ProjectStrings.sSP3;
			if(ver.IndexOf("7.00.842")>0)
				sp=ProjectStrings.sSP2;
			if(ver.IndexOf("7.00.699")>0)
				sp=ProjectStrings.sSP1;
			return sp;
		}
		#endregion

		public static string GetProductLevel(SqlConnection con)
		{
			SqlCommand command = con.CreateCommand();
			int mjVer = ServerMajorVersion(con);

			// Version 8 and later report the level directly, while older servers need the build
			// number parsed out of @@version.
			if (mjVer>=8)
			{
				command.CommandText = "SELECT SERVERPROPERTY('ProductLevel')";
				return (string)command.ExecuteScalar();
			}
			else
			{
				command.CommandText = "SELECT @@version";
				string Version=(string)command.ExecuteScalar();
				return GetSPFromString(Version);
			}
		}
		#endregion
		#region GetFullServerVersion
		public static string GetFullServerVersion(SqlConnection con)
		{
			string fullServerVersion = string.Empty;
			try
			{
				SqlCommand command = con.CreateCommand();
				command.CommandText = "SELECT @@version";
				string Version=(string)command.ExecuteScalar();
				string[] Strings=Version.Split('\n','\t');
				Strings[0] = Strings[0].Substring(Strings[0].IndexOf("- ") + 2);
				string sp=string.Empty;
				try
				{
					sp=string.Format("({0})",GetProductLevel(con));
				}
				catch(Exception exc)
				{
					Settings.Logger.Write(exc.Message,SeverityLevels.Warning, Settings.ConnectionPropertiesUnitName);
				}
				fullServerVersion = Strings[0].Substring(0, Strings[0].IndexOf("(")) + sp;
			}
			catch
			{
			}
			return fullServerVersion;
		}
		#endregion
		#region ServerMajorVersion
		/// <summary>
		/// Parses ServerVersion up to its first '.'; for example, "09.00.0001" gives 9.
		/// ServerVersion can only be read on an open connection, so every caller of this method
		/// needs one.
		/// </summary>
		public static int ServerMajorVersion(SqlConnection connection)
		{
			return int.Parse(connection.ServerVersion.Substring(0,connection.ServerVersion.IndexOf('.')));
		}
		#endregion

		#region GetServerName
		public static string GetServerName(SqlConnection connection)
		{
			IDbCommand command=connection.CreateCommand();
			command.CommandText="select @@servername";
			object result=null;
			try {result=command.ExecuteScalar();}catch{}
			return (string)result;
		}
		#endregion
		#region GetInstanceName
		public static string GetInstanceName(SqlConnection connection)
		{
			IDbCommand command=connection.CreateCommand();
			int mjVer=ServerMajorVersion(connection);
			if (mjVer>7)
				command.CommandText="SELECT serverproperty ('InstanceName')";
			else
				command.CommandText="select @@servername";
			object result=null;
			try{result=command.ExecuteScalar();}catch{}
			if (!(result is DBNull)) return (string)result;
			return string.Empty;
		}
		#endregion

		#region GetCollation
		/// <summary>
		/// Version 7 has no server collation property, so the constant 'N/A' is returned. A failed
		/// query gives an empty string.
		/// </summary>
		public static string GetCollation(SqlConnection connection)
		{
			IDbCommand command=connection.CreateCommand();
			int mjVer=ServerMajorVersion(connection);
			if (mjVer>7)
				command.CommandText="SELECT serverproperty ('Collation')";
			else
				command.CommandText="select 'N/A'";
			object result=null;
			try{result=command.ExecuteScalar();}catch{} 
			if (result!=null) return (string)result;
			return string.Empty;
		}
		#endregion

		#region ReadInt
		/// <summary>
		/// The column type depends on the server version, so tinyint (byte) and smallint (short)
		/// values are widened to int. Any other boxed value, DBNull included, must be an int, or
		/// the unboxing cast throws InvalidCastException.
		/// </summary>
		internal static int ReadInt(SqlDataReader rdr, string name)
		{
			int idx=rdr.GetOrdinal(name);
			object val=rdr.GetValue(idx);
			int result;
			if (val is byte)
				result=(int)(byte)val;
			else if (val is short)
				result=(int)(short)val;
			else
				result=(int)val;
			return (result);
		}
		#endregion
		
		#region GetFieldOrdinal
		/// <summary>
		/// Unlike GetOrdinal, this returns -1 when no column matches instead of throwing, and the
		/// name comparison is case-sensitive.
		/// </summary>
		internal static int GetFieldOrdinal(SqlDataReader rdr, string name)
		{
			for(int i=0; i<rdr.FieldCount; i++)
			{
				if (string.Compare(name, rdr.GetName(i),false)==0)
					return(i);
			}
			return(-1);			
		}
		#endregion
	}
}
