/*
 * Turns address strings into typed objects. The scheme part of an address picks a handler, and
 * that handler builds the object, resolving a database connection first when it needs one.
 * Handlers are read once into a shared static dictionary from the facility factory under
 * "/Scheme". The scheme name, facility and registry checks all find their entry in that dictionary
 * by matching the runtime type. Instance methods build quoted or unquoted object names from a
 * parsed address and its connection's capabilities, and static wrappers find the handler from the
 * address's scheme and delegate to it. A helper class writes and deletes the URL protocol keys
 * under HKEY_CLASSES_ROOT that point the running executable at such addresses.
 */
namespace Quest.Toad.Trl
{
    using Microsoft.Win32;
    using Quest.Toad;
    using Quest.Toad.ConnectionManager;
    using Quest.Toad.Db;
    using Quest.Toad.Exceptions;
    using Quest.Toad.Grouping;
    using Quest.Toad.Notification;
    using Quest.Toad.Spotlight;
    using Quest.Toad.Util;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using System.Xml;

    /// <summary>
    /// Per-platform handler base: subclasses supply quoting, unquoting and type name resolution,
    /// and SchemeHandler hands out the facility's instance for each scheme name.
    /// </summary>
    public abstract class TrlScheme : ITrlScheme, ISpotlightLauncher
    {
        /// <summary>
        /// Facility factory path read by the static constructor; every facility found there becomes
        /// a scheme handler keyed by its Name.
        /// </summary>
        private const string facilityPath = "/Scheme";
        /// <summary>
        /// Insight template cached per instance on the first CodeInsight call and shared by later
        /// calls; set back to null when loading fails so the next call tries again.
        /// </summary>
        private XmlDocument doc;
        /// <summary>
        /// Shared scheme name to facility map, filled once by the static constructor and read by
        /// SchemeHandler, SchemeLoaded, Schemes, Facility and SchemeName.
        /// </summary>
        private static readonly Dictionary<string, Facility> handlers = new Dictionary<string, Facility>();

        static TrlScheme()
        {
            foreach (Facility facility in FacilityFactory.GetFacilities(facilityPath))
            {
                // Assigning through the indexer means a later facility with the same name replaces
                // an earlier one instead of throwing.
                handlers[facility.Name] = facility;
            }
        }

        public TrlScheme()
        {
            // Each instance subscribes on construction; the only matching RemoveSubscriber is in
            // the finalizer.
            NotificationManager.AddSubscriber(this);
        }

        public abstract ITrl ImplementTrl(string trl, IConnection conn);

        /// <summary>
        /// The base returns null, and the CreateTrl overloads taking a type and names pass that
        /// result straight back, so they yield null unless a subclass overrides this.
        /// </summary>
        public virtual ITrl ImplementTrl(string type, string dbName, string objName, string dbOwner, string objOwner, IConnection conn)
        {
            return null;
        }

        /// <summary>
        /// Uses the object's own Clone when it has one; otherwise rebuilds from its Location on the
        /// same connection, which repeats the scheme lookup in CreateTrl(string, IConnection).
        /// </summary>
        public static ITrl CloneTrl(ITrl dt)
        {
            ICloneable cloneable = dt as ICloneable;
            if (cloneable != null)
            {
                return (ITrl)cloneable.Clone();
            }
            return CreateTrl(dt.Location, dt.Connection);
        }

        /// <summary>
        /// Two objects count as equal when BindVariables.Context gives equal results for both; the
        /// objects themselves are never compared.
        /// </summary>
        public static bool CompareObjects(ITrl trl1, ITrl trl2)
        {
            return (BindVariables.Context(trl1) == BindVariables.Context(trl2));
        }

        /// <summary>
        /// Null or empty gives an empty BaseTrl with no connection, "dummy" gives a plain BaseTrl,
        /// and any other unregistered scheme makes SchemeHandler throw.
        /// </summary>
        public static ITrl CreateTrl(string trl)
        {
            if (string.IsNullOrEmpty(trl))
            {
                return new BaseTrl(string.Empty);
            }
            TrlScheme scheme = SchemeHandler(Quest.Toad.Trl.TrlParser.GetScheme(trl));
            if (scheme == null)
            {
                return new BaseTrl(trl);
            }
            // allowOpen is false here, so no new connection is opened; if no existing one matches,
            // ResolveConnection throws IgnoredException.
            Connection connection = scheme.NeedConnection ? ResolveConnection(trl, false) : null;
            return scheme.ImplementTrl(trl, connection);
        }

        /// <summary>
        /// Unlike the other overloads this one has no empty-address shortcut.
        /// </summary>
        public static ITrl CreateTrl(string trl, bool allowOpen)
        {
            TrlScheme scheme = SchemeHandler(Quest.Toad.Trl.TrlParser.GetScheme(trl));
            if (scheme == null)
            {
                return new BaseTrl(trl);
            }
            // allowOpen goes through unchanged, so true lets ResolveConnection open a connection
            // from stored options.
            Connection connection = scheme.NeedConnection ? ResolveConnection(trl, allowOpen) : null;
            return scheme.ImplementTrl(trl, connection);
        }

        /// <summary>
        /// A connection supplied by the caller is kept and also attached to the BaseTrl results;
        /// one is resolved, with opening allowed, only when none is given and the scheme needs it.
        /// </summary>
        public static ITrl CreateTrl(string trl, IConnection conn)
        {
            if (string.IsNullOrEmpty(trl))
            {
                return new BaseTrl(string.Empty, conn);
            }
            TrlScheme scheme = SchemeHandler(Quest.Toad.Trl.TrlParser.GetScheme(trl));
            if (scheme == null)
            {
                return new BaseTrl(trl, conn);
            }
            if ((conn == null) && scheme.NeedConnection)
            {
                conn = ResolveConnection(trl, true);
            }
            return scheme.ImplementTrl(trl, conn);
        }

        public static ITrl CreateTrl(string type, string dbName, string objName, IConnection conn)
        {
            // The scheme comes from the connection rather than from an address, so conn must be
            // non-null and its Scheme a TrlScheme, or the cast throws.
            TrlScheme scheme = (TrlScheme)conn.Scheme;
            return scheme.ImplementTrl(type, dbName, objName, null, null, conn);
        }

        public static ITrl CreateTrl(string type, string dbName, string objName, string dbOwner, string objOwner, IConnection conn)
        {
            TrlScheme scheme = (TrlScheme)conn.Scheme;
            return scheme.ImplementTrl(type, dbName, objName, dbOwner, objOwner, conn);
        }

        ~TrlScheme()
        {
            NotificationManager.RemoveSubscriber(this);
        }

        public Facility Facility
        {
            get
            {
                // When no registered facility has this exact runtime type, SchemeName is null and
                // the dictionary indexer throws on the null key.
                return handlers[this.SchemeName];
            }
        }

        /// <summary>
        /// Builds "schema.object", with each part quoted only when quotingScheme says it needs
        /// quoting. The schema is written when the connection has schemas, or alone when there is
        /// no object part. Without schemas the object comes out with no dot. Example: HasSchema
        /// true, Schema "hr" and an object needing quotes give "hr." followed by the quoted object.
        /// </summary>
        public virtual string GetObjectName(ITrl trl, ITrlScheme quotingScheme)
        {
            ITrlParser parser = trl.Parser;
            StringBuilder builder = new StringBuilder();
            bool hasSchema = trl.Connection.Capabilities.HasSchema;
            if (hasSchema || (parser.DatabaseObject == null))
            {
                if (quotingScheme.NeedsQuoteInSql(trl.Connection, parser.Schema))
                {
                    builder.Append(quotingScheme.Quote(trl.Connection, parser.Schema, true));
                }
                else
                {
                    builder.Append(parser.Schema);
                }
            }
            if (parser.DatabaseObject != null)
            {
                if (hasSchema)
                {
                    builder.Append(".");
                }
                if (quotingScheme.NeedsQuoteInSql(trl.Connection, parser.DatabaseObject))
                {
                    builder.Append(quotingScheme.Quote(trl.Connection, parser.DatabaseObject, true));
                }
                else
                {
                    builder.Append(parser.DatabaseObject);
                }
            }
            return builder.ToString();
        }

        string ITrlScheme.GetObjectName(ITrl trl)
        {
            // The explicit interface form uses this scheme as its own quoting scheme.
            return this.GetObjectName(trl, this);
        }

        /// <summary>
        /// Builds an unquoted dotted path. For a type object outside any schema the result is only
        /// the schema part. Otherwise it appends the schema if the connection has schemas, then
        /// Extra[1] when owners are supported and Extra has at least two entries, then the object.
        /// Dots go only after non-empty text. Example: no schemas, owners on, Extra {"a","dbo"},
        /// object "T" gives "dbo.T".
        /// </summary>
        public virtual string GetObjectNameUnquoted(ITrl trl)
        {
            StringBuilder builder = new StringBuilder();
            ITrlType type = trl as ITrlType;
            if ((type != null) && !type.InSchema)
            {
                builder.Append(trl.Parser.Schema);
            }
            else
            {
                if (trl.Connection.Capabilities.HasSchema)
                {
                    builder.Append(trl.Parser.Schema);
                }
                if (trl.Connection.Capabilities.HasOwner && ((trl.Parser.Extra != null) && (trl.Parser.Extra.Length > 1)))
                {
                    if (builder.Length > 0)
                    {
                        builder.Append(".");
                    }
                    builder.Append(trl.Parser.Extra[1]);
                }
                if (trl.Parser.DatabaseObject != null)
                {
                    if (builder.Length > 0)
                    {
                        builder.Append(".");
                    }
                    builder.Append(trl.Parser.DatabaseObject);
                }
            }
            return builder.ToString();
        }

        public virtual string GetSpecificName(ITrl trl, ITrlScheme quotingScheme)
        {
            // The base has no specific name and returns null.
            return null;
        }

        public static string ObjectName(ITrl trl)
        {
            // The handler is picked from the address's own scheme, and that same handler does the
            // quoting.
            TrlScheme scheme = SchemeHandler(trl.Parser.Scheme);
            return scheme.GetObjectName(trl, scheme);
        }

        public static string SpecificName(ITrl trl)
        {
            TrlScheme scheme = SchemeHandler(trl.Parser.Scheme);
            return scheme.GetSpecificName(trl, scheme);
        }

        public static string ObjectNameUnquoted(ITrl trl)
        {
            TrlScheme scheme = SchemeHandler(trl.Parser.Scheme);
            return scheme.GetObjectNameUnquoted(trl);
        }

        public static string GetSchemaLabel(ITrl trl)
        {
            TrlScheme scheme = SchemeHandler(Quest.Toad.Trl.TrlParser.GetScheme(trl));
            return scheme.SchemaLabel;
        }

        public static object GetVersionControlScriptOptions(ITrl trl)
        {
            // Options are kept per object in the settings' type context under "VCSCRIPTOPTIONS";
            // SetVersionControlScriptOptions writes the same slot.
            return Global.Settings.TypeContext[trl, "VCSCRIPTOPTIONS"];
        }

        public static void SetVersionControlScriptOptions(ITrl trl, object options)
        {
            Global.Settings.TypeContext[trl, "VCSCRIPTOPTIONS"] = options;
        }

        public bool HasRegistration()
        {
            // Registered here means the scheme's key exists under HKEY_CLASSES_ROOT with a "URL
            // Protocol" string value; an empty string counts, and that is what
            // InternalRegisterScheme writes.
            RegistryKey key = Registry.ClassesRoot.OpenSubKey(this.SchemeName);
            if (key != null)
            {
                string str = key.GetValue("URL Protocol") as string;
                key.Close();
                return (str != null);
            }
            return false;
        }

        public virtual bool ExistsTrl(ITrl trl)
        {
            try
            {
                // Existence is checked by listing siblings: build the type address from the
                // connection's TypeTrlPath and this object's type, add the schema when that type
                // lives in a schema, then compare Locations exactly.
                TrlParser parser = new TrlParser(trl.Connection.TypeTrlPath);
                parser.Type = trl.Parser.Type;
                ITrl typeTrl = CreateTrl(parser.Trl, trl.Connection);
                if (typeTrl.InSchema())
                {
                    parser.Schema = trl.Parser.Schema;
                    typeTrl = CreateTrl(parser.Trl, trl.Connection);
                }
                foreach (ITrl sibling in typeTrl.GetTrls())
                {
                    // Ordinal, case-sensitive comparison of full location strings.
                    if (sibling.Location == trl.Location)
                    {
                        return true;
                    }
                }
            }
            catch (System.Exception)
            {
            }
            // Reached when no sibling matches or when any step throws, because the catch swallows
            // every exception.
            return false;
        }

        public bool ChangeableRegistration()
        {
            // A missing key counts as changeable, since it can be created. A key with an
            // "EditFlags" or "Source Filter" value counts as not changeable. Otherwise the result
            // depends on whether "URL Protocol" is present.
            RegistryKey key = Registry.ClassesRoot.OpenSubKey(this.SchemeName);
            if (key != null)
            {
                string str = key.GetValue("URL Protocol") as string;
                if (key.GetValue("EditFlags") != null)
                {
                    return false;
                }
                if (key.GetValue("Source Filter") != null)
                {
                    return false;
                }
                key.Close();
                return (str != null);
            }
            return true;
        }

        public virtual Quest.Toad.CodeInsight.LanguageDialect CodeInsight(IConnection conn)
        {
            // Loads Templates\Insight\Default.xml from the application directory at most once per
            // instance unless loading fails; each call wraps the shared document in a new dialect.
            if (this.doc == null)
            {
                try
                {
                    this.doc = new XmlDocument();
                    this.doc.Load(Path.Combine(Global.ApplicationDirectory, "Templates\\Insight\\Default.xml"));
                }
                catch
                {
                    this.doc = null;
                    throw;
                }
            }
            return new Quest.Toad.CodeInsight.LanguageDialect(true, this.doc);
        }

        /// <summary>
        /// Synonyms are followed recursively to their real object. Objects that expose columns
        /// directly return them. Otherwise the first child whose Location ends in "/COLUMNS" is
        /// listed. The result is null when none of these apply.
        /// </summary>
        public static TrlCollection ListColumns(ITrl tableTrl)
        {
            ITrlSynonym synonym = tableTrl as ITrlSynonym;
            if (synonym != null)
            {
                return ListColumns(synonym.GetRealTrl());
            }
            ITrl columnsTrl = null;
            ITrlColumnList columnList = tableTrl as ITrlColumnList;
            if (columnList != null)
            {
                return columnList.GetColumnTrls();
            }
            ITrlList childList = tableTrl as ITrlList;
            if (childList != null)
            {
                foreach (ITrl child in childList.GetTrls())
                {
                    if (child.Location.EndsWith("/COLUMNS"))
                    {
                        columnsTrl = child;
                        break;
                    }
                }
            }
            if ((childList = columnsTrl as ITrlList) != null)
            {
                return childList.GetTrls();
            }
            return null;
        }

        /// <summary>
        /// Appends type to the connection's type location with exactly one slash, so location "L"
        /// and type "TABLE" give "L/TABLE".
        /// </summary>
        public static TrlCollection ListTypes(bool filtering, IConnection conn, string type, string schema)
        {
            if (type == null)
            {
                return null;
            }
            StringBuilder builder = new StringBuilder();
            string typeTrlLocation = conn.TypeTrl.Location;
            builder.Append(typeTrlLocation);
            if (!typeTrlLocation.EndsWith("/"))
            {
                builder.Append('/');
            }
            builder.Append(type);
            ITrlType builtTypeTrl = CreateTrl(builder.ToString(), conn) as ITrlType;
            ITrl listedTrl = null;
            // If the built object isn't a type, or it lives in a schema, a non-empty schema is
            // required: an empty one yields an empty collection and a null type yields null. The
            // schema is encoded before it is appended.
            if ((builtTypeTrl == null) || builtTypeTrl.InSchema)
            {
                if ((schema == null) || (schema.Length == 0))
                {
                    return new TrlCollection();
                }
                builder.Append('/');
                builder.Append(Quest.Toad.Trl.TrlParser.Encode(schema));
                listedTrl = CreateTrl(builder.ToString(), conn);
            }
            else
            {
                ITrlList typeTrl = conn.TypeTrl as ITrlList;
                // The loop does not break, so the last child whose parser Type equals type wins;
                // with no match the built type object is used.
                foreach (ITrl child in typeTrl.GetTrls())
                {
                    if (child.Parser.Type == type)
                    {
                        listedTrl = child;
                    }
                }
                if (listedTrl == null)
                {
                    listedTrl = builtTypeTrl as ITrl;
                }
            }
            if (listedTrl == null)
            {
                return null;
            }
            // Filtering uses the stored filter context for the listed object when it supports
            // filters; otherwise, or when filtering is false, the plain child list is returned.
            if (filtering)
            {
                ITrlFilter filter = listedTrl as ITrlFilter;
                if (filter != null)
                {
                    return filter.GetFilteredTrls(Global.Settings.FilterContext[listedTrl]);
                }
            }
            ITrlList trlList = listedTrl as ITrlList;
            if (trlList != null)
            {
                return trlList.GetTrls();
            }
            return null;
        }

        public abstract bool NeedsQuoteInSql(IConnection conn, string name);

        public virtual bool NeedConnection
        {
            get
            {
                return true;
            }
        }

        public virtual string GetSqlName(IConnection conn, string name)
        {
            // Quotes when the global QuoteIdentifiers setting is on or the subclass reports that
            // quoting is needed; otherwise the name is returned unchanged.
            if (Global.Settings.QuoteIdentifiers || this.NeedsQuoteInSql(conn, name))
            {
                return this.Quote(conn, name, true);
            }
            return name;
        }

        public abstract string Quote(IConnection conn, string name, bool objectName);

        public static Connection ResolveConnection(string trl, bool allowOpen)
        {
            // visible defaults to true.
            return ResolveConnection(trl, allowOpen, true);
        }

        /// <summary>
        /// Search order: an open connection whose type location prefixes the address; for addresses
        /// starting "heterodb", the provider's heterogeneous connection; then stored connection
        /// nodes for each provider type of the address, matched case-insensitively on their
        /// connection prefix. If all of these fail it throws IgnoredException.
        /// </summary>
        public static Connection ResolveConnection(string trl, bool allowOpen, bool visible)
        {
            Connection conn = ResolveOpenConnection(trl);
            if (conn != null)
            {
                return conn;
            }
            if (trl.StartsWith("heterodb"))
            {
                conn = Provider.GetHeterogeneousConnection() as Connection;
                if (conn != null)
                {
                    return conn;
                }
            }
            foreach (string str in Provider.GetProviderType(trl))
            {
                Type connectMediatorType = Provider.GetConnectMediatorType(str);
                foreach (Node node in Global.ConnHierarchy.FindAll(connectMediatorType))
                {
                    ConnectionManager.ConnectMediator connectOptions = node.ConnectOptions;
                    // Visible is written to every visited node's options before the prefix test,
                    // so non-matching nodes are changed too.
                    connectOptions.Visible = visible;
                    string connectionPrefix = Provider.ConnectionTrl(connectOptions);
                    if (trl.StartsWith(connectionPrefix, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // With allowOpen the first matching node's options go to GetConnection and
                        // that result is returned; without it, a match with no existing connection
                        // lets the search go on to later nodes.
                        if (allowOpen)
                        {
                            return ConnectionFacade.GetConnection(connectOptions, true);
                        }
                        conn = ConnectionHierarchy.FindFirstConnection(connectOptions);
                        if (conn != null)
                        {
                            return conn;
                        }
                    }
                }
            }
            throw new IgnoredException(Global.GetString(typeof(TrlScheme), "Could not resolve connection for TRL: {0}", new object[] { trl }));
        }

        public static Connection ResolveOpenConnection(string trl)
        {
            foreach (Connection connection in Global.Connections)
            {
                // The first open connection in Global.Connections order whose type address
                // prefixes this address wins. A closed one can still be listed there when no
                // listener took the close notice.
                if (connection.Open && trl.StartsWith(connection.TypeTrl.Location, StringComparison.CurrentCultureIgnoreCase))
                {
                    return connection;
                }
            }
            return null;
        }

        internal static string ResolveDisplayName(ToadObjectType toadType, IConnection connection)
        {
            // The toad type is mapped to this connection's type name first, then to its display
            // name.
            return connection.Scheme.ResolveDisplayName(connection, ResolveTrlName(toadType, connection));
        }

        internal static string ResolveDisplayName(string type, IConnection connection)
        {
            return connection.Scheme.ResolveDisplayName(connection, type);
        }

        public abstract string ResolveDisplayName(IConnection conn, string type);

        internal static string ResolveTrlName(ToadObjectType toadType, IConnection connection)
        {
            // Both ResolveTrlName overloads cast to Connection, so the connection passed in must
            // be one.
            return ((Connection)connection).Scheme.ResolveTrlName(connection, toadType);
        }

        internal static string ResolveTrlName(ToadObjectType toadType, ITrl trl)
        {
            return ((Connection)trl.Connection).Scheme.ResolveTrlName(trl.Connection, toadType);
        }

        public abstract string ResolveTrlName(IConnection conn, ToadObjectType type);

        internal static Quest.Toad.DatabaseBrowser.ColumnListController CreateColumnListController(ITrl trl)
        {
            // The handler's own factory decides which controller subclass the browser gets; the
            // base returns a plain ColumnListController.
            return TrlScheme.SchemeHandler(trl.Parser.Scheme).CreateColumnListController();
        }

        protected virtual Quest.Toad.DatabaseBrowser.ColumnListController CreateColumnListController()
        {
            return new Quest.Toad.DatabaseBrowser.ColumnListController();
        }

        public static TrlScheme SchemeHandler(string scheme)
        {
            // The "dummy" scheme has no handler; CreateTrl treats the null result as a plain
            // BaseTrl.
            if (scheme == "dummy")
            {
                return null;
            }
            // Unregistered names throw ArgumentException instead of returning null, so only
            // "dummy" produces null.
            if (!handlers.ContainsKey(scheme))
            {
                throw new ArgumentException(Global.GetString(typeof(TrlScheme), "Tried to access unhandled TRL scheme ({0})", new object[] { scheme }));
            }
            return (TrlScheme)handlers[scheme].Instance;
        }

        public static bool SchemeLoaded(string scheme)
        {
            // "dummy" is reported as loaded even though it has no handler.
            if (scheme == "dummy")
            {
                return true;
            }
            if (!handlers.ContainsKey(scheme))
            {
                throw new ArgumentException(Global.GetString(typeof(TrlScheme), "Tried to access unhandled TRL scheme ({0})", new object[] { scheme }));
            }
            return handlers[scheme].Loaded;
        }

        public static string StripQuotedFormat(string format, bool objectName, IConnection connection)
        {
            StringBuilder builder = new StringBuilder(format);
            ITrlScheme scheme = connection.Scheme;
            // Builds a pattern from how the scheme quotes the placeholder {\d}: escaping it and
            // turning the escaped \d back into a digit class. Example: a scheme that wraps in
            // double quotes gives a pattern matching "{0}". Only single-digit placeholders match.
            MatchCollection matchs = new Regex(Regex.Escape(scheme.Quote(connection, @"{\d}", objectName)).Replace(@"\\d", @"\d")).Matches(builder.ToString());
            // Matches are replaced from last to first so that the indexes of earlier matches stay
            // valid when replacements change the length.
            foreach (Match match in new Quest.Toad.Util.Iterators.IterReverse(matchs))
            {
                builder.Replace(match.Value, scheme.Unquote(connection, match.Value, objectName), match.Index, match.Length);
            }
            return builder.ToString();
        }

        public static ICollection Schemes
        {
            get
            {
                // Returns the dictionary's live key collection, not a copy.
                return handlers.Keys;
            }
        }

        private string SchemeName
        {
            get
            {
                // Needs an exact runtime type match, so a subclass of a registered implementation
                // type finds nothing and gets null.
                foreach (var entry in handlers)
                {
                    if (entry.Value.ImplementationType == GetType())
                    {
                        return entry.Key;
                    }
                }
                return null;
            }
        }

        public virtual string SchemaLabel
        {
            get
            {
                // The base label is the localized string "Database"; subclasses can name their
                // container differently.
                return Global.GetString(typeof(TrlScheme), "Database", new object[0]);
            }
        }

        public abstract string Unquote(IConnection conn, string name, bool objectName);
        public virtual string[] GetSpotlightInstallations()
        {
            // Base class will not have any installed spotlights.
            return null;
        }

        public virtual string ShowSpotlightSelectorIfNeed(IConnection iconnection, string sDefaultRunnerFullSpec, string sDefaultSpotlightDisplayName, string[] asFullFileSpecSpotlightConsoles, ref string sRunnerCommnandLineCommands)
        {
            // The base shows no selector and returns the default runner unchanged.
            return sDefaultRunnerFullSpec;
        }

        /// <summary>
        /// Subclasses that support this launcher must override this member, SpotlightUrl and
        /// GetSpotlightConnectString; the base versions throw InformationException.
        /// </summary>
        public virtual string SpotlightProductId
        {
            get
            {
                throw new InformationException("This property was not properly overidden.");
            }
        }

        public virtual string GetSpotlightConnectString(Connection connection)
        {
            throw new InformationException("This method was not properly overidden");
        }

        public virtual string SpotlightUrl
        {
            get
            {
                throw new InformationException("This property was not properly overidden.");
            }
        }

        public virtual ProjectLucy.ProjectLucyAdapter ProjectLucyAdapter
        {
            get
            {
                // Platforms without an adapter throw InformationException here rather than
                // returning null.
                throw new InformationException("ProjectLucy Adapter is not set for this database platform.");
            }
        }

        public void RegisterScheme()
        {
            // Registers through the elevation call only when this executable isn't already the
            // open command and the key isn't locked by EditFlags or Source Filter values; the
            // localized description becomes the key's default value.
            if (!IsRegistered() && ChangeableRegistration())
            {
                Quest.Elevation.Elevation.Elevate(
                    new RegisterSchemeHandler(
                        TrlSchemeElevation.InternalRegisterScheme),
                        new object[] {
                        SchemeName,
                        Application.ExecutablePath,
                        Global.GetString(typeof(TrlScheme), "URL:Toad Studio Protocol", new object[0]) });
            }
        }

        public void UnregisterScheme()
        {
            // The description is passed as empty because InternalUnregisterScheme ignores it.
            if (IsRegistered() && ChangeableRegistration())
            {
                Quest.Elevation.Elevation.Elevate(
                    new RegisterSchemeHandler(
                        TrlSchemeElevation.InternalUnregisterScheme),
                        new object[] {
                        SchemeName,
                        Application.ExecutablePath,
                        string.Empty });
            }
        }

        public bool IsRegistered()
        {
            string path = SchemeName;
            // Registered means the open command's default value is exactly the quoted executable
            // path followed by "%1"; any other path or quoting counts as not registered.
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(path + "\\shell\\open\\command"))
            {
                if (key != null)
                {
                    string openCommand = key.GetValue(null) as string;
                    if ((openCommand != null) && (openCommand == string.Format("\"{0}\" \"%1\"", Application.ExecutablePath)))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public virtual ITrl VersionControlConvertTrl(ITrl trl)
        {
            // The base hands back the same object without conversion.
            return trl;
        }

        public virtual bool IsHeterogeneous
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Matches both TrlSchemeElevation methods, so Elevate can call either with the
        /// three-element argument array.
        /// </summary>
        private delegate void RegisterSchemeHandler(string schemeName, string executablePah, string description);
    }

    /// <summary>
    /// Performs the registry writes and deletes requested through Elevate in RegisterScheme and
    /// UnregisterScheme.
    /// </summary>
    internal static class TrlSchemeElevation
    {
        /// <summary>
        /// Writes the description as the key's default value, an empty "URL Protocol" value, the
        /// executable's icon at index 1, and an open command that passes the address as quoted %1.
        /// IsRegistered and HasRegistration check exactly these values.
        /// </summary>
        internal static void InternalRegisterScheme(string schemeName, string executablePath, string description)
        {
            RegistryKey key = Registry.ClassesRoot.CreateSubKey(schemeName);
            key.SetValue(null, description);
            key.SetValue("URL Protocol", string.Empty);
            RegistryKey subkey = key.CreateSubKey("DefaultIcon");
            subkey.SetValue(null, executablePath + ",1");
            subkey.Close();
            RegistryKey commandKey = key.CreateSubKey("shell\\open\\command");
            commandKey.SetValue(null, string.Format("\"{0}\" \"%1\"", executablePath));
            commandKey.Close();
            key.Close();
        }

        internal static void InternalUnregisterScheme(string schemeName, string executablePath, string description)
        {
            // Removes the scheme key and all its subkeys; the path and description arguments are
            // unused.
            Registry.ClassesRoot.DeleteSubKeyTree(schemeName);
        }
    }
}
