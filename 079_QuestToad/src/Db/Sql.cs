using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Collections.Generic;

using Quest.Toad;
using Quest.Toad.Exceptions;
using Quest.Toad.Plugin;

namespace Quest.Toad.Db
{
    /// <summary>
    /// Encapsulates version specific SQL statements and
    /// DataBase Names.
    /// </summary>
    public sealed class Sql : IComparable
    {
        /// <summary>
        /// Any dataBase Specifier
        /// </summary>
        public const string ANY_DATABASE = "Any";

        /// <summary>
        /// This joins a type's full name and the statement name into the dictionary key.
        /// </summary>
        private const char PATH_SEPARATOR = '.';
        /// <summary>
        /// These are shared by all Sql instances and keyed by the full statement name. The sorted
        /// order makes Document() write entries alphabetically by name.
        /// </summary>
        static SortedDictionary<string, StoredSql> dictionary = new SortedDictionary<string, StoredSql>();
        /// <summary>
        /// Dynamic SQL handlers are kept per name, separate from the stored statements. For that
        /// reason they are not included in snapshots or in the saved file.
        /// </summary>
        static Dictionary<string, DynamicSQLHandler> eventHandlers = new Dictionary<string, DynamicSQLHandler>();

        string name;

        /// <summary>
        /// A database and version specific variant of an SQL statement
        /// </summary>
        public sealed class SqlVersion : IComparable
        {
            private string database;
            private DatabaseVersion version;
            private string sql;
            private string originalSql;
            private string category;

            /// <summary>
            /// The name of the database of this SqlVersion
            /// </summary>
            public string Database
            {
                get
                {
                    return database;
                }
            }
            /// <summary>
            /// The sql statement of this SqlVersion
            /// </summary>
            public string Sql
            {
                get
                {
                    return sql;
                }
                set
                {
                    sql = value;
                }
            }
            /// <summary>
            /// The original SQL
            /// </summary>
            public string OriginalSql
            {
                get
                {
                    return originalSql;
                }
                set
                {
                    originalSql = value;
                }
            }
            /// <summary>
            /// The version of the database
            /// </summary>
            public DatabaseVersion Version
            {
                get
                {
                    return version;
                }
            }

            /// <summary>
            /// The sql category this applies to
            /// </summary>
            public string Category
            {
                get
                {
                    return category;
                }
            }

            /// <summary>
            /// Creates a new SqlVersion
            /// </summary>
            /// <param name="sql">The sql statement</param>
            /// <param name="database">The database type</param>
            /// <param name="version">The database version</param>
            public SqlVersion(string sql, string database, string version)
            {
                this.database = database;
                this.version = new DatabaseVersion(version);
                // Both fields start equal, so a freshly registered variant is not modified until
                // Sql is changed.
                originalSql = this.sql = sql;
            }

            /// <summary>
            /// Creates a new SqlVersion
            /// </summary>
            /// <param name="sql">The sql statement</param>
            /// <param name="database">The database type</param>
            /// <param name="version">The database version</param>
            /// <param name="sqlcategory">The SQL category</param>
            public SqlVersion(string sql, string database,
                              string version, string sqlcategory)
            {
                this.database = database;
                this.version = new DatabaseVersion(version);
                originalSql = this.sql = sql;
                // An empty category is stored as null, the same as no category. FindVersion and
                // Version() treat null as "applies to every connection category".
                if (sqlcategory == null || sqlcategory.Length == 0)
                    category = null;
                else
                    category = sqlcategory;
            }

            /// <summary>
            /// Compares this SqlVersion with another
            /// </summary>
            /// <param name="ver">Another SqlVersion</param>
            /// <returns>0 if equal, otherwise the ordering by database, version and category</returns>
            public int CompareTo(object ver)
            {
                SqlVersion sqlVer = ver as SqlVersion;
                // The ordering is database, then version, then category. Version() relies on this
                // order after AddVersion sorts the list.
                int result = database.CompareTo(sqlVer.database);
                if (result == 0)
                {
                    result = version.CompareTo(sqlVer.version);

                    if (result == 0)
                    {
                        if (category != null)
                            result = category.CompareTo(sqlVer.category);
                        else
                            if (sqlVer.category != null)
                                result = -1;
                            else
                                result = 0;
                    }
                }

            
                return result;
            }
        
            /// <summary>
            /// Pretty printer :-)
            /// </summary>
            /// <returns>Database:Version:Category if category specified else Database:Version</returns>
            public override string ToString()
            {
                string result = database;
                // The version is shown only when it is above 0.0. For example, a variant for "Any"
                // at 0.0 with no category prints as "Any".
                if (version != null && version > new DatabaseVersion(0, 0))
                    result = result + ":" + version.Version;
                if (category != null)
                    result = result + ":" + category;

                return result;
            }
        } // sqlVersion

        /// <summary>
        /// Creates a wrapper around an existing SQL statement.
        /// </summary>
        /// <param name="name">The name of the SQL.</param>
        public Sql(string name)
        {
           // Only the name is stored. Nothing is registered, and lookups fail until the name
           // exists in the dictionary.
           this.name = name;
        }

        /// <summary>
        /// Creates a wrapper around a given SQL statement.
        /// </summary>
        /// <param name="type">The type this SQL relates to</param>
        /// <param name="name">The name of the SQL.</param>
        public Sql(Type type, string name)
        {
            // The type's full name becomes a prefix. For example, type A.B with name "X" gives
            // "A.B.X". The Type-based overloads all build names this way, so they match each
            // other.
            this.name = type.FullName + PATH_SEPARATOR + name;
        }

        /// <summary>
        /// Creates a default database specific SQL statement.
        /// </summary>
        /// <param name="name">The name of the SQL.</param>
        /// <param name="description">The description of the SQL.</param>
        /// <param name="sql">The SQL.</param>
        /// <param name="database">The database name.</param>
        /// <param name="version">The database version.</param>
        public Sql(string name, string description, string sql, string database, string version)
        {
           this.name = name;
           Add(name, description, sql, database, version);
        }

        /// <summary>
        /// Creates a default database specific SQL statement.
        /// </summary>
        /// <param name="type">The type this SQL is associated wiith</param>
        /// <param name="name">The name of the SQL.</param>
        /// <param name="description">The description of the SQL.</param>
        /// <param name="sql">The SQL.</param>
        /// <param name="database">The database name.</param>
        /// <param name="version">The database version.</param>
        public Sql(Type type, string name, string description, string sql, string database, string version)
        {
            this.name = type.FullName + PATH_SEPARATOR + name;
            Add(this.name, description, sql, database, version);
        }

        /// <summary>
        /// Creates a new SQL wrapper.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="description">The descripton of the new SQL.</param>
        public Sql(string name, string description)
        {
            this.name = name;
            Add(this.name, description);
        }

        /// <summary>
        /// Creates a new SQL wrapper.
        /// </summary>
        /// <param name="type">The type this SQL is associated with</param>
        /// <param name="name">The name.</param>
        /// <param name="description">The descripton of the new SQL.</param>
        public Sql(Type type, string name, string description)
        {
            this.name = type.FullName + PATH_SEPARATOR + name;
            Add(this.name, description);
        }

        /// <summary>
        /// The name of this SQL statement
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
        }

        /// <summary>
        /// The database versions of this SQL statement
        /// </summary>
        public List<SqlVersion> Versions
        {
            get
            {
                return Internal.Versions;
            }
        }

        /// <summary>
        /// Whether this SQL statement has been modified
        /// </summary>
        public bool Modified
        {
            get
            {
                return Internal.Modified;
            }
        }

        /// <summary>
        /// Adds a new Default Sql statement
        /// </summary>
        /// <param name="name">The name used to reference it</param>
        /// <param name="description">The description of the statement</param>
        /// <param name="sql">The database statement</param>
        /// <param name="database">The database applicable</param>
        /// <param name="version">The version of the database that it should be applied to</param>
        public static void Add(string name, string description, string sql, string database, string version)
        {
            lock (dictionary)
            {
                StoredSql storedSql = null;
                SqlVersion oldVersion = null;
                SqlVersion newVersion;

                // The entry may already exist with no original description, because LoadXml
                // creates entries for saved user edits before the defaults are registered. In that
                // case the default is recorded as the original, and the loaded user text is kept.
                if (dictionary.ContainsKey(name))
                {
                    storedSql = dictionary[name];
                    oldVersion = storedSql.FindVersion(database, version, null);

                    // If the SQLVersion was there we mis-used the AddSql
                    if (storedSql.OriginalDescription != null ||
                        (oldVersion != null && oldVersion.OriginalSql != null))
                        throw new BaseException("Tried to add an SQL statement that already existed ("
                                                + name + ")");

                    storedSql.OriginalDescription = description;
                    // A variant restored from the file has the user's text in Sql and a null
                    // OriginalSql. Only the original is filled in, so Sql still differs and the
                    // entry keeps counting as modified.
                    if (oldVersion != null)
                    {
                        oldVersion.OriginalSql = sql;
                        return;
                    }
                }
                else
	            {
                    storedSql = new StoredSql(description);
                    dictionary.Add(name, storedSql);
                }

                newVersion = new SqlVersion(sql, database, version);
                storedSql.Versions.Add(newVersion);
                storedSql.Versions.Sort();
            }
        }

        /// <summary>
        /// Adds a new Default Sql statement
        /// </summary>
        /// <param name="type">The type this SQL relates to</param>
        /// <param name="name">The name used to reference it</param>
        /// <param name="description">The description of the statement</param>
        /// <param name="sql">The database statement</param>
        /// <param name="database">The database applicable</param>
        /// <param name="version">The version of the database that it should be applied to</param>
        public static void Add(Type type, string name, string description, string sql, string database, string version)
        {
            Add(type.FullName + PATH_SEPARATOR + name, description, sql, database, version);
        }
        /// <summary>
        /// Adds an undefined SQL statement with a description
        /// </summary>
        /// <param name="name">Name to be used for referencing</param>
        /// <param name="description">The description of the statement</param>
        public static void Add(string name, string description)
        {
            StoredSql storedSql;

            lock (dictionary)
            {
                lock (dictionary)
                {
                    if (dictionary.ContainsKey(name))
                    {
                        storedSql = dictionary[name];
                        if (storedSql.OriginalDescription != null)
                            throw new BaseException("Tried to add an SQL statement that already existed ("
                                                    + name + ")");

                       storedSql.OriginalDescription = description;
                    }
                    else
                    {
                        storedSql = new StoredSql(description);
                        dictionary.Add(name, storedSql);
                    }
                }
            }
        }

        /// <summary>
        /// Adds an undefined SQL statement with a description
        /// </summary>
        /// <param name="type">The type this SQL relates to</param>
        /// <param name="name">Name to be used for referencing</param>
        /// <param name="description">The description of the statement</param>
        public static void Add(Type type, string name, string description)
        {
            Add(type.FullName + PATH_SEPARATOR + name, description);
        }

        /// <summary>
        /// Adds a SQL for a database Type
        /// </summary>
        /// <param name="name">Global SQL statement name</param>
        /// <param name="sql">The sql statement for the version</param>
        /// <param name="database">The database name</param>
        /// <param name="version">The version</param>
        /// <param name="category">The category of the SQL or null if none</param>
        /// <returns>The new SQL verion object</returns>
        public static SqlVersion AddVersion(string name, string sql, string database, string version, string category)
        {
            SqlVersion sqlVersion;

            lock (dictionary)
            {
                if (dictionary.ContainsKey(name) == false)
                    throw new BaseException("Tried to add a new version (For " + database + ":" + version +
                                            ") to an undefined SQL (" + name + ")");

                StoredSql storedSql = dictionary[name];
                // If the variant was already restored from the file, only its original text is set
                // and the user's text in Sql is kept. New variants are appended and the list is
                // re-sorted, because Version() depends on sorted order.
                sqlVersion = storedSql.FindVersion(database, version, category);
                if (sqlVersion == null)
                {
                    List<SqlVersion> versions;
                    versions = storedSql.Versions;
                    sqlVersion = new SqlVersion(sql, database, version, category);
                    versions.Add(sqlVersion);
                    // Make sure they are sorted
                    versions.Sort();
                }
                else
                    sqlVersion.OriginalSql = sql;
            }

            return sqlVersion;
        }

        /// <summary>
        /// Adds a SQL for a database Type
        /// Use AddSqlVersion if you need to specify a category
        /// </summary>
        /// <param name="name">Global SQL statement name</param>
        /// <param name="sql">The sql statement for the version</param>
        /// <param name="database">The database name</param>
        /// <param name="version">The version</param>
        /// <returns>The new SQL verion object</returns>
        public static SqlVersion AddVersion(string name, string sql, string database, string version)
        {
            return AddVersion(name, sql, database, version, null);
        }

        /// <summary>
        /// Adds a version
        /// </summary>
        /// <param name="sql">The SQL</param>
        /// <param name="database">The database name</param>
        /// <param name="version">The version</param>
        /// <param name="category">A category tag</param>
        /// <returns>The new SQL verion object</returns>
        public SqlVersion Add(string sql, string database, string version, string category)
        {
            return AddVersion(Name, sql, database, version, category);
        }

        /// <summary>
        /// Adds a version
        /// </summary>
        /// <param name="sql">The SQL</param>
        /// <param name="database">The database name</param>
        /// <param name="version">The version</param>
        /// <returns>The new SQL verion object</returns>
        public SqlVersion Add(string sql, string database, string version)
        {
            return AddVersion(Name, sql, database, version, null);
        }

        /// <summary>
        /// Removes the SqlStatement with the specified name
        /// </summary>
        /// <param name="name">The name of the statement to remove</param>
        public static void Remove(string name)
        {
            lock (dictionary)
            {
                if (dictionary.ContainsKey(name) == false)
                    throw new BaseException("Tried to remove non existing SQL (" + name + ")");

                StoredSql storedSql = dictionary[name];
                // The entry is not deleted. Its description is cleared, so it differs from
                // OriginalDescription, counts as modified and is written out by Document().
                storedSql.Description = null;
            }
        }

        /// <summary>
        /// Removes the SqlStatement with the specified name
        /// </summary>
        /// <param name="type">The type this SQL relates to</param>
        /// <param name="name">The name of the statement to remove</param>
        public static void Remove(Type type, string name)
        {
            Remove(type.FullName + PATH_SEPARATOR + name);
        }

        /// <summary>
        /// Remove a database version of a SqlStatement
        /// </summary>
        /// <param name="name">The name of the statement to remove</param>
        /// <param name="version">The database version to remove</param>
        public static void RemoveVersion(string name, SqlVersion version)
        {
            lock (dictionary)
            {
                if (dictionary.ContainsKey(name) == false)
                    throw new BaseException("Tried to remove version (" + version.Database + ":" + 
                        version.Version + ") from non existing SQL (" + name + ")");

                StoredSql storedSql = dictionary[name];
                SqlVersion oldVer = storedSql.FindVersion(version.Database, version.Version.ToString(), version.Category);
                // We remove by clearing out the sql element
                if (oldVer != null)
                    oldVer.Sql = null;
            }
        }

        /// <summary>
        /// Remove a database version of a SqlStatement
        /// </summary>
        /// <param name="type">The type this SQL relates to</param>
        /// <param name="name">The name of the statement to remove</param>
        /// <param name="version">The database version to remove</param>
        public static void RemoveVersion(Type type, string name, SqlVersion version)
        {
            RemoveVersion(type.FullName + PATH_SEPARATOR + name, version);
        }

        /// <summary>
        /// Checks whether a SQL exists that corresponds to the database connection or not
        /// </summary>
        /// <param name="conn">The connection</param>
        /// <returns>True if a matching version not newer than the connection exists</returns>
        public bool DoesVersionLessThanExist(IConnection conn)
        {
            try
            {
                SqlVersion ver = Version(conn);
                // Version() may return a variant newer than the connection when nothing older
                // exists. This comparison rejects that case, so true means a variant at or below
                // the connection's version was found.
                return ver.Version <= conn.Version;
            }
            catch (IndexOutOfRangeException)
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the correct version of the SQL statement based on the database connection type and version
        /// </summary>
        /// <param name="conn">The connection</param>
        /// <returns>The matching version</returns>
        public SqlVersion Version(IConnection conn)
        {
            // Ensure that the SQL initilaization has been done
            if (PluginImplementation.InitSqlFetch != null)
                PluginImplementation.InitSqlFetch(null);

            StoredSql storedSql = Internal;
            SqlVersion closestFitVersion = null;

            // Satisfy database version first
            foreach (SqlVersion dbVersion in storedSql.Versions)
            {
                if (dbVersion.Sql != null && dbVersion.Database == conn.SqlType)
                {
                    // Check version first :-)
                    if (dbVersion.Version > conn.Version && closestFitVersion != null)
                        break;

                    // A variant with a category is chosen only if the connection lists that
                    // category. Otherwise it is skipped, and any earlier candidate stays in place.
                    if (dbVersion.Category != null)
                    {
                        foreach (string theirCategory in conn.SqlCategory)
                        {
                            if (theirCategory == dbVersion.Category)
                                closestFitVersion = dbVersion;
                        }
                    }
                    else
                        closestFitVersion = dbVersion;
                }
            }

            // Nothing found fall back on ANY_DATABASE
            if (closestFitVersion == null)
            {
                foreach (SqlVersion dbVersion in storedSql.Versions)
                {
                    // Check If SQL is defined for this case
                    if (dbVersion.Sql != null && dbVersion.Database == ANY_DATABASE)
                    {
                        // Check version first :-)
                        if (dbVersion.Version > conn.Version && closestFitVersion != null)
                            break;

                        if (dbVersion.Category != null)
                        {
                            foreach (string theirCategory in conn.SqlCategory)
                            {
                                if (theirCategory == dbVersion.Category)
                                    closestFitVersion = dbVersion;
                            }
                        }
                        else
                            closestFitVersion = dbVersion;
                    }
                }
            }

            // Check if a version could be found
            if (closestFitVersion == null)
                throw new IndexOutOfRangeException("Tried to access unsupported Sql (" + name + ") for database type (" + conn.Type + ")");

            return closestFitVersion;
        }

        /// <summary>
        /// Get the string representation of this sql which is mostly the PL/SQL code.
        /// </summary>
        /// <param name="conn">The connection</param>
        /// <returns>The SQL text for the connection</returns>
        public string String(IConnection conn)
        {
            lock (this)
            {
                // Check Dynamic SQLs
                DynamicSQLHandler handlers;
                // Handlers are looked up by name, not by instance. Every Sql wrapper with the same
                // name shares them. A handler that leaves args.Sql null makes the registered
                // variant be used instead.
                if (eventHandlers.TryGetValue(name, out handlers))
                {
                    DynamicSqlArgs args = new DynamicSqlArgs(conn);
                    handlers(this, args);
                    if (args.Sql != null)
                        return args.Sql;
                }
            }
            return Version(conn).Sql;
        }

        /// <summary>
        /// Fires before the SQL is retrieved so the receiver can 
        /// generate an alternative SQL based on their needs on a 
        /// specific database connection.
        /// </summary>
        public event DynamicSQLHandler DynamicSQLGeneration
        {
            // Handlers live in the static table keyed by name, because Get() returns a new wrapper
            // on every call. Adding through one wrapper affects all wrappers of that name.
            add
            {
                if (!eventHandlers.ContainsKey(name))
                    eventHandlers.Add(name, value);
                else
                {
                    DynamicSQLHandler temp = eventHandlers[name];
                    temp += value;
                    eventHandlers[name] = temp;
                }
            }
            remove
            {
                DynamicSQLHandler temp;
                if (eventHandlers.TryGetValue(name, out temp))
                {
                    // The key is removed when the last handler goes, so String() skips building
                    // DynamicSqlArgs for that name.
                    temp -= value;
                    if (temp == null)
                        eventHandlers.Remove(name);
                    else
                        eventHandlers[name] = temp;
                }
            }
        }

        /// <summary>
        /// Retrieve an existing SQL statement
        /// </summary>
        /// <param name="name">The Name</param>
        /// <returns>A new Sql object</returns>
        public static Sql Get(string name)
        {
            Sql sql;

            lock (dictionary)
            {
                if (dictionary.ContainsKey(name) == false)
                    throw new BaseException("Tried to access non existing SQL name (" + name + ")");

                // A new lightweight wrapper is returned on each call. State lives in the shared
                // dictionary, not in the wrapper.
                sql = new Sql(name);
            }
            return sql;
        }

        /// <summary>
        /// Get the specified SQL's database specific Sql string directly.
        /// </summary>
        /// <remarks>
        /// This should only be used if you are sure that there is no dynamic SQL statement
        /// and you just want a hardcoded value.
        /// </remarks>
        /// <param name="name">The name of the SQL</param>
        /// <param name="conn">The database instance</param>
        /// <returns>The SQL text for the connection</returns>
        public static string String(string name, IConnection conn)
        {
            return Get(name).String(conn);
        }

        /// <summary>
        /// Checks if a certain SQL exists
        /// </summary>
        /// <param name="name">The SQL to check</param>
        /// <returns>True if it exists, otherwise False</returns>
        public static bool Contains(string name)
        {
            bool result;

            lock (dictionary)
            {
                result = dictionary.ContainsKey(name);
            }

            return result;
        }

        /// <summary>
        /// Checks if a certain SQL exists
        /// </summary>
        /// <param name="type">The type this SQL relates to</param>
        /// <param name="name">The SQL to check</param>
        /// <returns>True if it exists, otherwise False</returns>
        public static bool Contains(Type type, string name)
        {
            return Contains(type.FullName + PATH_SEPARATOR + name);
        }

        /// <summary>
        /// Retrieves all existing SQL statements as a document
        /// </summary>
        /// <remarks>
        /// Dynamic SQLs can not be dumped.
        /// </remarks>
        /// <param name="onlyModified">Whether or not to include not modified SQL statements or not</param>
        /// <returns>The document</returns>
        public static XmlDocument Document(bool onlyModified)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement toadElement = doc.CreateElement("ToadSql");
      
            bool foundSome = false;
            lock (dictionary)
            {
                foreach (string sqlName in dictionary.Keys) 
                {
                    StoredSql sql = dictionary[sqlName];
                    // With onlyModified set, only entries whose description or any variant differs
                    // from its original are written. Within them, only the differing variants are
                    // written.
                    if (onlyModified == false || sql.Modified)
                    {
                        foundSome = true;
                        XmlElement sqlElement = doc.CreateElement("Sql");

                        // The description is written only when it was changed, so LoadXml leaves
                        // the default description alone for entries with only text edits.
                        if (sql.Description != sql.OriginalDescription)
                            sqlElement.SetAttribute("Description", sql.Description);

                        sqlElement.SetAttribute("Name", sqlName);

                        toadElement.AppendChild(sqlElement);
                        
                        foreach (SqlVersion sqlVersion in sql.Versions)
                        {
                            if (onlyModified == false || sqlVersion.Sql != sqlVersion.OriginalSql)
                            {
                                XmlElement versionElement = doc.CreateElement("Version");
                                versionElement.InnerText = sqlVersion.Sql;

                                versionElement.SetAttribute("Database", sqlVersion.Database);
                                versionElement.SetAttribute("Version", sqlVersion.Version.ToString());
                                if (sqlVersion.Category != null)
                                    versionElement.SetAttribute("Category", sqlVersion.Category);

                                sqlElement.AppendChild(versionElement );                                
                            }
                        }
                    }
                }
          }

          // The root is attached only when at least one entry was written. Otherwise null is
          // returned, and SaveState then deletes the file.
          if (foundSome)
          {
              doc.AppendChild(toadElement);
              return doc;
          }

          return null;
        }

        /// <summary>
        /// The path of the file the SQL dictionary state is kept in
        /// </summary>
        static public string DefaultFileName
        {
            get
            {
                // On first use, a copy shipped in the application directory seeds the per-user
                // file. An existing per-user file is never overwritten.
                if (!File.Exists(Path.Combine(Plugin.Plugin.ApplicationDataDirectory, "SqlDictionary.xml")) &&
                    File.Exists(Path.Combine(Plugin.Plugin.ApplicationDirectory, "SqlDictionary.xml")))
                    File.Copy(Path.Combine(Plugin.Plugin.ApplicationDirectory, "SqlDictionary.xml"), 
                        Path.Combine(Plugin.Plugin.ApplicationDataDirectory, "SqlDictionary.xml"));

                return Path.Combine(Plugin.Plugin.ApplicationDataDirectory, "SqlDictionary.xml");
            }
        }

        /// <summary>
        /// When deactivating we save the modified state in the SqlDictionary.xml
        /// 
        /// This will serialize all to the xml format.
        /// </summary>
        static public void SaveState()
        {
            // Only modified entries are saved. When nothing is modified, the file is deleted, so
            // an earlier save does not restore stale edits.
            XmlDocument xml = Document();
            if (xml != null)
                xml.Save(DefaultFileName);
            else
            {
                File.Delete(DefaultFileName);
            }
        }

        /// <summary>
        /// Initilize from last known state
        /// </summary>
        static public void Init()
        {
            // Do we have any data saved from last time, TOAD was deactivated
            if (File.Exists(DefaultFileName))
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, the load does not fetch external resources referenced by the
                // file.
                doc.XmlResolver = null;
                doc.Load(DefaultFileName);

                LoadXml(doc);
            }
        }

        /// <summary>
        /// Retrieves all SQL statements that exists or has been modified
        /// </summary>
        /// <remarks>
        /// Dynamic SQLs can not be dumped.
        /// </remarks>
        /// <returns>The document</returns>
        public static XmlDocument Document()
        {
            return Document(true);
        }

        /// <summary>
        /// Read and apply SQLs from file or stream
        /// </summary>
        /// <param name="doc">The document containing SQLs</param>
        public static void LoadXml(XmlDocument doc)
        {
            lock (dictionary)
            {
                // Each child node at every level is cast to XmlElement. A non-element node, such
                // as a comment, raises InvalidCastException.
                foreach (XmlElement el in doc.ChildNodes)
                {
                    if (el.Name != "ToadSql")
                        throw new BaseException("Root element of document has an invalid tagname (" + el.Name + ")");
    
                    foreach (XmlElement sqlElement in el.ChildNodes)
                    {
                        if (sqlElement.Name != "Sql")
                            throw new BaseException("Invalid element. Expected Sql (" + sqlElement.Name + ")");

                        string name = sqlElement.GetAttribute("Name");
                        StoredSql storedSql;
                        // Names not yet registered get an entry with a null original description.
                        // A later Add() for that name then records the default without throwing.
                        if (dictionary.ContainsKey(name))
                            storedSql = dictionary[name];
                        else
                        {
                            storedSql = new StoredSql(null);
                            dictionary.Add(name, storedSql);
                        }
                        
                        // Check for a new description that overwrites the default
                        if (sqlElement.HasAttribute("Description"))
                        {
                            storedSql.Description = sqlElement.GetAttribute("Description");
                            // An empty description attribute is stored as null, matching the null
                            // that Remove() sets.
                            if (storedSql.Description.Length == 0)
                                storedSql.Description = null;
                        }

                        foreach (XmlElement sqlVersion in sqlElement.ChildNodes)
                        {
                            string version = sqlVersion.GetAttribute("Version");
                            string dbType = sqlVersion.GetAttribute("Database");
                            string category;
                            if (sqlVersion.HasAttribute("Category"))
                                category = sqlVersion.GetAttribute("Category");
                            else
                                category = null;

                            // Check if any existing exists that this version overrides
                            SqlVersion oldVersion = storedSql.FindVersion(dbType, version, category);

                            // Variants created from the file have a null OriginalSql, so they
                            // count as modified and are written again on the next save.
                            if (oldVersion == null)
                            {
                                oldVersion = new SqlVersion(null, dbType, version, category);
                                storedSql.Versions.Add(oldVersion);
                            }

                            oldVersion.Sql = sqlVersion.InnerText;
                            // Empty text means the variant was removed. It is restored as null, so
                            // Version() skips it.
                            if (oldVersion.Sql.Length == 0)
                                oldVersion.Sql = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get a snapshot of the current Dictionary
        /// </summary>
        /// <returns>A deep copy of the current SQL Dictionary</returns>
        public static SortedDictionary<string, StoredSql> GetDictionaryState()
        {
            SortedDictionary<string, StoredSql> state;

            lock (dictionary)
            {
                state = new SortedDictionary<string, StoredSql>();

                foreach (KeyValuePair<string, StoredSql> storedSqls in dictionary)
                {
                    StoredSql sql = storedSqls.Value;
                    // Each clone starts from the original values, and then the current values are
                    // copied over, so the snapshot keeps the same modified state. Event handlers
                    // are kept in a separate table and are not part of the snapshot.
                    StoredSql cloneSql = new StoredSql(sql.OriginalDescription);
                    cloneSql.Description = sql.Description;

                    foreach (SqlVersion sqlVersion in sql.Versions)
                    {
                        // The version goes through ToString() and is parsed again by the
                        // SqlVersion constructor.
                        SqlVersion cloneSqlVersion = new SqlVersion(sqlVersion.OriginalSql, sqlVersion.Database, sqlVersion.Version.ToString(), sqlVersion.Category);
                        cloneSqlVersion.Sql = sqlVersion.Sql;
                        cloneSql.Versions.Add(cloneSqlVersion);
                    }

                    state.Add(storedSqls.Key, cloneSql);
                }
            }
            return state;
        }

        /// <summary>
        /// Applies the cloned SQL dictionary as active
        /// </summary>
        /// <param name="obj">The SQL dictionary previously made by 'GetDictionaryState'</param>
        public static void SetDictionaryState(SortedDictionary<string, StoredSql> obj)
        {
            // Wrappers look up their entry by name on every access, so existing Sql objects see
            // the new entries at once. A name missing from obj throws on its next access.
            dictionary = obj;
        }

        /// <summary>
        /// This is resolved on every access rather than cached. It throws BaseException for a name
        /// that was never registered, for example one passed to Sql(string) or Sql(Type, string),
        /// which do not register.
        /// </summary>
        StoredSql Internal
        {
            get
            {
                StoredSql stored;

                lock (dictionary)
                {
                    if (dictionary.ContainsKey(name) == false)
                        throw new BaseException("Tried to access non existing SQL name (" + name + ")");

                    stored = dictionary[name];
                }
                
                return stored;
            }
        }

        /// <summary>
        /// The description of this SQL statement
        /// </summary>
        public string Description
        {
            get
            {
                StoredSql stored = Internal;
                return stored.Description;
            }

            set
            {
                StoredSql stored = Internal;
                stored.Description = value;
            }
        }

        /// <summary>
        /// A stored SQL with a description and a list of elements
        /// </summary>
        public sealed class StoredSql
        {
            /// <summary>
            /// The current description
            /// </summary>
            public string Description;

            /// <summary>
            /// The description as originally defined
            /// </summary>
            public string OriginalDescription;

            /// <summary>
            /// The database versions of the statement
            /// </summary>
            public List < SqlVersion > Versions;

            /// <summary>
            /// Creates a new stored SQL
            /// </summary>
            /// <param name="Description">The description</param>
            public StoredSql(string Description)
            {
                OriginalDescription = this.Description = Description;
                Versions = new List<SqlVersion>();
            }

            /// <summary>
            /// Whether the description or any version differs from its original
            /// </summary>
            public bool Modified
            {
                get
                {
                    // This compares string values. It is true once the description or any variant
                    // text differs from what was registered, including a null set by Remove() or
                    // RemoveVersion().
                    if (OriginalDescription != Description)
                        return true;

                    foreach (SqlVersion version in Versions)
                    {
                        if (version.Sql != version.OriginalSql)
                            return true;
                    }

                    return false;
                }
            }

            /// <summary>
            /// Finds the version matching database, version and category
            /// </summary>
            /// <param name="database">The database name</param>
            /// <param name="version">The database version</param>
            /// <param name="category">The category or null</param>
            /// <returns>The matching version or null</returns>
            public SqlVersion FindVersion(string database, string version, string category)
            {
                DatabaseVersion verParser = new DatabaseVersion(version);

                foreach (SqlVersion v in Versions)
                {
                    // All three must match. A null category matches only a variant with no
                    // category.
                    if (v.Database == database && v.Version == verParser &&
                        v.Category == category)
                        return v;
                }
                return null;
            }
        }

        /// <summary>
        /// Compares this sql statement to another
        /// </summary>
        /// <param name="obj">Another Sql</param>
        /// <returns>The ordering by description</returns>
        public int CompareTo(object obj)
        {
            Sql right = (Sql) obj;
            // This orders statements by their current description, not by name.
            return string.Compare(Description, right.Description);
        }

        /// <summary>
        /// Prints the description of this sql statement
        /// </summary>
        /// <returns>The description</returns>
        public override string ToString()
        {
            return Description;
        }

        /// <summary>
        /// List all available SQL statement names
        /// </summary>
        public static ICollection AvailableSql
        {
            get
            {
                ICollection keys;

                lock (dictionary)
                {
                    // This returns the dictionary's own key view, not a copy, so it reflects later
                    // additions to that dictionary.
                    keys = dictionary.Keys;
                }

                return keys;
            }
        }
    }
}
