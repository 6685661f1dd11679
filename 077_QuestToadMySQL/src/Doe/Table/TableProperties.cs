/*
 * Holds the editable options of one MySQL table for a property grid: columns, constraints, primary
 * key, storage, security, character-set and merge settings. Several hidden properties
 * (SchemaContext, MergeTableContext, CharacterSetContext, CurrentColumns) supply choice lists that
 * the editor attributes on the visible properties name. Clone builds a copy with cloned columns
 * and rebuilt constraints, and passes the other values over as they are. PropertyFilter hides
 * MergeTables unless Engine names a merge engine, so Engine must be non-null whenever the grid
 * filters. Only the Name and Engine setters raise OnPropertiesUpdated.
 */
using System;
using System.ComponentModel;
using System.Collections;
using Quest.Toad.Trl;
using Quest.Toad.GlobalizedProperties;
using Quest.Toad.Db;
using Quest.Toad.MySQL.Trl;
using Quest.Toad.MySQL.Filter;

namespace Quest.Toad.MySQL.Doe.Table {
    public sealed class TableProperties : FilteredObject, ICloneable {
        private IConnection connection;
        /// <summary>
        /// The loops below cast the items to ColumnProperties and ConstraintProperties, so any
        /// other item type in these untyped lists makes them throw InvalidCastException.
        /// </summary>
        private ArrayList columns = new ArrayList();
        private ArrayList constraints = new ArrayList();
        private string name;
        private ITrl schema;
        private TrlCollection primaryKey = new TrlCollection();
        private string engine;
        private string comment;
        private decimal autoIncrement;
        private decimal averageRowLength;
        private decimal maxRows;
        private decimal minRows;
        private InsertMethodEnum insertMethod;
        private string password;
        private CheckStateEnum checkSum;
        private CheckStateEnum packKeys;
        private CheckStateEnum delayKeyWrite;
        private RowFormatEnum rowFormat;
        private string dataDirectory;
        private string indexDirectory;
        private ITrl characterSet;
        private ITrl collation;
        /// <summary>
        /// Offered only when the engine is a merge engine, through PropertyFilter.
        /// </summary>
        private TrlCollection mergeTables = new TrlCollection();

        [Browsable(false)]
        public ITrl SchemaContext {
            get {return connection.SchemaTrl;}
        }

        [Browsable(false)]
        public TrlCollection MergeTableContext {
            // Needs Schema to be set. It lists that database's tables and keeps only MyISAM ones.
            // On servers at version 5.0.2 or later the engine filter does this (case-insensitive
            // equality). On older servers each child is checked by its MyISAM image index instead.
            get {
                TableListTrl trl = new TableListTrl(
                    new TrlParser(Schema) { Type = "TABLE" }.ToString(), Schema.Connection);
                if (trl.Connection.Version >= new DatabaseVersion(5,0,2)) {
                    TableFilterInfo filter = new TableFilterInfo();
                    filter.Engine.CriteriaType = Quest.Toad.Filter.StringCriteriaType.Equals;
                    filter.Engine.Criteria = "MyISAM";
                    filter.Engine.CaseSensitive = false;
                    return trl.GetFilteredTrls(filter);
                } else {
                    TrlCollection results = new TrlCollection();
                    // Every child is cast to BaseTableTrl, so a child of another type throws
                    // InvalidCastException.
                    foreach(BaseTableTrl child in trl.GetTrls()) {
                        if (child.ImageIndex == MySQLImageList.MyISAM) {
                            results.Add(child);
                        }
                    }
                    return results;
                }
            }
        }

        [Browsable(false)]
        public ITrl CharacterSetContext {
            get { 
                // Builds a new list reference on each read, under the connection's type location
                // plus "CHARACTERSETS".
                return new CharacterSetListTrl(
                    connection.TypeTrl.Location + "CHARACTERSETS", connection);
            }
        }

        [Browsable(false)]
        public TrlCollection CurrentColumns {
            get {
                // Gives one temporary reference per named column, with the name encoded into the
                // path. Columns with a null or empty name are skipped. Example: names "id", "" and
                // "name" give two entries.
                TrlCollection list = new TrlCollection();
                foreach(ColumnProperties column in columns) {
                    if (column.Name != null && column.Name.Length > 0) {
                        list.Add(new BaseSqlTrl(
                            connection.TypeTrl.Location + "TEMP/" + TrlParser.Encode(column.Name)));
                    }
                }
                return list;
            }
        }

        [Browsable(false)]
        public ArrayList Columns {
            // The setter replaces the whole list and raises no update notification.
            get{ return columns;}
            set{ columns = value;}
        }

        [Browsable(false)]
        public ArrayList Constraints {
            get{ return constraints;}
            set{ constraints = value;}
        }

        [Browsable(false)]
        public string Name {
            get{return name;}
            set{
                name = value; 
                OnPropertiesUpdated(this,null);
            }
        }

        [Browsable(false)]
        public string Engine {
            get{return engine;}
            set {
                engine = value;
                OnPropertiesUpdated(this,null);
            }
        }

        /// <summary>
        /// The setter raises no notification, and MergeTableContext reads this value to find
        /// candidate tables.
        /// </summary>
        [GlobalizedCategory(" General")]
        [TrlEditor("SchemaContext")]
        [Editor(typeof(TrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [GlobalizedName("Database")]
        public ITrl Schema {
            get {return schema;}
            set{schema = value;}
        }

        /// <summary>
        /// Primary key choices come from CurrentColumns, so only columns that already have a name
        /// can be picked.
        /// </summary>
        [Editor(typeof(TrlCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [TrlCollectionEditor(true, "CurrentColumns")]
        [GlobalizedCategory(" General")]
        [GlobalizedDescription("Primary key columns")]
        [GlobalizedName("Primary Key")]
        public TrlCollection PrimaryKey {
            get{return primaryKey;}
            set {primaryKey = value;}
        }

        [GlobalizedName("Comment")]
        [GlobalizedCategory(" General")]
        public string Comment {
            get{return comment;}
            set{comment = value;}
        }

        [GlobalizedName("Auto Increment")]
        [GlobalizedCategory("Storage")]
        public decimal AutoIncrement {
            get{return autoIncrement;}
            set{autoIncrement = value;}
        }

        [GlobalizedName("Average Row Length")]
        [GlobalizedCategory("Storage")]
        public decimal AverageRowLength {
            get{return averageRowLength;}
            set{averageRowLength = value;}
        }

        [GlobalizedName("Maximum Rows")]
        [GlobalizedCategory("Storage")]
        public decimal MaxRows {
            get{return maxRows;}
            set{maxRows = value;}
        }

        [GlobalizedName("Minimum Rows")]
        [GlobalizedCategory("Storage")]
        public decimal MinRows {
            get{return minRows;}
            set{minRows = value;}
        }

        [GlobalizedName("Insert Method")]
        [GlobalizedCategory("Storage")]
        public InsertMethodEnum InsertMethod {
            get{return insertMethod;}
            set{insertMethod = value;}
        }

        [GlobalizedName("Password")]
        [GlobalizedCategory("Security")]
        public string Password {
            get{return password;}
            set{password = value;}
        }

        [GlobalizedName("Checksum")]
        [GlobalizedCategory("Security")]
        public CheckStateEnum CheckSum {
            get{return checkSum;}
            set{checkSum = value;}
        }

        [GlobalizedName("Pack Keys")]
        [GlobalizedCategory("Storage")]
        public CheckStateEnum PackKeys {
            get{return packKeys;}
            set{packKeys = value;}
        }

        [GlobalizedName("Delay Key Write")]
        [GlobalizedCategory("Storage")]
        public CheckStateEnum DelayKeyWrite {
            get{return delayKeyWrite;}
            set{delayKeyWrite = value;}
        }

        [GlobalizedName("Row Format")]
        [GlobalizedCategory("Storage")]
        public RowFormatEnum RowFormat {
            get{return rowFormat;}
            set{rowFormat = value;}
        }

        [GlobalizedName("Data Directory")]
        [GlobalizedCategory("Storage")]
        public string DataDirectory {
            get{return dataDirectory;}
            set{dataDirectory = value;}
        }

        [GlobalizedName("Index Directory")]
        [GlobalizedCategory("Storage")]
        public string IndexDirectory {
            get{return indexDirectory;}
            set{indexDirectory = value;}
        }


        [GlobalizedName("Character set")]
        [Editor(typeof(TrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [TrlEditor("CharacterSetContext", Linker=false)]
        [PropertyChange]
        [GlobalizedCategory("Character")]
        public ITrl CharacterSet {
            get{return characterSet;}
            set{characterSet = value;}
        }

        /// <summary>
        /// The collation editor is keyed to CharacterSet, so its choices follow the selected
        /// character set.
        /// </summary>
        [GlobalizedName("Collation")]
        [GlobalizedCategory("Character")]
        [Editor(typeof(TrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [TrlEditor("CharacterSet", Linker=false)]
        [PropertyChange]
        public ITrl Collation {
            get{return collation;}
            set{collation = value;}
        }

        /// <summary>
        /// Choices come from MergeTableContext, and several tables may be selected at once.
        /// </summary>
        [GlobalizedName("Merge Tables")]
        [TrlCollectionEditor(false, "MergeTableContext", MultiSelect=true)]
        [Editor(typeof(TrlCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [GlobalizedCategory("Merge")]
        [PropertyChange]
        public TrlCollection MergeTables {
            get{return mergeTables;}
            set{mergeTables = value;}
        }

        [Browsable(false)]
        public bool IsMergeTable {
            get {
                // The engine is lowercased and checked for "mrg" or "merge". For example,
                // "MRG_MyISAM" becomes "mrg_myisam" and is true, and "InnoDB" is false. A null
                // engine throws NullReferenceException.
                string engine = this.engine.ToLower();
                if (engine.IndexOf("mrg") >= 0 || engine.IndexOf("merge") >= 0) {
                    return true;
                } else {
                    return false;
                }
            }
        }
        #region Public functions
        public TableProperties(IConnection connection) {
            this.connection = connection;
        }

        /// <summary>
        /// Used only by Clone. Columns are cloned one by one and constraints are rebuilt with the
        /// new instance as their owner. The remaining arguments, including the primaryKey and
        /// mergeTables collections, are assigned as passed.
        /// </summary>
        private TableProperties(IConnection connection, ArrayList columns, ArrayList constraints, string name, ITrl schema,
            string engine, string comment, decimal autoIncrement, decimal averageRowLength, decimal maxRows, decimal minRows,
            InsertMethodEnum insertMethod, string password, CheckStateEnum checkSum, CheckStateEnum packKeys, CheckStateEnum delayKeyWrite,
            RowFormatEnum rowformat, string dataDirectory, string indexDirectory,
            ITrl characterSet, ITrl collation, TrlCollection primaryKey, TrlCollection mergeTables) {
            this.connection = connection;
            foreach(ColumnProperties column in columns) {
                this.columns.Add(column.Clone());
            }
            foreach(ConstraintProperties constraint in constraints) {
                // The first argument ties each rebuilt constraint to this copy, while its column
                // lists, destination and tag values are passed over unchanged.
                this.constraints.Add(
                    new ConstraintProperties(this,
                    constraint.OnDelete,constraint.OnUpdate,
                    constraint.SourceColumns,constraint.DestinationColumns,
                    constraint.DestinationSchema,constraint.DestinationTable,
                    constraint.Tag, constraint.Name));
            
            }
            this.name = name;
            this.schema = schema;
            this.engine = engine;
            this.comment = comment;
            this.autoIncrement = autoIncrement;
            this.averageRowLength = averageRowLength;
            this.maxRows = maxRows;
            this.minRows = minRows;
            this.insertMethod = insertMethod;
            this.password = password;
            this.checkSum = checkSum;
            this.packKeys = packKeys;
            this.delayKeyWrite = delayKeyWrite;
            this.rowFormat = rowformat;
            this.dataDirectory = dataDirectory;
            this.indexDirectory = indexDirectory;
            this.characterSet = characterSet;
            this.collation = collation;
            this.primaryKey = primaryKey;
            this.mergeTables = mergeTables;
        }

        public object Clone() {
            return new TableProperties(connection, columns, constraints, name, schema,
                engine, comment, autoIncrement, averageRowLength, maxRows, minRows,
                insertMethod, password, checkSum, packKeys, delayKeyWrite, rowFormat,
                dataDirectory, indexDirectory, characterSet, collation, primaryKey, mergeTables);
        }
        #endregion

        /// <summary>
        /// Returns false only for MergeTables when the engine is not a merge engine, and true for
        /// every other property.
        /// </summary>
        protected override bool PropertyFilter(System.ComponentModel.PropertyDescriptor oProp) {
            if (oProp.Name == "MergeTables" && !IsMergeTable) {
                return false;
            }

            return true;
        }
    }
}
