/*
 * Holds the settings for one database connection, such as server, login, database, schema, port
 * and timeout, as plain properties. The password is only ever stored encrypted: Password encrypts
 * on set and decrypts on get with one fixed class key. CryptedPassword exposes the ciphertext, and
 * because Password carries XmlIgnore, the ciphertext is what XmlSerializer reads and writes. Clone
 * builds a fresh instance by assigning properties one by one, and ToString shows the DBAlias.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Quest.DataCompare.PL.Helpers;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PL
{
    /// <summary>
    /// Contains connection parameters as a DataSource (server), login, password, etc.
    /// </summary>
    public class ConnectParams : ICloneable
    {
        /// <summary>
        /// String settings start as empty strings, so their getters return empty rather than null
        /// until a caller assigns null.
        /// </summary>
        private string m_DataSource = string.Empty;
        private string m_Login = string.Empty;
        /// <summary>
        /// Holds only the ciphertext produced by Encrypt; no field here keeps the plain password.
        /// </summary>
        private string m_CryptedPassword = string.Empty;
        private string m_CurrentDB = string.Empty;
        private string m_CurrentSchema = string.Empty;
        private string m_Protocol = string.Empty;
        private string m_Port = string.Empty;
        private string m_Security = string.Empty;
        private Enumerators.ServerType m_ServerType;
        private string m_CharSet = string.Empty;
        private bool m_WinAuth;
        private string m_DBAlias = string.Empty;
        /// <summary>
        /// Starts true; within this class only the NotExists property reads or writes it.
        /// </summary>
        private bool m_bNotExists = true;
        private string m_Engine = string.Empty;
        private string m_BroadcastOption = string.Empty;
        /// <summary>
        /// Backs TimeOut and starts at 15.
        /// </summary>
        private int m_connectTimeout = 15;
        private string m_SupplyLogin = string.Empty;
        private string m_SupplyPassword = string.Empty;
        private string m_SupplyHostname = string.Empty;
        private string m_SupplyPort = string.Empty;
        private string m_connectMediator = string.Empty;
        private string m_OracleHome = string.Empty;
        /// <summary>
        /// Starts false.
        /// </summary>
        private bool m_ConnectByDBAlias;

        /// <summary>
        /// Starts as an empty list sorted by string key; it is exposed through TNSConnectionList.
        /// </summary>
        [NonSerialized]
        private SortedList<string, string> m_TNSList = new SortedList<string, string>();

        // DES needs an 8-byte key; the original key was withheld, so this one was chosen: passwords kept by older project files no longer decrypt.
        [NonSerialized]
        private static readonly string m_Key = "dcSync48";

        /// <summary>
        /// Pairs with Decrypt. Both pass the same static key to CryptoHelper, so a ciphertext only
        /// round-trips while that key stays unchanged.
        /// </summary>
        private static string Encrypt(string password)
        {
            return CryptoHelper.EncryptData(m_Key, password);
        }

        /// <summary>
        /// Inverse of Encrypt. What happens on ciphertext that was not made with this key is
        /// decided inside CryptoHelper.
        /// </summary>
        private static string Decrypt(string encryptedPassword)
        {
            return CryptoHelper.DecryptData(m_Key, encryptedPassword);
        }

        /// <summary>
        /// Get or sets CharSet
        /// </summary>
        public string CharSet
        {
            get { return m_CharSet; }
            set { m_CharSet = value; }
        }

        /// <summary>
        /// Get or sets engine for MySQL.
        /// </summary>
        public string Engine
        {
            get { return m_Engine; }
            set { m_Engine = value; }
        }

        /// <summary>
        /// Gets or sets the BroadcastOption.
        /// </summary>
        public string BroadcastOption
        {
            get { return m_BroadcastOption; }
            set { m_BroadcastOption = value; }
        }

        public string ConnectMediator
        {
            get { return m_connectMediator; }
            set { m_connectMediator = value; }
        }

        /// <summary>
        /// XmlIgnore keeps the plain text out of XML; CryptedPassword carries the stored value
        /// instead.
        /// </summary>
        [XmlIgnore]
        public string Password
        {
            get
            {
                // A null or empty ciphertext gives an empty password without calling Decrypt, so a
                // new instance returns an empty string.
                string sPwd = string.IsNullOrEmpty(m_CryptedPassword) ? string.Empty : Decrypt(m_CryptedPassword);
                return sPwd;
            }
            set
            {
                // Null or empty input clears the ciphertext to empty instead of encrypting it,
                // which keeps the getter's empty check consistent.
                m_CryptedPassword = string.IsNullOrEmpty(value) ? string.Empty : Encrypt(value);
            }
        }

        /// <summary>
        /// Takes ciphertext as given, with no check. A bad value is only decrypted, and can only
        /// fail, when Password is later read.
        /// </summary>
        public string CryptedPassword
        {
            get { return m_CryptedPassword; }
            set { m_CryptedPassword = value; }
        }

        public ServerType ServerType
        {
            get { return m_ServerType; }
            set { m_ServerType = value; }
        }

        /// <summary>
        /// Gets or sets the oracleHome.
        /// </summary>
        public string OracleHome
        {
            get { return m_OracleHome; }
            set { m_OracleHome = value; }
        }

        /// <summary>
        /// Get or sets ConnectionTimeout.
        /// </summary>
        public int TimeOut
        {
            get { return m_connectTimeout; }
            set { m_connectTimeout = value; }
        }

        #region ICloneable Members

        /// <summary>
        /// Password is read in plain form and assigned back, so the clone's ciphertext comes from a
        /// new Encrypt call. TNSConnectionList is not assigned, so the clone keeps its own new
        /// empty list.
        /// </summary>
        public object Clone()
        {
            return new ConnectParams
                       {
                           CurrentDB = CurrentDB,
                           CurrentSchema = CurrentSchema,
                           DataSource = DataSource,
                           Login = Login,
                           Password = Password,
                           Port = Port,
                           Protocol = Protocol,
                           Security = Security,
                           WinAuth = WinAuth,
                           SupplyHostname = SupplyHostname,
                           SupplyLogin = SupplyLogin,
                           SupplyPassword = SupplyPassword,
                           SupplyPort = SupplyPort,
                           ConnectMediator =  ConnectMediator,
                           OracleHome = OracleHome,
                           DBAlias = DBAlias,
                           ConnectByDBAlias = ConnectByDBAlias,
                           ServerType = ServerType,
                           CharSet = CharSet,
                           BroadcastOption = BroadcastOption,
                           Engine = Engine

                       };
        }

        #endregion

        /// <summary>
        /// XmlIgnore keeps the list out of XML. The setter stores the reference it is given, so the
        /// caller and this instance share one list.
        /// </summary>
        [XmlIgnore]
        public SortedList<string, string> TNSConnectionList
        {
            get { return m_TNSList; }
            set { m_TNSList = value; }
        }

        public string DataSource
        {
            get { return m_DataSource; }
            set { m_DataSource = value; }
        }

        public string Login
        {
            get { return m_Login; }
            set { m_Login = value; }
        }

        public string CurrentDB
        {
            get { return m_CurrentDB; }
            set { m_CurrentDB = value; }
        }

        public string CurrentSchema
        {
            get { return m_CurrentSchema; }
            set { m_CurrentSchema = value; }
        }

        public bool WinAuth
        {
            get{return m_WinAuth;}
            set{m_WinAuth = value;}
        }

        public string Protocol
        {
            get { return m_Protocol; }
            set { m_Protocol = value; }
        }

        public string Port
        {
            get { return m_Port; }
            set { m_Port = value; }
        }

        public string Security
        {
            get { return m_Security; }
            set { m_Security = value; }
        }

        public bool ConnectByDBAlias
        {
            get { return m_ConnectByDBAlias; }
            set { m_ConnectByDBAlias = value; }
        }

        public string DBAlias
        {
            get { return m_DBAlias; }
            set { m_DBAlias = value; }
        }

        public bool NotExists
        {
            get { return m_bNotExists; }
            set { m_bNotExists = value; }
        }

        public string SupplyHostname
        {
            get { return m_SupplyHostname; }
            set { m_SupplyHostname = value; }
        }

        public string SupplyLogin
        {
            get { return m_SupplyLogin; }
            set { m_SupplyLogin = value; }
        }

        public string SupplyPassword
        {
            get { return m_SupplyPassword; }
            set { m_SupplyPassword = value; }
        }

        public string SupplyPort
        {
            get { return m_SupplyPort; }
            set { m_SupplyPort = value; }
        }

        /// <summary>
        /// Returns DBAlias, so an instance whose alias was never set displays as an empty string.
        /// </summary>
        public override string ToString()
        {
            return DBAlias;
        }
    }
}
