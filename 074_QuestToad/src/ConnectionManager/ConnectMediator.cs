using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Text;
using System.Security.Cryptography;
using System.Xml;
using System.Security.AccessControl;
using System.Security.Principal;

using Quest.Toad.Db;
using Quest.Toad.Settings;
using Quest.Toad.Notification;
using Quest.Toad.Util;

namespace Quest.Toad.ConnectionManager
{
    /// <summary>
    ///     Class which stores the connection details.
    /// </summary>
    public abstract class ConnectMediator : IConnectMediator
    {
        #region Private Constants

        private const string xmlDateFormat = "MM/dd/yyyy HH:mm:ss:fffffff 'UTC'";
        private const string xmlDateTimeFormat = "yyyy-MM-dd'T'HH:mm:ss.fffffff";

        #endregion

        #region Private Members

        private bool savePassword;
        private bool disconnected;
        private string groupPath;
        private string hostName;
        private string databaseName;
        private string passwordEncrypted;
        private string userName;
        private bool autoCommit;
        private bool connectOnStartup;
        private ConnectMediatorCategory category;
        private Dictionary<string, string> extraParameters = null;
        private DateTime lastConnectionDate;
        private string name;
        private bool useCustomName = false;
        private bool notification = true;
        private bool windowsAuthentication = true;
        private List<string> _filter = new List<string>();
        private bool visible = true;
        #endregion
        #region Protected Members

        /// <summary>
        ///     Abstract accessor method for indicating whether the current connection data is sufficient
        ///     for establishing a connection.
        /// </summary>
        protected abstract bool CanConnectInternal { get; }

        /// <summary>
        /// Allows checking locally for internal class uniqueness.
        /// Called at the END of IsEqual with the argument that is being compared to the "this" object.
        /// </summary>
        protected abstract bool IsEqualInternal(ConnectMediator mediator);

        /// <summary>
        /// Called at the end of the Copy method.
        /// </summary>
        protected abstract void CopyInternal(ConnectMediator source);

        #endregion

    #region Public Static Methods

        /// <summary>
        ///     Factory method for creating an instance of a ConnectMediator instance of type
        ///     (sub)class <i>type</i>.
        /// </summary>
        /// <param name="type">
        ///     The sub(class) of ConnectMediator to instantiate.
        /// </param>
        public static ConnectMediator CreateInstance( Type type )
        {
            // Only strict subclasses are created, so passing typeof(ConnectMediator) itself or an
            // unrelated type returns null rather than throwing.
            if ( type != null && type.IsSubclassOf( typeof( ConnectMediator ) ) )
            {
                return ( ConnectMediator )Activator.CreateInstance( type );
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        ///     Factory method for creating an instance of a ConnectMediator instance of type
        ///     of the specified <i>source</i>.  Copy constructor
        /// </summary>
        public static ConnectMediator CreateInstance( ConnectMediator source )
        {
            if ( source == null )
            {
                return null;
            }

            // Same runtime type as the source, so Copy below passes its type check and copies
            // every field.
            ConnectMediator destination = CreateInstance( source.GetType() );
            destination.Copy( source );
            // A copy starts as never connected, so it sorts as the oldest entry in the history
            // list until it is used.
            destination.lastConnectionDate = DateTime.MinValue; // init for history list sorting
            return destination;
        }

        /// <summary>
        ///     Factory method for creating an instance of a ConnectMediator instance from
        ///     an Xml definition.
        /// </summary>
        public static ConnectMediator CreateInstance( string xml )
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml( xml );

            string providerType = XmlUtil.GetAttribute( doc, "/Connection", "type" );
            // An unknown provider type gives a null type, and the method then returns null instead
            // of a half-filled mediator.
            Type connectMediatorType = Provider.GetConnectMediatorType( providerType );

            ConnectMediator cm = null;
            if ( connectMediatorType != null )
            {
                cm = ConnectMediator.CreateInstance( connectMediatorType );
                // Invalid XML throws from LoadXml before any instance is created.
                cm.Xml = xml;
            }
            return cm;
        }

        #endregion

        #region Constructors

        /// <summary>
        ///     Protected constructor.
        /// </summary>
        protected ConnectMediator()
        {
            Initialize();
            // New connections start with a single "*" filter entry; the copy and XML constructors
            // do not add it.
            _filter.Add("*");
        }

        /// <summary>
        ///     Protected copy constructor.
        /// </summary>
        protected ConnectMediator(ConnectMediator source)
        {
            // Initialize is not called here, so every field not set by Copy keeps its default; if
            // source is null or of another type, the instance stays uninitialized, with a null
            // extraParameters.
            Copy(source);
        }

        /// <summary>
        ///     Protected constructor used when a schema is supplied.
        /// </summary>
        protected ConnectMediator(string xml)
        {
            Initialize();

            if (xml != null && xml.Length != 0)
            {
                Xml = xml;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Initialiase.
        /// </summary>
        private void Initialize()
        {
            // While useCustomName is still false, Name returns DescriptionLong, so this seeds name
            // from the subclass description; the subclass must be able to answer that from a
            // constructor.
            name = Name;
            hostName = HostNameDefault;
            extraParameters = new Dictionary<string, string>();
            
            // A per-provider auto-commit setting in the global settings wins over the provider's
            // own default. InitFromXmlDocument repeats this order when the XML has no autoCommit
            // attribute.
            if (Global.Settings.AutoCommitProviders.ContainsKey(ProviderType))
            {
                autoCommit = (bool)Global.Settings.AutoCommitProviders[ProviderType];
            }
            else
            {
                autoCommit = Provider.Instance(ProviderType).DefaultAutoCommit;
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// True if connection is established on login.
        /// </summary>
        public bool AutoConnect
        {
            get { return connectOnStartup; }
            set { connectOnStartup = value; }
        }

        /// <summary>
        /// True if auto-commit is on, false otherwise. Only valid for connections to a database
        /// supporting transactions; check <see cref="Quest.Toad.Db.Provider.Transactional"/> whether
        /// transactions are supported.
        /// </summary>
        public bool AutoCommit
        {
            get { return autoCommit; }
            set { autoCommit = value; }
        }

        /// <summary>
        /// True if auto-connect is allowed.
        /// </summary>
        public bool CanAutoConnect
        {
            get
            {
                bool isProperty = CanConnect;

                // With a password-based provider, auto-connect also needs a saved password, so the
                // user is never prompted at startup.
                if (isProperty && UsesPassword)
                {
                    if (!SavePassword || Password == null)
                    {
                        return false;
                    }
                }

                return isProperty;
            }
        }

        /// <summary>
        /// True if connection can be established.
        /// </summary>
        public bool CanConnect
        {
            get
            {
                if (string.IsNullOrEmpty(Name))
                {
                    return false;
                }

                return CanConnectInternal;
            }
        }

        /// <summary>
        /// True if connection can be configured.
        /// </summary>
        public virtual bool AllowConfigure
        {
            get { return true; }
            // The base class is always configurable; a subclass must override both accessors to
            // make the flag writable.
            set { throw new NotSupportedException("Override property 'AllowConfigure' to use its setter"); }
        }

        /// <summary>
        /// Database name.
        /// </summary>
        public string Database
        {
            get { return databaseName; }
            set { databaseName = value; }
        }

        /// <summary>
        /// Default back end database name.
        /// </summary>
        public static string DatabaseDefault
        {
            get { return "<" + Global.GetString( typeof( ConnectMediator ), "default" ) + ">"; }
        }

        /// <summary>
        /// Category of the connection.
        /// </summary>
        public ConnectMediatorCategory Category
        {
            get { return category; }
            set { category = value; }
        }

        /// <summary>
        /// Flag indicating whether the current ConnectMediator is licensed.
        /// </summary>
        public virtual bool IsLicensed
        {
            get { return true; }
        }

        /// <summary>
        /// Name of the connection.
        /// </summary>
        public string Name
        {
            get
            {
                if ( useCustomName == false )
                {
                    // Without a custom name, the name is rebuilt from the current connection
                    // details each time, so it follows changes to host, user or database.
                    return DescriptionLong;
                }
                else
                {
                    return name;
                }
            }
            set { name = value; }
        }

        /// <summary>
        /// Flag indicating whether or not the Name has been explicitly set and therefore cannot be built on the fly.
        /// </summary>
        public bool UseCustomName
        {
            get { return useCustomName; }
            set { useCustomName = value; }
        }

        /// <summary>
        /// True if disconnected.
        /// </summary>
        public bool Disconnected
        {
            get { return disconnected; }
            set { disconnected = value; }
        }

        /// <summary>
        /// Extra parameters.
        /// </summary>
        public Dictionary<string, string> ExtraParameters
        {
            get { return extraParameters; }
        }

        /// <summary>
        /// Folder that the connection should be placed in /Production/
        /// </summary>
        public string GroupPath
        {
            get { return groupPath; }
            set { groupPath = value; }
        }

        /// <summary>
        /// Name of the host.
        /// </summary>
        public string HostName
        {
            get { return hostName; }
            set { hostName = value; }
        }

        /// <summary>
        /// Name of the default host.
        /// </summary>
        public virtual string HostNameDefault
        {
            get { return String.Empty; }
        }


        /// <summary>
        /// The date and time of the last connection; <see cref="DateTime.MinValue"/> means never connected.
        /// </summary>
        public DateTime LastConnectionDate
        {
            get { return lastConnectionDate; }
            set { lastConnectionDate = value; }
        }

        /// <summary>
        ///     Gets or sets the state of whether or not the current Connection should
        ///     notify the user on errors or not.
        /// </summary>
        public bool Notification
        {
            get { return notification; }
            set { notification = value; }
        }

        /// <summary>
        /// Shown in explorer tree: default is True
        /// Can set visible to false or Notification to false to disable message popup.
        /// </summary>
        public bool Visible
        {
            get { return visible; }
            // Hiding a connection also turns off its notifications; showing it turns them back on
            // and overwrites any earlier Notification setting.
            set { notification = visible = value; }
        }

        /// <summary>
        /// Encrypted version of the user's password; the setter takes the plain text.
        /// </summary>
        public string Password
        {
            // Returns the encrypted text, not the plain password, so a null check here only tells
            // whether any password is stored.
            get { return passwordEncrypted; }
            set {
                passwordEncrypted = Encryption.Encrypt(value);
            }
        }

        /// <summary>
        /// Flag indicating whether the password should be persisted.
        /// </summary>
        public bool SavePassword
        {
            get { return savePassword; }
            set
            {
                savePassword = value;
                if ( savePassword && Password == null )
                {
                    // Saving with no password stores an encrypted empty string, so CanAutoConnect
                    // and the XML output see a stored value.
                    Password = string.Empty;
                }
            }
        }

        /// <summary>
        /// Real user name used.
        /// </summary>
        /// <remarks>
        /// This will make a difference if WindowsAuthentication is true.
        /// </remarks>
        private string cachedUserName;
        public virtual string TrueUserName
        {
            get 
            {
                // With Windows authentication, the current Windows identity is read once and
                // cached for the life of this instance, and the stored UserName is ignored.
                if( windowsAuthentication )
                {
                    if( cachedUserName == null )
                    cachedUserName = WindowsIdentity.GetCurrent().Name;
                    return cachedUserName;
                }
                return userName;
            }
        }

        /// <summary>
        /// Name of the current user.
        /// </summary>
        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        /// <summary>
        /// True if current user name will be taken from windows login.
        /// </summary>
        public bool WindowsAuthentication
        {
            get { return windowsAuthentication; }
            set { windowsAuthentication = value; }
        }

        /// <summary>
        /// Xml definition of the connection.
        /// </summary>
        public string Xml
        {
            get
            {
                // Rebuilt on every read, so each call serializes the current state afresh.
                return GenerateXmlDocument().InnerXml;
            }
            set
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml( value );
                InitFromXmlDocument( doc );
            }
        }

        /// <summary>
        /// Xml definition of the connection.
        /// </summary>
        public XmlDocument XmlDocument
        {
            get
            {
                return GenerateXmlDocument();
            }
            set
            {
                InitFromXmlDocument( value );
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// For DDL Trigger connection class validation
        /// </summary>
        public List<string> Filter
        {
            get { return _filter; }
            set { _filter = value; }
        }

        /// <summary>
        /// Generates an Xml representation of current connection.
        /// </summary>
        protected virtual XmlDocument GenerateXmlDocument()
        {
            XmlDocument doc = new XmlDocument();

            XmlElement root = doc.CreateElement( "Connection" );
            doc.AppendChild( root );

            XmlUtil.SetAttribute( root, "type", ProviderType );
            XmlUtil.SetAttribute( root, "autoCommit", autoCommit.ToString() );

            // The Name element is only stored when a custom name is used.
            if (UseCustomName)
            {
                // Without this element, loading rebuilds the name from the description instead of
                // fixing it.
                XmlUtil.SetElement( root, "Name", Name );
            }
                
            XmlUtil.SetElement( root, "Path", groupPath );
            XmlUtil.SetElement( root, "AutoConnect", connectOnStartup.ToString( CultureInfo.InvariantCulture ) );
            XmlUtil.SetElement( root, "Database", databaseName );
            XmlUtil.SetElement( root, "Host", hostName );
            XmlUtil.SetElement( root, "User", userName );
            if ( category != null )
            {
                XmlUtil.SetElement( root, "Category", category.ToString() );
            }

            // The password is written only when the provider uses one and the user chose to save
            // it, and it stays in its encrypted form.
            if ( UsesPassword && savePassword )
            {
                XmlUtil.SetElement( root, "Password", passwordEncrypted );
            }

            XmlUtil.SetElement( root, "WinAuth", windowsAuthentication.ToString( CultureInfo.InvariantCulture ) );

            // Extra parameters
            foreach ( KeyValuePair<string, string> param in extraParameters )
            {
                XmlElement paramNode = doc.CreateElement( "Entry" );
                paramNode.SetAttribute( "Key", param.Key );
                paramNode.SetAttribute( "Value", param.Value );
                root.AppendChild( paramNode );
            }

            // Written in the ISO-like format; loading still accepts the older date format as a
            // fallback.
            XmlUtil.SetElement( root, "LastConnectionDate", lastConnectionDate.ToString( xmlDateTimeFormat, DateTimeFormatInfo.InvariantInfo ) );

            return doc;
        }

        

        protected virtual void InitFromXmlDocument( XmlDocument doc )
        {
            string type = XmlUtil.GetAttribute( doc, "/Connection", "type" );

            CompareInfo myComp = CultureInfo.InvariantCulture.CompareInfo;
            // A case-insensitive substring match, not equality: "sql" in the XML would match a
            // provider type that contains it. XML for a non-matching provider leaves the instance
            // unchanged.
            Boolean bIgnoreCaseForCompare = (myComp.IndexOf(type, ProviderType, CompareOptions.IgnoreCase) != -1);

            if ( bIgnoreCaseForCompare )
            {
                XmlUtil.TryGetElement( doc, "//Path", ref groupPath );
                if ( groupPath == null )
                {
                    // Connections with no stored folder go into a folder named after the
                    // provider's display name.
                    groupPath = Provider.Instance( ProviderType ).DisplayName;
                }
                else
                {
                    // Older saved paths used "SqlServer"; they are renamed so they match the
                    // current folder name.
                    groupPath = groupPath.Replace( "SqlServer", "SQL Server" );
                }

                XmlUtil.TryGetElement( doc, "//Host", ref hostName );
                if ( hostName == null )
                {
                    hostName = HostNameDefault;
                }

                XmlUtil.TryGetElement( doc, "//Database", ref databaseName );
                XmlUtil.TryGetElement( doc, "//WinAuth", ref windowsAuthentication );
                XmlUtil.TryGetElement( doc, "//User", ref userName );
                XmlUtil.TryGetElement( doc, "//AutoConnect", ref connectOnStartup );


                string connectMediatorCategoryText = null;
                if ( XmlUtil.TryGetElement( doc, "//Category", ref connectMediatorCategoryText ) )
                {
                    category = new ConnectMediatorCategory( connectMediatorCategoryText );
                }
                else
                {
                    // Clears any earlier category, so reloading XML without one does not keep a
                    // stale value.
                    category = null;
                }

                if ( extraParameters == null )
                {
                    extraParameters = new Dictionary<string, string>();
                }
                else
                {
                    extraParameters.Clear();
                }

                foreach ( XmlElement entry in doc.SelectNodes( "//Entry" ) )
                {
                    // A duplicate Key in the XML makes Add throw, and loading stops partway
                    // through.
                    extraParameters.Add( entry.GetAttribute( "Key" ), entry.GetAttribute( "Value" ) );
                }

                // Detect autocommit
                string autoCommitString = null;
                if ( XmlUtil.TryGetAttribute( doc, "/Connection", "autoCommit", ref autoCommitString ) )
                {
                    XmlUtil.StringToBoolean( autoCommitString, ref autoCommit );
                }
                else if ( Global.Settings.AutoCommitProviders.ContainsKey( ProviderType ) )
                {
                    autoCommit = ( bool )Global.Settings.AutoCommitProviders[ProviderType];
                }
                else
                {
                    autoCommit = Provider.Instance( ProviderType ).DefaultAutoCommit;
                }
                
                // Should be Encrypted
                string plainTextString = null;
                XmlUtil.TryGetAttribute( doc, "//Password", "plainText", ref plainTextString );

                bool plainText = false;
                XmlUtil.StringToBoolean( plainTextString, ref plainText );

                string passwordString = null;
                XmlUtil.TryGetElement( doc, "//Password", ref passwordString );

                if ( plainText )
                {
                    passwordEncrypted = Encryption.Encrypt( passwordString, Encryption.ObfuscationCryptoProvider() );
                }
                else
                {
                    passwordEncrypted = passwordString;
                }

                if ( passwordEncrypted != null )
                {
                    // Any stored password turns saving on. It is never turned off here, so
                    // reloading keeps an earlier true value.
                    savePassword = true;
                }

                string dateTime = null;
                if ( XmlUtil.TryGetElement( doc, "//LastConnectionDate", ref dateTime ) )
                {
                    // Tries the current format first, then the older one; if both fail,
                    // TryParseExact leaves the date at DateTime.MinValue, meaning never connected.
                    if ( !DateTime.TryParseExact( dateTime, xmlDateTimeFormat, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out lastConnectionDate ) )
                    {
                        DateTime.TryParseExact( dateTime, xmlDateFormat, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out lastConnectionDate );
                    }                    
                }

                // useCustomName is still the earlier value here. The next line then replaces name
                // only when a Name element exists, and sets the flag from whether one was found.
                this.name = Name;
                this.useCustomName = XmlUtil.TryGetElement(doc, "//Name", ref name );
            }
        }

        /// <summary>
        ///     Returns the type that should be used to connect to the database
        /// </summary>
        public virtual Type GetInternalType()
        {
            return GetType();
        }

        /// <summary>
        /// Convert a password from one crypto provider to another.
        /// </summary>
        /// <param name="fromDes">Original cryptographic service provider.</param>
        /// <param name="toDes">New cryptographic service provider.</param>
        public virtual void ConvertPassword( SymmetricAlgorithm fromDes, SymmetricAlgorithm toDes )
        {
            if ( toDes == null )
            {
                // With no target provider, a password cannot be stored, so the password and the
                // save flag are both dropped.
                passwordEncrypted = null;
                savePassword = false;
                return;
            }

            if ( savePassword )
            {
                try
                {
                    passwordEncrypted = Encryption.Encrypt(Encryption.Decrypt(passwordEncrypted, fromDes), toDes );
                }
                catch(CryptographicException e)
                {
                    // A password that cannot be decrypted is discarded and reported, rather than
                    // failing the whole conversion.
                    passwordEncrypted = null;
                    savePassword = false;
                    NotificationManager.PreProcessException(e);
                    OutputEventArgs.OutputCategory cat = new OutputEventArgs.OutputCategory("ConnectMediator");
                    NotificationManager.SendOutput(this, cat, Global.GetString(typeof(ConnectMediator), "{0}: Unable to decrypt password for {1}, setting it to null.", e.Message, Name));
                }
            }
        }


        /// <summary>
        ///  Checks for internal and common class uniqueness.  Call this method AFTER all local checks.
        /// </summary>
        public bool IsEqual(ConnectMediator mediator, bool ignorePath )
        {
            if ( mediator == null )
            {
                return false;
            }

            if ( GetType() != mediator.GetType() )
            {
                return false;
            }

            if ( !ignorePath )
            {
                // A null path on this side is never equal, even when the other path is null too.
                if ( GroupPath == null || !GroupPath.Equals(mediator.GroupPath, StringComparison.Ordinal ) )
                    {
                    return false;
                }
            }

            // Compares the effective Name, which may be built from DescriptionLong; case matters.
            if ( !Name.Equals( mediator.Name, StringComparison.Ordinal ) )
            {
                return false;
            }

            return IsEqualInternal( mediator );
        }

        bool IConnectMediator.IsEqual(IConnectMediator mediator)
        {
            // Throws InvalidCastException if the argument is a different IConnectMediator
            // implementation.
            return this.IsEqual((ConnectMediator)mediator, false);
        }

        /// <summary>
        /// This method is less strict about checking the equality of two connections mediators.
        /// </summary>
        /// <param name="mediator">connection mediator to check for the similarity to.</param>
        public virtual bool IsSimilar( ConnectMediator mediator )
        {
            return false;
        }

        /// <summary>
        /// Copies the state of another connect mediator into this one.
        /// </summary>
        public void Copy( ConnectMediator source )
        {
            // Copying from null, from itself or from another subclass does nothing at all.
            if ( source != null && source != this && source.GetType() == GetType() )
            {
                connectOnStartup = source.connectOnStartup;
                databaseName = source.databaseName;
                disconnected = source.disconnected;
                groupPath = source.groupPath;
                hostName = source.hostName;
                lastConnectionDate = source.lastConnectionDate;
                name = source.name;
                useCustomName = source.useCustomName;
                notification = source.notification;
                passwordEncrypted = source.passwordEncrypted;
                savePassword = source.savePassword;
                userName = source.userName;
                windowsAuthentication = source.windowsAuthentication;

                // New dictionary and category objects, so later edits to the copy never change the
                // source.
                extraParameters = new Dictionary<string, string>();
                autoCommit = source.autoCommit;
                category = source.category == null ? null : new ConnectMediatorCategory( source.category.ToString() );
                foreach ( KeyValuePair<string, string> param in source.extraParameters )
                {
                    extraParameters.Add( param.Key, param.Value );
                }

                CopyInternal(source);
            }
        }

        /// <summary>
        /// Converts a path into a StringCollection.
        /// </summary>
        public static StringCollection PathToCollection( string path )
        {
            StringCollection collection = new StringCollection();

            if ( path != null && path.Length > 0 )
            {
                string szSeperator = "\\";
                // Splits on backslash; empty segments are kept, so "\\A" gives "" and "A".
                string[] paths = path.Split( szSeperator.ToCharArray() );
                if ( paths.Length > 0 )
                {
                    collection.AddRange( paths );
                }
            }
            return collection;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        public override string ToString()
        {
            return DescriptionLong;
        }

        #endregion

        public override int GetHashCode()
        {
            // Database, user and host ignore case, and the provider type does not, so connections
            // differing only in case hash the same.
            int hash = int.MaxValue;
            if ( databaseName != null ) hash ^= databaseName.ToLowerInvariant().GetHashCode();
            if ( userName != null ) hash ^= userName.ToLowerInvariant().GetHashCode();
            if ( hostName != null ) hash ^= hostName.ToLowerInvariant().GetHashCode();
            if ( ProviderType != null ) hash ^= ProviderType.GetHashCode();

            return hash;
        }
        public override bool Equals(object obj)
        {
            if ( obj == null || obj.GetType() != GetType() ) return false;

            int h1 = GetHashCode();
            int h2 = obj.GetHashCode();

            // Different hashes mean different connections; equal hashes are checked field by field
            // with the same case rules as GetHashCode.
            if ( h1 != h2 ) return false;

            ConnectMediator other = ( ConnectMediator )obj;
            return SameIgnoringCase( databaseName, other.databaseName )
                && SameIgnoringCase( userName, other.userName )
                && SameIgnoringCase( hostName, other.hostName )
                && string.Equals( ProviderType, other.ProviderType, StringComparison.Ordinal );
        }

        private static bool SameIgnoringCase( string a, string b )
        {
            if ( a == null || b == null ) return a == b;
            return string.Equals( a.ToLowerInvariant(), b.ToLowerInvariant(), StringComparison.Ordinal );
        }

        #region Public Abstract Methods
        /// <summary>
        ///     Long description of the connection.
        /// </summary>
        public abstract string DescriptionLong { get; }
        /// <summary>
        ///     Short description of the connection.
        /// </summary>
        public abstract string DescriptionShort { get; }
        /// <summary>
        ///     Provider type of the connection.
        /// </summary>
        public abstract string ProviderType { get; }
        /// <summary>
        ///     True if the connection uses a password.
        /// </summary>
        public abstract bool UsesPassword { get; }

        #endregion



    }
}
