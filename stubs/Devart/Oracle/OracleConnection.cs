// Stand-in for Devart dotConnect for Oracle: compiles the callers; there is no Oracle client
// here, so opening a connection fails with an OracleException.
using System.Data;

namespace Devart.Data.Oracle
{
    public class OracleConnection
    {
        private readonly string m_sConnectionString;
        private static readonly OracleHomeCollection s_homes = new OracleHomeCollection();

        public OracleConnection(string connectionString)
        {
            m_sConnectionString = connectionString;
        }

        public static OracleHomeCollection Homes { get { return s_homes; } }

        public OracleConnectMode ConnectMode { get; set; }

        /// <summary>
        /// State is always Closed in this stub, unlike Devart, where it reports Open once a
        /// connection opens.
        /// </summary>
        public ConnectionState State { get { return ConnectionState.Closed; } }

        public string ServerVersion { get { return string.Empty; } }

        public string ClientVersion { get { return string.Empty; } }

        public string Home { get { return string.Empty; } }

        public bool Unicode { get { return false; } }

        /// <summary>
        /// Open always throws an OracleException here instead of connecting as Devart does.
        /// </summary>
        public void Open()
        {
            throw new OracleException("No Oracle client is installed.", 12154);
        }

        public void Close() { }

        public void Commit() { }

        public void Rollback() { }
    }

    public enum OracleConnectMode { Default, SysDba, SysOper }

    public class OracleHome
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// The Oracle client homes installed (none here).
    /// </summary>
    public class OracleHomeCollection : System.Collections.Generic.List<OracleHome>
    {
        public OracleHome DefaultHome { get { return new OracleHome { Name = string.Empty }; } }
    }

    public class OracleConnectionStringBuilder : System.Data.Common.DbConnectionStringBuilder
    {
        public string Server { get { return Get("Server"); } set { this["Server"] = value; } }
        public string UserId { get { return Get("User Id"); } set { this["User Id"] = value; } }
        public string Password { get { return Get("Password"); } set { this["Password"] = value; } }
        public string Home { get { return Get("Home"); } set { this["Home"] = value; } }
        public OracleConnectMode ConnectMode { get; set; }
        public bool Direct { get; set; }
        public bool Pooling { get; set; }

        private string Get(string key)
        {
            object value;
            return TryGetValue(key, out value) ? (string)value : string.Empty;
        }
    }

    public class OracleException : System.Data.Common.DbException
    {
        public OracleException(string message, int code) : base(message)
        {
            Code = code;
        }

        public int Code { get; private set; }
    }
}
