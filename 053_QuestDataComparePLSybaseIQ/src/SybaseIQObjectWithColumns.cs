/*
 * Base for Sybase IQ tables and views taking part in data sync. It validates user filters, builds
 * record-count queries, turns compared values into SQL literals and brackets inserts with
 * IDENTITY_INSERT options. ConvertDataToSQLString selects a literal format from the column's
 * CommonDatatype and writes it into a ScriptKeeper. ScriptBeforeInserts must run before
 * ScriptAfterInserts on the same object, because it sets the identity flag the latter reads.
 * SybaseIQView changes only the item type.
 */
using System;
using Quest.DataCompare.PL;
using DataCompareOptions = Quest.DataCompare.PL.DataCompareOptions;
using Quest.DataCompare.PL.Enumerators;
using System.Globalization;
using System.Data.Common;


namespace Quest.DataCompare.PLSybaseIQ 
{
    public class SybaseIQObjectWithColumns : Quest.DataCompare.PL.ObjectWithColumns
    {
        /// <summary>
        /// Created in OnCreated; null before that.
        /// </summary>
        protected DictionaryList m_itreecollIndexes;
        private NumberFormatInfo numFormatInfo;

        public SybaseIQObjectWithColumns()
        {
            // This is an invariant copy with "." as the decimal point and no grouping, so 1234.5
            // is written as "1234.5" whatever the thread culture is.
            numFormatInfo = (NumberFormatInfo)NumberFormatInfo.InvariantInfo.Clone();
            numFormatInfo.NumberDecimalSeparator = ".";
            numFormatInfo.NumberGroupSeparator = "";
        }

        public DictionaryList Indexes
        {
            get { return m_itreecollIndexes; }
        }

        public override bool CheckCustomFilter(string filterText, out string errorMessage)
        {
            errorMessage = string.Empty;
            // Only an empty string skips the check; a null filter still goes on to the test query.
            if (filterText == string.Empty)
            {
                return true;
            }
            // AND 1=0 makes the query return no rows, so only syntax or name errors surface. For
            // example, filter "x > 5" on [t] gives "select * from [t] WHERE x > 5 AND 1=0". Any
            // exception message becomes errorMessage.
            string checkStringValid = "select * from " + this.NameQuoted + " WHERE " + filterText + " AND 1=0";
            try
            {
                this.Connection.ExecuteNonQuery(checkStringValid);
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
                return false;
            }
            return true;
        }


        public override string GetQueryForRecordCount(string whereClause)
        {
            // For example, parent [dbo] and table [t] give "SELECT COUNT(*) FROM [dbo].[t]". WHERE
            // is appended only when whereClause is neither null nor empty.
            string tableName = this.Parent.NameQuoted + "." + this.NameQuoted;
            string queryStr = "SELECT COUNT(*) FROM " + tableName;
            if (!String.IsNullOrEmpty(whereClause))
                queryStr = queryStr + " WHERE " + whereClause;
            return queryStr;
        }

        public override void OnCreated()
        {
            // The index collection exists before base initialisation runs.
            m_itreecollIndexes = new DictionaryList(SQLObject.Indexes, true);
            base.OnCreated();
        }

        protected override string StatementDelimiter
        {
            get
            {
                return ";";
            }
        }
        protected override void ConvertDataToSQLString(object data, ObjectColumn targetColumn, ScriptKeeper sk)
        {
            // For a column of another class the value's text is written unchanged. data must then
            // be non-null, or ToString throws.
            SybaseIQColumn mColumn = targetColumn as SybaseIQColumn;
            if (mColumn == null)
            {
                sk.Write(data.ToString());
                return;
            }
            // For a null value, a nullable column gets NULL and otherwise its default text.
            // Without a default, the type switch below handles the null.
            if (data == null)
            {
                if (mColumn.IsNullable)
                {
                    sk.Write("NULL");
                    return;
                }
                if (!string.IsNullOrEmpty(mColumn.DataDefault))
                {
                    sk.Write(mColumn.DataDefault);
                    return;
                }
            }

            switch (mColumn.GetCompatibleType())
            {
                case CommonDatatype.Bool:
                    // A null Bool becomes 0. A value that is not a bool counts as true only for
                    // the text "true" in any case or "1"; anything else is 0.
                    if (data == null)
                    {
                        sk.Write("0");
                        return;
                    }
                    bool boolValue = false;
                    try
                    {
                        boolValue = (bool)data;
                    }
                    catch
                    {
                        if (data.ToString().ToUpperInvariant() == "TRUE" || data.ToString() == "1")
                        {
                            boolValue = true;
                        }
                    }
                    sk.Write(boolValue ? "1" : "0");
                    break;
                case CommonDatatype.Integral:
                    // A null integral value becomes 0; others are written as their text.
                    sk.Write(data == null ? "0" : data.ToString());
                    break;
                case CommonDatatype.Char:
                    // A null gives an empty string literal. Quotes are doubled, so O'Brien becomes
                    // 'O''Brien'.
                    if (data == null)
                    {
                        sk.Write("''");
                        return;
                    }
                    sk.Write("'");
                    sk.Write(data.ToString().Replace("'", "''"));
                    sk.Write("'");
                    break;
                case CommonDatatype.Real:
                    string value = string.Empty;
                    try
                    {
                        value = Convert.ToDouble(data).ToString(numFormatInfo);
                        sk.Write(value);
                    }
                    catch (InvalidCastException)
                    {
                        string dataDefault = checkForNullDataNumberDataTypes(mColumn);
                        sk.Write(dataDefault);
                    }
                    break;
                case CommonDatatype.Numeric:
                    // Same pattern as Real, with decimal precision kept, so 12.50m is written as
                    // 12.50.
                    string decimalValue = string.Empty;
                    try
                    {
                        decimalValue = Convert.ToDecimal(data).ToString(numFormatInfo);
                        sk.Write(decimalValue);
                    }
                    catch (InvalidCastException)
                    {
                        string dataDefault = checkForNullDataNumberDataTypes(mColumn);
                        sk.Write(dataDefault);
                    }
                    break;
                case CommonDatatype.Time:
                    if (data == null)
                    {
                        // A null time becomes the quoted column default, or '00:00:00' when there
                        // is none.
                        if (!string.IsNullOrEmpty(mColumn.DataDefault))
                        {
                            sk.Write("'" + mColumn.DataDefault + "'");
                            return;
                        }
                        sk.Write("'" + (new TimeSpan(0, 0, 0)).ToString() + "'");
                        return;

                    }

                    sk.Write("'");
                    sk.Write(data.ToString());
                    sk.Write("'");
                    break;
                case CommonDatatype.Date:
                    // Text containing getdate is written raw as an expression. Otherwise data must
                    // be a non-null DateTime, formatted as a quoted yyyy-MM-dd.
                    if (data.ToString().Contains("getdate"))
                    {
                        sk.Write(data.ToString());
                        return;
                    }
                    sk.Write("'");
                    sk.Write(((DateTime)data).ToString("yyyy-MM-dd"));
                    sk.Write("'");
                    break;
                case CommonDatatype.Timestamp:
                    if (data.ToString().Contains("getdate"))
                    {
                        sk.Write(data.ToString());
                        return;
                    }
                    sk.Write("'");
                    // The colons are escaped so they stay literal; milliseconds are written as
                    // three digits.
                    sk.Write(((DateTime)data).ToString("yyyy-MM-dd HH\\:mm\\:ss.fff"));
                    sk.Write("'");
                    break;
                case CommonDatatype.Binary:
                case CommonDatatype.Guid:
                    // A byte array goes through the ScriptKeeper's byte-array overload after a 0x
                    // prefix, and an empty array becomes 0x0. A string is quoted with its quotes
                    // doubled; anything else is written as its text.
                    if (data is byte[])
                    {
                        byte[] bytes = (byte[])data;
                        if (bytes.Length > 0)
                        {
                            sk.Write("0x");
                            sk.Write(bytes);
                        }
                        else
                        {
                            sk.Write("0x0");
                        }
                    }
                    else if (data is string)
                    {
                        sk.Write("'");
                        sk.Write(data.ToString().Replace("'", "''"));
                        sk.Write("'");

                    }
                    else
                    {
                        sk.Write(data.ToString());
                    }
                    break;
                default:
                    sk.Write(data.ToString());
                    break;
            }
        }

        /// <summary>
        /// Value written when a Real or Numeric value cannot be cast: NULL for a nullable column,
        /// else its default, else 0.
        /// </summary>
        private string checkForNullDataNumberDataTypes(SybaseIQColumn mColumn) {
            string retVal;
            if (mColumn.IsNullable) {
                retVal = "NULL";
            }
            else {
                if (!string.IsNullOrEmpty(mColumn.DataDefault)) {
                    retVal = mColumn.DataDefault;
                }
                else {
                    retVal = "0";
                }
            }
            return retVal;
        }

        public override string ScriptBeforeInserts(SyncContext context, DataCompareOptions.SynchOptions SyncOptions)
        {
            return checkForIdentity(SyncOptions);
        }

        public override string ScriptAfterInserts(SyncContext context, DataCompareOptions.SynchOptions SyncOptions)
        {
            // The option is reset only when ScriptBeforeInserts found an identity column and
            // identity is not being ignored.
            if (!SyncOptions.IgnoreIdentity && m_containsIdentityColumn) {
                return "SET TEMPORARY OPTION IDENTITY_INSERT = ''; " + Environment.NewLine;
            }
            return string.Empty;
        }

        /// <summary>
        /// Set by checkForIdentity and read by ScriptAfterInserts. It is left unchanged when
        /// identity is ignored.
        /// </summary>
        private bool m_containsIdentityColumn;
        private string checkForIdentity(DataCompareOptions.SynchOptions syncOptions) 
        {
            if (!syncOptions.IgnoreIdentity) {
                m_containsIdentityColumn = false;
                // Every column must be a SybaseIQColumn, or the foreach cast throws. The scan
                // stops at the first identity column.
                foreach (SybaseIQColumn col in Columns) {
                    if (col.IsIdentity) {
                        m_containsIdentityColumn = true;
                        return "SET TEMPORARY OPTION IDENTITY_INSERT = " + NameQuoted + "; " + Environment.NewLine;
                    }
                }
            }
            return string.Empty;
        }


    }

    /// <summary>
    /// Shares all scripting and literal handling with tables and reports itself as a View.
    /// </summary>
    public class SybaseIQView : Quest.DataCompare.PLSybaseIQ.SybaseIQObjectWithColumns
    {
        #region Properties
        public override SQLObject ItemType
        {
            get { return SQLObject.View; }
        }
        #endregion
    }
}
