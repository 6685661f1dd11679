/*
 * Tracks one table reference in a parsed query: its XML node, the columns the query uses from it,
 * and the database object behind it. The constructor and GetObjectTrl both go through
 * ResolveColumns, which caches the object Trl and its column Trls only when columns are found.
 * GetObjectTrl finds the object on the cached connection, trying TABLE first and then VIEW. Used
 * columns are kept as category-prefixed, case-insensitive keys, which AddColumn, ContainsColumn
 * and GetColumns share. GetColumnName turns source names into distinct underscore-only column
 * names for the target, remembering each name it has given out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quest.Toad.Trl;
using System.Xml;
using System.Configuration;
using System.Text.RegularExpressions;
using Quest.Toad.Db;
using Quest.Toad.QueryBuilder;

namespace Quest.Toad.LocalStorage
{
    [Serializable]
    public class StarSchemaRebuildException : Exception
    {
        public StarSchemaRebuildException(string msg)
            : base(msg)
        { }
    }

    public class StatementTableReference
    {
        /// <summary>
        /// Set by SetWildcard and never cleared here; while set, AddColumn is ignored and every
        /// column counts as contained.
        /// </summary>
        bool wildcard;
        string alias;
        StatementTableReference parentReference;
        XmlElement element;
        int elementLevel;
        /// <summary>
        /// Only read by ToString here; it is set from outside through the Identifier property.
        /// </summary>
        string identifier;
        /// <summary>
        /// The connection and the two Trl fields below are lazy caches that the Element setter
        /// clears.
        /// </summary>
        Connection connection;
        ITrl objectTrl;
        TrlCollection columnTrls;

        /// <summary>
        /// Keys have the form "cat1-cat2-name" (or plain "name" without categories), compared
        /// case-insensitively.
        /// </summary>
        HashSet<string> columns;
        List<ColumnName> columnIdentifiers;

        /// <summary>
        /// Maps each generated target column name to the category-prefixed key that first claimed
        /// it.
        /// </summary>
        Dictionary<string, string> usedColumns;
        /// <summary>
        /// Matches each run of characters other than ASCII letters and digits, so a run collapses
        /// to a single underscore.
        /// </summary>
        static Regex replaceAlNum = new Regex(@"[^a-z0-9]+", RegexOptions.IgnoreCase);

        public StatementTableReference(TableName tableName, CrossQueryMapping mapping, object context)
        {
            this.element = (XmlElement)tableName.Node;
            this.TableName = tableName;
            // Must run after element is assigned, because ContextElement reads it (the grandparent
            // of the table node).
            this.elementLevel = QueryAnalyzer.ElementLevel(this.ContextElement);

            // May already resolve the object here; GetObjectTrl then skips its own lookup.
            this.ResolveColumns(tableName.Trl, mapping, context);
        }

        public void SetWildcard(CrossQueryMapping mapping)
        {
            wildcard = true;
        }

        public bool Wildcard
        {
            get { return wildcard; }
        }

        public string Identifier
        {
            get { return identifier; }
            set { identifier = value; }
        }

        public TableName TableName
        {
            get;
            private set;
        }

        public string Alias
        {
            get { return alias; }
            set { alias = value; }
        }

        public StatementTableReference ParentReference
        {
            get { return parentReference; }
            set { parentReference = value; }
        }

        public XmlElement Element
        {
            get { return element; }
            set {
                element = value;
                // Clearing these caches makes the next GetObjectTrl resolve the object again for
                // the new node; the recorded columns are kept.
                this.connection = null;
                this.objectTrl = null;
                this.columnTrls = null;
                this.elementLevel = QueryAnalyzer.ElementLevel(this.ContextElement);
            }
        }

        public Connection GetConnection(CrossQueryMapping mapping, object context)
        {
            if (connection == null)
            {
                connection = mapping.GetConnection(this, context);
            }
            return connection;
        }

        public ITrl GetObjectTrl(CrossQueryMapping mapping, object context)
        {
            if (this.objectTrl == null)
            {
                // Called to fill the connection field that the next lines read.
                this.GetConnection(mapping, context);
                List<string> identifierParts = mapping.ConvertQuoteIdentifier(this, context, connection);

                // decode identifier
                string owner = identifierParts[1];
                string catalog = null;
                string object_name;
                // owner.catalog.object
                if (identifierParts.Count > 3)
                {
                    catalog = identifierParts[2];
                    object_name = identifierParts[3];
                }
                // owner.object or catalog.object
                else if (identifierParts.Count > 2)
                {
                    object_name = identifierParts[2];
                    catalog = null;
                }
                // object
                else
                {
                    // A single-part name falls back to the connection's default schema.
                    owner = connection.DefaultSchema;
                    catalog = null;
                    object_name = identifierParts[1];
                }

                // get the referenced object trl
                try
                {
                    // Any exception, or a result with no columns, leaves objectTrl null, and the
                    // VIEW lookup below is then tried.
                    ResolveColumns(connection.Scheme.ImplementTrl("TABLE", owner, object_name, null, catalog, connection), mapping, context);
                }
                catch { }
                if (this.objectTrl == null)
                {
                    try
                    {
                        ResolveColumns(connection.Scheme.ImplementTrl("VIEW", owner, object_name, null, catalog, connection), mapping, context);
                    }
                    catch { }
                }
            }
            // A null result is not cached, so each later call repeats both lookups.
            return this.objectTrl;
        }

        public bool SupportsColumnCategories(CrossQueryMapping mapping, object context)
        {
            this.GetObjectTrl(mapping, context);
            ITrlTypeExtended trlObj = this.objectTrl as ITrlTypeExtended;
            // True only when the resolved object implements ITrlTypeExtended and reports support.
            return trlObj != null && trlObj.SupportsColumnCategories;
        }

        private void ResolveColumns(ITrl trl, CrossQueryMapping mapping, object context)
        {
            ITrlSynonym synonym = trl as ITrlSynonym;
            ITrl realTrl;
            if (synonym != null)
            {
                // Columns are read from the object a synonym points to, but objectTrl keeps the
                // synonym itself.
                realTrl = synonym.GetRealTrl();
            }
            else
            {
                realTrl = trl;
            }

            columnTrls = mapping.GetColumnTrls(realTrl, context);
            if (columnTrls.Count > 0)
            {
                this.objectTrl = trl;
            }
            else
            {
                // An empty collection is dropped so that GetColumnTrls and GetObjectTrl treat the
                // object as unresolved.
                this.columnTrls = null;
            }
        }

        public TrlCollection GetColumnTrls(CrossQueryMapping mapping, object context)
        {
            this.GetObjectTrl(mapping, context);
            // Returns a fresh empty collection when nothing resolved, so callers can always
            // iterate.
            return this.columnTrls ?? new TrlCollection();
        }

        public XmlElement ContextElement
        {
            get
            {
                if (this.element == null)
                {
                    return null;
                }

                return (XmlElement)this.element.ParentNode.ParentNode;
            }
        }

        internal int ElementLevel
        {
            get { return this.elementLevel; }
        }

        public List<string> GetColumns(CrossQueryMapping mapping, object context)
        {
            List<string> list;
            if (!wildcard)
            {
                // A recorded "*" makes this return an empty list rather than the explicit names.
                if (this.columns != null && !this.columns.Contains("*"))
                {
                    list = new List<string>(this.columns);
                    list.Sort(StringComparer.InvariantCultureIgnoreCase);
                    return list;
                }
                else
                {
                    return new List<string>();
                }

            }
            list = new List<string>();
            // In wildcard mode the list comes from the database object's columns, not from the
            // recorded ones.
            TrlCollection trlColumns = GetColumnTrls(mapping, context);
            foreach (ITrl trl in trlColumns)
            {
                list.Add(trl.Name);
            }
            list.Sort(StringComparer.InvariantCultureIgnoreCase);
            return list;
        }

        public bool SpecifiedColumn(string column, CrossQueryMapping mapping)
        {
            // Needs the exact stored key, so a categorized column must be passed with its prefix,
            // e.g. "Sales-Q1-Amount".
            return this.columns != null && columns.Contains(column);
        }

        public void AddColumn(string column, string[] categories)
        {
            if (!wildcard)
            {
                if (this.columns == null)
                {
                    this.columns = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
                }
                // Example: categories {"Sales","Q1"} and column "Amount" give the key
                // "Sales-Q1-Amount".
                this.columns.Add((categories != null ? (string.Join("-", categories) + "-") : string.Empty) + column);
            }
        }

        public bool ContainsColumn(ITrl columnTrl)
        {
            if (wildcard)
            {
                return true;
            }
            else if(columns == null)
            {
                return false;
            }
            string[] categories = null;
            ITrlColumn trlColumn = columnTrl as ITrlColumn;
            if (trlColumn != null)
            {
                categories = trlColumn.Categories;
            }
            // Builds the same key as AddColumn so the two agree; a Trl that is not an ITrlColumn
            // is matched by its bare name.
            string colName = (categories != null ? (string.Join("-", categories) + "-") : string.Empty) + columnTrl.Name;
            return this.columns.Contains(colName);
        }

        public List<ColumnName> ColumnIdentifiers
        {
            get {
                if (this.columnIdentifiers == null)
                {
                    this.columnIdentifiers = new List<ColumnName>();
                }
                return this.columnIdentifiers; 
            }
        }

        public override string ToString()
        {
            CommaDelimitedStringCollection columnList = new CommaDelimitedStringCollection();
            if (wildcard)
            {
                columnList.Add("*");
            }
            else if (columns != null)
            {
                columnList.AddRange(new List<string>(this.columns).ToArray());
            }

            // Produces e.g. "orders: *" in wildcard mode, or the identifier followed by the
            // recorded keys joined with commas.
            return string.Format("{0}: {1}", identifier, columnList);
        }

        public string ModifyName(string name, bool checkLocalDB)
        {

            string newNameValue = string.Empty;

            //PURRFORMANCE
            //making the assumption that because the Column and TABLE already exisit that the name is being used in LocalDB already
            //Basic grooming is used to take the original value and make things standards based for LocalDB
            if (!checkLocalDB || (checkLocalDB && TableName.Trl.Parser.Scheme != "localdb"))
            {
                // Example: " Order Date!" becomes "_Order_Date_", and the loops below trim it to
                // "Order_Date".
                newNameValue = replaceAlNum.Replace(name, "_");
                while (newNameValue.StartsWith("_"))
                {
                    newNameValue = newNameValue.Substring(1);
                }
                while (newNameValue.EndsWith("_"))
                {
                    newNameValue = newNameValue.Substring(0, newNameValue.Length - 1);
                }
                if (newNameValue.Length == 0)
                {
                    // A name with no letters or digits yields an empty string.
                    return string.Empty;
                }
            }
            else
            {
                newNameValue = name;
            }

            return newNameValue;
        }

        public string GetColumnName(string name, string[] categories, CrossQueryMapping mapping)
        {
            if (this.usedColumns == null)
            {
                this.usedColumns = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            }
            Connection targetConnection = mapping.TargetConnection;

            Quest.Toad.Trl.TrlScheme scheme = targetConnection.Scheme;
            // The category key keeps the raw name, so two names that clean to the same text still
            // count as different columns.
            string category = (categories != null ? (string.Join("-", categories) + "-") : string.Empty) + name;
            string existingCategory;
            string columnName;
            columnName = ModifyName(name, true);
            string altBase = columnName;
            if (this.usedColumns.TryGetValue(columnName, out existingCategory))
            {
                if (!string.Equals(existingCategory, category, StringComparison.InvariantCultureIgnoreCase))
                {
                    // Suffixes begin at 2: "Order_Date" taken by another key gives "Order_Date_2",
                    // then "Order_Date_3", and so on.
                    int paddID = 1;
                    do
                    {
                        paddID++;
                        columnName = string.Format("{0}_{1}", altBase, paddID);
                    } while (this.usedColumns.TryGetValue(columnName, out existingCategory) && !string.Equals(existingCategory, category, StringComparison.InvariantCultureIgnoreCase));
                }
            }
            // A name reused by its own key is not added twice, which avoids a duplicate-key
            // exception from Add.
            if (!this.usedColumns.ContainsKey(columnName))
            {
                this.usedColumns.Add(columnName, category);
            }
            return columnName;
        }
    }
}
