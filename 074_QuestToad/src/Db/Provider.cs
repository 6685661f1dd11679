using System;
using System.Collections.Generic;
using System.Threading;

using Quest.Toad.ConnectionManager;
using Quest.Toad.Grouping;
using Quest.Toad.Notification;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Db
{
	/// <summary>
	/// A kind of database the tool connects to. Each one is a facility "Provider:&lt;type&gt;" in a
	/// "Database" group of a plug-in's facility file; Instance hands out one object per type.
	/// </summary>
	public abstract class Provider : IProvider
	{
		public const string ORACLE = "Oracle";
		public const string SQLSERVER = "SqlServer";
		public const string MYSQL = "MySQL";
		public const string DB2 = "DB2";
		public const string DB2ZOS = "DB2ZOS";
		public const string SYBASE = "Sybase";
		public const string IQ = "IQ";
		public const string SQLAnywhere = "SQLAnywhere";
		public const string TERADATA = "Teradata";
		public const string TEAMSERVER = "TeamServer";
		public const string CLOUD = "Cloud Database";
		public const string LOCALSTORAGE = "Local Storage";

		private const string ProvidersPath = "Database/Provider";

		private static readonly Dictionary<string, Provider> instances = new Dictionary<string, Provider>();

		/// <summary>
		/// Raised before every connection is opened; a handler throws to stop it.
		/// </summary>
		public static event EventHandler<BeforeConnectionEventArgs> BeforeConnection;

		public delegate void ConnectionCreatedHandler(object sender, ConnectionCreatedArgs e);

		#region Registry

		public static Facility[] GetProviders()
		{
			return FacilityFactory.GetFacilities(ProvidersPath);
		}

		public static List<string> ProviderNames
		{
			get
			{
				List<string> names = new List<string>();
				foreach (Facility facility in GetProviders())
					names.Add(facility.Name);
				return names;
			}
		}

		/// <summary>
		/// The provider of the given type, or null when no plug-in offers it.
		/// </summary>
		public static Provider Instance(string type)
		{
			if (type == null)
				return null;
			lock (instances)
			{
				Provider provider;
				if (!instances.TryGetValue(type, out provider))
				{
					Facility facility = FacilityFactory.GetFacility(ProvidersPath + ":" + type);
					if (facility == null)
						return null;
					provider = (Provider)facility.CreateInstance();
					instances[type] = provider;
				}
				return provider;
			}
		}

		public static Provider Instance(Facility facility)
		{
			return Instance(facility.Name);
		}

		public static Type GetConnectMediatorType(string providerType)
		{
			Provider provider = Instance(providerType);
			return provider == null ? null : provider.ConnectMediatorType;
		}

		/// <summary>
		/// The locator of the connection that the options describe.
		/// </summary>
		public static string ConnectionTrl(ConnectMediator mediator)
		{
			return Instance(mediator.ProviderType).Trl(mediator);
		}

		/// <summary>
		/// The types of the providers whose locators have the scheme of the given one.
		/// </summary>
		public static IEnumerable<string> GetProviderType(string trl)
		{
			string scheme = TrlParser.GetScheme(trl);
			foreach (Facility facility in GetProviders())
			{
				Provider provider = Instance(facility);
				if (provider != null && string.Equals(provider.Scheme, scheme, StringComparison.OrdinalIgnoreCase))
					yield return provider.Type;
			}
		}

		/// <summary>
		/// The stored connection whose locator starts the given one, or null.
		/// </summary>
		public static ConnectMediator GetConnectMediator(string trl)
		{
			foreach (string type in GetProviderType(trl))
			{
				foreach (Node node in Global.ConnHierarchy.FindAll(GetConnectMediatorType(type)))
				{
					if (trl.StartsWith(ConnectionTrl(node.ConnectOptions), StringComparison.CurrentCultureIgnoreCase))
						return node.ConnectOptions;
				}
			}
			return null;
		}

		/// <summary>
		/// The local storage's connection, which joins tables of different connections.
		/// </summary>
		public static IConnection GetHeterogeneousConnection()
		{
			LocalStorage.ILocalStorageProvider storage = LocalStorage.LocalStorage.Provider;
			return storage == null ? null : storage.Connection;
		}

		public static ServiceManager.IService ConnectionService(ConnectMediator mediator, bool create)
		{
			return Instance(mediator.ProviderType).GetConnectionService(mediator, create);
		}

		public static ConnectionHierarchy.ServiceStatus GetDefaultServiceStatus(ConnectMediator mediator)
		{
			return Instance(mediator.ProviderType).DefaultServiceStatus;
		}

		#endregion

		#region Connecting

		/// <summary>
		/// A connection object for the options, not yet opened nor listed.
		/// </summary>
		public static Connection CreateConnectionObject(ConnectMediator mediator)
		{
			Provider provider = Instance(mediator.ProviderType);
			return provider == null ? null : provider.CreateConnection(mediator);
		}

		/// <summary>
		/// Opens a connection on the calling thread; one with notifications on joins the connection
		/// list and becomes the current connection (one the program opens for its own work has them
		/// off).
		/// </summary>
		public static Connection Connect(ConnectMediator mediator)
		{
			Connection connection = Open(mediator);
			Register(connection);
			return connection;
		}

		private static Connection Open(ConnectMediator mediator)
		{
			EventHandler<BeforeConnectionEventArgs> handler = BeforeConnection;
			if (handler != null)
				handler(Instance(mediator.ProviderType), new BeforeConnectionEventArgs(mediator));
			Connection connection = CreateConnectionObject(mediator);
			try
			{
				// A connection the connection tree shows is announced by the tree (Register) once
				// its node exists, not a second time by the connect before the node is there.
				bool announcedByTree = mediator.Visible && Global.MainForm != null && Global.MainForm.Created;
				connection.Connect(!announcedByTree && connection.ConnectOptions.Notification);
			}
			catch
			{
				connection.Dispose();
				throw;
			}
			return connection;
		}

		private static void Register(Connection connection)
		{
			if (connection.ConnectOptions.Notification)
				ConnectionHierarchy.Instance.AddConnection(null, connection);
		}

		/// <summary>
		/// Opens a connection on a worker thread; Done reports it on the UI thread.
		/// </summary>
		public static BackgroundConnector BackgroundConnect(ConnectMediator mediator)
		{
			return new BackgroundConnector(mediator);
		}

		public Connection CreateConnection(ConnectMediator mediator)
		{
			return CreateProviderConnection(mediator);
		}

		protected abstract Connection CreateProviderConnection(ConnectMediator mediator);

		public abstract ConnectMediator ConnectStringToMediator(string connectString);

		public abstract string ConnectString(ConnectMediator options);

		#endregion

		#region Description

		public abstract string Type { get; }

		public abstract string DisplayName { get; }

		public abstract string ConnectionIDName { get; }

		public abstract string Scheme { get; }

		public abstract Type ConnectMediatorType { get; }

		public abstract string Trl(ConnectMediator connOptions);

		public abstract BaseConnectionPropertiesPanel CreateConnectionPanel();

		public virtual int ImageIndex
		{
			get { return 0; }
		}

		public virtual int ImageOverlayIndex
		{
			get { return -1; }
		}

		/// <summary>
		/// Text the About box shows for this provider (licences of its client libraries); none by
		/// default.
		/// </summary>
		public virtual string AboutBoxDisclaimer
		{
			get { return null; }
		}

		public virtual bool Available
		{
			get { return true; }
		}

		public virtual bool DefaultAutoCommit
		{
			get { return true; }
		}

		public virtual bool Transactional
		{
			get { return true; }
		}

		public virtual ConnectionHierarchy.ServiceStatus DefaultServiceStatus
		{
			get { return ConnectionHierarchy.ServiceStatus.NotImplemented; }
		}

		public virtual ServiceManager.IService GetConnectionService(ConnectMediator mediator, bool create)
		{
			return null;
		}

		public virtual ConnectionImporter CreateImporter(ConnectMediator mediator)
		{
			return null;
		}

		/// <summary>
		/// The options of the database that ships with the tool, connected when asked.
		/// </summary>
		public virtual ConnectMediator ConnectToBundledDatabase(bool connect)
		{
			return null;
		}

		public virtual ConnectMediator ConnectToHiddenDatabase()
		{
			return null;
		}

		#endregion

		public class ConnectionCreatedArgs : EventArgs
		{
			private readonly Connection connection;
			private readonly Exception exception;

			public ConnectionCreatedArgs(Connection connection, Exception exception)
			{
				this.connection = connection;
				this.exception = exception;
			}

			public Connection Connection
			{
				get { return connection; }
			}

			public Exception Exception
			{
				get { return exception; }
			}

			/// <summary>
			/// Set by a handler that reported the failure itself.
			/// </summary>
			public bool Handled { get; set; }
		}

		public class BackgroundConnector
		{
			private readonly ConnectMediator mediator;
			private Connection connection;
			private volatile bool cancelled;

			public event ConnectionCreatedHandler Done;

			internal BackgroundConnector(ConnectMediator mediator)
			{
				this.mediator = mediator;
				Thread thread = Plugin.Plugin.CreateThread(new ThreadStart(Run));
				thread.IsBackground = true;
				thread.Start();
			}

			public ConnectMediator Mediator
			{
				get { return mediator; }
			}

			public Connection Connection
			{
				get { return connection; }
			}

			/// <summary>
			/// Drops the connection when it comes; Done then reports no connection.
			/// </summary>
			public void Cancel()
			{
				cancelled = true;
			}

			private void Run()
			{
				Exception error = null;
				Connection opened = null;
				try
				{
					opened = Open(mediator);
				}
				catch (Exception x)
				{
					error = x;
				}
				if (cancelled)
				{
					// A cancelled connect still ends with Done, without a connection.
					if (opened != null)
						opened.Dispose();
					opened = null;
					error = null;
				}
				else if (opened != null)
				{
					connection = opened;
					Register(connection);
				}
				Global.BeginInvoke(new ConnectionCreatedHandler(RaiseDone), this, new ConnectionCreatedArgs(opened, error));
			}

			private void RaiseDone(object sender, ConnectionCreatedArgs e)
			{
				ConnectionCreatedHandler handler = Done;
				if (handler != null)
					handler(sender, e);
				if (e.Exception != null && !e.Handled)
					NotificationManager.Exception(this, e.Exception);
			}
		}
	}
}
