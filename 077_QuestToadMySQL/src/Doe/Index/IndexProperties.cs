/*
 * Holds the settings of one MySQL index (name, database, table, type, USING method and ordered
 * columns) and turns them into DDL. FromTrl builds an instance from an index reference. It fetches
 * the owning table's script, parses each chunk and takes the INDEX or CONSTRAINT element whose
 * name matches. GenerateCreateString and GenerateDropString read the current property values, so
 * Table must be set before either is called. The Name, Schema, Table, IndexType and IndexUsing
 * setters raise OnPropertiesUpdated, but the column list is changed in place with no notification.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Quest.Toad.Trl;
using Quest.Toad.GlobalizedProperties;
using Quest.Toad.Db;
using System.Xml;
using Quest.Toad.MySQL.Dov;
using Quest.Toad.MySQL.Trl;
using System.Text;

namespace Quest.Toad.MySQL.Doe.Index {
    public sealed class IndexProperties : FilteredObject, ICloneable {
        IConnection connection;
        /// <summary>
        /// Order in this list is the column order written inside the parentheses of the generated
        /// CREATE statement.
        /// </summary>
        List<IndexColumnProperties> indexColumns = new List<IndexColumnProperties>();
        string name;
        ITrl schema;
        ITrl table;
        IndexTypeEnum indexType;
        IndexUsingEnum indexUsing;

        #region Browsable Properties
        [Browsable(false)]
        public ITrl SchemaContext {
            // The TrlEditor attribute on Schema names this property as the source of its choices.
            get {return connection.SchemaTrl;}
        }
        [Browsable(false)]
        public string Name {
            get{return name;}
            set{
                name = value;
                OnPropertiesUpdated(this, null);
            }
        }
        [Editor(typeof(TrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [GlobalizedName("Database")]
        [GlobalizedCategory(" General")]
        [PropertyOrder(1)]
        [TrlEditor("SchemaContext")]
        public ITrl Schema {
            get{return schema;}
            set{
                schema = value;
                OnPropertiesUpdated(this, null);
            }
        }

        /// <summary>
        /// The editor is linked to Schema, so the tables offered depend on the database already
        /// chosen.
        /// </summary>
        [Editor(typeof(TrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [PropertyChange]
        [GlobalizedName("Table")]
        [PropertyOrder(2)]

        [TrlEditor("Schema", Linker=true, Type="TABLE")]
        [GlobalizedCategory(" General")]
        public ITrl Table {
            get{return table;}
            set{
                table = value;
                OnPropertiesUpdated(this, null);
            }
        }

        [PropertyChange]
        [GlobalizedName("Type")]
        [GlobalizedCategory(" General")]
        public IndexTypeEnum IndexType{
            get{return indexType;}
            set{
                indexType = value;
                OnPropertiesUpdated(this, null);
           }
        }

        [GlobalizedCategory(" General")]
        [GlobalizedName("Using")]
        [PropertyChange]
        public IndexUsingEnum IndexUsing {
            get{return indexUsing;}
            set{
                indexUsing = value;
                OnPropertiesUpdated(this, null);
            }
        }

        [Browsable(false)]
        public List<IndexColumnProperties> IndexColumns {
            get {return indexColumns;}
        }

        [Browsable(false)]
        public TrlCollection AvailableColumns {
            // Returns an empty collection rather than null when no table is set, so callers can
            // enumerate it directly.
            get {
                ITrl context = Table;
                if(context != null) {
                    return TrlScheme.ListColumns(Table);
                }
                return new TrlCollection();
            }
        }
        #endregion Browsable Properties

        #region Public Functions
        public IndexProperties(IConnection connection) {
            this.connection = connection;
        }

        /// <summary>
        /// Used only by Clone. Each column goes through its own Clone, while the connection, schema
        /// and table references are assigned as passed.
        /// </summary>
        private IndexProperties(IConnection connection, string name, ITrl schema,
            ITrl table, IndexTypeEnum indexType, IndexUsingEnum indexUsing,
            List<IndexColumnProperties> indexColumns) {
            foreach(IndexColumnProperties column in indexColumns) {
                IndexColumns.Add((IndexColumnProperties)column.Clone());
            }
            this.connection = connection;
            this.name = name;
            this.schema = schema;
            this.table = table;
            this.indexType = indexType;
            this.indexUsing = indexUsing;
        }

        public object Clone() {
            return new IndexProperties(connection, name, schema, table, 
                indexType, indexUsing, indexColumns);
        }

        /// <summary>
        /// The incoming reference carries the index name in Extra[0]. One parser is retargeted step
        /// by step: to the table (Extra null), to the table's script (Extra {"SCRIPT"}), to
        /// individual columns, and finally to the database.
        /// </summary>
        public static IndexProperties FromTrl(ITrl trl) {
            IndexProperties props = new IndexProperties(trl.Connection);
            TrlParser parser = new TrlParser(trl);
            parser.Type = "TABLE";
            // Read before Extra is overwritten, because later steps replace it.
            props.Name = parser.Extra[0];
            parser.Extra = null;
            ITrl table = TrlScheme.CreateTrl(parser.Trl, trl.Connection);
            parser.Extra = new string[] {"SCRIPT"};
            // The cast assumes CreateTrl returns a ShowTrl for the SCRIPT extra; any other type
            // throws InvalidCastException here.
            ShowTrl source = (ShowTrl)TrlScheme.CreateTrl(parser.Trl, trl.Connection);
            foreach(Quest.Toad.Parser.IParserChunk chunk in ((Quest.Toad.Db.Connection)trl.Connection).Parser.Chunks(ScriptViewControl.Source(source))) {
                XmlDocument parseInfo = chunk.ParseInfo(Quest.QP5.ParseInfoFlag.NONE);
                // The XPath union takes both plain index definitions and constraints inside CREATE
                // TABLE, since keys can appear as either.
                foreach(XmlElement indexElement in parseInfo.SelectNodes(
                    "/PARSEINFO/CHUNK/CREATE/TABLE/INDEX|" +
                    "/PARSEINFO/CHUNK/CREATE/TABLE/CONSTRAINT")) {
                    string type = indexElement.GetAttribute("type");
                    XmlElement identifier = (XmlElement)indexElement.SelectSingleNode("QNAME/IDENTIFIER"); 
                    // A primary key is matched by the name "PRIMARY" because it may have no
                    // identifier. Other entries are matched by comparing the unquoted identifier
                    // to Name with a case-sensitive ==.
                    if ((type == "primary_key" && props.Name == "PRIMARY") ||
                        (identifier != null && MySQLScheme.UnquoteIdentifier(identifier.GetAttribute("value")) == props.Name)) {
                        if (type == "primary_key") {
                            props.IndexType = IndexTypeEnum.PrimaryKey;
                        } else if (type == "unique") {
                            props.IndexType = IndexTypeEnum.UniqueIndex;
                        } else if (type == "fulltext") {
                            props.IndexType = IndexTypeEnum.Fulltext;
                        } else if (type == "spatial") {
                            props.IndexType = IndexTypeEnum.Spatial;
                        } else {
                            props.IndexType = IndexTypeEnum.Index;
                        }
                        // Slot 1 is left null here and filled per column below, so each ColumnTrl
                        // points at one column of the table.
                        parser.Extra = new string[] {"COLUMNS",null};
                        XmlElement using_index_type = (XmlElement) indexElement.SelectSingleNode("USING_INDEX_TYPE");
                        // With no USING clause, IndexUsing keeps whatever value it already holds.
                        // The value is upper-cased first, so "btree" also maps to BTree.
                        if (using_index_type != null) {
                            identifier = (XmlElement) using_index_type.SelectSingleNode("QNAME/IDENTIFIER");
                            string value = identifier.GetAttribute("value");
                            switch(value.ToUpper()) {
                                case "BTREE":
                                    props.IndexUsing = IndexUsingEnum.BTree;
                                    break;
                                case "HASH":
                                    props.IndexUsing = IndexUsingEnum.Hash;
                                    break;
                                default:
                                    props.IndexUsing = IndexUsingEnum.Normal;
                                    break;
                            }
                        }
                        // Covers both layouts the parser produces: INDEX_ON/INDEX_ITEM for indexes
                        // and COLUMN_LIST/COLUMN for constraints.
                        foreach(XmlElement columnElement in indexElement.SelectNodes("INDEX_ON/INDEX_ITEM|COLUMN_LIST/COLUMN")) {
                            identifier = (XmlElement)columnElement.SelectSingleNode("QNAME/IDENTIFIER");
                            parser.Extra[1] = MySQLScheme.UnquoteIdentifier(identifier.GetAttribute("value"));
                            // A column is ascending unless its order attribute is exactly "desc".
                            // A missing attribute reads as an empty string and so counts as
                            // ascending.
                            props.IndexColumns.Add(new IndexColumnProperties(
                                new ColumnTrl(parser.Trl, null, null, false, false, trl.Connection, null, null),
                                columnElement.GetAttribute("order") != "desc"
                                ));
                        }
                        // Stops scanning this chunk's remaining elements after the first match;
                        // any later chunks are still parsed.
                        break;
                    }
                }
                // Each chunk is disposed once its parse info has been read.
                chunk.Dispose();
            }
            // Clearing the name makes both generators leave it out, since a primary key statement
            // takes no name.
            if (props.IndexType == IndexTypeEnum.PrimaryKey) {
                props.Name = null;
            }
            // Retargeting to DATABASE with no object gives the reference to the schema that owns
            // the table.
            parser.Type = "DATABASE";
            parser.DatabaseObject = null;
            props.Schema = TrlScheme.CreateTrl(parser.Trl, trl.Connection);
            props.Table = table;
            return props;
        }

        /// <summary>
        /// Example: index idx on table t gives "ALTER TABLE " + ObjectName(t) + " DROP INDEX
        /// idx;\n". A primary key gives "… DROP PRIMARY KEY;\n" with no name. A name is quoted only
        /// when the scheme reports it needs quoting.
        /// </summary>
        public string GenerateDropString() {
            ITrlScheme scheme = Table.Connection.Scheme;
            StringBuilder builder = new StringBuilder();
            builder.Append("ALTER TABLE ");
            builder.Append(TrlScheme.ObjectName(Table));
            builder.Append(" DROP ");
            if (IndexType == IndexTypeEnum.PrimaryKey) {
                builder.Append("PRIMARY KEY");
            } else {
                builder.Append("INDEX");
            }
            if (Name != null && Name.Length > 0 && this.IndexType != IndexTypeEnum.PrimaryKey) {
                builder.Append(" ");
                if (scheme.NeedsQuoteInSql(Table.Connection, Name)) {
                    builder.Append(scheme.Quote(Table.Connection, Name, true));
                } else {
                    builder.Append(Name);
                }
            }
            builder.Append(";\n");
            return builder.ToString();
        }

        /// <summary>
        /// Example: a UniqueIndex u using Hash on columns a (ascending) and b (descending) gives
        /// "CREATE UNIQUE INDEX " + Quote(u) + "\n USING HASH ON " + ObjectName(t) + " (a, b
        /// DESC);\n". In this CREATE branch the name is always quoted, while the ALTER branch
        /// quotes it only when needed.
        /// </summary>
        public string GenerateCreateString() {
            ITrlScheme scheme = Table.Connection.Scheme;
            StringBuilder builder = new StringBuilder();
            // A BTREE or HASH choice leads to a CREATE INDEX ... USING statement, except for a
            // primary key; otherwise ALTER TABLE ... ADD is used.
            if (this.indexUsing != IndexUsingEnum.Normal && this.IndexType != IndexTypeEnum.PrimaryKey) {
                builder.Append("CREATE ");
                builder.Append(IndexTypeString());
                if (Name != null && Name.Length > 0) {
                    builder.Append(" ");
                    builder.Append(scheme.Quote(Table.Connection, Name, true));
                }
                // The enum name is upper-cased, so BTree becomes "BTREE" and Hash becomes "HASH".
                builder.AppendFormat("\n USING {0} ON ", IndexUsing.ToString().ToUpper());
                builder.Append(TrlScheme.ObjectName(Table));
            } else {
                builder.Append("ALTER TABLE ");
                builder.Append(TrlScheme.ObjectName(Table));
                builder.Append("\n  ADD ");
                builder.Append(IndexTypeString());
                if (Name != null && Name.Length > 0 && this.IndexType != IndexTypeEnum.PrimaryKey) {
                    builder.Append(" ");
                    if (scheme.NeedsQuoteInSql(Table.Connection, Name)) {
                        builder.Append(scheme.Quote(Table.Connection, Name, true));
                    } else {
                        builder.Append(Name);
                    }
                }
                // Every non-primary-key index with a non-Normal method took the CREATE branch, so
                // in this branch the test is true only for a primary key.
                if (this.indexUsing != IndexUsingEnum.Normal) {
                    builder.AppendFormat(" USING {0}", IndexUsing.ToString().ToUpper());
                }
            }
            // An empty IndexColumns list yields "()".
            builder.Append(" (");
            bool first = true;
            // The first flag puts ", " only between columns, never before the first one.
            foreach(IndexColumnProperties column in IndexColumns) {
                if (first) {
                    first = false;
                } else {
                    builder.Append(", ");
                }
                if (scheme.NeedsQuoteInSql(column.ColumnTrl.Connection, column.ColumnTrl.Name)) {
                    builder.Append(scheme.Quote(column.ColumnTrl.Connection, column.ColumnTrl.Name, true));
                } else {
                    builder.Append(column.ColumnTrl.Name);
                }
                if (!column.Ascending) {
                    builder.Append(" DESC");
                }
            }
            builder.Append(");\n");
            return builder.ToString();
        }

        #endregion

        #region Private Functions
        /// <summary>
        /// Maps the type to its SQL keywords; Index and any unlisted value give "INDEX".
        /// </summary>
        private string IndexTypeString() {
            switch(IndexType) {
                case IndexTypeEnum.Fulltext:
                    return "FULLTEXT INDEX";
                case IndexTypeEnum.PrimaryKey:
                    return "PRIMARY KEY";
                case IndexTypeEnum.Spatial:
                    return "SPATIAL INDEX";
                case IndexTypeEnum.UniqueIndex:
                    return "UNIQUE INDEX";
                case IndexTypeEnum.Index:
                default:
                    return "INDEX";
            }
        }
        #endregion
    }
}
