/*
 * Turns saved MySQL connection options into connect strings and creates provider connections for
 * them. Before any connection whose Direct flag is off, a static handler checks that libmysql.dll
 * sits in a PATH directory. ConnectString picks one of two key formats from the protocol, and
 * QuoteValue wraps the free-text values. CreateProviderConnection builds the connection class by
 * reflection from a registered facility. Trl renders a short locator for the options.
 */
using System;
using System.Text;
using System.Data;
using System.Reflection;
using System.Resources;
using System.IO;

using Quest.Toad.Db;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Util;

namespace Quest.Toad.MySQL
{
    public class MySQLProvider : Quest.Toad.Db.Provider
    {
        public const string MYSQL_TYPE = "MySQL";

        /// <summary>
        /// Runs when the type is first used, so the PATH check is attached to the shared
        /// Provider.BeforeConnection event only after this class has been touched.
        /// </summary>
        static MySQLProvider()
        {
            Provider.BeforeConnection += new EventHandler<BeforeConnectionEventArgs>(Provider_BeforeConnection);
        }

        /// <summary>
        /// Reacts only to MySQL options whose Direct flag is off; any other options object passes
        /// through. It splits PATH on ';' and returns at the first existing directory that holds
        /// libmysql.dll, so one match anywhere is enough. If no directory has it, the connection
        /// attempt is stopped with a DatabaseException naming the connection.
        /// </summary>
        private static void Provider_BeforeConnection(object provider, BeforeConnectionEventArgs e)
        {
            MySqlConnectMediator mediator = e.ConnectOptions as MySqlConnectMediator;
            if (mediator != null)
            {
                if (!mediator.Direct)
                {
                    String pathVars = Environment.GetEnvironmentVariable("Path");
                    string[] paths = pathVars.Split(new char[] { ';' });
                    foreach (string path in paths)
                    {
                        // Directory.Exists screens out empty or missing PATH entries, which
                        // Directory.GetFiles would throw on.
                        if (Directory.Exists(path))
                        {
                            string[] files = Directory.GetFiles(path, "libmysql.dll");
                            if (files.Length > 0)
                                return;
                        }
                    }
                    throw new Exceptions.DatabaseException(
                        Global.GetString(typeof(MySQLProvider), "The connection \"{0}\" attempted to use the MySQL library; however, \"libmysql.dll\" was not found in the environment path.",
                        mediator.Name), null);
                }
            }
        }

        /// <summary>
        /// Resolves the connection class registered for the MySQL facility and invokes its
        /// constructor taking (this provider's runtime type, ConnectMediatorType). The match on
        /// this.GetType() is exact, so a subclass of this provider needs a connection constructor
        /// that takes that subclass. If no constructor matches, GetConstructor returns null and the
        /// Invoke call fails.
        /// </summary>
        protected override Connection CreateProviderConnection(ConnectMediator mediator)
        {
            Facility facility = FacilityFactory.GetFacility("Database:MySQL/Connection:MySQL");
            Type type = facility.ImplementationType;
            ConstructorInfo ci =
                    type.GetConstructor(new Type[]
						{
							this.GetType(),	// MySQLProvider
                            this.ConnectMediatorType    // MySQLConnectMediator
						});

            return (Connection)ci.Invoke(new object[] { this, mediator });
        }

        public override ConnectMediator ConnectStringToMediator(string connectString)
        {
            throw new Exception("This method not implemented");
        }

        /// <summary>
        /// The first format is used when forceDevArt is set or UsesDevArt is true (Proxy, HTTP,
        /// SSH); the second covers everything else. Both start with the user and the decrypted
        /// password, set Pooling=false, and add Database only when ActualDatabase is non-empty. The
        /// port comes from the caller, not from the options, so it can differ from the saved one.
        /// </summary>
        public virtual string ConnectString(ConnectMediator options, bool forceDevArt, int port)
        {
            MySqlConnectMediator myOptions = (MySqlConnectMediator)options;
            if ((forceDevArt) || UsesDevArt(myOptions))
            {
                string hostName = myOptions.HostName;
                string userName = myOptions.UserName;
                string database = myOptions.ActualDatabase;
                string password = myOptions.Password;

                string connectionString = "User=" + QuoteValue(userName) + ";Password=" + QuoteValue(Quest.Toad.Util.Encryption.Decrypt(password)) + ";Pooling=false;Unicode=true";
                if (!String.IsNullOrEmpty(database))
                    connectionString = connectionString + ";Database=" + QuoteValue(database);
                // Direct=false is written only when the option is off; otherwise the key is left
                // out.
                if (!myOptions.Direct)
                    connectionString = connectionString + ";Direct=false";
                if (myOptions.Compress)
                    connectionString = connectionString + ";Compress=true";
                // After the switch, insertHost and insertPort decide whether Server and Port are
                // appended. protocol stays null for Proxy, Socket and any protocol without a case
                // here, so those get no Protocol key.
                string protocol = null;
                bool insertPort = false;
                bool insertHost = true;
                switch (myOptions.Protocol)
                {
                    case MySqlProtocolType.SSH:
                        insertPort = true;
                        protocol = "Ssh";
                        if (myOptions.SshHost != null)
                            connectionString = connectionString + ";SSH Host=" + QuoteValue(myOptions.SshHost);
                        if (myOptions.SshUser != null)
                            connectionString = connectionString + ";SSH User=" + QuoteValue(myOptions.SshUser);
                        if (myOptions.SshPassword != null)
                            connectionString = connectionString + ";SSH Password=" + QuoteValue(myOptions.SshPassword);
                        // The SSH port key appears only when it differs from 22.
                        if (myOptions.SshPort != MySqlConnectMediator.DefaultSSHPort)
                            connectionString = connectionString + ";SSH Port=" + myOptions.SshPort;
                        break;
                    // HTTP sends the host as Http Host and always writes the caller's port there,
                    // so insertHost is cleared to keep Server out. The proxy port is always
                    // written, 8080 unless changed.
                    case MySqlProtocolType.HTTP:
                        insertHost = false;
                        protocol = "Http";
                        connectionString = connectionString + ";Http Host=" + QuoteValue(myOptions.HostName);
                        connectionString = connectionString + ";Http Port=" + port;
                        if (myOptions.HttpProxyHost != null)
                            connectionString = connectionString + ";Proxy Host=" + QuoteValue(myOptions.HttpProxyHost);
                        if (myOptions.HttpProxyUser != null)
                            connectionString = connectionString + ";Proxy User=" + QuoteValue(myOptions.HttpProxyUser);
                        if (myOptions.HttpProxyPassword != null)
                            connectionString = connectionString + ";Proxy Password=" + QuoteValue(myOptions.HttpProxyPassword);
                        connectionString = connectionString + ";Proxy Port=" + myOptions.HttpProxyPort;
                        break;
                    // Proxy writes the same proxy keys as HTTP, but it keeps Server and Port and
                    // adds no Protocol key.
                    case MySqlProtocolType.Proxy:
                        insertPort = true;
                        if (myOptions.HttpProxyHost != null)
                            connectionString = connectionString + ";Proxy Host=" + QuoteValue(myOptions.HttpProxyHost);
                        if (myOptions.HttpProxyUser != null)
                            connectionString = connectionString + ";Proxy User=" + QuoteValue(myOptions.HttpProxyUser);
                        if (myOptions.HttpProxyPassword != null)
                            connectionString = connectionString + ";Proxy Password=" + QuoteValue(myOptions.HttpProxyPassword);
                        connectionString = connectionString + ";Proxy Port=" + myOptions.HttpProxyPort;
                        break;
                    case MySqlProtocolType.Socket:
                        insertPort = true;
                        break;
                }

                if (insertHost)
                    connectionString = connectionString + ";Server=" + QuoteValue(hostName);
                // Example: Socket, host db, port 3307 appends ;Server=db;Port=3307; at 3306 the
                // Port key is dropped.
                if (insertPort && (port != MySqlConnectMediator.PortDefault))
                    connectionString = connectionString + ";Port=" + port;
                if (protocol != null)
                    connectionString = connectionString + ";Protocol=" + protocol;
                return connectionString;
            }

            else
            {
                string hostName = myOptions.HostName;
                string userName = myOptions.UserName;
                string database = myOptions.ActualDatabase;
                string password = myOptions.Password;

                // This format names the user with Username and always appends the same fixed
                // session and type-mapping keys.
                string connectionString = "Username=" + QuoteValue(userName) + ";Password=" + QuoteValue(Quest.Toad.Util.Encryption.Decrypt(password)) + ";Pooling=false;Interactive=true;Treat Tiny As Boolean=false;Allow User Variables=true;Functions Return String=true;Old Guids=true";
                if (!String.IsNullOrEmpty(database))
                    connectionString = connectionString + ";Database=" + QuoteValue(database);
                if (myOptions.Compress)
                    connectionString = connectionString + ";Use Compression=true";

                switch (myOptions.Protocol)
                {
                    case MySqlProtocolType.Socket:
                        connectionString += String.Format(";Server={0};Port={1};Protocol=socket", QuoteValue(hostName), port);
                        break;
                    case MySqlProtocolType.Pipe:
                        connectionString += String.Format(";Named Pipe={0};Protocol=pipe", QuoteValue(hostName));
                        break;
                    case MySqlProtocolType.Memory:
                        connectionString += String.Format(";Shared Memory Name={0};Protocol=memory", QuoteValue(hostName));
                        break;
                    case MySqlProtocolType.Internal:
                        connectionString += String.Format(";Server=127.0.0.1;Port={0};Protocol=socket", port);
                        break;
                    // SSL is a socket connection with SSL Mode=Required; the SslCaCert, SslCert
                    // and SslKey options are not added to this string.
                    case MySqlProtocolType.SSL:
                        connectionString += String.Format(";Server={0};Port={1};Protocol=socket", QuoteValue(hostName), port);
                        connectionString += String.Format(";SSL Mode=Required");
                        break;
                }
                return connectionString;
            }
        }

        /// <summary>
        /// Uses the saved port and lets the protocol alone choose the format.
        /// </summary>
        public override string ConnectString(ConnectMediator options)
        {
            return ConnectString(options, false, ((MySqlConnectMediator)options).Port);
        }

        /// <summary>
        /// Default port for the Internal protocol when MySqlConnectMediator saves and loads its
        /// XML.
        /// </summary>
        public static int InternalPortNumber
        {
            get
            {
                return 3566;
            }
        }

        /// <summary>
        /// Returns the same value as InternalPortNumber.
        /// </summary>
        public static int HubProxyPortNumber
        {
            get
            {
                return 3566;
            }
        }

        public override string DisplayName
        {
            get { return MYSQL_TYPE; }
        }

        public override BaseConnectionPropertiesPanel CreateConnectionPanel()
        {
            return new MySQLConnectionControl();
        }

        public override int ImageIndex
        {
            get
            {
                return (int)Quest.Toad.Images.Enums.ObjectType.MySQL_Server;
            }
        }

        public override int ImageOverlayIndex
        {
            get
            {
                return (int)Quest.Toad.Images.Enums.ObjectType.MySQL_Overlay;
            }
        }

        /// <summary>
        /// Port -1 marks the port as left out of the locator: always for Internal, and for other
        /// protocols when the port is 3306. So host db on port 3307 carries 3307, while port 3306
        /// carries -1. The options are expected to be a MySqlConnectMediator.
        /// </summary>
        public override string Trl(ConnectMediator connOptions)
        {
            MySqlConnectMediator myOptions = connOptions as MySqlConnectMediator;
            MySQLTrlParser myTrl = new MySQLTrlParser();
            myTrl.Host = myOptions.HostName;
            myTrl.User = myOptions.UserName;

            if (myOptions.Protocol == MySqlProtocolType.Internal)
                myTrl.Port = -1;
            else
                myTrl.Port = (myOptions.Port == 3306 ? -1 : myOptions.Port);
            myTrl.Scheme = Scheme;
            return myTrl.Trl;
        }

        public override string Scheme
        {
            get { return "mysql"; }
        }

        public override string ConnectionIDName
        {
            get { return Global.GetString(typeof(MySQLProvider), "Thread ID", new object[] { }); }
        }

        public override Type ConnectMediatorType
        {
            get { return typeof(MySqlConnectMediator); }
        }

        public override string Type
        {
            get { return Quest.Toad.MySQL.MySQLProvider.MYSQL_TYPE; }
        }

        /// <summary>
        /// Chooses the first ConnectString format: true only for Proxy, HTTP and SSH.
        /// </summary>
        public bool UsesDevArt(MySqlConnectMediator mediator)
        {
            if ((mediator.Protocol == MySqlProtocolType.Proxy) 
                || (mediator.Protocol == MySqlProtocolType.HTTP)
                || (mediator.Protocol == MySqlProtocolType.SSH))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Null becomes an empty string, and values without an apostrophe, semicolon or double
        /// quote pass unchanged. Otherwise each double quote becomes "'"'" and the value is wrapped
        /// in double quotes. Where the result already begins or ends with a double quote, that
        /// character is removed instead of another being added. Example: a;b becomes "a;b".
        /// </summary>
        private static string QuoteValue(string val)
        {
            if (val == null)
                return "";
            if (val.IndexOfAny(new char[] { '\'', ';', '\"' }) >= 0)
            {
                val = val.Replace("\"", "\"'\"'\"");
                if (val.StartsWith("\""))
                    val = val.Substring(1);
                else
                    val = "\"" + val;
                if (val.EndsWith("\""))
                    val = val.Substring(0, val.Length - 1);
                else
                    val = val + "\"";
            }
            return val;
        }
    }
}
