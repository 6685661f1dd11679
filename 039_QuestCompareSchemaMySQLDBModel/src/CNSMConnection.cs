/*
 * Opens a MySQL connection through the Devart provider and runs queries and commands on it.
 * Connect builds a semicolon-separated connection string from the login, the security mode and the
 * supply parameters, then opens it and switches to the current database. ExecuteQuery and
 * ExecuteNonQuery call Connect again whenever the shared connection is null or not open.
 * GetDBsList runs its query through the ExecuteQuery method. When the connection options are
 * marked fake, every method here returns at once with empty results.
 */
using System;
using System.Collections;
using System.Data;

using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;

using Devart.Data.MySql;

namespace Quest.Compare.Schema.MySQL.DBModel
{
	public class CNSMConnection:CNSConnection
	{

		public MySqlConnection Connection
		{
			get
			{
				return (MySqlConnection) m_idbConnection;
			}
		}

		public override void Connect()
		{
			if(m_ConnectionOptions.IsFake)
				return;

			Disconnect();
			// tcp decides whether Server= is appended and addPort whether Port= is; only the HTTP
			// branch clears them, because it passes host and port as Http Host and Http Port
			// instead.
			bool tcp = true;
			bool addPort = true;
			string strConnect="User=" + Login + ";"
				+ "Password=" + Password + ";Pooling=false;Unicode=true";

			// The SSH mode matches only the exact string, while HTTP and SSL are compared
			// upper-cased; each supply field is appended only when non-empty.
			if(Security == "SSH")
			{
				tcp=
					addPort = true;
				if(Parameters.SupplyHostname != string.Empty) strConnect = strConnect + ";SSH Host=" + Parameters.SupplyHostname;
				if(Parameters.SupplyLogin != string.Empty) strConnect = strConnect + ";SSH User=" + Parameters.SupplyLogin;
				if(Parameters.SupplyPassword != string.Empty) strConnect = strConnect + ";SSH Password=" + Parameters.SupplyPassword;
				if(Parameters.SupplyPort != string.Empty) strConnect = strConnect + ";SSH Port=" + Parameters.SupplyPort;
			}
			// Example: DataSource db and Port 8080 give ;Http Host=db;Http Port=8080, and with
			// both flags false no Server or Port key is added later.
			if(Security.ToUpper() == "HTTP")
			{
				tcp=
					addPort = false;
				strConnect = strConnect + ";Http Host=" + DataSource;
				strConnect = strConnect + ";Http Port=" + Port;

				if(Parameters.SupplyHostname != string.Empty) strConnect = strConnect + ";Proxy Host=" + Parameters.SupplyHostname;
				if(Parameters.SupplyLogin != string.Empty) strConnect = strConnect + ";Proxy User=" + Parameters.SupplyLogin;
				if(Parameters.SupplyPassword != string.Empty) strConnect = strConnect + ";Proxy Password=" + Parameters.SupplyPassword;
				if(Parameters.SupplyPort != string.Empty) strConnect = strConnect + ";Proxy Port=" + Parameters.SupplyPort;
			}

			// The supply fields are reused as certificate settings here: hostname as CA
			// certificate, login as client certificate, password as key.
			if(Security.ToUpper() == "SSL")
			{
				tcp=
					addPort = true;
				if(Parameters.SupplyHostname != string.Empty) strConnect = strConnect + ";SSL CA Cert=" + Parameters.SupplyHostname;
				if(Parameters.SupplyLogin != string.Empty) strConnect = strConnect + ";SSL Cert=" + Parameters.SupplyLogin;
				if(Parameters.SupplyPassword != string.Empty) strConnect = strConnect + ";SSL Key=" + Parameters.SupplyPassword;
				strConnect += ";SSL Cipher List=ALL";
			}

			// Port and timeout are added only when set; a Timeout of zero or less leaves the
			// timeout key out.
			if(addPort && Port != null && Port != string.Empty) strConnect = strConnect + ";Port=" + Port;
			if(Timeout>0)
				strConnect += ";Connection timeout=" + Timeout;

			if(tcp) strConnect = strConnect + ";Server=" +DataSource;

			// The value Socket is translated to tcp; any other non-empty protocol is passed
			// through unchanged.
			if(Protocol != null &&  Protocol!=string.Empty)
			{
				if(Protocol=="Socket")
				{
					strConnect += ";Protocol=tcp";
				}
				else
				{
					strConnect = strConnect + ";Protocol=" + Protocol;
				}
			}
			
			m_idbConnection = new MySqlConnection(strConnect);
			((MySqlConnection) m_idbConnection).InfoMessage += new MySqlInfoMessageEventHandler(Connection_InfoMessage);
			m_idbConnection.Open();

			if(CurrentDB != null && CurrentDB != string.Empty)
				m_idbConnection.ChangeDatabase(CurrentDB);		
		}

		/// <summary>
		/// Reconnects if needed, then binds each SortedList entry with a non-null string key as a
		/// parameter whose value is cast to string, and fills a new DataTable through a data
		/// adapter.
		/// </summary>
		public override DataTable ExecuteQuery(ref string sQuery, SortedList slParameters)
		{
			if(m_ConnectionOptions.IsFake)
				return new DataTable();

			if(m_idbConnection == null || m_idbConnection.State != ConnectionState.Open)
			{
				Connect();
				// Connect can return without opening, so the state is checked again and a resource
				// message is thrown instead.
				if(m_idbConnection.State != ConnectionState.Open)
					throw new ApplicationException(Settings.GetResString("CanNotConnect"));
			}
			MySqlCommand command = new MySqlCommand(sQuery, (MySqlConnection) m_idbConnection);

			if (slParameters!=null)
			{
				for (int i=0; i < slParameters.Count; i++)
				{
					if (((string) slParameters.GetKey(i)) != null)
					{
						command.Parameters.Add (((string) slParameters.GetKey (i)), ((string) slParameters.GetByIndex (i)));
					}
				}
			}
			MySqlDataAdapter dataAdapter = new MySqlDataAdapter (command);
			DataTable data = new DataTable();
			dataAdapter.Fill(data);
			return data;
		}


		public override string ExecuteNonQuery(ref string sCommand)
		{
			if(m_ConnectionOptions.IsFake)
				return string.Empty;

			if(m_idbConnection == null || m_idbConnection.State != ConnectionState.Open)
			{
				Connect();
				if(m_idbConnection.State != ConnectionState.Open)
					throw new ApplicationException(Settings.GetResString("CanNotConnect"));
			}
			// Selects the options' current database before each command whenever it is non-null.
			if(m_ConnectionOptions.CurrentDB!=null)
			{
				m_idbConnection.ChangeDatabase(m_ConnectionOptions.CurrentDB);
			}
			MySqlCommand cmd = new MySqlCommand(sCommand, (MySqlConnection) m_idbConnection);
			// Cleared first so a message left over from an earlier command is not returned.
			m_sInfoMsg = string.Empty;
			cmd.ExecuteNonQuery();
			return m_sInfoMsg;
		}

		/// <summary>
		/// Overwrites rather than appends, so ExecuteNonQuery returns at most the last message
		/// raised.
		/// </summary>
		void Connection_InfoMessage(object sender, MySqlInfoMessageEventArgs e)
		{
			m_sInfoMsg = e.ToString();
		}

		/// <summary>
		/// Lists database names from SHOW DATABASES, reading the DATABASE column of each row in
		/// order; a fake connection yields an empty array.
		/// </summary>
		public override string[] GetDBsList()
		{
			if(m_ConnectionOptions.IsFake)
				return new string[]{};

			string sQuery = " SHOW DATABASES ";
			DataTable dtblData = ExecuteQuery(ref sQuery);
			string[] aRet = new string[dtblData.Rows.Count];
			for (int i=0; i<dtblData.Rows.Count; i++)
				aRet[i] = (string) dtblData.Rows[i]["DATABASE"];
			return aRet;
		}
	}
}
