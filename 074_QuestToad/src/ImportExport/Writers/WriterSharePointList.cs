/*
 * Exports rows from a FastTable or DataTable into a newly created SharePoint list through the
 * client object model. WriteHeader must run first: it opens a ClientContext for Site, creates a
 * generic list named ListName with one field per non-excluded column, typed by ConvertDataType,
 * and then maps every column to the internal name of its list field. WriteRow queues one new list
 * item per row and sends the queued work every ExportSPListBlockSize attempted rows. WriteFooter
 * sends whatever is left and drops the context and list. Columns are addressed by raw position
 * throughout, so excluded ones are skipped at the same index in every step.
 */
using System;
using System.Data;
using System.Xml.Serialization;
using System.Reflection;
using System.Collections.Generic;

using Quest.FastData;

using DevExpress.XtraEditors;

using Microsoft.SharePoint.Client;

using Quest.Toad.Trl;
using Quest.Toad.SharePoint;
using Quest.Toad.Util;


namespace Quest.Toad.ImportExport.Writers
{
    public sealed class WriterSharePointList : WriterBase
    {
        string listName, site;
        /// <summary>
        /// Internal SharePoint field name per raw column position; excluded columns keep a null
        /// slot.
        /// </summary>
        string[] internalSPColumnNames;
        ListItemCreationInformation listCreationInfo;
        /// <summary>
        /// Last item queued; non-null means changes are waiting for ExecuteQuery, which WriteFooter
        /// checks.
        /// </summary>
        ListItem listItem;
        ClientContext clientContext;
        List theList;

        public WriterSharePointList(ITrl tableTrl, object tableObject, ExportOptions options)
            : base(tableTrl, tableObject, options)
        {
        }

        public string Site
        {
            get
            {
                // Only null triggers the default server, so an empty string set by a caller is
                // kept.
                if (site == null)
                {
                    site = SharePointSettings.Instance.Server;
                }
                return site;
            }
            set { site = value; }
        }

        public string ListName
        {
            get
            {
                // Falls back to the export option, then to the table's database object unless the
                // parser type is QUERY. An empty result is not cached and is recomputed on the
                // next read.
                if (String.IsNullOrEmpty(listName))
                {
                    listName = options.SPListName;
                    if (String.IsNullOrEmpty(listName) && TableTrl != null && !String.IsNullOrEmpty(TableTrl.Parser.DatabaseObject) && TableTrl.Parser.Type != "QUERY")
                        listName = TableTrl.Parser.DatabaseObject;
                }
                return listName;
            }
            set { listName = value; }
        }

        void LoadInternalSPColumnNames(object tableObject)
        {
            // Fields are read from the list CreateSPList just made, which is why WriteHeader calls
            // that method first.
            FieldCollection sharePointFields = SharePointUtil.GetFieldNames(clientContext, theList);

            FastTable ft = tableObject as FastTable;
            DataTable dt = tableObject as DataTable;

            // tableObject must be a FastTable or a DataTable; anything else leaves dt null and
            // this line throws.
            int columnCount = ft != null ? ft.Columns.Count : dt.Columns.Count;

            internalSPColumnNames = new String[columnCount];
            for (int i = 0; i < columnCount; i++)
            {
                String columnName = null;
                FastColumn column = ft != null ? ft.Columns[i] : new FastColumn(dt.Columns[i]);
                if (!column.ExtendedProperties.ContainsKey("Exclude"))
                {
                    // Indexed by the raw column position i, as in CreateSPList.
                    ITrlDatatype colTrl = trlColumns != null && i < trlColumns.Count ? trlColumns[i] as ITrlDatatype : null;
                    ITrl trl = colTrl as ITrl;

                    // A column with Trl metadata is matched under the Trl name, others under the
                    // column name; CreateSPList names the fields by column name, so a differing
                    // Trl name finds no title.
                    if (trl != null)
                        columnName = trl.Name;
                    else
                        columnName = column.ColumnName;

                    // Case-insensitive title match against visible, writable fields. For example,
                    // a column CUSTOMER matches a field titled Customer and is stored under that
                    // field's InternalName; without a match the name is kept as it is.
                    foreach (Microsoft.SharePoint.Client.Field field in sharePointFields)
                    {
                        if (String.Compare(columnName, field.Title, true) == 0 && !field.Hidden && !field.ReadOnlyField)
                        {
                            columnName = field.InternalName;
                            break;
                        }
                    }
                    internalSPColumnNames[i] = columnName;
                }
            }
        }

        void CreateSPList(object tableObject)
        {
            // Creates a new generic list under ListName on every export.
            theList = SharePointUtil.CreateList(clientContext, ListName, ListTemplateType.GenericList);
            
            FastTable ft = tableObject as FastTable;
            DataTable dt = tableObject as DataTable;

            int columnCount = ft != null ? ft.Columns.Count : dt.Columns.Count;

            String length = "0";
            String colDbType = "TEXT";
            for (int i = 0; i < columnCount; i++)
            {
                FastColumn column = ft != null ? ft.Columns[i] : new FastColumn(dt.Columns[i]);
                if (!column.ExtendedProperties.ContainsKey("Exclude"))
                {
                    // Type lookups use the raw column position i, since the column metadata
                    // includes excluded columns.
                    GetDatabaseType(i, out colDbType, out length);
                    // When the Trl metadata gives no type, the column's DatabaseType extended
                    // property is used if present; otherwise the type stays empty and only the
                    // .NET type decides.
                    if (String.IsNullOrEmpty(colDbType))
                    {
                        if (column.ExtendedProperties.Contains("DatabaseType"))
                            colDbType = column.ExtendedProperties["DatabaseType"].ToString();
                    }

                    SharePointUtil.AddSPColumn(clientContext, theList, column.ColumnName, WriterSharePointList.ConvertDataType(column.DataType, colDbType, length));
                }
            }
        }

        /// <summary>
        /// Splits a Trl datatype at '(': VARCHAR2(50) gives type VARCHAR2 and length 50, while DATE
        /// gives type DATE and an empty length. Positions beyond the Trl column list, or entries
        /// that are not ITrlDatatype, give two empty strings.
        /// </summary>
        void GetDatabaseType(int counter, out string databaseType, out string length)
        {
            length = String.Empty;
            databaseType = String.Empty;
            ITrlDatatype colTrl = trlColumns != null && counter < trlColumns.Count ? trlColumns[counter] as ITrlDatatype : null;
            if (colTrl != null)
            {
                String[] arrDbType = colTrl.Datatype.Split('(');
                if (arrDbType.Length > 1)
                {
                    databaseType = arrDbType[0].TrimEnd();
                    length = arrDbType[1].Trim(new Char[1] { ')' });
                }
                else
                {
                    databaseType = arrDbType[0];
                }
            }
        }

        /// <summary>
        /// Connects to the site, creates the list with a field per column and maps the columns
        /// to the list's internal field names.
        /// </summary>
        public override void WriteHeader(object tableObject)
        {
            clientContext = SharePointUtil.GetClientContext(Site);
            CreateSPList(tableObject);
            LoadInternalSPColumnNames(tableObject);
        }

        protected override bool WriteRow(object row)
        {
            DataRow dr = row as DataRow;
            FastRow fr = row as FastRow;

            listItem = theList.AddItem(listCreationInfo);
            listItem.Update();

            // The row's own table supplies the columns and Exclude flags; they must match the
            // table given to WriteHeader, because internalSPColumnNames is indexed by the same
            // positions.
            int columnCount = dr != null ? dr.Table.Columns.Count : fr.Table.Columns.Count;

            for (int i = 0; i < columnCount; i++)
            {
                FastColumn column = dr != null ? new FastColumn(dr.Table.Columns[i]) : fr.Table.Columns[i];
                if (!column.ExtendedProperties.ContainsKey("Exclude"))
                {
                    object column1 = dr != null ? dr[i] : fr[i];

                    Object value = null;
                    // Wrapper values with a public Value property, such as SqlInt32, are unwrapped
                    // unless their text is Null. SqlInt32 5 prints 5 and stores 5, while
                    // SqlInt32.Null prints Null and is passed as the object itself. Values that
                    // IsValueNull reports as null are stored as null.
                    if (!IsValueNull(column1))
                    {
                        PropertyInfo prop = column1.GetType().GetProperty("Value");
                        String val = column1.ToString();
                        if (prop != null && val != "Null")
                        {
                            value = prop.GetValue(column1, null);
                        }
                        else
                        {
                            value = column1;
                        }
                    }

                    listItem[internalSPColumnNames[i]] = value;
                }
            }
            listItem.Update();
            ExecuteQueryPerBlock();
            // Returns false for every row.
            return false;
        }

        void ExecuteQueryPerBlock()
        {
            // Sends the queued items when attemptedRows is a multiple of the block size. With a
            // size of 100 that happens at 100, 200 and so on, and the rows after the last multiple
            // wait for WriteFooter.
            if (attemptedRows % options.ExportSPListBlockSize == 0)
            {
                clientContext.ExecuteQuery();
                // Clearing listItem records that nothing is pending.
                listItem = null;
            }
        }

        /// <summary>
        /// Checks run in order and the first match wins, so the .NET type outranks the database
        /// type: a String column declared NUMBER still becomes Text. Int16 and Int32 map to
        /// Integer, but Int64 maps to Number. The database type decides only for types not named
        /// earlier; for example, an object column declared DATE becomes DateTime and one declared
        /// FLOAT becomes Number. Anything unmatched becomes Text.
        /// </summary>
        static FieldType ConvertDataType(Type dataType, String databaseType, String length)
        {
            Int32 colLength = 0;
            Int32.TryParse(length, out colLength);
            if (dataType == typeof(String))
                return FieldType.Text;

			if (dataType == typeof(System.DateTimeOffset))
				return FieldType.Text;
				
            if (dataType == typeof(Int16) || dataType == typeof(System.Data.SqlTypes.SqlInt16))
                return FieldType.Integer;

            if (dataType == typeof(int) || dataType == typeof(System.Data.SqlTypes.SqlInt32) || String.Compare(databaseType, "INTEGER", true) == 0)
                return FieldType.Integer;

            if (dataType == typeof(Int64) || dataType == typeof(System.Data.SqlTypes.SqlInt64))
                return FieldType.Number;

            if (dataType == typeof(DateTime) || dataType == typeof(System.Data.SqlTypes.SqlDateTime) || dataType == typeof(System.TimeSpan)
                || String.Compare(dataType.Name, "OracleDate", true) == 0 || String.Compare(dataType.Name, "OracleTimeStamp", true) == 0
                || String.Compare(databaseType.TrimEnd(), "DATE", true) == 0 || String.Compare(databaseType.TrimEnd(), "TIME", true) == 0)
            {
                return FieldType.DateTime;
            }

            if (dataType == typeof(System.Data.SqlTypes.SqlSingle) || dataType == typeof(Single) || dataType == typeof(System.Data.SqlTypes.SqlDecimal) || dataType == typeof(System.Data.SqlTypes.SqlDouble)
                || dataType == typeof(Decimal) || dataType == typeof(double) || String.Compare(dataType.Name, "OracleNumber", true) == 0
                || String.Compare(databaseType.TrimEnd(), "NUMBER", true) == 0 || String.Compare(databaseType.TrimEnd(), "NUMERIC", true) == 0 || String.Compare(databaseType.TrimEnd(), "FLOAT", true) == 0)
            {
                return FieldType.Number;
            }

            if (dataType == typeof(System.Data.SqlTypes.SqlMoney))
                return FieldType.Currency;

            if (dataType == typeof(System.Data.SqlTypes.SqlBoolean))
                return FieldType.Boolean;

            if (dataType == typeof(System.Data.SqlTypes.SqlGuid))
                return FieldType.Guid;
            
            return FieldType.Text;
        }

        public override void WriteFooter(object tableObject)
        {
            // Sends the items left over from the last incomplete block; the fields are then
            // cleared, so another export needs WriteHeader again.
            if (listItem != null)
            {
                clientContext.ExecuteQuery();
            }

            clientContext = null;
            theList = null;
            listCreationInfo = null;
            listItem = null;
        }
	}
}
