/*
 * Opens a DB2 connection for the data-compare layer and runs queries and commands on it. Connect
 * builds the connection string from the shared options, opens it, records whether the server is
 * z/OS or LUW, and then checks the current schema against the schema list. The query, command and
 * schema-list methods call connetIfNeeded, so they reopen on demand without an explicit Connect.
 */
using System;
using System.Data;
using System.Data.Common;
using IBM.Data.DB2;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Helpers;

namespace Quest.DataCompare.PLDB2
{
	public enum ServerOS
	{
		LUW,
	   	zOS
	}
	public enum TableOrView
	{
	   	Table,
		View
	}

	public class CNSDB2Connection : BaseConnection
	{
		public static string DB2_CONNECTION_SCHEMA_ERROR = ResStrHelper.GetResString("DB2_CONNECTION_SCHEMA_ERROR");
		
		private ServerOS m_serverOSType;
		public ServerOS ServerOSType
		{
			
			get{ return m_serverOSType;}
			set{ m_serverOSType = value;}
		}
		
	

		public DB2Connection Connection
		{
			get {return (DB2Connection) this.m_idbConnection;}
		}


		/// <summary>
		/// Builds the connection without opening it, using the login, password, data source and
		/// base Timeout. Pooling is off, so each Connect gets a new physical connection.
		/// </summary>
		internal DB2Connection CreateConnection()
		{
			string sConn = string.Empty;

			sConn += "uid=" + this.m_ConnectionOptions.Login + ";Password=" + 
				  this.m_ConnectionOptions.Password + ";Database=" + this.m_ConnectionOptions.DataSource + ";Pooling=false";

			sConn += ";Connection Timeout=" + base.Timeout;

			var conn = new DB2Connection {ConnectionString = sConn};

			return conn;
		}

		public override void Connect()
		{
			m_idbConnection = this.CreateConnection();
			m_idbConnection.Open();
			// The server type must be set before the schema test below, because TestSchema goes
			// through GetDBsList, which branches on it. A server type of exactly "DB2" maps to
			// zOS, and anything else maps to LUW.
			m_serverOSType = ((DB2Connection)this.m_idbConnection).ServerType=="DB2" ? ServerOS.zOS : ServerOS.LUW;

			// A null or empty CurrentDB skips the check. An unknown schema throws after the
			// connection is already open.
			if ((this.CurrentDB != null) && (this.CurrentDB != string.Empty) && !TestSchema(this.CurrentDB))
			{
				throw new Exception(this.CurrentDB + " : " + DB2_CONNECTION_SCHEMA_ERROR);
			}
		}

		/// <summary>
		/// Returns true only if a name from GetDBsList compares equal to value. With no connection
		/// object it returns false without querying.
		/// </summary>
		public bool TestSchema(string value)
		{
			if (this.m_idbConnection != null)
			{
				string[] sList = this.GetDBsList();
				foreach (string sItem in sList)
				{
					if (sItem.CompareTo(value) == 0)
					{
						return true;
					}
				}
			}
			return false;
		}

		public override void Disconnect()
		{
			if (this.m_idbConnection != null)
			{
				this.m_idbConnection.Close();
			}
		}

		public override DataTable ExecuteQuery(string sQuery)
		{
			connetIfNeeded();

			var sqlCommand = new DB2Command(sQuery, (DB2Connection) m_idbConnection)
				                 {
				                 	CommandTimeout = this.CommandTimeout
				                 };

			var sqlAdapter = new DB2DataAdapter(sqlCommand);
			var dtResult = new DataTable();
			sqlAdapter.Fill(dtResult);

			return dtResult;
		}

		public override void ExecuteNonQuery(string sCommand, IDbTransaction tran)
		{
			// Null or whitespace-only commands return before any connection attempt.
			if ((sCommand == null) || (sCommand.Trim() == string.Empty))
			{
				return;
			}
			connetIfNeeded();

			var sqlCommand = new DB2Command(sCommand, (DB2Connection) m_idbConnection)
				                 	{
				                 		CommandTimeout = this.CommandTimeout
				                 	};

			// A null tran leaves the command outside any transaction. A transaction from another
			// provider fails this cast.
			sqlCommand.Transaction = (DB2Transaction) tran;

			m_sInfoMsg = string.Empty;
			sqlCommand.ExecuteNonQuery();
		}

		private void connetIfNeeded()
		{
			// Reconnects through Connect, which also repeats the schema check, whenever no
			// connection exists or it is not open.
			if (m_idbConnection == null || m_idbConnection.State != ConnectionState.Open)
			{
				Connect();

				if (m_idbConnection.State != ConnectionState.Open)
				{
					throw new ApplicationException(ResStrHelper.GetResString("Exc_CanNotConnect"));
				}
			}
		}

		public override DbCommand CreateDbCommand(string query, ObjectWithColumns obj)
		{
			var command = new DB2Command(query, this.Connection)
				              	{
				              		CommandTimeout = this.CommandTimeout
				              	};

			return command;
		}

		private void Connection_InfoMessage(object sender, DB2InfoMessageEventArgs e)
		{
			m_sInfoMsg = e.ToString();
		}

		public override string[] GetDBsList()
		{
			var query = string.Empty;
			connetIfNeeded();

			switch (m_serverOSType)
			{
				// z/OS: gathers the distinct, right-trimmed schema or creator names from several
				// catalog tables, sorted.
				case ServerOS.zOS:
					query = "\r\nselecT DISTINCT schemaname\r\nfrom\r\n(\r\n" +
						"selecT DISTINCT sysibm.rtrim(creator) AS schemaname\r\nfrom sysibm.syssynonyms\r\n\r\n" +
						"union all\r\nselecT DISTINCT sysibm.rtrim(schema) AS schemaname\r\nfrom sysibm.syssequences\r\n\r\n" +
						"union all\r\nselecT DISTINCT SYSIBM.RTRIM(schema) AS schemaname\r\nfrom sysibm.sysroutines\r\n\r\n" +
						"union all\r\nselecT DISTINCT sysibm.rtrim(creator) AS schemaname\r\nfrom sysibm.systables\r\n\r\n" +
						"union all\r\nselecT DISTINCT sysibm.rtrim(schema) AS schemaname\r\nfrom sysibm.sysdatatypes\r\n\r\n" +
						"union all\r\nselecT DISTINCT SYSIBM.RTRIM(creator) AS schemaname\r\nfrom sysibm.sysindexes\r\n\r\n" +
						"union all\r\nselecT DISTINCT sysibm.rtrim(schema) AS schemaname\r\nfrom sysibm.systriggers\r\n" +
						")t\r\norder by schemaname\r\n";
					break;

				// LUW: reads syscat.schemata plus a fixed SYSIBMADM row, then drops every name
				// starting with SYS.
				default:
					query = "\r\nSELECT schemaname, owner, remarks FROM (\r\n" +
						"SELECT s.schemaname, s.owner, s.remarks\r\n" +
						"FROM syscat.schemata s\r\n" +
						"WHERE 1=1\r\n" +
						"UNION\r\n" +
						"SELECT 'SYSIBMADM' AS schemaname, 'SYSIBM' AS owner, '' AS remarks FROM sysibm.sysdummy1\r\n" +
						") s\r\n" +
						"WHERE 1=1\r\n" +
						"--#>SystemObjects\r\n" +
						"\tAND s.schemaname NOT LIKE 'SYS%'\r\n" +
						"--#<SystemObjects\r\n" +
						"FOR READ ONLY WITH UR";
					break;
			}


			var dt = this.ExecuteQuery(query);
			// Keeps only the first column with trailing blanks removed. An empty result gives an
			// empty array.
			var arrResult = new string[dt.Rows.Count];
			for (var i = 0; i < dt.Rows.Count; i++)
			{
				arrResult[i] = dt.Rows[i][0].ToString().TrimEnd();
			}
			return arrResult;
		}
	}
}
