/*
 * Keeps string values attached to an object id and a dimension type in an in-memory DataSet,
 * mirrored to an XML file in a cache directory and optionally to a shared OLE DB database in a
 * share folder. Each Fact row, keyed by (Id, Type), holds a Guid that names one row in the
 * dimension table chosen by GetDimensionTable, and values are stored HTML-encoded. Most lookups
 * and edits first run LoadDataSet, which fills the set once, from the shared database or else the
 * local file. Local edits end in WriteDataSet. Shared-mode edits go to the database through the
 * Internal*Shared methods and then rebuild everything with LoadDataFromShared. CacheDirectory must
 * be set before any load or write, since CacheFile is built from it, and most access holds Monitor
 * locks on this instance, which the same thread can re-enter across the nested calls.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;
using System.Web;
using Quest.PersistentCache;

namespace Quest.PersistentCache {
	/// <summary>
	/// Derives from Component so a designer container can own and dispose it; the fields below hold
	/// the typed schema built in InitializeComponent.
	/// </summary>
	internal sealed class DataEngine : System.ComponentModel.Component {
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// The whole cache: six tables read and written together as one XML file, with the Fact
		/// table linking each (Id, Type) pair to a dimension row through its Dimension Guid.
		/// </summary>
		private System.Data.DataSet dataSetPersistentCache;
		private System.Data.DataTable dataTableFact;
		private System.Data.DataColumn dataColumnId;
		private System.Data.DataColumn dataColumnType;
		private System.Data.DataColumn dataColumnDimension;
		private System.Data.DataTable dataTableNotesDimension;
		private System.Data.DataColumn dataColumnNotesDimensionId;
		private System.Data.DataColumn dataColumnNotesDimensionValue;
		private System.Data.DataTable dataTableHiddenColumnsDimension;
		private System.Data.DataColumn dataColumnHiddenColumnsDimensionId;
		private System.Data.DataColumn dataColumnHiddenColumnsDimensionValue;
		private System.Data.DataTable dataTableLookupTableValuesDimension;
		private System.Data.DataColumn dataColumnLookupTableValuesId;
		private System.Data.DataColumn dataColumnLookupTableValuesValue;
		private System.Data.DataTable dataTableRelationsDimension;
		private System.Data.DataColumn dataColumnRelationsDimensionId;
		private System.Data.DataColumn dataColumnRelationsDimensionValue;
		private System.Data.DataTable dataTableCustomDateRange;
		private System.Data.DataColumn dataColumnCustomDateRangeId;
		private System.Data.DataColumn dataColumnCustomDateRangeValue;

		/// <summary>
		/// Folder holding the XML cache file; null until CacheDirectory is set, and CacheFile
		/// cannot be built before then.
		/// </summary>
		private string cacheDirectory = null;
		private string cacheShare = null;
		private string cacheShareConnectString = null;
		/// <summary>
		/// Set once the data set has been filled; LoadDataSet skips reloading while true, and
		/// WriteDataSet writes nothing while false.
		/// </summary>
		private bool dataSetLoaded = false;
		/// <summary>
		/// Set between BeginLoad and EndLoad to hold back file writes during a batch of edits.
		/// </summary>
		private bool loading = false;
		/// <summary>
		/// True when CacheShare holds a non-empty folder; routes edits to the shared database
		/// instead of the local rows.
		/// </summary>
		private bool useCacheShareDb = false;
		/// <summary>
		/// When false, HiddenColumns values stay in the local file only: they are kept across
		/// shared reloads and never sent to the database.
		/// </summary>
		private bool shareHiddenColumns = false;

		/// <summary>
		/// DataTable.Select filters: the first matches Id as a LIKE pattern, so an id ending in *
		/// or % selects many objects, and the second is the exact-match fallback; both expect
		/// quotes already doubled by EscapeFilterValue.
		/// </summary>
		private const string primaryFilter = "Id like '{0}' AND Type = '{1}'";
		private const string secondaryFilter = "Id = '{0}' AND Type = '{1}'";
		/// <summary>
		/// File name of the local cache inside CacheDirectory, and the name Move gives the copy in
		/// its target folder.
		/// </summary>
		private const string cacheFile = "Quest.PersistentCache.xml";
		/// <summary>
		/// Database file name looked for inside the CacheShare folder.
		/// </summary>
		private const string cacheDB = "QuestShared.mdb";

		protected override void Dispose(bool disposing) {
			if (disposing)
				if (components != null)
					components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the schema: Fact has a primary key on (Id, Type) and a non-null Guid Dimension
		/// column, and each dimension table has a Guid primary key Id and a string Value. Columns
		/// map to XML attributes, except that the LookupTableValues Value keeps the default element
		/// mapping and neither LookupTableValues column sets a namespace or prefix. All tables end
		/// initialization only after every column and constraint is in place.
		/// </summary>
		private void InitializeComponent() {
			this.dataSetPersistentCache = new System.Data.DataSet();
			this.dataTableFact = new System.Data.DataTable();
			this.dataColumnId = new System.Data.DataColumn();
			this.dataColumnType = new System.Data.DataColumn();
			this.dataColumnDimension = new System.Data.DataColumn();
			this.dataTableNotesDimension = new System.Data.DataTable();
			this.dataColumnNotesDimensionId = new System.Data.DataColumn();
			this.dataColumnNotesDimensionValue = new System.Data.DataColumn();
			this.dataTableHiddenColumnsDimension = new System.Data.DataTable();
			this.dataColumnHiddenColumnsDimensionId = new System.Data.DataColumn();
			this.dataColumnHiddenColumnsDimensionValue = new System.Data.DataColumn();
			this.dataTableLookupTableValuesDimension = new System.Data.DataTable();
			this.dataColumnLookupTableValuesId = new System.Data.DataColumn();
			this.dataColumnLookupTableValuesValue = new System.Data.DataColumn();
			this.dataTableRelationsDimension = new System.Data.DataTable();
			this.dataColumnRelationsDimensionId = new System.Data.DataColumn();
			this.dataColumnRelationsDimensionValue = new System.Data.DataColumn();
			this.dataTableCustomDateRange = new System.Data.DataTable();
			this.dataColumnCustomDateRangeId = new System.Data.DataColumn();
			this.dataColumnCustomDateRangeValue = new System.Data.DataColumn();
			((System.ComponentModel.ISupportInitialize) (this.dataSetPersistentCache)).BeginInit();
			((System.ComponentModel.ISupportInitialize) (this.dataTableFact)).BeginInit();
			((System.ComponentModel.ISupportInitialize) (this.dataTableNotesDimension)).BeginInit();
			((System.ComponentModel.ISupportInitialize) (this.dataTableHiddenColumnsDimension)).BeginInit();
			((System.ComponentModel.ISupportInitialize) (this.dataTableLookupTableValuesDimension)).BeginInit();
			((System.ComponentModel.ISupportInitialize) (this.dataTableRelationsDimension)).BeginInit();
			((System.ComponentModel.ISupportInitialize) (this.dataTableCustomDateRange)).BeginInit();
			// 
			// dataSetPersistentCache
			// 
			this.dataSetPersistentCache.DataSetName = "PersistentCache";
			this.dataSetPersistentCache.Namespace = "http://persistentcache.example/2006/17/11/PersistentCache";
			this.dataSetPersistentCache.Prefix = "qpc";
			this.dataSetPersistentCache.Tables.AddRange(new System.Data.DataTable[] {
				this.dataTableFact,
				this.dataTableNotesDimension,
				this.dataTableHiddenColumnsDimension,
				this.dataTableLookupTableValuesDimension,
				this.dataTableRelationsDimension,
				this.dataTableCustomDateRange});
			// 
			// dataTableFact
			// 
			this.dataTableFact.Columns.AddRange(new System.Data.DataColumn[] {
				this.dataColumnId,
				this.dataColumnType,
				this.dataColumnDimension});
			this.dataTableFact.Constraints.AddRange(new System.Data.Constraint[] {
				new System.Data.UniqueConstraint("Constraint1", new string[] {
					"Id",
					"Type"}, true)});
			this.dataTableFact.Namespace = "http://persistentcache.example/2006/17/11/PersistentCache";
			this.dataTableFact.PrimaryKey = new System.Data.DataColumn[] {
				this.dataColumnId,
				this.dataColumnType};
			this.dataTableFact.Prefix = "qpc";
			this.dataTableFact.TableName = "Fact";
			// 
			// dataColumnId
			// 
			this.dataColumnId.AllowDBNull = false;
			this.dataColumnId.ColumnMapping = System.Data.MappingType.Attribute;
			this.dataColumnId.ColumnName = "Id";
			this.dataColumnId.Namespace = "http://persistentcache.example/2006/17/11/PersistentCache";
			this.dataColumnId.Prefix = "qpc";
			// 
			// dataColumnType
			// 
			this.dataColumnType.AllowDBNull = false;
			this.dataColumnType.ColumnMapping = System.Data.MappingType.Attribute;
			this.dataColumnType.ColumnName = "Type";
			this.dataColumnType.Namespace = "http://persistentcache.example/2006/17/11/PersistentCache";
			this.dataColumnType.Prefix = "qpc";
			// 
			// dataColumnDimension
			// 
			this.dataColumnDimension.AllowDBNull = false;
			this.dataColumnDimension.ColumnMapping = System.Data.MappingType.Attribute;
			this.dataColumnDimension.ColumnName = "Dimension";
			this.dataColumnDimension.DataType = typeof (System.Guid);
			this.dataColumnDimension.Namespace = "http://persistentcache.example/2006/17/11/PersistentCache";
			this.dataColumnDimension.Prefix = "qpc";
			// 
			// dataTableNotesDimension
			// 
			this.dataTableNotesDimension.Columns.AddRange(new System.Data.DataColumn[] {
				this.dataColumnNotesDimensionId,
				this.dataColumnNotesDimensionValue});
			this.dataTableNotesDimension.Constraints.AddRange(new System.Data.Constraint[] {
				new System.Data.UniqueConstraint("Constraint1", new string[] {
					"Id"}, true)});
			this.dataTableNotesDimension.Namespace = "http://persistentcache.example/2006/17/11/PersistentCache";
			this.dataTableNotesDimension.PrimaryKey = new System.Data.DataColumn[] {
				this.dataColumnNotesDimensionId};
			this.dataTableNotesDimension.Prefix = "qpc";
			this.dataTableNotesDimension.TableName = "NotesDimension";
			// 
			// dataColumnNotesDimensionId
			// 
			this.dataColumnNotesDimensionId.AllowDBNull = false;
			this.dataColumnNotesDimensionId.ColumnMapping = System.Data.MappingType.Attribute;
			this.dataColumnNotesDimensionId.ColumnName = "Id";
			this.dataColumnNotesDimensionId.DataType = typeof (System.Guid);
			this.dataColumnNotesDimensionId.Namespace = "http://persistentcache.example/2006/17/11/PersistentCache";
			this.dataColumnNotesDimensionId.Prefix = "qpc";
			// 
			// dataColumnNotesDimensionValue
			// 
			this.dataColumnNotesDimensionValue.ColumnMapping = System.Data.MappingType.Attribute;
			this.dataColumnNotesDimensionValue.ColumnName = "Value";
			this.dataColumnNotesDimensionValue.Namespace = "http://persistentcache.example/2006/17/11/PersistentCache";
			this.dataColumnNotesDimensionValue.Prefix = "qpc";
			// 
			// dataTableHiddenColumnsDimension
			// 
			this.dataTableHiddenColumnsDimension.Columns.AddRange(new System.Data.DataColumn[] {
				this.dataColumnHiddenColumnsDimensionId,
				this.dataColumnHiddenColumnsDimensionValue});
			this.dataTableHiddenColumnsDimension.Constraints.AddRange(new System.Data.Constraint[] {
				new System.Data.UniqueConstraint("Constraint1", new string[] {
					"Id"}, true)});
			this.dataTableHiddenColumnsDimension.Namespace = "http://persistentcache.example/2006/17/11/PersistentCache";
			this.dataTableHiddenColumnsDimension.PrimaryKey = new System.Data.DataColumn[] {
				this.dataColumnHiddenColumnsDimensionId};
			this.dataTableHiddenColumnsDimension.Prefix = "qpc";
			this.dataTableHiddenColumnsDimension.TableName = "HiddenColumnsDimension";
			// 
			// dataColumnHiddenColumnsDimensionId
			// 
			this.dataColumnHiddenColumnsDimensionId.AllowDBNull = false;
			this.dataColumnHiddenColumnsDimensionId.ColumnMapping = System.Data.MappingType.Attribute;
			this.dataColumnHiddenColumnsDimensionId.ColumnName = "Id";
			this.dataColumnHiddenColumnsDimensionId.DataType = typeof (System.Guid);
			this.dataColumnHiddenColumnsDimensionId.Namespace = "http://persistentcache.example/2006/17/11/PersistentCache";
			this.dataColumnHiddenColumnsDimensionId.Prefix = "qpc";
			// 
			// dataColumnHiddenColumnsDimensionValue
			// 
			this.dataColumnHiddenColumnsDimensionValue.ColumnMapping = System.Data.MappingType.Attribute;
			this.dataColumnHiddenColumnsDimensionValue.ColumnName = "Value";
			this.dataColumnHiddenColumnsDimensionValue.Namespace = "http://persistentcache.example/2006/17/11/PersistentCache";
			this.dataColumnHiddenColumnsDimensionValue.Prefix = "qpc";
			// 
			// dataTableLookupTableValuesDimension
			// 
			this.dataTableLookupTableValuesDimension.Columns.AddRange(new System.Data.DataColumn[] {
				this.dataColumnLookupTableValuesId,
				this.dataColumnLookupTableValuesValue});
			this.dataTableLookupTableValuesDimension.Constraints.AddRange(new System.Data.Constraint[] {
				new System.Data.UniqueConstraint("Constraint1", new string[] {
					"Id"}, true)});
			this.dataTableLookupTableValuesDimension.Namespace = "http://persistentcache.example/2006/17/11/PersistentCache";
			this.dataTableLookupTableValuesDimension.PrimaryKey = new System.Data.DataColumn[] {
				this.dataColumnLookupTableValuesId};
			this.dataTableLookupTableValuesDimension.Prefix = "qpc";
			this.dataTableLookupTableValuesDimension.TableName = "LookupTableValuesDimension";
			// 
			// dataColumnLookupTableValuesId
			// 
			this.dataColumnLookupTableValuesId.AllowDBNull = false;
			this.dataColumnLookupTableValuesId.ColumnMapping = System.Data.MappingType.Attribute;
			this.dataColumnLookupTableValuesId.ColumnName = "Id";
			this.dataColumnLookupTableValuesId.DataType = typeof (System.Guid);
			// 
			// dataColumnLookupTableValuesValue
			// 
			this.dataColumnLookupTableValuesValue.ColumnName = "Value";
			// 
			// dataTableRelationsDimension
			// 
			this.dataTableRelationsDimension.Columns.AddRange(new System.Data.DataColumn[] {
				this.dataColumnRelationsDimensionId,
				this.dataColumnRelationsDimensionValue});
			this.dataTableRelationsDimension.Constraints.AddRange(new System.Data.Constraint[] {
				new System.Data.UniqueConstraint("Constraint1", new string[] {
					"Id"}, true)});
			this.dataTableRelationsDimension.Namespace = "http://persistentcache.example/2006/17/11/PersistentCache";
			this.dataTableRelationsDimension.PrimaryKey = new System.Data.DataColumn[] {
				this.dataColumnRelationsDimensionId};
			this.dataTableRelationsDimension.Prefix = "qpc";
			this.dataTableRelationsDimension.TableName = "RelationsDimension";
			// 
			// dataColumnRelationsDimensionId
			// 
			this.dataColumnRelationsDimensionId.AllowDBNull = false;
			this.dataColumnRelationsDimensionId.ColumnMapping = System.Data.MappingType.Attribute;
			this.dataColumnRelationsDimensionId.ColumnName = "Id";
			this.dataColumnRelationsDimensionId.DataType = typeof (System.Guid);
			this.dataColumnRelationsDimensionId.Namespace = "http://persistentcache.example/2006/17/11/PersistentCache";
			this.dataColumnRelationsDimensionId.Prefix = "qpc";
			// 
			// dataColumnRelationsDimensionValue
			// 
			this.dataColumnRelationsDimensionValue.ColumnMapping = System.Data.MappingType.Attribute;
			this.dataColumnRelationsDimensionValue.ColumnName = "Value";
			this.dataColumnRelationsDimensionValue.Namespace = "http://persistentcache.example/2006/17/11/PersistentCache";
			this.dataColumnRelationsDimensionValue.Prefix = "qpc";
			// 
			// dataTableCustomDateRange
			// 
			this.dataTableCustomDateRange.Columns.AddRange(new System.Data.DataColumn[] {
				this.dataColumnCustomDateRangeId,
				this.dataColumnCustomDateRangeValue});
			this.dataTableCustomDateRange.Constraints.AddRange(new System.Data.Constraint[] {
				new System.Data.UniqueConstraint("Constraint1", new string[] {
					"Id"}, true)});
			this.dataTableCustomDateRange.Namespace = "http://persistentcache.example/2010/15/04/PersistentCache";
			this.dataTableCustomDateRange.PrimaryKey = new System.Data.DataColumn[] {
				this.dataColumnCustomDateRangeId};
			this.dataTableCustomDateRange.Prefix = "qpc";
			this.dataTableCustomDateRange.TableName = "CustomDateRange";
			// 
			// dataColumnCustomDateRangeId
			// 
			this.dataColumnCustomDateRangeId.AllowDBNull = false;
			this.dataColumnCustomDateRangeId.ColumnMapping = System.Data.MappingType.Attribute;
			this.dataColumnCustomDateRangeId.ColumnName = "Id";
			this.dataColumnCustomDateRangeId.DataType = typeof (System.Guid);
			this.dataColumnCustomDateRangeId.Namespace = "http://persistentcache.example/2010/15/04/PersistentCache";
			this.dataColumnCustomDateRangeId.Prefix = "qpc";
			// 
			// dataColumnCustomDateRangeValue
			// 
			this.dataColumnCustomDateRangeValue.ColumnMapping = System.Data.MappingType.Attribute;
			this.dataColumnCustomDateRangeValue.ColumnName = "Value";
			this.dataColumnCustomDateRangeValue.Namespace = "http://persistentcache.example/2010/15/04/PersistentCache";
			this.dataColumnCustomDateRangeValue.Prefix = "qpc";
			((System.ComponentModel.ISupportInitialize) (this.dataSetPersistentCache)).EndInit();
			((System.ComponentModel.ISupportInitialize) (this.dataTableFact)).EndInit();
			((System.ComponentModel.ISupportInitialize) (this.dataTableNotesDimension)).EndInit();
			((System.ComponentModel.ISupportInitialize) (this.dataTableHiddenColumnsDimension)).EndInit();
			((System.ComponentModel.ISupportInitialize) (this.dataTableLookupTableValuesDimension)).EndInit();
			((System.ComponentModel.ISupportInitialize) (this.dataTableRelationsDimension)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataTableCustomDateRange)).EndInit();
		}

		public DataEngine() {
			InitializeComponent();
		}

		/// <summary>
		/// Registers with the given container so it is disposed along with it, then builds the
		/// schema as the default constructor does.
		/// </summary>
		public DataEngine(System.ComponentModel.IContainer container) {
			container.Add(this);
			InitializeComponent();
		}

		/// <summary>
		/// Maps a dimension type to its table; any value not listed returns null, which Insert,
		/// Update, Delete, Select and GetValue check before use.
		/// </summary>
		private DataTable GetDimensionTable(DimensionTypes dimensionType) {

			DataTable table = null;

			switch (dimensionType) {

				case DimensionTypes.Notes:
					table = dataTableNotesDimension;
					break;
				case DimensionTypes.HiddenColumns:
					table = dataTableHiddenColumnsDimension;
					break;
				case DimensionTypes.LookupTableValues:
					table = dataTableLookupTableValuesDimension;
					break;
				case DimensionTypes.Relations:
					table = dataTableRelationsDimension;
					break;
				case DimensionTypes.CustomDateRange:
					table = dataTableCustomDateRange;
					break;
			}

			return table;
		}

		/// <summary>
		/// Doubles single quotes so the id can sit inside a quoted filter literal: O'Brien becomes
		/// O''Brien; null passes through unchanged.
		/// </summary>
		private static string EscapeFilterValue(string value) {
			return value == null ? value : value.Replace("'", "''");
		}

		/// <summary>
		/// Writes only the schema, giving a file that ReadXml later loads as an empty cache with
		/// the right tables.
		/// </summary>
		private void InitializeCacheFile() {
			if (!String.IsNullOrEmpty(CacheFile))
				dataSetPersistentCache.WriteXmlSchema(CacheFile);
		}

		/// <summary>
		/// Fills the data set at most once per instance. In shared mode a false result from
		/// LoadDataFromShared means the database could not be read, so the set is cleared and
		/// refilled from the local file alone; the flag is set in either case so later calls skip
		/// the work.
		/// </summary>
		private void LoadDataSet() {
			Monitor.Enter(this);
			try {
				if (!dataSetLoaded) {
					if (useCacheShareDb) {
						bool retVal = LoadDataFromShared();
						if (!retVal) {
							dataSetPersistentCache.Clear();
							dataSetPersistentCache.ReadXml(CacheFile);
						}
					} else
						dataSetPersistentCache.ReadXml(CacheFile);

					dataSetLoaded = true;
				}
			} finally {
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Rebuilds the data set from the local file plus the shared database and returns true on
		/// success. With hidden columns not shared, only local HiddenColumns facts survive, the
		/// HiddenColumns and CustomDateRange tables are left uncleared, and all other facts and the
		/// Notes, Relations and LookupTableValues rows come from the database; with them shared,
		/// everything comes from the database.
		/// </summary>
		private bool LoadDataFromShared() {

			bool retVal = false;

			Monitor.Enter(this);
			try {

				/* Clear the data set */
				dataSetPersistentCache.Clear();

				// The HiddenColumns facts are copied into a clone first because clearing Fact next
				// would discard the selected rows themselves.
				if (!shareHiddenColumns) {
					/* Read in the local cache */
					dataSetPersistentCache.ReadXml(CacheFile);

					/* Create temp table to store hidden columns */
					DataTable tempTable = dataTableFact.Clone();

					/* Loop thru the "Fact" data table and store the "HiddenColumns" rows in the temp table */
					foreach (DataRow cacheTableRow in dataTableFact.Select("Type = 'HiddenColumns'")) {
						DataRow tempTableRow = tempTable.NewRow();
						tempTableRow["Id"] = cacheTableRow[dataColumnId];
						tempTableRow["Type"] = cacheTableRow[dataColumnType];
						tempTableRow["Dimension"] = cacheTableRow[dataColumnDimension];
						tempTable.Rows.Add(tempTableRow);
					}

					/* Accept the changes in the temp table */
					tempTable.AcceptChanges();

					/* Clear the fact section */
					dataSetPersistentCache.Tables["Fact"].Clear();

					/* Loop thru the temp table and add the hidden column rows back into the "Fact" data table */
					foreach (DataRow tempTableRow in tempTable.Rows) {
						DataRow cacheTableRow = dataTableFact.NewRow();
						cacheTableRow[dataColumnId] = tempTableRow["Id"];
						cacheTableRow[dataColumnType] = tempTableRow["Type"];
						cacheTableRow[dataColumnDimension] = tempTableRow["Dimension"];
						dataTableFact.Rows.Add(cacheTableRow);
					}

					/* Accept the changes in the "Fact" data table now with hidden columns stored */
					dataTableFact.AcceptChanges();

					/* Clear the notes, relations, and lookup table values dimensions since only hidden columns are kept locally */
					dataSetPersistentCache.Tables["NotesDimension"].Clear();
					dataSetPersistentCache.Tables["RelationsDimension"].Clear();
					dataSetPersistentCache.Tables["LookupTableValuesDimension"].Clear();
				}

				// A connection is opened for each reload and disposed at the end of the using
				// block.
				using (OleDbConnection cadwConn = new OleDbConnection(cacheShareConnectString)) {

					try {

						cadwConn.Open();

						DataTable detailTable = new DataTable();
						string persistentCacheDetailSQL = "SELECT PersistentCacheDimension.DimensionId, PersistentCacheFact.DbObject, PersistentCacheDimension.DimensionType, " +
							" PersistentCacheDimension.DimensionValue FROM PersistentCacheFact INNER JOIN PersistentCacheDimension ON " +
							"PersistentCacheFact.FactId = PersistentCacheDimension.FactId";
						// When hidden columns are not shared, database rows of that type are
						// skipped so they cannot clash with the local ones just kept.
						string whereClause = " WHERE PersistentCacheDimension.DimensionType NOT IN ('HiddenColumns')";
						if (!shareHiddenColumns)
							persistentCacheDetailSQL += whereClause;
						OleDbDataAdapter persistentCacheDetailAdapter = new OleDbDataAdapter(persistentCacheDetailSQL, cadwConn);
						persistentCacheDetailAdapter.Fill(detailTable);

						foreach (DataRow persistentCachDettRow in detailTable.Rows) {

							DataTable dimensionTable = new DataTable();

							DataRow dataTableFactRow = dataTableFact.NewRow();

							// The DimensionType text must name a DimensionTypes member, or
							// Enum.Parse throws ArgumentException, which is not caught here.
							DimensionTypes dimensionType = (DimensionTypes) Enum.Parse(typeof (DimensionTypes), persistentCachDettRow["DimensionType"].ToString());
							dimensionTable = GetDimensionTable(dimensionType);

							DataRow dimensionTableRow = dimensionTable.NewRow();

							dataTableFactRow[dataColumnId] = persistentCachDettRow["DBObject"];
							dataTableFactRow[dataColumnType] = persistentCachDettRow["DimensionType"];
							dataTableFactRow[dataColumnDimension] = persistentCachDettRow["DimensionId"];

							dimensionTableRow["Id"] = persistentCachDettRow["DimensionId"];
							dimensionTableRow["Value"] = persistentCachDettRow["DimensionValue"];

							dataTableFact.Rows.Add(dataTableFactRow);

							// A database row can carry a DimensionId already held locally; the old
							// row is dropped so the database value replaces it instead of breaking
							// the unique key on Id.
							if (dimensionTable.Rows.Contains(dimensionTableRow["Id"])) {
								DataRow dupRow = dimensionTable.Rows.Find(dimensionTableRow["Id"]);

								dimensionTable.Rows.Remove(dupRow);
							}

							dimensionTable.Rows.Add(dimensionTableRow);

							dataTableFact.AcceptChanges();
							detailTable.AcceptChanges();
						}

						// WriteDataSet runs before dataSetLoaded is set just below, so it writes
						// the file only when an earlier load already marked the set as loaded.
						WriteDataSet();

						retVal = true;
						dataSetLoaded = true;

					} catch (OleDbException ex) {
						// On a database failure the user sees a message, the set falls back to the
						// local file, and the method returns false.
						System.Windows.Forms.MessageBox.Show(String.Format("Error Loading Object Annotation Cache: {0}", ex.Message),
							"Quest", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						dataSetPersistentCache.Clear();
						dataSetPersistentCache.ReadXml(CacheFile);
					}
				}

			} finally {
				Monitor.Exit(this);
			}
			return retVal;
		}

		/// <summary>
		/// Saves the set with its schema to CacheFile; nothing is written before the first load or
		/// while a BeginLoad batch is open.
		/// </summary>
		private void WriteDataSet() {
			Monitor.Enter(this);
			try {
				if (dataSetLoaded && !loading) {
					dataSetPersistentCache.WriteXml(CacheFile, XmlWriteMode.WriteSchema);
				}
			} finally {
				Monitor.Exit(this);
			}
		}

		public string CacheDirectory {
			get {
				return cacheDirectory;
			}

			// Changing the folder creates it when missing and seeds a schema-only cache file
			// there; setting the same value again does nothing, and already loaded data is not
			// reread from the new folder.
			set {

				if (cacheDirectory != value) {

					cacheDirectory = value;

					if (!Directory.Exists(cacheDirectory))
						Directory.CreateDirectory(cacheDirectory);

					if (!File.Exists(CacheFile))
						InitializeCacheFile();
				}
			}
		}

		/// <summary>
		/// Path.Combine throws ArgumentNullException while CacheDirectory is still null.
		/// </summary>
		private string CacheFile {
			get {
				return Path.Combine(CacheDirectory, cacheFile);
			}
		}

		public string CacheShare {
			get {
				return cacheShare;
			}
			// A non-empty folder switches on shared mode and builds a connection string to the
			// database file in that folder; null or empty switches it off and stores that same
			// value as the connection string.
			set {
				if (!String.IsNullOrEmpty(value)) {
					cacheShare = value;
					cacheShareConnectString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + cacheShare + "\\" + DataEngine.cacheDB +
						";Jet OLEDB:Database Password=DB_PASSWORD_PLACEHOLDER;";
					useCacheShareDb = true;
				} else {
					cacheShare = value;
					cacheShareConnectString = value;
					useCacheShareDb = false;
				}
			}
		}

		public bool ShareHiddenColumns {
			get {
				return shareHiddenColumns;
			}

			set {
				shareHiddenColumns = value;
			}
		}

		/// <summary>
		/// The getter returns the decoded value or an empty string; the setter updates an existing
		/// entry or inserts a new one, so neither case hits the ArgumentException of Insert or
		/// Update.
		/// </summary>
		public string this[string id, DimensionTypes dimensionType] {

			get {
				LoadDataSet();
				return GetValue(id, dimensionType);
			}

			set {

				LoadDataSet();

				if (Contains(id, dimensionType))
					Update(id, dimensionType, value);
				else
					Insert(id, dimensionType, value);
			}
		}

		/// <summary>
		/// Writes stay suppressed until EndLoad, which then saves the whole set once.
		/// </summary>
		public void BeginLoad() {
			loading = true;
		}

		public void EndLoad() {
			loading = false;

			WriteDataSet();
		}

		/// <summary>
		/// Saves pending data, then copies the cache file into the folder destFileName, replacing a
		/// file of the same name there, and deletes the original. CacheDirectory is not changed, so
		/// a later write creates the file again in the old folder.
		/// </summary>
		public void Move(string destFileName) {

			WriteDataSet();

			if (Exists()) {

				string newFile = Path.Combine(destFileName, cacheFile);
				File.Copy(CacheFile, newFile, true);
				File.Delete(CacheFile);
			}
		}

		public bool Exists() {
			return (File.Exists(CacheFile));
		}

		/// <summary>
		/// True when the dimension table for the type has any rows, whatever their ids.
		/// </summary>
		public bool Contains(DimensionTypes dimensionType) {

			LoadDataSet();

			DataTable dimensionTable = GetDimensionTable(dimensionType);

			return (dimensionTable != null && dimensionTable.Rows.Count > 0);
		}
		/// <summary>
		/// Looks up the Fact primary key; the type is matched by its enum name, as stored in the
		/// Type column.
		/// </summary>
		public bool Contains(string id, DimensionTypes dimensionType) {
			LoadDataSet();
			return dataTableFact.Rows.Contains(new object[] {
				id,
				dimensionType.ToString()});
		}

		/// <summary>
		/// Throws ArgumentException when the (id, type) pair exists already; a type with no table
		/// is ignored without error.
		/// </summary>
		public void Insert(string id, DimensionTypes dimensionType, string value) {

			LoadDataSet();

			if (Contains(id, dimensionType))
				throw new ArgumentException("ID already exists in cache.");

			DataTable dimensionTable = GetDimensionTable(dimensionType);

			if (dimensionTable != null)
				InternalInsertValue(dimensionTable, id, dimensionType, value);
		}

		/// <summary>
		/// The reverse rule of Insert: throws when the pair is absent.
		/// </summary>
		public void Update(string id, DimensionTypes dimensionType, string value) {

			LoadDataSet();

			if (!Contains(id, dimensionType))
				throw new ArgumentException("ID does not exist in cache.");

			DataTable dimensionTable = GetDimensionTable(dimensionType);

			if (dimensionTable != null)
				InternalUpdateValue(dimensionTable, id, dimensionType, value);
		}

		/// <summary>
		/// Removes every fact whose Id matches id as a LIKE pattern, or exactly when that finds
		/// none; nothing happens when nothing matches.
		/// </summary>
		public void Delete(string id, DimensionTypes dimensionType) {

			LoadDataSet();

			DataTable dimensionTable = GetDimensionTable(dimensionType);

			if (dimensionTable != null)
				InternalDeleteValue(dimensionTable, id, dimensionType);
		}

		/// <summary>
		/// Returns matching ids mapped to their decoded values; ids are unique within one type
		/// because of the Fact key, so the dictionary Add cannot collide. Empty when nothing
		/// matches or the type has no table.
		/// </summary>
		public Dictionary<string, string> Select(string id, DimensionTypes dimensionType) {

			LoadDataSet();

			DataTable dimensionTable = GetDimensionTable(dimensionType);

			if (dimensionTable != null)
				return InternalSelect(dimensionTable, id, dimensionType);
			else
				return new Dictionary<string, string>(0);
		}

		/// <summary>
		/// Returns an empty string both for an absent pair and for a fact whose dimension row is
		/// missing, so the two cases look alike here; TryGetValue reports presence separately.
		/// </summary>
		private string GetValue(string id, DimensionTypes dimensionType) {

			Monitor.Enter(this);
			try {
				LoadDataSet();

				if (Contains(id, dimensionType)) {

					DataTable dimensionTable = GetDimensionTable(dimensionType);

					if (dimensionTable != null)
						return InternalGetValue(dimensionTable, id, dimensionType);
					else
						return string.Empty;
				} else
					return string.Empty;
			} finally {
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// found reflects the Fact row only, so a fact without its dimension row gives true with an
		/// empty value.
		/// </summary>
		public bool TryGetValue(string id, DimensionTypes dimensionType, out string value) {

			value = string.Empty;
			bool found = Contains(id, dimensionType);

			if (found)
				value = GetValue(id, dimensionType);

			return found;
		}

		/// <summary>
		/// Forces a full reload from the shared database before reading, so the value reflects the
		/// current database content; on failure the local file is used.
		/// </summary>
		public string GetSharedValue(string id, DimensionTypes dimensionType) {

			LoadDataFromShared();
			return (GetValue(id, dimensionType));
		}

		/// <summary>
		/// Sets the share and the hidden-columns flag, then pushes each local fact with its value
		/// to the database, skipping HiddenColumns unless they are shared. updateIfExists is false,
		/// so a value the database already holds for the same object and type is kept over the
		/// local one. Finally the set is rebuilt from the database.
		/// </summary>
		public void UploadToSharedDatabase(string shareDirectory, bool shareHiddenColumns) {
			LoadDataSet();

			this.CacheShare = shareDirectory;
			this.ShareHiddenColumns = shareHiddenColumns;

			foreach (DataRow cacheFactRow in dataTableFact.Rows) {

				DimensionTypes dimensionType = (DimensionTypes) Enum.Parse(typeof (DimensionTypes), cacheFactRow[dataColumnType].ToString());
				if (!(!shareHiddenColumns && dimensionType == DimensionTypes.HiddenColumns)) {

					Guid dimensionId = new Guid(cacheFactRow[dataColumnDimension].ToString());

					DataTable dimensionTable = GetDimensionTable(dimensionType);
					DataRow dimensionRow = dimensionTable.Rows.Find(dimensionId);
					// Facts whose dimension row is missing locally are not uploaded.
					if (dimensionRow != null)
						InternalInsertShared(dimensionId, dimensionType, cacheFactRow, dimensionRow, false);
				}
			}
			LoadDataFromShared();
		}

		/// <summary>
		/// Follows the fact's Dimension Guid into the given table and decodes the stored
		/// HTML-encoded value.
		/// </summary>
		private string InternalGetValue(DataTable table, string id, DimensionTypes dimensionType) {
			Monitor.Enter(this);
			try {
				DataRow factRow = dataTableFact.Rows.Find(new object[] {
					id,
					dimensionType.ToString()});
				if (factRow != null) {
					Guid dimensionId = new Guid(factRow[dataColumnDimension].ToString());
					DataRow dimensionRow = table.Rows.Find(dimensionId);
					if (dimensionRow != null)
						return HttpUtility.HtmlDecode(dimensionRow["Value"].ToString());
					else
						return string.Empty;
				} else
					return string.Empty;
			} finally {
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Example: id dbo.* first matches every object starting with dbo.; if no row matches, or
		/// the pattern is invalid for LIKE and raises EvaluateException, the exact comparison is
		/// tried instead. Other exceptions are rethrown.
		/// </summary>
		private Dictionary<string, string> InternalSelect(DataTable table, string id, DimensionTypes dimensionType) {
			Monitor.Enter(this);
			try {
				string filterId = EscapeFilterValue(id);
				DataRow[] factRows;
				try {
					factRows = dataTableFact.Select(String.Format(primaryFilter, filterId, dimensionType.ToString()));
					if (factRows.Length == 0)
						factRows = dataTableFact.Select(String.Format(secondaryFilter, filterId, dimensionType.ToString()));
				} catch (Exception ex) {
					if (ex is EvaluateException)
						factRows = dataTableFact.Select(String.Format(secondaryFilter, filterId, dimensionType.ToString()));
					else
						throw ex;
				}

				if (factRows.Length > 0) {

					Dictionary<string, string> retVal = new Dictionary<string, string>(factRows.Length);
					foreach (DataRow factRow in factRows) {
						Guid dimensionId = new Guid(factRow[dataColumnDimension].ToString());
						DataRow dimensionRow = table.Rows.Find(dimensionId);
						if (dimensionRow != null)
							retVal.Add(factRow[dataColumnId].ToString(), HttpUtility.HtmlDecode(dimensionRow["Value"].ToString()));
					}

					return retVal;
				} else
					return new Dictionary<string, string>(0);
			} finally {
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// A fresh Guid ties the new fact row to its dimension row. In shared mode the rows are not
		/// added locally: they go to the database with updateIfExists true, so an existing shared
		/// entry is overwritten, and the whole set is reloaded to pick them up.
		/// </summary>
		private void InternalInsertValue(DataTable table, string id, DimensionTypes dimensionType, string value) {

			Monitor.Enter(this);
			try {

				Guid dimensionId = Guid.NewGuid();

				DataRow cacheFactRow = dataTableFact.NewRow();
				DataRow dimensionRow = table.NewRow();

				cacheFactRow[dataColumnId] = id;
				cacheFactRow[dataColumnType] = dimensionType.ToString();
				cacheFactRow[dataColumnDimension] = dimensionId;

				dimensionRow["Id"] = dimensionId;
				// Values are stored HTML-encoded and decoded on read, so "a<b" is kept as
				// "a&lt;b".
				dimensionRow["Value"] = HttpUtility.HtmlEncode(value);

				// The shared path is taken unless the type is HiddenColumns and hidden columns are
				// kept local.
				if (useCacheShareDb && !(dimensionType == DimensionTypes.HiddenColumns && !shareHiddenColumns)) {
					InternalInsertShared(dimensionId, dimensionType, cacheFactRow, dimensionRow, true);
					LoadDataFromShared();
				} else {

					dataTableFact.Rows.Add(cacheFactRow);
					table.Rows.Add(dimensionRow);

					dataTableFact.AcceptChanges();
					table.AcceptChanges();

					WriteDataSet();
				}

			} finally {
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Finds the fact's dimension row, creating one with the same Guid when missing so the
		/// fact's link stays valid. Locally the encoded value replaces the old one and the file is
		/// saved; in shared mode the database row is updated and the set reloaded.
		/// </summary>
		private void InternalUpdateValue(DataTable table, string id, DimensionTypes dimensionType, string value) {

			Monitor.Enter(this);
			try {
				DataRow factRow = dataTableFact.Rows.Find(new object[] {
					id,
					dimensionType.ToString()});
				if (factRow != null) {
					Guid dimensionId = new Guid(factRow[dataColumnDimension].ToString());
					DataRow dimensionRow = table.Rows.Find(dimensionId);
					if (dimensionRow == null) {
						dimensionRow =  table.NewRow();
						// Make sure this cache dimension ID is the same as the one in the fact.
						dimensionRow["Id"] = dimensionId;

						table.Rows.Add(dimensionRow);
					}
					string currentValue = dimensionRow["Value"].ToString();
					if (useCacheShareDb && !(dimensionType == DimensionTypes.HiddenColumns && !shareHiddenColumns)) {
						InternalUpdateShared(dimensionId, id, table, dimensionType, currentValue, HttpUtility.HtmlEncode(value));
						LoadDataFromShared();
					} else {
						dimensionRow["Value"] = HttpUtility.HtmlEncode(value);
						table.AcceptChanges();
						WriteDataSet();
					}
				}

			} finally {
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Uses the same LIKE-then-exact lookup as InternalSelect, so a pattern id deletes every
		/// matching fact of that type.
		/// </summary>
		private void InternalDeleteValue(DataTable table, string id, DimensionTypes dimensionType) {

			Monitor.Enter(this);
			try {

				string filterId = EscapeFilterValue(id);
				DataRow[] factRows;
				try {
					factRows = dataTableFact.Select(String.Format(primaryFilter, filterId, dimensionType.ToString()));
					if (factRows.Length == 0)
						factRows = dataTableFact.Select(String.Format(secondaryFilter, filterId, dimensionType.ToString()));
				} catch (Exception ex) {
					if (ex is EvaluateException)
						factRows = dataTableFact.Select(String.Format(secondaryFilter, filterId, dimensionType.ToString()));
					else
						throw ex;
				}

				foreach (DataRow factRow in factRows) {

					Guid dimensionId = new Guid(factRow[dataColumnDimension].ToString());

					// In shared mode rows are deleted only in the database; the reload below then
					// drops them locally.
					if (useCacheShareDb && !(dimensionType == DimensionTypes.HiddenColumns && !shareHiddenColumns))
						InternalDeleteShared(dimensionId);
					else {
						/* Delete the fact row */
						dataTableFact.Rows.Remove(factRow);

						/* Locate the cache row and delete if found */
						DataRow cacheRow = table.Rows.Find(dimensionId);
						if (cacheRow != null)
							table.Rows.Remove(cacheRow);
					}
				}

				if (useCacheShareDb && !(dimensionType == DimensionTypes.HiddenColumns && !shareHiddenColumns)) {
					// Reload the entire cache from the shared database to pick up changes made by other users.
					LoadDataFromShared();
				} else {
					// Nothing is saved when no fact matched.
					if (factRows.Length > 0) {
						/* Accept the changes in the fact and dimension tables */
						dataTableFact.AcceptChanges();
						table.AcceptChanges();

						/* Write out the DataSet to the cache file */
						WriteDataSet();
					}
				}

			} finally {
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Writes one fact and its value to the shared database in one transaction. The object is
		/// found by its DbObject text or inserted. If a dimension of this type already exists for
		/// that fact, its value is overwritten only when updateIfExists is true, using the
		/// database's own DimensionId; otherwise a new row is inserted with the given Guid. An
		/// OleDbException rolls back and shows a message without being rethrown.
		/// </summary>
		private void InternalInsertShared(Guid dimensionId, DimensionTypes dimensionType, DataRow factRow, DataRow dimensionRow, bool updateIfExists) {

			int factId;

			using (OleDbConnection cacheShareConn = new OleDbConnection(cacheShareConnectString)) {

				OleDbTransaction transaction = null;

				try {
					cacheShareConn.Open();

					transaction = cacheShareConn.BeginTransaction();

					DataTable factTable = new DataTable();

					string persistentCacheFactSQL = "SELECT FactId FROM PersistentCacheFact WHERE DbObject = ?";
					OleDbDataAdapter persistentCacheFactAdapter = new OleDbDataAdapter();
					persistentCacheFactAdapter.SelectCommand = new OleDbCommand(persistentCacheFactSQL, cacheShareConn, transaction);
					persistentCacheFactAdapter.SelectCommand.Parameters.Add("@DbObject", OleDbType.LongVarWChar).Value = factRow[dataColumnId];
					persistentCacheFactAdapter.Fill(factTable);

					// If the object doesn't already exist in the cache, then add it
					if (factTable.Rows.Count == 0) {
						persistentCacheFactAdapter.InsertCommand = new OleDbCommand("INSERT INTO PersistentCacheFact " +
							"(DbObject, ModifiedBy, ModifiedDate) VALUES (?, ?, Now())", cacheShareConn, transaction);
						persistentCacheFactAdapter.InsertCommand.Parameters.Add("@DbObject", OleDbType.LongVarWChar).Value = factRow[dataColumnId];
						persistentCacheFactAdapter.InsertCommand.Parameters.Add("@ModifiedBy", OleDbType.LongVarWChar).Value = Environment.UserName + "\\" + Environment.MachineName;
						persistentCacheFactAdapter.InsertCommand.ExecuteNonQuery();

						OleDbCommand getIdent = new OleDbCommand("SELECT @@IDENTITY", cacheShareConn, transaction);
						// @@IDENTITY gives the last value generated on this connection, so it must
						// run on the same connection and transaction as the insert.
						factId = (int) getIdent.ExecuteScalar();
					} else {
						factId = (int) factTable.Rows[0][0];
					}

					DataTable dimensionTable = new DataTable();

					OleDbDataAdapter persistentCacheDimensionAdapter = new OleDbDataAdapter();
					persistentCacheDimensionAdapter.SelectCommand = new OleDbCommand("SELECT DimensionId FROM PersistentCacheDimension WHERE " +
							"FactId = ? AND DimensionType = ?", cacheShareConn, transaction);
					persistentCacheDimensionAdapter.SelectCommand.Parameters.Add("@FactId", OleDbType.Integer).Value = factId;
					persistentCacheDimensionAdapter.SelectCommand.Parameters.Add("@DimensionType", OleDbType.VarWChar).Value = dimensionType.ToString();
					persistentCacheDimensionAdapter.Fill(dimensionTable);

					if (dimensionTable.Rows.Count > 0) {
						if (updateIfExists) {

							// Use the actual value of the shared cache by design.
							dimensionId = (Guid) dimensionTable.Rows[0][0];

							OleDbCommand updateCmd = new OleDbCommand("UPDATE PersistentCacheDimension SET DimensionValue = ?, " +
								"ModifiedBy = ?, ModifiedDate = Now() WHERE DimensionId = ?", cacheShareConn, transaction);
							updateCmd.Parameters.Add("@DimensionValue", OleDbType.LongVarWChar).Value = dimensionRow["Value"];
							updateCmd.Parameters.Add("@ModifiedBy", OleDbType.LongVarWChar).Value = Environment.UserName + "\\" + Environment.MachineName;
							updateCmd.Parameters.Add("@DimensionId", OleDbType.Guid).Value = dimensionId;
							updateCmd.ExecuteNonQuery();
						}
					} else {
						persistentCacheDimensionAdapter.InsertCommand = new OleDbCommand("INSERT INTO PersistentCacheDimension " +
							"(DimensionId, FactId, DimensionType, DimensionValue, ModifiedBy, ModifiedDate) VALUES " +
							"(?,?,?,?,?,Now())", cacheShareConn, transaction);
						persistentCacheDimensionAdapter.InsertCommand.Parameters.Add("@DimensionId", OleDbType.Guid).Value = dimensionId;
						persistentCacheDimensionAdapter.InsertCommand.Parameters.Add("@FactId", OleDbType.Integer).Value = factId;
						persistentCacheDimensionAdapter.InsertCommand.Parameters.Add("@DimensionType", OleDbType.VarWChar).Value = factRow[dataColumnType];
						persistentCacheDimensionAdapter.InsertCommand.Parameters.Add("@DimensionValue", OleDbType.LongVarWChar).Value = dimensionRow["Value"];
						persistentCacheDimensionAdapter.InsertCommand.Parameters.Add("@ModifiedBy", OleDbType.LongVarWChar).Value = Environment.UserName + "\\" + Environment.MachineName;
						persistentCacheDimensionAdapter.InsertCommand.ExecuteNonQuery();
					}

					transaction.Commit();

				} catch (OleDbException ex) {
					try { transaction.Rollback(); } catch { }
					System.Windows.Forms.MessageBox.Show(String.Format("Error updating Object Annotation Cache: {0}", ex.Message),
						"Quest", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
		}

		/// <summary>
		/// Reads the current shared value by DimensionId. When ExecuteScalar finds no such row it
		/// returns null, and then a new Guid and fresh rows are built and handed to
		/// InternalInsertShared, which opens its own connection after this one is closed. Otherwise
		/// the value is overwritten and the transaction committed.
		/// </summary>
		private void InternalUpdateShared(Guid dimensionId, string id, DataTable table, DimensionTypes dimensionType, string currentValue, string newValue) {
			using (OleDbConnection cacheShareConn = new OleDbConnection(cacheShareConnectString)) {

				OleDbTransaction transaction = null;

				try {
					cacheShareConn.Open();

					transaction = cacheShareConn.BeginTransaction();

					OleDbCommand updateCmd = new OleDbCommand("SELECT DimensionValue FROM PersistentCacheDimension WHERE DimensionId = ?", cacheShareConn, transaction);
					updateCmd.Parameters.Add("@DimensionId", OleDbType.Guid).Value = dimensionId;
					string currentVal = (string) updateCmd.ExecuteScalar();
					if (currentVal == null) { /* Override previous Dimension ID in case the same table have more than one fact/dimension */
						dimensionId = Guid.NewGuid();

						DataRow cacheFactRow = dataTableFact.NewRow();
						DataRow dimensionRow = table.NewRow();

						cacheFactRow[dataColumnId] = id;
						cacheFactRow[dataColumnType] = dimensionType.ToString();
						cacheFactRow[dataColumnDimension] = dimensionId;

						dimensionRow["Id"] = dimensionId;
						dimensionRow["Value"] = newValue;
						cacheShareConn.Close();
						InternalInsertShared(dimensionId, dimensionType, cacheFactRow, dimensionRow, true);
					} else if (currentVal != null) {

						OleDbDataAdapter updateAdapter = new OleDbDataAdapter("SELECT DimensionValue FROM PersistentCacheDimension", cacheShareConn);
						updateAdapter.UpdateCommand = new OleDbCommand("UPDATE PersistentCacheDimension SET DimensionValue = ?, " +
							"ModifiedBy = ?, ModifiedDate = Now() WHERE DimensionId = ?", cacheShareConn, transaction);
						updateAdapter.UpdateCommand.Parameters.Add("@DimensionValue", OleDbType.LongVarWChar).Value = newValue;
						updateAdapter.UpdateCommand.Parameters.Add("@ModifiedBy", OleDbType.LongVarWChar).Value = Environment.UserName + "\\" + Environment.MachineName;
						updateAdapter.UpdateCommand.Parameters.Add("@DimensionId", OleDbType.Guid).Value = dimensionId;
						updateAdapter.UpdateCommand.ExecuteNonQuery();

						transaction.Commit();
					}
				} catch (OleDbException ex) {
					try { transaction.Rollback(); } catch { }
					System.Windows.Forms.MessageBox.Show(String.Format("Error updating Object Annotation Cache: {0}", ex.Message),
					"Quest", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
		}

		/// <summary>
		/// Deletes the dimension row and, when no other dimension still refers to its fact, the
		/// fact too, all in one transaction. An unknown DimensionId leaves the database unchanged
		/// but still commits.
		/// </summary>
		private void InternalDeleteShared(Guid dimensionId) {

			int factId;

			using (OleDbConnection cadwConn = new OleDbConnection(cacheShareConnectString)) {

				OleDbTransaction transaction = null;

				try {
					cadwConn.Open();
					DataTable dimensionTable = new DataTable();

					transaction = cadwConn.BeginTransaction();

					OleDbDataAdapter dimensionCmd = new OleDbDataAdapter("SELECT FactId FROM PersistentCacheDimension WHERE DimensionId = ?", cadwConn);
					// The adapter's select command joins the transaction explicitly, since
					// commands on a connection with an open transaction must carry it.
					dimensionCmd.SelectCommand.Transaction = transaction;
					dimensionCmd.SelectCommand.Parameters.Add("@DimensionId", OleDbType.Guid).Value = dimensionId;
					dimensionCmd.DeleteCommand = new OleDbCommand("DELETE FROM PersistentCacheDimension WHERE DimensionId = ?", cadwConn, transaction);
					dimensionCmd.DeleteCommand.Parameters.Add("@DimensionId", OleDbType.Guid).Value = dimensionId;
					dimensionCmd.Fill(dimensionTable);

					if (dimensionTable.Rows.Count > 0) {

						/* Grab the fact Id, delete the dimension row, see if any other rows in the dimension table reference the fact,
						 * and delete if not */
						factId = (int) dimensionTable.Rows[0][0];
						dimensionCmd.DeleteCommand.ExecuteNonQuery();

						OleDbCommand factCmd = new OleDbCommand("SELECT COUNT(*) FROM PersistentCacheDimension WHERE FactId = ?", cadwConn, transaction);
						factCmd.Parameters.Add("@FactId", OleDbType.Integer).Value = factId;
						int count = (int) factCmd.ExecuteScalar();

						if (count == 0) {
							OleDbCommand deleteCmd = new OleDbCommand("DELETE FROM PersistentCacheFact WHERE FactId = ?", cadwConn, transaction);
							deleteCmd.Parameters.Add("@FactId", OleDbType.Integer).Value = factId;
							deleteCmd.ExecuteNonQuery();
						}
					}

					transaction.Commit();

				} catch (OleDbException ex) {
					try { transaction.Rollback(); } catch { }
					System.Windows.Forms.MessageBox.Show(String.Format("Error updating Object Annotation Cache: {0}", ex.Message),
						"Quest", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			}
		}
	}
}
