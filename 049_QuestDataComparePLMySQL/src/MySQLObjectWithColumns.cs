/*
 * Shared MySQL behavior for tables and views (CNSMView derives from it). It supplies the pieces
 * the base ObjectWithColumns uses to build sync scripts: the statement delimiter, rules for which
 * columns enter INSERT, UPDATE and WHERE lists, a row-count query, a custom-filter probe, and the
 * conversion of a value into SQL literal text written to a ScriptKeeper. Every column reached here
 * is cast to CNSMColumn, so a column of another type makes the cast throw. OnCreated builds the
 * Triggers collection before the base initialization runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quest.DataCompare.PL;
using Quest.DataCompare.PL.Helpers;
using Quest.DataCompare.PL.Enumerators;
using DataCompareOptions = Quest.DataCompare.PL.DataCompareOptions;

namespace Quest.DataCompare.PLMySQL
{
    /// <summary>
    /// Table or View class
    /// </summary>
    public class MySQLObjectWithColumns : ObjectWithColumns
    {
        /// <summary>
        /// Null until OnCreated runs; reading Triggers earlier returns null.
        /// </summary>
        protected DictionaryList m_itreecollTriggers = null;

        /// <summary>
        /// Triggers
        /// </summary>
        public DictionaryList Triggers
        {
            get
            {
                return m_itreecollTriggers;
            }
        }

        /// <summary>
        /// Looks up each name in columnList within Columns. It returns the identity-update warning
        /// text, followed by a newline, at the first column that IsActualForIgnoreIdentity while
        /// the IgnoreIdentity option is off. Otherwise it returns an empty string, which means
        /// nothing is prepended.
        /// </summary>
        string checkForUsupportedTypeColumn(DataCompareOptions.SynchOptions syncOptions, List<string> columnList, bool forUpdate)
        {
            foreach (string cc in columnList)
            {
                CNSMColumn c = (CNSMColumn)Columns[cc];
                if (c.IsActualForIgnoreIdentity() && !syncOptions.IgnoreIdentity)
                {
                    return ResStrHelper.GetResString("ScriptMySQL_Identity_Update") + Environment.NewLine;
                }
            }

            return string.Empty;
        }

        
        /// <summary>
        /// The warning is emitted ahead of the update statements rather than stopping them.
        /// </summary>
        public override string ScriptBeforeUpdates(SyncContext context, DataCompareOptions.SynchOptions syncOptions, List<string> columnList)
        {
            return checkForUsupportedTypeColumn(syncOptions, columnList, true);
        }

        protected override string StatementDelimiter
        {
            get
            {
                return ";";
            }
        }
        protected override bool ShouldIncludeColumnIntoInsert(DataCompareOptions.SynchOptions syncOptions, ObjectColumn targetCol)
        {
            CNSMColumn c = (CNSMColumn)targetCol;
            // A column is left out only when both IgnoreIdentity is on and the column is an
            // identity-type column; every other combination includes it.
            return !syncOptions.IgnoreIdentity || !c.IsActualForIgnoreIdentity();
        }

        
        protected override bool ShouldIncludeColumnIntoUpdate(DataCompareOptions.SynchOptions syncOptions, ObjectColumn targetCol)
        {
            // Updates use exactly the insert rule, so identity columns are skipped in both or in
            // neither.
            return ShouldIncludeColumnIntoInsert(syncOptions, targetCol);
        }

        protected override bool ShouldIncludeColumnIntoWhere(DataCompareOptions.SynchOptions syncOptions, ObjectColumn targetCol)
        {
            CNSMColumn c = (CNSMColumn)targetCol;
            // Blob columns never enter the WHERE clause, so rows are matched on their non-blob
            // columns only.
            return !c.IsTypeBlob();
        }
        /// <summary>
        /// Generates the query check record count
        /// </summary>
        /// <param name="whereClause">where clause</param>
        /// <returns>the SQL query statement</returns>
        public override string GetQueryForRecordCount(string whereClause)
        {
            // The table is qualified by its parent: a whereClause of "id > 5" gives "SELECT
            // COUNT(*) FROM <parent>.<name> WHERE id > 5". A null or empty clause counts every
            // row.
            var query = "SELECT COUNT(*) FROM " + Parent.NameQuoted + "." + this.NameQuoted;
            if (!string.IsNullOrEmpty(whereClause))
                query += " WHERE " + whereClause;
            return query;
        }
        /// <summary>
        /// Checks the custom filter.
        /// </summary>
        /// <param name="filterText">The filter text.</param>
        /// <param name="errorMessage">out parameter which stores error message if failed.</param>
        public override bool CheckCustomFilter(string filterText, out string errorMessage)
        {
            errorMessage = string.Empty;
            // Only the exact empty string returns true without running a query; whitespace goes on
            // to the probe query.
            if (filterText == string.Empty)
                return true;
            else
            {
                // LIMIT 1 keeps the probe to at most one row; the statement is run only to see
                // whether the server accepts the filter.
                string query = "select * from " + NameQuoted + " WHERE " + filterText + " LIMIT 1";
                try
                {
                    Connection.ExecuteNonQuery(query);
                }
                catch (Exception e)
                {
                    // Any exception counts as an invalid filter, and its message is passed back to
                    // the caller.
                    errorMessage = e.Message;
                    return false;
                }

                return true;
            }
        }

        protected override void ConvertDataToSQLString(object data, ObjectColumn targetColumn, ScriptKeeper sk)
        {
            CNSMColumn targetCol = (CNSMColumn)targetColumn;
            // A null column reference passes the cast unchanged, and the value is then written as
            // raw ToString text.
            if (targetCol == null)
            {
                sk.Write(data.ToString());
                return;
            }

            // A missing value becomes NULL for nullable columns; otherwise the column's default
            // text replaces it, and that default may itself be null.
            if (data == null)
            {
                if (targetCol.IsNullable)
                {
                    sk.Write("NULL");
                    return;
                }
                else
                {
                    data = targetCol.DataDefault;
                }
            }

            switch (targetCol.GetCompatibleType())
            {
                case CommonDatatype.Integer:
                    {
                        if (data == null)
                        {
                            // An integer column with neither a value nor a default is written as
                            // 0.
                            sk.Write(string.IsNullOrEmpty(targetCol.DataDefault) ? "0" : targetCol.DataDefault);
                        }
                        else
                        {
                            sk.Write(data.ToString());
                        }
                        break;
                    }
                case CommonDatatype.Binary:
                    {
                        if ((data != null) && data is byte[])
                        {
                            sk.Write((byte[])data);
                        }
                        else
                        {
                            sk.Write("'");
                            // Non-array values are quoted with apostrophes and backslashes
                            // doubled: O'B\x becomes 'O''B\\x'.
                            sk.Write(data == null ? "" : data.ToString().Replace("'", "''").Replace(@"\", @"\\"));
                            sk.Write("'");
                        }
                        break;
                    }
                case CommonDatatype.Float:
                case CommonDatatype.Numeric:
                    {
                        if (data == null)
                        {
                            sk.Write(targetCol.DataDefault);
                        }
                        else
                        {
                            // A comma decimal separator is turned into a period, so "3,14" is
                            // written as 3.14.
                            sk.Write(data.ToString().Replace(",", "."));
                        }
                        break;
                    }
                case CommonDatatype.DatetimeWithTZ:
                    {
                        if (data == null)
                        {
                            sk.Write("NULL");
                        }
                        else if (data is DateTime)
                        {
                            sk.Write("'");
                            // The escaped colons force literal colons, so the culture's time
                            // separator never leaks into the quoted year-month-day 24-hour
                            // timestamp.
                            sk.Write(((DateTime)data).ToString(@"yyyy-MM-dd HH\:mm\:ss"));
                            sk.Write("'");
                        }
                        else
                        {
                            sk.Write(data.ToString());
                        }
                        break;
                    }
                case CommonDatatype.DateOnly:
                    {
                        if (data == null)
                        {
                            sk.Write("NULL");
                        }
                        else if (data is DateTime)
                        {
                            sk.Write("'");
                            sk.Write(((DateTime)data).ToString(@"yyyy-MM-dd"));
                            sk.Write("'");
                        }
                        else
                        {
                            sk.Write(data.ToString());
                        }
                        break;
                    }
                case CommonDatatype.TimeIntervalDS:
                    {
                        if (data == null)
                        {
                            sk.Write("NULL");
                        }
                        else if (data is TimeSpan)
                        {
                            TimeSpan ts = (TimeSpan)data;
                            sk.Write("'");
                            // Hours use the truncated TotalHours, so values above a day are not
                            // wrapped: 1 day 2 hours 5 minutes 7 seconds gives '26:05:07'. The
                            // "00;00" format drops the sign on minutes and seconds.
                            sk.Write(((int)ts.TotalHours).ToString());
                            sk.Write(':' + ts.Minutes.ToString("00;00") + ':');
                            sk.Write(ts.Seconds.ToString("00;00"));
                            sk.Write("'");
                        }
                        else
                        {
                            sk.Write(data.ToString());
                        }
                        break;
                    }
                case CommonDatatype.Boolean:
                    {
                        if (data == null)
                        {
                            sk.Write("NULL");
                            break;
                        }

                        bool result = false;
                        try
                        {
                            // The unboxing cast throws for anything that is not a boxed bool,
                            // which sends such values to the text fallback.
                            result = (bool)data;
                        }
                        catch
                        {
                            //some strange data, at least for not null
                            if (data.ToString().ToUpperInvariant() == "TRUE" || data.ToString() == "1")
                                result = true;
                        }

                        // Written as 1 or 0; in the fallback, only "true" in any letter case, or
                        // "1", counts as true.
                        sk.Write(result ? "1" : "0");
                        break;
                    }

                // This matches only the combined flag value; a plain Binary type is caught by the
                // earlier case.
                case CommonDatatype.Binary | CommonDatatype.Raw:
                    {
                        if ( data is byte[] )  
                        {
                            byte[] binaryData = (byte[])data;
                            // An empty array is written as 0x0 rather than a bare prefix.
                            if ( binaryData.Length == 0 )
                                sk.Write("0x0");
                            else
                            {
                                sk.Write( "0x");
                                sk.Write(binaryData);
                            }
                        }
                        else
                        {
                            if ( data is string )
                            {
                                sk.Write("'");
                                // String values here have only their apostrophes doubled, not
                                // their backslashes.
                                sk.Write(data.ToString().Replace("'", "''"));
                                
                                sk.Write("'");
                            }
                            else
                            {
                                sk.Write(data.ToString());
                            }
                        }

                        break;
                    }
                case CommonDatatype.String:
                case CommonDatatype.Other:
                default:
                    {
                        // Strings and unlisted types are written as raw ToString text, without
                        // quotes or escaping.
                        sk.Write(data.ToString());
                        break;
                    }
            }
        }
        public override void OnCreated()
        {
            // The collection is created before the base call, so it already exists while the base
            // initialization runs.
            m_itreecollTriggers = new DictionaryList(SQLObject.Triggers, true);
            base.OnCreated();
        }

    }

}
