/*
 * Keeps one shared DataTable of bind variables, keyed by a context string plus a variable name,
 * and builds per-statement copies of it. The constructor takes the table from Global.Settings,
 * creates or upgrades its columns through GetBindVariableTable and stores it back, so the settings
 * and the instance hold the same table object. Callers look up or add rows under a lock, call
 * Filtered to get a cloned table matched to a statement's parameters, edit values there, then pass
 * that table to Update to copy the edits back into the shared table. Context turns an ITrl into
 * the key string, giving "" for null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Linq.Expressions;
using Quest.Toad.QueryBuilder;
using Quest.Toad.Debugger;
using Quest.Toad.Util;
using Quest.Toad.Trl;

namespace Quest.Toad.Db
{
    /// <summary>
    /// Managers Database Variables, provides cross-thread access to variables collection
    /// </summary>
    public sealed class BindVariables
    {
        /// <summary>
        /// Shared table. Members that touch its rows lock on this object, while the Variables
        /// property returns it without taking the lock.
        /// </summary>
        DataTable variables;

        /// <summary>
        /// Uses the bind variable table kept in the settings, creating or upgrading it as needed
        /// </summary>
        public BindVariables()
            : base()
        {
            // The result is written back into the settings, so a null setting is replaced by the
            // new table and later instances reuse that same object.
            variables =
                Global.Settings.BindVariables =
                GetBindVariableTable(Global.Settings.BindVariables);
        }

        /// <summary>
        /// Returns the DataTable which contains the bind variable values.
        /// </summary>
        /// <param name="source">
        /// Pass null to get a new table with the correct structure, or
        /// pass an existing table of variables to ensure new variables are added
        /// and then use the resulting table.
        /// </param>
        /// <returns></returns>
        public static DataTable GetBindVariableTable(DataTable source)
        {
            if (source == null)
            {
                source = new DataTable("BindVariables");

                source.Columns.Add(new DataColumn("Name", typeof(string)));
                source.Columns.Add(new DataColumn("Direction", typeof(string)));
                source.Columns.Add(new DataColumn("Value", typeof(object)));
                source.Columns.Add(new DataColumn("NameOriginal", typeof(string)));
                source.Columns.Add(new DataColumn("Context", typeof(object)));
                source.Columns.Add(new DataColumn("DataTypeString", typeof(string)));
                source.Columns.Add(new DataColumn("Other", typeof(string)));
                source.Columns.Add(new DataColumn("Include", typeof(bool)));
                source.Columns.Add(new DataColumn("UserChangedType", typeof(bool)));  // set by user not to change type when new procedure with same name is build
                source.Columns.Add(new DataColumn("Comment", typeof(string)));

                // The key is Context then Name, so a name can appear once per context. Every
                // Rows.Find below passes values in that order, and adding a row whose pair already
                // exists throws a ConstraintException.
                source.PrimaryKey = new DataColumn[] { source.Columns["Context"], source.Columns["Name"] };
            }
            else
            {
                // A table without DataTypeString is treated as the older layout: its Size and
                // DataType columns are dropped and DataTypeString and Other are added.
                if (!source.Columns.Contains("DataTypeString"))
                {
                    // old one has other column set

                    if (source.Columns.Contains("Size"))
                        source.Columns.Remove("Size");
                    if (source.Columns.Contains("DataType"))
                        source.Columns.Remove("DataType");

                    source.Columns.Add(new DataColumn("DataTypeString", typeof(string)));
                    source.Columns.Add(new DataColumn("Other", typeof(string)));
                }
                // Each later column is checked on its own, so a table at any earlier layout is
                // brought up to date. Added columns hold DBNull in existing rows.
                if (!source.Columns.Contains("Include"))
                {
                    source.Columns.Add(new DataColumn("Include", typeof(bool)));
                }
                if (!source.Columns.Contains("UserChangedType"))
                {
                    source.Columns.Add(new DataColumn("UserChangedType", typeof(bool)));
                }

                if (!source.Columns.Contains("Comment"))
                {
                    source.Columns.Add(new DataColumn("Comment", typeof(string)));
                }
            }

            // When a table was passed in, it is the same instance, changed in place.
            return source;
        }

        /// <summary>
        /// Builds the key text from the parser output, with Type cleared, followed by the object
        /// name. A null trl gives "", which is the key shared by all context-free variables.
        /// </summary>
        static internal string Context(ITrl trl)
        {
            if (trl == null)
                return "";

            TrlParser p = new TrlParser(trl) { Type = null };
            return p.ToString() + TrlScheme.ObjectName(trl);
        }

        /// <summary>
        /// provides access to the variables list
        /// </summary>
        public DataTable Variables
        {
            get
            {
                return variables;
            }
        }

        /// <summary>
        /// Get a single variable from the collection
        /// </summary>
        /// <param name="name">Case insensitive name of the variable</param>
        /// <returns>DataRow containing variable name, direction and value</returns>
        public DataRow this[ITrl context, string name]
        {
            get
            {
                // Find returns null when no row matches. DataTable comparisons are
                // case-insensitive unless CaseSensitive is set, which is what makes the name
                // lookup case-insensitive.
                lock (variables)
                    return variables.Rows.Find(new object[] { Context(context), name });
            }
            set
            {
                lock (variables)
                {
                    // The indexer arguments only choose which row to look for. The stored key
                    // comes from value's own Context and Name columns, and a value row that
                    // belongs to another table cannot be added.
                    DataRow row = variables.Rows.Find(new object[] { Context(context), name });
                    // An existing row takes the new values in place; otherwise the row is added.
                    if (row != null)
                        row.ItemArray = value.ItemArray;
                    else
                        variables.Rows.Add(value);
                }
            }
        }

        /// <summary>
        /// Uses the null context, so it reads and writes rows keyed by "".
        /// </summary>
        public DataRow this[string name]
        {
            get
            {
                return this[null, name];
            }
            set
            {
                this[null, name] = value;
            }
        }

        /// <summary>
        /// Values are positional in column order: Name, Direction, Value, NameOriginal, Context,
        /// DataTypeString, Other, Include, UserChangedType. So varType goes into DataTypeString and
        /// size into Other, and Comment stays DBNull.
        /// </summary>
        public DataRow Add(ITrl context, string varName, DbType varType, ParameterDirection direction, object varValue, int size)
        {
            lock (variables)
                return variables.Rows.Add(new object[] { varName, direction, varValue, null, Context(context), varType, size, false, false });
        }

        /// <summary>
        /// Same layout as above with context "" and Other left null. A duplicate name under ""
        /// throws.
        /// </summary>
        public DataRow Add(string varName, DbType varType, ParameterDirection direction, object varValue)
        {
            lock (variables)
                return variables.Rows.Add(new object[] { varName, direction, varValue, null, Context(null), varType, null, false, false });
        }

        public DataRow Add(ITrl context, string varName, DbType varType, object varValue)
        {
            return Add(context, varName, varType, ParameterDirection.Input, varValue, 0);
        }

        public DataRow Add(string varName, DbType varType, object varValue)
        {
            return Add(varName, varType, ParameterDirection.Input, varValue);
        }

        /// <summary>
        /// Get a table of the variables that match the parameters passed
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public DataTable Filtered(ITrl context, IDataParameter[] parameters, string sql)
        {
            // Wraps each parameter in a RunParameterInfo. A null array throws from Select before
            // any lookup happens.
            return Filtered(context,
                parameters.Select(p => new RunParameterInfo(p)).ToArray(),
                sql);

        }

        /// <summary>
        /// Get a table of the variables that match the parameters passed
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public DataTable Filtered(ITrl context, RunParameterInfo[] parameters, string sql)
        {
            lock (variables)
            {
                // Clone copies the columns and primary key but no rows, so edits to the result
                // leave the shared table untouched until Update.
                DataTable newVars = variables.Clone();

                // Create the varaibles in the new table from the parameters
                int ix = 0;
                string contextId = Context(context);

                // With no connection, type names cannot be compared, so sameDataType and
                // sameDirection are both false.
                IConnection conn = context != null ? context.Connection : Global.CurrentConnection;

                foreach (RunParameterInfo paramInfo in parameters)
                {
                    IDataParameter param = paramInfo.Parameter;
                    DataRow var = variables.Rows.Find(new object[] { contextId, param.ParameterName });
                    string dir;

                    // The short direction text is what new rows store in Direction and what DB2
                    // connections compare against.
                    switch (param.Direction)
                    {
                        case ParameterDirection.Output:
                            dir = "OUT";
                            break;
                        case ParameterDirection.InputOutput:
                            dir = "INOUT";
                            break;
                        case ParameterDirection.ReturnValue:
                            dir = "RETURN";
                            break;
                        default:
                            dir = "IN";
                            break;
                    }

                    // A stored row counts as the same type when its DataTypeString equals,
                    // case-sensitively, the name the connection reports for the parameter, or when
                    // its value text is wrapped in {{ }}. For example, stored "NUMBER" against a
                    // reported "NUMBER" matches.
                    string vval = (var != null) ? var["Value"].ToString() : null;
                    bool sameDataType = (var != null) &&
                            (conn != null) &&
                            ((String.Compare(var["DataTypeString"].ToString(), conn.GetDataTypeName(param)) == 0)
                            || (vval.StartsWith("{{") && vval.EndsWith("}}"))) ;


                    // at least with Datadirect 6+ the direction is always reported as input
                    // so we cannot filter on this, thus that check is conditional
                    bool sameDirection = (var != null) &&
                            (conn != null) &&
                            ((conn.Type != "DB2" && conn.Type != "DB2ZOS")
                            || object.Equals(var["Direction"], dir));

                    // On connections other than DB2 and DB2ZOS, sameDirection is true whenever
                    // both the row and the connection exist. Only those two types compare the
                    // direction text.
                    DataRow ndr;
                    // The stored row is reused when there is no context, or when both checks pass.
                    // With a context and a changed type, the else branch builds a fresh row whose
                    // Value is DBNull, so the earlier value is not carried over.
                    if ((var != null) &&
                        (contextId.Length == 0 || (sameDataType && sameDirection != false)))
                    {
                        // it was found, but the context was not given
                        // or the data types were the same, so use original

                        // check it wasn't added twice
                        if (newVars.Rows.Find(new object[] { contextId, param.ParameterName }) == null)
                        {
                            // The first occurrence copies the stored row whole. A repeated name
                            // builds a row through NewRow that copies every column, with "/"
                            // appended to Context.
                            ndr = newVars.Rows.Add(var.ItemArray);
                        }
                        else
                        {
                            ndr = newVars.NewRow();
                            foreach (DataColumn column in newVars.Columns)
                            {
                                if (column.ColumnName != "Context")
                                    ndr[column.ColumnName] = var[column.ColumnName];
                                else
                                    ndr[column.ColumnName] = var[column.ColumnName] + "/";
                            }
                        }
                        // Since lookup ignores case, this keeps the parameter's own spelling of
                        // the name.
                        ndr["Name"] = param.ParameterName;

                        // but type could still be set by user not to change
                        if (ndr["UserChangedType"] != System.DBNull.Value && (bool)ndr["UserChangedType"])
                        {
                            // ok DO NOT CHANGE
                        }
                        else
                        {
                            // The type text and other information are refreshed from the
                            // connection unless UserChangedType is true.
                            ndr["DataTypeString"] = (conn != null) ? conn.GetDataTypeName(param) : null;
                            ndr["Other"] = (conn != null) ? conn.GetOtherInformation(param) : null;
                        }
                    }
                    else
                    {
                        // not found

                        if (param.ParameterName != null && param.ParameterName != "?")
                        {
                            // Reuses a row already made for this name in this call; otherwise it
                            // adds one with no value and SourceColumn as NameOriginal. Include and
                            // UserChangedType start as DBNull.
                            ndr = newVars.Rows.Find(new object[] { contextId, param.ParameterName })
                                ?? newVars.Rows.Add(new object[] { param.ParameterName, dir, DBNull.Value, param.SourceColumn, contextId, (conn != null) ? conn.GetDataTypeName(param) : null, (conn != null) ? conn.GetOtherInformation(param) : null });
                        }
                        else
                        {
                            // Unnamed or "?" parameters get a generated name from Global.GetString
                            // using ix, which ++ix makes 1 for the first such parameter and 2 for
                            // the next. The direction is always "IN".
                            ndr = newVars.Rows.Add(new object[] { Global.GetString(typeof(BindVariables), " Parameter {0}", ++ix), "IN", DBNull.Value, "", contextId, (conn != null) ? conn.GetDataTypeName(param) : null, (conn != null) ? conn.GetOtherInformation(param) : null });
                        }
                    }

                    // make sure these values are not null
                    if (ndr != null && newVars.Columns.Contains("Include") && ndr["Include"] == System.DBNull.Value)
                        ndr["Include"] = true;

                    // A SqlString value is replaced by its plain string text.
                    if (ndr["Value"] is System.Data.SqlTypes.SqlString)
                    {
                        string valuestring = ndr["Value"].ToString();
                        ndr["Value"] = valuestring;
                    }

                    string comment = string.Empty;
                    if (!string.IsNullOrEmpty(sql) && !string.IsNullOrEmpty(param.SourceColumn))
                    {
                        // Finds the first occurrence of SourceColumn in the statement text. When
                        // it is absent, IndexOf gives -1, which is passed to GetVariableComment
                        // unchanged.
                        int idx = sql.IndexOf(param.SourceColumn);
                        comment = SqlBuilder.GetVariableComment(idx, sql);
                    }
                    if (!string.IsNullOrEmpty(paramInfo.UserDefinedTypeName))
                    {
                        if (comment.Length > 0)
                            comment = comment.Insert(0, ";  ");
                        // Puts the type name in front of any comment, so comment "x" with type T
                        // becomes "UDT: T;  x".
                        comment = comment.Insert(0, "UDT: " + paramInfo.UserDefinedTypeName);
                    }

                    if (!string.IsNullOrEmpty(comment) && newVars.Columns.Contains("Comment"))
                        ndr["Comment"] = comment;
                }
                // The returned table is a separate copy. Values entered in it are kept only after
                // it is passed to Update.
                return newVars;
            }
        }

        public DataTable Filtered(IDataParameter[] parameters)
        {
            // Resolves to the IDataParameter overload with the "" context and no statement text.
            return Filtered(null, parameters);
        }

        public DataTable Filtered(ITrl context, IDataParameter[] parameters)
        {
            return Filtered(context, parameters, string.Empty);
        }

        /// <summary>
        /// Get a table of the variables that match the parameters passed
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public DataTable Filtered(ITrl context, RunParameterInfo[] parameters)
        {
            return Filtered(context, parameters, string.Empty);
        }

        public void Update(ITrl context, DataTable vars)
        {
            lock (variables)
            {
                string contextId = Context(context);

                foreach (DataRow row in vars.Rows)
                {
                    // Rows whose name equals the anonymous label from Global.GetString are
                    // skipped. The cast throws if a Name holds DBNull.
                    if ((string)row[0] != Global.GetString(typeof(BindVariables), " Anonymous"))
                    {
                        // The lookup uses the context passed to this method, not the row's own
                        // Context column.
                        DataRow dr = variables.Rows.Find(new object[] { contextId, row[0] });
                        if (dr != null)
                        {
                            // Copies Direction, Value, NameOriginal, DataTypeString and Include by
                            // column index. Name, Context, Other, UserChangedType and Comment keep
                            // their stored values.
                            dr.BeginEdit();
                            dr[1] = row[1];
                            dr[2] = row[2];
                            dr[3] = row[3];
                            dr[5] = row[5];
                            dr[7] = row[7];
                            dr.EndEdit();
                        }
                        else
                        {
                            // An unknown row is added with its whole ItemArray, including its own
                            // Context value, which may differ from contextId.
                            variables.Rows.Add(row.ItemArray);
                        }
                        // Runs after every row, marking all rows Unchanged, so the shared table
                        // holds no pending edits afterwards.
                        variables.AcceptChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Stores the rows under the "" context.
        /// </summary>
        public void Update(DataTable vars)
        {
            Update(null, vars);
        }
    }
}
