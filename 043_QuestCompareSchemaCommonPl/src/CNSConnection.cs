using System;
using System.Collections;
using System.Data;

using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
	/// <summary>
	/// This is a base custom wrapper around connection.
	/// </summary>
	public class CNSConnection: ICNSConnection, ICloneable
	{
		#region connection members
		/// <summary>
		/// IDbConnection object itself.
		/// </summary>
		protected IDbConnection			m_idbConnection;
		/// <summary>
		/// Connection options for IDbConnection object.
		/// </summary>
		protected ConnectionOptions		m_ConnectionOptions;
		/// <summary>
		/// DB independent message.
		/// </summary>
		protected string				m_sInfoMsg;
		#endregion

		#region ICNSConnection Members
		/// <summary>
		/// ConnectionOptions properties.
		/// </summary>
		public ConnectionOptions	Parameters
		{
			get
			{
				return m_ConnectionOptions;
			}
		}
		
		/// <summary>
		/// IDbConnection object.
		/// </summary>
		public IDbConnection	Connection
		{
			get
			{
				return m_idbConnection;
			}
		}
		
		/// <summary>
		/// Explicitly sets path for Database or File.
		/// </summary>
		/// <param name="sPath">New Path.</param>
		public void				SetPath(string sPath)
		{
			m_ConnectionOptions.Path = sPath;
		}

		/// <summary>
		/// IsFake property.
		/// </summary>
		public bool				IsFake
		{
			get
			{
				return m_ConnectionOptions.IsFake;
			}
			set
			{
				m_ConnectionOptions.IsFake = value;
			}
		}

		/// <summary>
		/// SnapshotPath property.
		/// </summary>
		public string			SnapshotPath
		{
			get
			{
				return m_ConnectionOptions.Path;
			}
			set
			{
				m_ConnectionOptions.Path = value;
			}
		}

		/// <summary>
		/// DataSource property.
		/// </summary> 
		public string			DataSource
		{
			get
			{
				return m_ConnectionOptions.DataSource;
			}
		}

		/// <summary>
		/// Login property.
		/// </summary>
		public string			Login
		{
			get
			{
				return m_ConnectionOptions.Login;
			}
		}

		/// <summary>
		/// Password property.
		/// </summary>
		public string			Password
		{
			get
			{
				return m_ConnectionOptions.Password;
			}
		}

		/// <summary>
		/// CurrentDB (Catalog) property.
		/// </summary>
		public string			CurrentDB
		{
			get
			{
				return m_ConnectionOptions.CurrentDB;
			}
		}

		/// <summary>
		/// CurrentSchema property.
		/// </summary>
		public string			CurrentSchema
		{
			get
			{
				return m_ConnectionOptions.CurrentSchema;
			}
		}

		/// <summary>
		/// WinAuth property.
		/// </summary>
		public bool				WinAuth
		{
			get
			{
				return m_ConnectionOptions.WinAuth;
			}
		}

		/// <summary>
		/// Protocol property.
		/// </summary>
		public string			Protocol
		{
			get
			{
				return m_ConnectionOptions.Protocol;
			}
		}
		
		/// <summary>
		/// Port property.
		/// </summary>
		public string			Port
		{
			get
			{
				return m_ConnectionOptions.Port;
			}
		}
		
		/// <summary>
		/// Timeout property.
		/// </summary>
		public int				Timeout
		{
			get
			{
				return m_ConnectionOptions.Timeout;
			}
		}
		
		/// <summary>
		/// Security property.
		/// </summary>
		public string Security
		{
			get
			{
				return m_ConnectionOptions.Security;
			}
		}

		/// <summary>
		/// SupplyHostname property.
		/// </summary>
		public string SupplyHostname
		{
			get
			{
				return m_ConnectionOptions.SupplyHostname;
			}
			set
			{
				m_ConnectionOptions.SupplyHostname = value;
			}
		}

		/// <summary>
		/// SupplyLogin property.
		/// </summary>
		public string SupplyLogin
		{
			get
			{
				return m_ConnectionOptions.SupplyLogin;
			}
			set
			{
				m_ConnectionOptions.SupplyLogin = value;
			}
		}

		/// <summary>
		/// SupplyPassword property.
		/// </summary>
		public string SupplyPassword
		{
			get
			{
				return m_ConnectionOptions.SupplyPassword;
			}
			set
			{
				m_ConnectionOptions.SupplyPassword = value;
			}
		}
		
		/// <summary>
		/// SupplyPort property.
		/// </summary>
		public string SupplyPort
		{
			get
			{
				return m_ConnectionOptions.SupplyPort;
			}
			set
			{
				m_ConnectionOptions.SupplyPort = value;
			}
		}
		
		/// <summary>
		/// Resets connections options.
		/// </summary>
		public void				SetConnectionOptions(ConnectionOptions	connectionOptions)
		{
			// Any open connection is closed and dropped before the options change, so a live
			// connection never runs under options it was not opened with.
			Disconnect();
			m_ConnectionOptions = connectionOptions;
		}

		/// <summary>
		/// ChangeDatabase move connection from one DB to another.
		/// </summary>
		/// <param name="Database">DB name.</param>
		public virtual void	ChangeDatabase(string Database)
		{
			m_ConnectionOptions.CurrentDB = Database;
			// The name is stored even when null or empty, but the live connection is switched only
			// for a non-empty name; otherwise the change waits for the next connect.
			if (m_idbConnection!=null && m_ConnectionOptions.CurrentDB!=null && m_ConnectionOptions.CurrentDB!=String.Empty)
			{
				m_idbConnection.ChangeDatabase(m_ConnectionOptions.CurrentDB);
			}
		}

		/// <summary>
		/// Establish idbConnection connection with specified idbConnection connection options.
		/// </summary>
		public virtual void Connect()
		{
		}

		/// <summary>
		/// Disconnects idbConnection connection.
		/// </summary>
		public virtual void Disconnect()
		{
			if (m_idbConnection!=null)
			{
				m_idbConnection.Close();
				m_idbConnection.Dispose();
			}
			m_idbConnection = null;
		}

		/// <summary>
		/// Performs test connection and returns result state.
		/// </summary>
		/// <param name="Message">Information stating result.</param>
		/// <returns>Result state.</returns>
		public bool		TestConnection(out string Message)
		{
			Message = String.Empty;
			try
			{
				// Connect is empty in this class, so a plain CNSConnection always reports success;
				// derived classes supply the real attempt.
				Connect();
			}
			catch (Exception ex)
			{
				// Only the exception message reaches the caller; the exception itself is
				// swallowed.
				Message = ex.Message;

				return false;
			}
			finally
			{
				// Runs on success and failure alike, so a test never leaves a connection open.
				Disconnect();
			}

			return true;
		}

		/// <summary>
		/// Executes a query, connecting first if needed.
		/// </summary>
		public virtual DataTable ExecuteQuery(ref string sQuery)
		{
			return ExecuteQuery(ref sQuery, null);
		}

		/// <summary>
		/// Executes a parametrized query, connecting first if needed.
		/// </summary>
		public virtual DataTable ExecuteQuery(ref string sQuery, SortedList slParameters)
		{
			// Base for overrides: it opens the connection on demand and returns null, leaving the
			// actual query to derived classes.
			if (m_idbConnection==null || m_idbConnection.State!=ConnectionState.Open)
			{
				Connect();
				// Connect must leave m_idbConnection set; if it stays null this line throws a null
				// reference instead of the intended message.
				if (m_idbConnection.State!=ConnectionState.Open)
					throw new ApplicationException("Can not connect.");
				// A freshly opened connection is moved to CurrentDB here, but an empty CurrentDB
				// is still passed on, unlike in ChangeDatabase.
				if (m_ConnectionOptions.CurrentDB!=null)
					m_idbConnection.ChangeDatabase(m_ConnectionOptions.CurrentDB);
			}
			return null;
		}

		/// <summary>
		/// Executes a command, connecting first if needed.
		/// </summary>
		public virtual string ExecuteNonQuery(ref string sCommand)
		{
			if (m_idbConnection == null || m_idbConnection.State != ConnectionState.Open)
			{
				Connect();
				if (m_idbConnection.State != ConnectionState.Open)
					throw new ApplicationException("Can not connect.");
				if (m_ConnectionOptions.CurrentDB != null)
					m_idbConnection.ChangeDatabase(m_ConnectionOptions.CurrentDB);
			}

			return null;
		}

		/// <summary>
		/// Executes a provided command as a part of given transaction.
		/// </summary>
		/// <param name="sCommand">A command to be executed.</param>
		/// <param name="iTransaction">A transation instance if the command is a part of some transaction.</param>
		/// <returns>Info message as string.</returns>
		public virtual string	ExecuteNonQuery(ref string sCommand, IDbTransaction iTransaction)
		{
			if (m_idbConnection==null || m_idbConnection.State!=ConnectionState.Open)
			{
				Connect();
				if (m_idbConnection.State!=ConnectionState.Open)
					throw new ApplicationException("Can not connect.");
				if (m_ConnectionOptions.CurrentDB!=null)
					m_idbConnection.ChangeDatabase(m_ConnectionOptions.CurrentDB);
			}

			return null;
		}

		/// <summary>
		/// Gets meta-data of SQL objects accrodings to <b>type</b>.
		/// </summary>
		public virtual ArrayList	GetList(SQLObject type)
		{
			// GetList and GetDBsList/GetSchemasList call each other, so a derived class must
			// override one side of each pair, or the calls recurse until the stack overflows.
			switch (type)
			{
				case SQLObject.DB:
				case SQLObject.Catalog:
					return new ArrayList(GetDBsList());
				case SQLObject.CSchema:
				case SQLObject.Schema:
					return new ArrayList(GetSchemasList());
			}
			// Unsupported object kinds give an empty list, never null.
			return new ArrayList();
		}

		/// <summary>
		/// Gets meta-data of <i>Databases</i> from that connection.
		/// </summary>
		public virtual string[]		GetDBsList()
		{
			ArrayList	dbs = GetList(SQLObject.DB);
			if (dbs != null)
			{
				string[]	retArr = new string[dbs.Count];
				for (int i=0; i<dbs.Count; i++)
				{
					retArr[i] = dbs[i].ToString();
				}
				return retArr;
			}
			// Reached only when an override of GetList returns null.
			return new string[0];
		}
		
		/// <summary>
		/// Gets meta-data of <i>Schemas</i> from that connection.
		/// </summary>
		public virtual string[]		GetSchemasList()
		{
			ArrayList	schemas = GetList(SQLObject.CSchema);
			if (schemas != null)
			{
				string[]	retArr = new string[schemas.Count];
				for (int i=0; i<schemas.Count; i++)
				{
					retArr[i] = schemas[i].ToString();
				}
				return retArr;
			}
			return new string[0];
		}
		
		/// <summary>
		/// Clones ICNSConnection object.
		/// </summary>
		/// <returns>Clone instance.</returns>
		public virtual  object	Clone()
		{
			Type			type = GetType();
			// The concrete type needs a public parameterless constructor, or ci is null and Invoke
			// throws.
			System.Reflection.ConstructorInfo	ci = type.GetConstructor(Type.EmptyTypes);
			ICNSConnection	newObj = (ICNSConnection) ci.Invoke(null);
			
			// The clone shares the same ConnectionOptions instance, so later changes to its fields
			// show in both objects; it starts without an open connection.
			newObj.SetConnectionOptions(m_ConnectionOptions);

			return newObj;
		}
		#endregion
	}
}
