/*
 * Shared base for ASE tables and views that turns row values into literal SQL for synchronization
 * scripts. It also builds the queries used to validate filters and count rows.
 * ConvertDataToSQLString picks a literal form from the target column's CommonDatatype and falls
 * back to the column's NULL or default for missing values. ScriptBeforeInserts and
 * ScriptAfterInserts bracket inserts with IDENTITY_INSERT ON and OFF. They share
 * m_containsIdentityColumn, so the before call must run first for the after call to emit anything.
 * OnCreated creates the index collection that SybaseAseTable's constraint scripts iterate.
 */
using System;
using System.Globalization;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.DataCompareOptions;
using Quest.DataCompare.PL.Enumerators;

namespace Quest.DataCompare.PLSybase
{
    public class SybaseAseObjectWithColumns : ObjectWithColumns
    {
        protected DictionaryList m_itreecollIndexes;

        /// <summary>
        /// Invariant-culture format with a dot decimal separator and no group separator, so floats
        /// and decimals become literals such as 1234.5 whatever the machine's culture.
        /// </summary>
        NumberFormatInfo numFormatInfo;

        /// <summary>
        /// Set by checkForIdentity during ScriptBeforeInserts and read by ScriptAfterInserts; it
        /// starts false and keeps its last value between calls.
        /// </summary>
        bool m_containsIdentityColumn;

        public SybaseAseObjectWithColumns()
        {
            // Cloned because the InvariantInfo instance is read-only and its separators cannot be
            // changed in place.
            numFormatInfo = (NumberFormatInfo)NumberFormatInfo.InvariantInfo.Clone();
            numFormatInfo.NumberDecimalSeparator = ".";
            numFormatInfo.NumberGroupSeparator = "";
        }

        public DictionaryList Indexes
        {
            get { return m_itreecollIndexes; }
        }

        /// <summary>
        /// Validates a user filter by running it against the object with "AND 1=0" appended, so the
        /// server parses the condition but returns no rows. An empty filter is accepted without a
        /// query. Any exception from the server is reported through errorMessage and a false
        /// result.
        /// </summary>
        public override bool CheckCustomFilter(string filterText, out string errorMessage)
        {
            errorMessage = string.Empty;
            if (filterText == string.Empty) { return true; }

            string q = string.Format("select * from {0} WHERE {1} AND 1=0", NameQuoted, filterText);
            try
            {
                Connection.ExecuteNonQuery(q);
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                return false;
            }

            return true;
        }

        public override string GetQueryForRecordCount(string whereClause)
        {
            // The object name is qualified by the parent's quoted name. A whereClause of "id > 5"
            // gives "SELECT COUNT(*) FROM <parent>.<object> WHERE id > 5", and a null or empty
            // clause leaves out WHERE.
            string AdaptedNameQuoted = Parent.NameQuoted + "." + NameQuoted;
            string q = "SELECT COUNT(*) FROM " + AdaptedNameQuoted;
            if (!string.IsNullOrEmpty(whereClause))
            {
                q += " WHERE " + whereClause;
            }
            return q;
        }

        public override void OnCreated()
        {
            m_itreecollIndexes = new DictionaryList(SQLObject.Indexes, true);

            base.OnCreated();
        }

        protected override string StatementDelimiter
        {
            get { return ";"; }
        }

        /// <summary>
        /// Writes one value as an SQL literal into the script. A null value first takes NULL if the
        /// column is nullable, otherwise the column's default expression written as is. Only when
        /// neither applies does null reach the type switch, where each branch supplies its own
        /// fallback.
        /// </summary>
        protected override void ConvertDataToSQLString(object data, ObjectColumn targetColumn, ScriptKeeper sk)
        {
            SybaseAseColumn currentColumn = (SybaseAseColumn)targetColumn;
            if (currentColumn == null)
            {
                sk.Write(data.ToString());
                return; ;
            }

            if (data == null)
            {
                if (currentColumn.IsNullable)
                {
                    sk.Write("NULL"); return;
                }

                if (!string.IsNullOrEmpty(currentColumn.DataDefault))
                {
                    sk.Write(currentColumn.DataDefault); return;
                }
            }

            // For example, a CharData value it's is written as 'it''s', with the single quote
            // doubled.
            switch (currentColumn.GetCompatibleType())
            {
                // A non-bool value counts as true only when its text is TRUE in any case or
                // exactly "1": "true" gives 1 and "yes" gives 0. Null writes 0.
                case CommonDatatype.Boolean:
                    if (data == null)
                    {
                        sk.Write("0"); break;
                    }

                    bool val = false;

                    // The cast succeeds only for a boxed bool; anything else throws and is handled
                    // by the text check.
                    try
                    {
                        val = (bool)data;
                    }
                    catch
                    {
                        if (data.ToString().ToUpperInvariant() == "TRUE" || data.ToString() == "1")
                            val = true;
                    }

                    sk.Write(val ? "1" : "0");
                    break;
                case CommonDatatype.IntData:
                    sk.Write(data == null ? checkForNullDataNumberDataTypes(currentColumn) : @data.ToString());
                    break;
                case CommonDatatype.CharData:

                    if (data == null)
                    {
                        sk.Write("''"); break;
                    }

                    sk.Write("'");
                    sk.Write(data.ToString().Replace("'", "''"));
                    sk.Write("'");
                    break;
                case CommonDatatype.FloatNumbers:

                    string cdata;
                    try
                    {
                        cdata = Convert.ToDouble(data).ToString(numFormatInfo);
                        sk.Write(cdata);
                    }
                    catch (InvalidCastException)
                    {
                        string stdata = checkForNullDataNumberDataTypes(currentColumn);
                        sk.Write(stdata);
                    }
                    break;
                // Same conversion and fallback as the float branch, using decimal so the digits
                // stay exact.
                case CommonDatatype.DecimalNumbers:

                    string cdata1;
                    try
                    {
                        cdata1 = Convert.ToDecimal(data).ToString(numFormatInfo);
                        sk.Write(cdata1);
                    }
                    catch (InvalidCastException)
                    {
                        string stdata = checkForNullDataNumberDataTypes(currentColumn);
                        sk.Write(stdata);
                    }
                    break;
                // A null time takes the column default wrapped in quotes, or '00:00:00' from a
                // zero TimeSpan. Other values are quoted as their text, which is hh:mm:ss form for
                // the TimeSpan produced by SybaseDataReaderWrapper.GetValue.
                case CommonDatatype.TimeSpan:

                    if (data == null)
                    {
                        if (!string.IsNullOrEmpty(currentColumn.DataDefault))
                        {
                            sk.Write('\'' + currentColumn.DataDefault + '\'');
                        }
                        else { sk.Write("'" + new TimeSpan(0, 0, 0).ToString() + "'"); }
                    }
                    else
                    {
                        sk.Write("'"); sk.Write(data.ToString()); sk.Write("'");
                    }
                    break;
                case CommonDatatype.DateTimeDate:

                    // Text containing "getdate" is written unquoted so the server evaluates it as
                    // an expression. Other values are converted to DateTime and quoted as a date
                    // only.
                    if (data.ToString().Contains("getdate"))
                    {
                        sk.Write(data.ToString());
                    }
                    else
                    {
                        if (!(data is DateTime))
                            data = Convert.ToDateTime(data);

                        sk.Write("'");
                        sk.Write(((DateTime)data).ToString("yyyy-MM-dd"));
                        sk.Write("'");
                    }
                    break;
                case CommonDatatype.DateTimeDateTime:

                    if (data.ToString().Contains("getdate"))
                    {
                        sk.Write(data.ToString());
                    }
                    else
                    {
                        if (!(data is DateTime))
                            data = Convert.ToDateTime(data);

                        sk.Write("'");
                        // Keeps the time to milliseconds; the colons are escaped so they stay
                        // literal whatever the culture's time separator.
                        sk.Write(((DateTime)data).ToString(@"yyyy-MM-dd HH\:mm\:ss.fff"));
                        sk.Write("'");
                    }
                    break;
                case CommonDatatype.BinaryData:
                    // A non-empty byte array is written as 0x followed by the bytes through the
                    // script keeper, and an empty one becomes 0x0. Strings are quoted with doubled
                    // single quotes, and other objects use their text.
                    if (data is byte[])
                    {
                        byte[] byteData = (byte[])data;
                        if (byteData.Length > 0)
                        {
                            sk.Write("0x");
                            sk.Write(byteData);
                            break;
                        }
                        else
                        {
                            sk.Write("0x0"); break;
                        }
                    }

                    if (data is string)
                    {
                        sk.Write("'"); sk.Write(data.ToString().Replace("'", "''")); sk.Write("'");
                        break;
                    }

                    sk.Write(data.ToString());
                    break;
                default:
                    sk.Write(data.ToString());
                    break;
            }
        }

        /// <summary>
        /// Fallback for a missing numeric value: NULL for a nullable column, otherwise its default
        /// expression, or 0 when it has none.
        /// </summary>
        private string checkForNullDataNumberDataTypes(SybaseAseColumn mColumn)
        {
            string stringData;
            if (mColumn.IsNullable)
            {
                stringData = "NULL";
            }
            else
            {
                stringData = (string.IsNullOrEmpty(mColumn.DataDefault)) ? "0" : mColumn.DataDefault;

            }
            return stringData;

        }

        public override string ScriptBeforeInserts(SyncContext context, SynchOptions SyncOptions)
        {
            return checkForIdentity(SyncOptions);
        }

        /// <summary>
        /// Emits IDENTITY_INSERT OFF only if the preceding ScriptBeforeInserts found an identity
        /// column and identity is still not ignored.
        /// </summary>
        public override string ScriptAfterInserts(SyncContext context, SynchOptions SyncOptions)
        {
            if (!SyncOptions.IgnoreIdentity && m_containsIdentityColumn)
                return "SET IDENTITY_INSERT " + NameQuoted + " OFF" + Environment.NewLine;

            return string.Empty;
        }

        /// <summary>
        /// When identity is not ignored, rescans the columns and stores the result for
        /// ScriptAfterInserts. With IgnoreIdentity set, the stored flag is left as it was and
        /// nothing is emitted.
        /// </summary>
        private string checkForIdentity(SynchOptions syncOptions)
        {
            if (!syncOptions.IgnoreIdentity)
            {
                m_containsIdentityColumn = doesColContainIdentityColumn();
                if (m_containsIdentityColumn)
                    return "SET IDENTITY_INSERT " + NameQuoted + " ON" + Environment.NewLine;
            }

            return string.Empty;
        }

        /// <summary>
        /// Stops at the first column flagged IsIdentity; each entry in Columns is cast to
        /// SybaseAseColumn.
        /// </summary>
        private bool doesColContainIdentityColumn()
        {
            foreach (SybaseAseColumn col in this.Columns)
                if (col.IsIdentity)
                    return true;

            return false;
        }
    }
}
