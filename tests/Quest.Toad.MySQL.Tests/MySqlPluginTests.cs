/*
 * Drives the MySQL plug-in against a live server. MySqlProvider lays the built plug-in out once
 * per process and returns the provider. Options fills that provider's connect mediator the way the
 * connection panel does, and Provider.Connect turns the mediator into a connection. Query fills a
 * FastTable through the connection's adapter, binding positional ? parameters. Each test that
 * creates a database or local-storage object gives it a fresh name and removes it in a finally
 * block, even when an assert fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Quest.FastData;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;
using Quest.Toad.LocalStorage;
using Quest.Toad.Map;
using Quest.Toad.Settings;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Xunit;

namespace Quest.Toad.MySQL.Tests
{
	/// <summary>
	/// The MySQL plug-in as the connection dialog drives it: the provider comes from its facility
	/// in the plug-in folder, the dialog's values go into the provider's connect mediator, and the
	/// connection the provider makes talks to the MariaDB of .ci/servers (127.0.0.1:3306,
	/// toad/toad).
	/// </summary>
	public class MySqlPluginTests
	{
		/// <summary>
		/// These must match the server the tests connect to. Password is internal because other
		/// test classes connect with it too.
		/// </summary>
		private const string Host = "127.0.0.1";
		private const int Port = 3306;
		private const string User = "toad";
		internal const string Password = "toad";

		/// <summary>
		/// The lock and the flag are static, so the layout runs once per process even though xUnit
		/// may run test classes in parallel.
		/// </summary>
		private static readonly object layoutLock = new object();
		private static bool laidOut;

		/// <summary>
		/// Lays the plug-in folder out as the build does (out/Plugins/MySQL) under the test's
		/// application folder, with the settings and licence state of a first start.
		/// </summary>
		internal static Provider MySqlProvider()
		{
			lock (layoutLock)
			{
				if (!laidOut)
				{
					// A fresh temporary data folder keeps settings from earlier runs or a real
					// install out of the tests.
					string data = Path.Combine(Path.GetTempPath(), "MySqlTests-" + Guid.NewGuid().ToString("N"));
					Directory.CreateDirectory(data);
					Global.ApplicationDataDirectory = data;
					ToadSettings settings = new ToadSettings();
					settings.SetupDefaults();
					Global.Settings = settings;
					MapValidation.Initialize();
					Global.AssemblyLoader.LoadAssembly(typeof(Connection).Assembly.Location, true);
					// The plug-in directory may hold Windows separators, so they are turned into
					// the running platform's separator before the path is used.
					string plugin = Path.Combine(Global.LazyLoadedPluginDirectory.Replace('\\', Path.DirectorySeparatorChar), "MySQL");
					Directory.CreateDirectory(plugin);
					foreach (string file in Directory.GetFiles(BuiltPluginFolder()))
						File.Copy(file, Path.Combine(plugin, Path.GetFileName(file)), true);
					// The flag is set only after every file is copied, so a failed copy leaves it
					// false and the next call retries the layout.
					laidOut = true;
				}
			}
			// This runs on every call, including calls made after the layout has already been
			// done.
			return Provider.Instance("MySQL");
		}

		/// <summary>out/Plugins/MySQL of the checkout the tests were built in.</summary>
		private static string BuiltPluginFolder()
		{
			// Walks up from the test binaries until it finds a folder with MySQL.facilities.xml.
			// If it reaches the file-system root without one, it throws.
			for (DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
			{
				string folder = Path.Combine(Path.Combine(Path.Combine(dir.FullName, "out"), "Plugins"), "MySQL");
				if (File.Exists(Path.Combine(folder, "MySQL.facilities.xml")))
					return folder;
			}
			throw new DirectoryNotFoundException("out/Plugins/MySQL");
		}

		/// <summary>The options as the MySQL connection panel saves them (TCP on the default port, the typed password).</summary>
		internal static ConnectMediator Options(Provider provider, string password, string database)
		{
			// Port is left unset, yet the connect-string test expects Port=3306, so the mediator's
			// default supplies it. A null database connects with no default database.
			ConnectMediator mediator = ConnectMediator.CreateInstance(provider.ConnectMediatorType);
			mediator.HostName = Host;
			mediator.UserName = User;
			mediator.Password = password;
			mediator.Database = database;
			return mediator;
		}

		private static FastTable Query(Connection connection, string sql, params object[] parameters)
		{
			FastTable table = new FastTable();
			connection.Adapter(sql, parameters).Fill(table);
			return table;
		}

		[Fact]
		public void ConnectsRunsAStatementAndListsTheTablesOfADatabase()
		{
			Provider provider = MySqlProvider();
			Assert.NotNull(provider);
			Assert.Equal("MySQL", provider.Type);
			ConnectMediator options = Options(provider, Password, null);
			string connectString = provider.ConnectString(options);
			Assert.Contains("Password=" + Password + ";", connectString);
			Assert.Contains(";Server=" + Host + ";Port=" + Port + ";Protocol=socket", connectString);

			// The name is "toadmy_" plus eight hex characters of a new GUID, so concurrent runs
			// get separate databases.
			string database = "toadmy_" + Guid.NewGuid().ToString("N").Substring(0, 8);
			Connection connection = Provider.Connect(options);
			try
			{
				Assert.Equal("MySQL", connection.Type);
				// The ? is bound to 41, so the single row must hold 42. Convert.ToInt64 accepts
				// whatever integer type the driver returns.
				FastTable one = Query(connection, "SELECT ? + 1 AS answer", 41);
				Assert.Equal(1, one.Rows.Count);
				Assert.Equal(42L, Convert.ToInt64(one.Rows[0][0]));

				connection.Execute("CREATE DATABASE " + database);
				connection.Execute("CREATE TABLE " + database + ".toadmy_orders (id INT PRIMARY KEY, note VARCHAR(20))");
				connection.Execute("CREATE TABLE " + database + ".toadmy_customers (id INT PRIMARY KEY) ENGINE=InnoDB");
				connection.Execute("INSERT INTO " + database + ".toadmy_orders VALUES (?, ?)", 7, "first");

				FastTable rows = Query(connection, "SELECT note FROM " + database + ".toadmy_orders WHERE id = ?", 7);
				Assert.Equal("first", rows.Rows[0][0].ToString());

				// The TRL address is the type location, then TABLE/, then the encoded database
				// name. It resolves to the list of that database's tables.
				ITrlList tables = TrlScheme.CreateTrl(connection.TypeTrl.Location + "TABLE/" + TrlParser.Encode(database), connection) as ITrlList;
				Assert.NotNull(tables);
				List<string> names = new List<string>();
				foreach (ITrl table in tables.GetTrls())
					names.Add(table.Name);
				// The test does not rely on the order GetTrls returns, so the names are sorted
				// before they are compared.
				names.Sort();
				Assert.Equal(new[] { "toadmy_customers", "toadmy_orders" }, names.ToArray());
			}
			finally
			{
				connection.Execute("DROP DATABASE IF EXISTS " + database);
				connection.Dispose();
			}
		}

		[Fact]
		public void TheServersRefusalsComeBackAsErrors()
		{
			Provider provider = MySqlProvider();

			// A wrong password: no connection, the server's access-denied message.
			Exception refused = Assert.ThrowsAny<Exception>(() => Provider.Connect(Options(provider, "not-" + Password, null)));
			Assert.Contains("Access denied", Message(refused));

			// A database that isn't there: no connection either.
			Exception unknown = Assert.ThrowsAny<Exception>(() => Provider.Connect(Options(provider, Password, "toadmy_missing_" + Guid.NewGuid().ToString("N").Substring(0, 8))));
			Assert.Contains("Unknown database", Message(unknown));

			// A statement the server rejects fails; the connection goes on working.
			Connection connection = Provider.Connect(Options(provider, Password, null));
			try
			{
				Exception syntax = Assert.ThrowsAny<Exception>(() => Query(connection, "SELEC 1"));
				Assert.Contains("SQL syntax", Message(syntax));
				// After the rejected statement, SELECT 1 must still return 1, which shows the same
				// connection stays usable.
				Assert.Equal(1L, Convert.ToInt64(Query(connection, "SELECT 1").Rows[0][0]));
			}
			finally
			{
				connection.Dispose();
			}
		}

		[Fact]
		public void LocalStorageKeepsTheBackslashesAndQuotesOfTheLoadedValues()
		{
			ConnectMediator options = Options(MySqlProvider(), Password, null);
			// Uses the first local-storage facility whose factory accepts these connection
			// options.
			Facility facility = Array.Find(FacilityFactory.GetFacilities("Module/LocalStorage"), f => ((ILocalStorageFactory)f.Instance).SupportsConnection(options));
			BaseLocalStorageProvider storage = (BaseLocalStorageProvider)((ILocalStorageFactory)facility.Instance).CreateProvider(options);
			FastTable table = new FastTable();
			table.Columns.Add("id", typeof(int));
			table.Columns.Add("note", typeof(string));
			// MySQL treats a backslash as an escape in string literals, so a backslash before a
			// quote and a trailing backslash are the cases that could be altered or break the
			// load.
			table.AddRowAccepted(1, @"a\'b");
			table.AddRowAccepted(2, @"C:\temp\");
			Connection connection = Provider.Connect(options);
			string identifier = storage.CreateObject(connection, table, "backslashes");
			try
			{
				// The assert after the fill requires GetScheduledException to be null for this
				// table, so the fill has to finish without a recorded exception.
				storage.HideScheduledExceptions(table);
				storage.FillObject(identifier, table);
				Assert.Null(storage.GetScheduledException(table));
				FastTable rows = Query(connection, "SELECT note FROM _TOADLS." + identifier + " ORDER BY id");
				Assert.Equal(new[] { @"a\'b", @"C:\temp\" }, new[] { rows.Rows[0][0].ToString(), rows.Rows[1][0].ToString() });
			}
			finally
			{
				storage.DropObject(identifier);
				connection.Dispose();
			}
		}

		/// <summary>The messages of the exception and its inner ones.</summary>
		private static string Message(Exception exception)
		{
			// Joins the messages of the whole chain, each followed by a newline. For example, a
			// wrapper "Cannot connect" around "Access denied…" gives "Cannot connect\nAccess
			// denied…\n", so Contains finds the server's text at any depth.
			string text = string.Empty;
			for (Exception e = exception; e != null; e = e.InnerException)
				text += e.Message + "\n";
			return text;
		}
	}
}
