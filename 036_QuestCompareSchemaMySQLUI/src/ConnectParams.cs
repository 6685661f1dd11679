/*
 * Holds the settings for one MySQL server connection and converts them to and from
 * ConnectionOptions. The two static Assign overloads copy the same fields in opposite directions,
 * and AssignFrom and ConvertToConnectionOptions wrap them. The password is stored only as
 * encrypted text in CryptedPassword: the Password property encrypts on set and decrypts on get
 * with Options.Key, and it is left out of XML serialization. Clones are deep copies made by binary
 * serialization, which the Serializable attribute permits.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Quest.Compare.General.Sys;
using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Compare.Schema.MySQL.DBModel;

namespace Quest.Compare.Schema.MySQL.UI
{
    /// <summary>
    /// Data structure that contains connection parameters to a DB server.
    /// </summary>
    [Serializable]
    public class ConnectParams : System.ICloneable
    {
        /// <summary>
        /// Get protocol type objects
        /// </summary>
        public static System.Collections.Generic.IList<int> GetSupportedProtocolTypes()
        {
            // Returns the six protocol values as ints. An int array implements IList<int> but has
            // a fixed size, so Add or Remove on the result throws NotSupportedException.
            return new int[] {
                (int)MySqlProtocolType.TCP,
                (int)MySqlProtocolType.PIPE,
                (int)MySqlProtocolType.SHAREDMEM,
                (int)MySqlProtocolType.MEMORY,
                (int)MySqlProtocolType.SSL,
                (int)MySqlProtocolType.NAMEDPIPES
            };
        } // GetSupportedProtocolTypes

        /// <summary>
        /// Produce a deep clone
        /// </summary>
        public static ConnectParams CloneDeep(ConnectParams connectParams)
        {
            // The copy is produced by BinarySerializer and covers every field, including
            // CryptedPassword and the connection name.
            return BinarySerializer.Clone<ConnectParams>(connectParams);
        }

        /// <summary>
        /// Copy connection parameters into connection options
        /// </summary>
        public static void Assign(
            ConnectParams connectParamsFrom,
            ref ConnectionOptions connectionOptionsTo)
        {
            // The field names differ between the two types: Host maps to DataSource, User to Login
            // and Database to CurrentDB.
            connectionOptionsTo.DataSource = connectParamsFrom.Host;
            connectionOptionsTo.Login = connectParamsFrom.User;
            // Reading goes through the Password getter, so the target receives decrypted text, or
            // an empty string if decryption failed.
            connectionOptionsTo.Password = connectParamsFrom.Password;

            connectionOptionsTo.CurrentDB = connectParamsFrom.Database;

            connectionOptionsTo.Protocol = connectParamsFrom.Protocol;

            connectionOptionsTo.Port = connectParamsFrom.Port;
            connectionOptionsTo.Timeout = connectParamsFrom.Timeout;
            connectionOptionsTo.Security = connectParamsFrom.Security;

            // Supply values, IsFake and Path are copied as they stand, with no checks.
            connectionOptionsTo.SupplyHostname = connectParamsFrom.SupplyHostname;
            connectionOptionsTo.SupplyLogin = connectParamsFrom.SupplyLogin;
            connectionOptionsTo.SupplyPassword = connectParamsFrom.SupplyPassword;
            connectionOptionsTo.SupplyPort = connectParamsFrom.SupplyPort;
            connectionOptionsTo.IsFake = connectParamsFrom.IsFake;

            connectionOptionsTo.Path = connectParamsFrom.Path;
        }


        /// <summary>
        /// Copy connection options into connection parameters
        /// </summary>
        public static void Assign(
            ConnectionOptions connectionOptionsFrom,
            ConnectParams connectParamsTo )
        {
            // Mirrors the other Assign overload field for field, so a change to one mapping needs
            // the matching change in both.
            connectParamsTo.Host = connectionOptionsFrom.DataSource;
            connectParamsTo.User = connectionOptionsFrom.Login;
            // Writing goes through the Password setter, which encrypts the incoming text into
            // CryptedPassword; if encryption throws, CryptedPassword becomes empty.
            connectParamsTo.Password = connectionOptionsFrom.Password;

            connectParamsTo.Database = connectionOptionsFrom.CurrentDB;

            connectParamsTo.Protocol = connectionOptionsFrom.Protocol;

            connectParamsTo.Port = connectionOptionsFrom.Port;
            connectParamsTo.Timeout = connectionOptionsFrom.Timeout;
            connectParamsTo.Security = connectionOptionsFrom.Security;

            connectParamsTo.SupplyHostname = connectionOptionsFrom.SupplyHostname;
            connectParamsTo.SupplyLogin = connectionOptionsFrom.SupplyLogin;
            connectParamsTo.SupplyPassword = connectionOptionsFrom.SupplyPassword;
            connectParamsTo.SupplyPort = connectionOptionsFrom.SupplyPort;
            connectParamsTo.IsFake = connectionOptionsFrom.IsFake;

            connectParamsTo.Path = connectionOptionsFrom.Path;
        }

        /// <summary>
        /// Assign from connection options
        /// </summary>
        public void AssignFrom(ConnectionOptions connectionOptions)
        {
            // Every mapped field of this instance is overwritten, including with null when the
            // source field is null.
            Assign(connectionOptions, this);
        }


        /// <summary>
        /// Convert to connection options
        /// </summary>
        public ConnectionOptions ConvertToConnectionOptions()
        {
            ConnectionOptions connectionOptions = new ConnectionOptions();
            // The new options object starts from its own defaults, and every field that Assign
            // maps is then overwritten from this instance.
            Assign(this, ref connectionOptions);

            return connectionOptions;
        }

        /// <summary>
        /// ToString
        /// </summary>
        public override string ToString()
        {
            // Returns Host when no explicit ConnectionName has been set.
            return this.ConnectionName;
        }
        #region Implementation of ICloneable

        public object Clone()
        {
            // ICloneable leaves the depth of the copy open; here it is always the full
            // serialization copy.
            ConnectParams nparams = CloneDeep(this);
            return nparams;
        }

        #endregion

        /// <summary>
        /// Construct an empty connection
        /// </summary>
        public ConnectParams()
        {
            // Defaults for a new connection are TCP as its script string, port 3306 (the usual
            // MySQL port), a timeout of 15 and security "none". Host, User, Database, Path and the
            // Supply fields stay null.
            Protocol = AttributesUtils.GetScriptString(MySqlProtocolType.TCP);
            Port = "3306";
            Timeout = 15;
            Security = "none";
        }

        private string m_Host;

        public string Host
        {
            get
            {
                return m_Host;
            }

            set
            {
                // The inequality check turns assigning the same value into a no-op. Most of the
                // other properties follow the same pattern.
                if (m_Host != value)
                {
                    m_Host = value;
                }
            }
        }

        private string m_User;

        public string User
        {
            get
            {
                return m_User;
            }

            set
            {
                if (m_User != value)
                {
                    m_User = value;
                }
            }
        }


        private string m_Database;

        public string Database
        {
            get
            {
                return m_Database;
            }

            set
            {
                if (m_Database != value)
                {
                    m_Database = value;
                }
            }
        }

        private string m_Protocol;

        public string Protocol
        {
            get
            {
                return m_Protocol;
            }

            set
            {
                if (m_Protocol != value)
                {
                    m_Protocol = value;
                }
            }
        }

        private string m_Port;

        public string Port
        {
            get
            {
                return m_Port;
            }

            set
            {
                if (m_Port != value)
                {
                    m_Port = value;
                }
            }
        }

        private int m_Timeout;

        public int Timeout
        {
            get
            {
                return m_Timeout;
            }

            set
            {
                if (m_Timeout != value)
                {
                    m_Timeout = value;
                }
            }
        }

        private string m_Security;

        public string Security
        {
            get
            {
                return m_Security;
            }

            set
            {
                if (m_Security != value)
                {
                    m_Security = value;
                }
            }
        }

        /// <summary>
        /// XmlSerializer skips this property, so an XML copy carries only the public
        /// CryptedPassword text.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string Password
        {
            get
            {
                try
                {
                    // Only an exact empty string short-circuits. A null CryptedPassword, as on a
                    // new instance, is passed on to DecryptData.
                    if (string.Empty == this.CryptedPassword)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        return CryptoHelper.DecryptData(Options.Key, this.CryptedPassword);
                    }
                }
                catch
                {
                    // Any decryption error is swallowed and reads as an empty password, so callers
                    // cannot tell a failure apart from having no password.
                    return string.Empty;
                }
            }

            set
            {
                try
                {
                    // Every assignment re-encrypts, including an empty or null value; unlike the
                    // other properties, there is no equality check.
                    this.CryptedPassword = CryptoHelper.EncryptData(Options.Key, value);
                }
                catch
                {                
                    // On failure the stored password is cleared rather than left holding the
                    // previous value.
                    this.CryptedPassword = string.Empty;
                }
            }
        }

        private string m_CryptedPassword;

        public string CryptedPassword
        {
            // DebuggerStepThrough makes the debugger step over these simple accessors.
            [DebuggerStepThrough]
            get { return m_CryptedPassword; }
            [DebuggerStepThrough]
            set { m_CryptedPassword = value; }
        }

        private string m_SupplyHostname;

        public string SupplyHostname
        {
            [DebuggerStepThrough]
            get { return m_SupplyHostname; }
            [DebuggerStepThrough]
            set { m_SupplyHostname = value; }
        }

        private string m_SupplyLogin;

        public string SupplyLogin
        {
            [DebuggerStepThrough]
            get { return m_SupplyLogin; }
            [DebuggerStepThrough]
            set { m_SupplyLogin = value; }
        }

        private string m_SupplyPassword;

        public string SupplyPassword
        {
            [DebuggerStepThrough]
            get { return m_SupplyPassword; }
            [DebuggerStepThrough]
            set { m_SupplyPassword = value; }
        }

        private string m_SupplyPort;

        public string SupplyPort
        {
            [DebuggerStepThrough]
            get { return m_SupplyPort; }
            [DebuggerStepThrough]
            set { m_SupplyPort = value; }
        }

        private bool m_IsFake;

        public bool IsFake
        {
            get { return m_IsFake; }
            set
            {
                if (m_IsFake != value)
                {
                    m_IsFake = value;
                }
            }
        }


        private string m_Path;

        public string Path
        {
            get { return m_Path; }

            set
            {
                if (m_Path != value)
                    m_Path = value;
            }
        }

        /// <summary>
        /// Null means no explicit name has been set, and the getter then reports Host.
        /// </summary>
        private string m_sConnectionName = null;

        public string ConnectionName
        {
            get
            {
                if (m_sConnectionName == null)
                {
                    // For example, with Host "db1" and no name set, both ConnectionName and
                    // ToString return "db1". Setting the name back to null restores this fallback,
                    // while an empty string is kept as a name.
                    return this.Host;
                }

                return m_sConnectionName;
            }

            [DebuggerStepThrough]
            set { m_sConnectionName = value; }
        }

    }


}
