/*
 * Adds grouping and derived columns to the working table and filters its rows, one row at a time.
 * For a new column, AddColumnToTable first adds the column to the input, conversion and
 * destination tables. AddColumn then rebuilds inputTable row by row, filling the new cell through
 * AddColumnToRow; AddGroupColumnToRow fills a group column the same way. For a filter, ApplyFilter
 * passes each row to FilterRow. FilterRow parses the filter with DevExpress CriteriaOperator,
 * rewrites it through Translate and its helpers into calculator syntax and evaluates it with
 * Evaluant Expression. The methods share inputTable, conversionTable, destinationTable and
 * stopCurrentAction, and every row updates the action's RowNum, RowsProcessed and ApplySummary.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DevExpress.Data.Filtering;

using Quest.FastData;
using Quest.Toad.DataCleansing.Utilities;
using Quest.Toad.Db;
using Quest.Toad.Processing;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Util;
using Quest.Toad.LocalStorage;
using Quest.Toad.LocalStorage.Dialogs;
using Evaluant.Calculator;
using Evaluant.Calculator.Domain;

namespace Quest.Toad.DataCleansing
{
    using Grouping = Quest.Toad.DataCleansing.Utilities.Grouping;
    using Expression = Evaluant.Calculator.Expression;
    public sealed partial class CleansingEngine : IActiveStorageSource, IBackgroundTask, IHasConnection
    {
        #region Grouping

        /// <summary>
        /// Tests the action's Grouping entries in list order against one row. A "Default" entry
        /// writes its value and the loop goes on, so a later entry that matches overwrites it. The
        /// first entry whose expression gives "True" writes its value and ends the loop, so entries
        /// after it are never checked, not even for a blank value. With [cond A → "Y", Default →
        /// "X"], a row matching A gets "Y" and any other row gets "X".
        /// </summary>
        private object[] AddGroupColumnToRow(CleansingAction action, object[] p, int colindex)
        {
            // Pads or trims the row to the table's current column count, so colindex points at a
            // slot that exists.
            p = CheckRowColumns(p);
            Grouping[] action_Options = (Grouping[])action.Options;

            // If colindex is still past the end of the row, the row comes back unchanged and the
            // counters stay as they are.
            if (colindex < p.Length)
            {
                foreach (Grouping group in action_Options)
                {
                    // The check runs as each entry is reached, so a blank value fails the whole
                    // action as soon as it comes up.
                    if (string.IsNullOrEmpty(group.GroupValue))
                    {
                        throw new Exception("Group value cannot be blank.")
                        { 
                            Data = { { "troubleshoot", "Blank group values are not allowed." } }
                        };
                    }
                    if (group.GroupExpression == "Default")
                    {
                        p[colindex] = group.GroupValue;
                    }
                    else
                    {
                        // Only the exact text "True" counts as a match. A null result or any other
                        // value skips to the next entry.
                        object evaluated = EvalExpression(action, group.GroupExpression, p);
                        
                        string eval_string = (evaluated != null) ? evaluated.ToString() : null;

                        if (eval_string == "True")
                        {
                            // Matches by prefix only, so a group value that starts with one of
                            // these function names is treated as an aggregate call over bracketed
                            // column references.
                            bool group_value_starts_with_aggregate =
                                group.GroupValue.StartsWith("Avg") ||
                                group.GroupValue.StartsWith("ColM") ||
                                group.GroupValue.StartsWith("Count") ||
                                group.GroupValue.StartsWith("Cume") ||
                                group.GroupValue.StartsWith("Sum") ||
                                group.GroupValue.StartsWith("GeometricMean") ||
                                group.GroupValue.StartsWith("Var") ||
                                group.GroupValue.StartsWith("Varp") ||
                                group.GroupValue.StartsWith("StdDev") ||
                                group.GroupValue.StartsWith("StdDevp") ||
                                group.GroupValue.StartsWith("Median") ||
                                group.GroupValue.StartsWith("Mode") ||
                                group.GroupValue.StartsWith("Rank") ||
                                group.GroupValue.StartsWith("Percentile");

                            if (group_value_starts_with_aggregate)
                            {
                                try
                                {
                                    StringBuilder sb = new StringBuilder();

                                    // Keeps the text before the first '(' as the function name,
                                    // e.g. "Sum([Amount])" gives "Sum".
                                    sb.Append(group.GroupValue.Split('(')[0]);//This will add the function to the string

                                    string firstcol = string.Empty;

                                    bool first = true;

                                    // An en-US format gives every number a '.' decimal separator,
                                    // whatever the current culture, so the calculator parses the
                                    // literals the same way everywhere.
                                    System.Globalization.NumberFormatInfo nfi = new System.Globalization.CultureInfo("en-US").NumberFormat;

                                    List<string> vals = new List<string>();

                                    // Matches bracketed column references such as [Amount].
                                    // Escaped \] and \\ inside the brackets are allowed.
                                    Regex r = new Regex(@"(?:\[([^\\\]]*(\\\\)*(\\\])?)*\])");

                                    var value = string.Empty;
                                    var csval = string.Empty;

                                    var gcolindex = 0;

                                    // The do-while runs its body once even with no match. The
                                    // Success check then adds nothing, vals stays empty and the
                                    // count check below throws.
                                    Match m = r.Match(group.GroupValue);

                                    do
                                    {
                                        if (m.Groups[0].Success)
                                        {
                                            // Strips the surrounding brackets: "[Amount]" becomes
                                            // "Amount".
                                            value = m.Groups[0].Value.Remove(0, 1);
                                            value = value.Remove(value.Length - 1, 1);

                                            gcolindex = GetColumnIndex(value);

                                            csval = Convert.ToString(p[gcolindex], nfi);

                                            // An empty numeric cell becomes the quoted literal
                                            // "'NaN'", so the calculator still gets a value.
                                            if (ColumnIsNumeric(gcolindex) && string.IsNullOrEmpty(csval))
                                            {
                                                csval = "'" + Double.NaN.ToString(nfi) + "'";
                                            }

                                            // Reads the column type from inputTable, or from
                                            // conversionTable when there is no inputTable, as a
                                            // lower-case short name. For example, System.Double
                                            // gives "double" and a byte array gives "byte[]".
                                            var cstype = string.Empty;
                                            if (inputTable != null)
                                            {
                                                cstype = inputTable.Columns[gcolindex].DataType.Name.ToLower();
                                            }
                                            else if (conversionTable != null)
                                            {
                                                cstype = conversionTable.Columns[gcolindex].DataType.Name.ToLower();
                                            }

                                            if (cstype == "byte[]")
                                            {
                                                throw new Exception("LOB-type values are not allowed in expressions");
                                            }

                                            // Floats go through decimal so the text never uses
                                            // exponent form, e.g. 1E-05 becomes "0.00001". A ".0"
                                            // is added to whole numbers so 3 becomes "3.0" and
                                            // stays a floating-point literal.
                                            if ((cstype == "single" || cstype == "double") && !string.IsNullOrEmpty(Convert.ToString(p[gcolindex], nfi)))
                                            {
                                                decimal dval = Convert.ToDecimal(p[gcolindex], nfi);

                                                csval = dval.ToString(nfi);

                                                if (!csval.Contains(nfi.NumberDecimalSeparator))
                                                {
                                                    csval += ".0";
                                                }
                                            }

                                            // Backslashes are escaped first so the backslashes
                                            // added for \r, \n and quotes aren't doubled again;
                                            // it's becomes it\'s.
                                            if (cstype == "string")
                                            {
                                                //Replace other characters that aren't escaped.
                                                csval = csval.Replace("\\", @"\\");
                                                csval = csval.Replace("\r", @"\r");
                                                csval = csval.Replace("\n", @"\n");
                                                csval = csval.Replace("'", @"\'");
                                            }

                                            // Strings and empty values get single quotes, so an
                                            // empty cell becomes ''. DateTime values get '#'
                                            // delimiters, e.g. #01/01/2011#.
                                            if (cstype == "string" || string.IsNullOrEmpty(csval))
                                            {
                                                csval = "'" + csval + "'";
                                            }
                                            else if (cstype.Contains("datetime"))
                                            {
                                                csval = "#" + csval + "#";
                                            }

                                            // The name of the first referenced column is passed on
                                            // to CheckAccumlator.
                                            if (first)
                                            {
                                                firstcol = value;
                                                first = false;
                                            }

                                            // vals holds one literal per bracketed reference, in
                                            // the order they appear in the expression.
                                            vals.Add(csval);

                                        }
                                        m = m.NextMatch();

                                    } while (m.Success);

                                    // The accumulator key is the target column's hash in hex, then
                                    // the hash of the group expression in hex, then the expression
                                    // text, cut to 255 characters.
                                    string accum = string.Empty;

                                    if (vals.Count == 1)
                                    {
                                        accum = string.Format("{0:X}", group.GroupExpression.GetHashCode());
                                        accum = action.Column.GetHashCode().ToString("X") + accum + group.GroupExpression;

                                        if (accum.Length > 255)
                                        {
                                            accum = accum.Substring(0, 255);
                                        }

                                        CheckAccumlator(action, colindex, accum, firstcol);
                                    }
                                    else if (vals.Count == 2)
                                    {
                                        // With two column references, the second literal is added
                                        // into both the hash and the key text. Only the first
                                        // literal is passed into the function call.
                                        accum = string.Format("{0:X}", group.GroupExpression.GetHashCode() + vals[1].GetHashCode());
                                        accum = action.Column.GetHashCode().ToString("X") + accum + group.GroupExpression + vals[1];

                                        if (accum.Length > 255)
                                        {
                                            accum = accum.Substring(0, 255);
                                        }

                                        CheckAccumlator(action, colindex, accum, firstcol);
                                    }
                                    else
                                    {
                                        // Zero or more than two references end up here. The catch
                                        // below rewraps this exception like any other.
                                        throw new ArgumentException("Cannot use more than one aggregate function");
                                    }

                                    // Builds a call such as "Sum(12.5,'key')" with the key as the
                                    // last argument.
                                    sb.Append(string.Format("({0},'{1}')", vals[0], accum));

                                    // The result of Evaluate isn't kept. Only the key string is
                                    // written into the cell.
                                    new Expression(sb.ToString()).Evaluate();

                                    p[colindex] = accum;
                                }
                                catch (Exception exc)
                                {
                                    // Every failure in the aggregate path, including the LOB and
                                    // count checks, is rethrown with the entered expression and a
                                    // "troubleshoot" entry in Data.
                                    StringBuilder exp = new StringBuilder();
                                    StringBuilder trb = new StringBuilder();

                                    exp.Append(Global.GetString(typeof(CleansingEngine), "Expression Error: " + exc.Message));
                                    exp.Append(Environment.NewLine);
                                    exp.Append(Environment.NewLine);
                                    exp.Append(Global.GetString(typeof(CleansingEngine), "Expression entered as: " + group.GroupValue));
                                    exp.Append(Environment.NewLine);
                                    exp.Append("Expression evaulated as :" + group.GroupValue);

                                    trb.Append(Global.GetString(typeof(CleansingEngine), "- Check to make sure the expression is property formatted."));
                                    trb.Append(Environment.NewLine);
                                    trb.Append(Global.GetString(typeof(CleansingEngine), "- Check to make sure selected columns match the expected data type for the formula used and that columns are the same type."));
                                    trb.Append(Environment.NewLine);
                                    trb.Append(Global.GetString(typeof(CleansingEngine), "- If your expression contains constants, be sure to enclose words with single quotation marks and dates using the number sign symbol (#); for example, 'Male', #01/01/2011#."));

                                    throw new Exception(exp.ToString())
                                    {
                                        Data = { { "troubleshoot", trb.ToString() } }
                                    };
                                }
                            }
                            else
                            {
                                // A value that isn't an aggregate is itself evaluated against the
                                // row, and the cell gets its text, or null when the result is
                                // null.
                                object grp = EvalExpression(action, group.GroupValue, p);
                                string grps = (grp != null) ? grp.ToString() : null;
                                p[colindex] = grps;
                            }
                            // Ends the search at the first matching entry.
                            break;
                        }
                    }
                }
                // Both counters go up once per row, whether or not any entry matched.
                action.RowNum += 1;
                action.RowsProcessed += 1;
                action.ApplySummary = string.Format("{0} rows processed. {1} rows changed.", action.RowNum, action.RowsProcessed);
            }
            return p;
        }

        #endregion

        #region AddColumn

        /// <summary>
        /// Adds a derived column to the table based on another column's values
        /// </summary>
        private void AddColumn(CleansingAction action)
        {
            // The column must exist in all three tables before any row is filled; colindex is its
            // position.
            Int32 colindex = AddColumnToTable(action);
            bool first = true;
            Type datatype = typeof(string);
            object[] newrow = null;
            object[] processedRow = null;
            // The old table is kept in tmpFillTable, so its rows can be read while an empty clone
            // is filled. It is put back if the action is cancelled.
            FastTable tmpFillTable = inputTable;

            inputTable = null;
            inputTable = tmpFillTable.Clone(true);
            foreach (FastRow row in tmpFillTable.Rows)
            {
                //Check the CancelAction parameter
                if (stopCurrentAction)
                {
                    break;
                }

                // Works on a copy, so the source row's array is never changed.
                newrow = new object[((object[])row.ItemArray).Count()];
                ((object[])row.ItemArray).CopyTo(newrow, 0);

                processedRow = AddColumnToRow(action, newrow, colindex);

                // The column's type is taken from the first row that gets a non-null value and
                // applied to every table. Until then the column keeps the type it was added with.
                if (first)
                {
                    if (newrow[colindex] != null)
                    {
                        datatype = processedRow[colindex].GetType();
                        ChangeColumnType(colindex, datatype);
                        first = false;
                    }
                }

                inputTable.AddRowAccepted(processedRow);
                string errorMessage = null;
                // Checks memory after every row. On a shortage it throws OutOfMemoryException, and
                // it shows a warning dialog only in interactive runs.
                if (!ResourceCheck.MemoryResourcesOk(ref errorMessage))
                {
                    if (!Global.BatchMode && !usedByAutomation)
                    {
                        ConfirmationForm.Show("WARNING: Running low on resources!");
                    }
                    throw new OutOfMemoryException();
                }
            }
            
            // On completion the old table is disposed and the new one accepted. On cancel the old
            // table is put back whole.
            if (!stopCurrentAction)
            {
                tmpFillTable.Dispose();
                inputTable.AcceptChanges();
            }
            else
            {
                inputTable = tmpFillTable;
            }
        }

        /// <summary>
        /// Adds the specified column to all the tables in use: input, conversion and output
        /// </summary>
        private int AddColumnToTable(CleansingAction action)
        {
            // Does nothing for a table that already has the column, so calling it twice adds
            // nothing. inputTable is rebuilt as a clone with the extra column, and its rows are
            // reloaded through DatatypeLoadFastRow to fit the new layout.
            string column = action.Column;
            int index = 0;

            //Add our column to all the tables we could possibly use
            if (inputTable != null && !inputTable.Columns.Contains(column))
            {
                //Save the current state of the table to a new one
                FastTable h = inputTable.Clone(true);

                //Add the new column to the new table and set its datatype.
                h.Columns.Add(column);

                //Load all the old rows to the new table
                foreach (FastRow r in inputTable.Rows)
                {
                    h.AddRowAccepted(SystemDatatypeConversion.DatatypeLoadFastRow(h, inputTable, r.ItemArray));
                }

                //Dispose the old table
                inputTable.Dispose();

                //Mark the table pointer to our new table
                inputTable = h;
            }

            //Add the column to the conversion table
            if (conversionTable != null && !conversionTable.Columns.Contains(column))
            {
                // The type follows the column in inputTable, or string when there is no
                // inputTable.
                conversionTable.Columns.Add(column, inputTable != null ? inputTable.Columns[column].DataType : typeof(string));
            }

            //Add the column to the destination table
            if (destinationTable != null && !destinationTable.Columns.Contains(column) && exportActions.LocalStorageAction != LocalStorageAction.Load)
            {
                // The destination table gets no new column when the local-storage action is Load.
                destinationTable.Columns.Add(column, inputTable != null ? inputTable.Columns[column].DataType : typeof(string));
            }

            // The returned index comes from GetColumnIndex by name, not from the position in any
            // one table.
            index = GetColumnIndex(column);

            return index;
        }

        /// <summary>
        /// Changes the data type of a column in all the tables
        /// </summary>
        /// <param name="colindex">Column index</param>
        /// <param name="type">New datatype to change to</param>
        private void ChangeColumnType(int colindex, Type type)
        {
            // Changes the type by index in each table, so the tables must share one column order.
            if (inputTable != null)
            {
                inputTable.Columns[colindex].DataType = type;
            }
            if (conversionTable != null)
            {
                conversionTable.Columns[colindex].DataType = type;
            }
            if (destinationTable != null)
            {
                // The destination table may have fewer columns, e.g. when the column was skipped
                // for a Load, so its index is bounds-checked.
                if (colindex < destinationTable.Columns.Count)
                {
                    destinationTable.Columns[colindex].DataType = type;
                }
            }
        }

        /// <summary>
        /// Adds all the columns needed by executing.
        /// </summary>
        private void AddExecuteColumns()
        {
            // Creates the output columns for every AddGroup and AddColumn action ahead of time.
            // FindAndReplace, Filter and FindDuplicates need none, and any other type throws.
            // Placing default before these cases doesn't change which case matches.
            foreach (CleansingAction action in actionsList)
            {
                switch (action.CleansingType)
                {
                    case CleansingTypes.AddGroup:
                        {
                            AddColumnToTable(action);
                            break;
                        }
                    case CleansingTypes.AddColumn:
                        {
                            AddColumnToTable(action);
                            break;
                        }
                    default:
                        throw new Exception("This execution type has not been handled in AddExecuteColumns");
                    case CleansingTypes.FindAndReplace:
                        break;
                    case CleansingTypes.Filter:
                        break;
                    case CleansingTypes.FindDuplicates:
                        break;
                }
            }
        }

        /// <summary>
        /// This is used to process the column that actually creates the value for the column that is being added.
        /// </summary>
        /// <param name="p">The data in the row being processed</param>
        /// <param name="colindex">The index number of the new column</param>
        private object[] AddColumnToRow(CleansingAction action, object[] p, int colindex)
        {
            // Pads the row first, so a row read before the column was added still has a slot for
            // it.
            p = CheckRowColumns(p);

            List<string> action_Options = (List<string>)action.Options;
            // The expression is the entry at index 1 of Options. Fewer than two entries throws.
            string exp = action_Options[1];

            // The expression result is stored as it is, with no conversion.
            if (colindex < p.Length)
            {
                p[colindex] = EvalExpression(action, exp, p);
                action.RowNum += 1;
                action.RowsProcessed += 1;
                action.ApplySummary = string.Format("{0} rows processed. {1} rows changed.", action.RowNum, action.RowsProcessed);
            }

            return p;
        }

        #endregion

        /// <summary>
        /// Before running anything, this makes sure that the row has the correct number of columns
        /// </summary>
        private object[] CheckRowColumns(object[] currentRow)
        {
            // Sizes the row to conversionTable when it exists, otherwise to inputTable, so one of
            // the two must be set. A null row is returned as null.
            if (currentRow != null)
            {
                FastTable fillTable = conversionTable;
                if (conversionTable == null)
                {
                    fillTable = inputTable;
                }

                // Example: 5 values against 6 columns gives a new array with a null in the last
                // slot; 7 values against 6 columns drops the last value.
                if (currentRow.Length != fillTable.Columns.Count)
                {
                    object[] newRow = new object[fillTable.Columns.Count];

                    for (int i = 0; i < currentRow.Length; i++)
                    {
                        if (i >= newRow.Length)
                        {
                            break;
                        }
                        if (currentRow != null)
                        {
                            newRow[i] = currentRow[i];
                        }
                    }
                    currentRow = newRow;
                }
            }
            return currentRow;
        }

        #region Filter

        /// <summary>
        /// Builds a new inputTable holding only the rows that FilterRow keeps, in their original
        /// order.
        /// </summary>
        private void ApplyFilter(CleansingAction action)
        {
            // An action with no filter expression leaves the table alone.
            if (action.Options == null)
            {
                return;
            }

            FastTable tmpFillTable = inputTable.Clone(true);
            object[] newrow = null;
            foreach (FastRow row in inputTable.Rows)
            {
                //Check the CancelAction parameter
                if (stopCurrentAction)
                {
                    // On cancel it returns before the swap, so inputTable still holds every row.
                    return;
                }

                newrow = FilterRow(action, row.ItemArray);
                if (newrow != null)
                {
                    // Adds the source row's values; FilterRow's return value is used only to
                    // decide whether to keep the row.
                    tmpFillTable.Rows.Add(row.ItemArray);
                }
                string errorMessage = null;
                if (!ResourceCheck.MemoryResourcesOk(ref errorMessage))
                {
                    if (!Global.BatchMode && !usedByAutomation)
                    {
                        ConfirmationForm.Show("WARNING: Running low on resources!");
                    }
                    throw new OutOfMemoryException();
                }
            }
            // The filtered clone becomes the working table and its rows are marked accepted.
            inputTable = tmpFillTable;
            inputTable.AcceptChanges();
        }

        /// <summary>
        /// Returns true on every call. Its only effect is to assign the action's options text as
        /// the Expression of the DataColumn found in the row's first cell.
        /// </summary>
        private bool KeepFilterRow(CleansingAction action, DataRow row, long rownum)
        {
            bool result = true;
            DataColumn col = (DataColumn)row[0];
            col.Expression = action.Options.ToString();
            return result;
        }

        #endregion

        #region NormalizationActions

        /// <summary>
        /// Evaluates the filter expression of the action against the row.
        /// </summary>
        /// <returns>The row if it is kept, otherwise null</returns>
        private object[] FilterRow(CleansingAction action, object[] cleanserow)
        {
            object result = null;
            // Options holds the filter as one string in DevExpress criteria syntax.
            string exp = (string)action.Options;
            string expresult = String.Empty;
            bool nokeep = true;
            string result_string = String.Empty;

            List<string> values = new List<string>();

            try
            {
                OperandValue[] val;

                bool addBackSlash = false;

                // A \'' sequence in the text is remembered so the doubled quotes can be collapsed
                // to single ones after translation.
                if (exp.Contains(@"\''"))
                {
                    addBackSlash = true;
                }

                expresult = exp;

                // Parses the filter into an operator tree. Translate then rebuilds it as text in
                // calculator syntax, branch by operator type.
                CriteriaOperator op = CriteriaOperator.Parse(expresult, out val);

                expresult = Translate(op.LegacyToString());

                // Converts the operators to C style, such as && and ||, which the Evaluant
                // calculator reads.
                expresult = (String)CriteriaOperator.ToCStyleString(expresult);

                // Strips a leading and trailing single quote and collapses doubled quotes.
                expresult = CheckQuotes(expresult);

                if (addBackSlash)
                {
                    expresult = expresult.Replace("''", "'");
                }

                // Adding the cleansing values
                expresult = PrepExpression(action, expresult, cleanserow, out values);

                // Runs once the row's values are in the expression text.
                result = new Expression(expresult).Evaluate();
            }
            catch (Exception exc)
            {
                // Any parse or evaluation failure is rethrown with the original and translated
                // expression and a "troubleshoot" entry in Data.
                StringBuilder errorText = new StringBuilder();
                StringBuilder trb = new StringBuilder();

                errorText.Append(Global.GetString(typeof(CleansingEngine), "Expression Error: " + exc.Message));
                errorText.Append(Environment.NewLine);
                errorText.Append(Environment.NewLine);
                errorText.Append(Global.GetString(typeof(CleansingEngine), "Expression entered as: " + exp));
                errorText.Append(Environment.NewLine);
                errorText.Append("Expression evaulated as :" + expresult);

                trb.Append(Global.GetString(typeof(CleansingEngine), "- Check to make sure a value is entered in the <enter a value> field."));
                trb.Append(Environment.NewLine);
                trb.Append(Global.GetString(typeof(CleansingEngine), "- Check to make sure columns selected for comparison are the same type."));
                trb.Append(Environment.NewLine);
                trb.Append(Global.GetString(typeof(CleansingEngine), "- If using the characters ' and \\, escape them by using \\' and \\\\, respectively."));

                throw new Exception(errorText.ToString())
                {
                    Data = { { "troubleshoot", trb.ToString() } }
                };
            }

            // A calculator Value supplies its Text. Other results use ToString, and null stays
            // null.
            if (result is Value)
            {
                result_string = (result as Value).Text;
            }
            else if (result != null)
            {
                result_string = result.ToString();
            }
            else
            {
                result_string = null;
            }

            // True here means the row is kept, and only the exact text "True" gives it.
            nokeep = (result_string == "True");

            // RowNum counts every row and RowsProcessed only the kept ones. With 10 rows and 3
            // matches the summary reads "10 rows filtered. 3 rows kept."
            action.RowNum += 1;
            if (nokeep)
            {
                action.RowsProcessed += 1;
                action.ApplySummary = string.Format("{0} rows filtered. {1} rows kept.", action.RowNum, action.RowsProcessed);
                return cleanserow;
            }
            action.ApplySummary = string.Format("{0} rows filtered. {1} rows kept.", action.RowNum, action.RowsProcessed);
            return null;
        }

        /// <summary>
        /// Make sure that we don't have un-needed quotes
        /// </summary>
        /// <param name="newWhere">The where statement to check</param>
        private string CheckQuotes(string newWhere)
        {
            // The test passes unless all four keywords are present. Then one outer single quote is
            // removed at each end, so "'abc'" becomes "abc".
            if (!newWhere.Contains("Contains") || !newWhere.Contains("BETWEEN") || !newWhere.Contains("EndsWith") || !newWhere.Contains("BeginsWith"))
            {
                if (newWhere.EndsWith("'"))
                {
                    newWhere = newWhere.Substring(0, newWhere.Length - 1);
                }

                if (newWhere.StartsWith("'"))
                {
                    newWhere = newWhere.Substring(1);
                }
            }

            // Collapses every pair of single quotes into one.
            newWhere = newWhere.Replace("''", "'");

            return newWhere;
        }

        /// <summary>
        /// This is the guts of everything so I can make a new operator type without 47 switch statements
        /// </summary>
        /// <param name="newWhere">The where statement to convert</param>
        private string Translate(string newWhere)
        {
            // Parses the text again and appends the output of every branch that matches, so more
            // than one branch can add to the result. Text that no branch matches gives an empty
            // string.
            StringBuilder str = new StringBuilder();
            OperandValue[] val;

            // Contains Expression
            CriteriaOperator op = CriteriaOperator.Parse(newWhere, out val);

            // Like and Not Like, the form DevExpress uses for Contains-type filters, go to
            // TranslateLike.
            if ((op is BinaryOperator && ((BinaryOperator)op).OperatorType == BinaryOperatorType.Like) ||
                    (op is UnaryOperator && ((UnaryOperator)op).OperatorType == UnaryOperatorType.Not &&
                    ((UnaryOperator)op).Operand is BinaryOperator && ((BinaryOperator)(((UnaryOperator)op).Operand)).OperatorType == BinaryOperatorType.Like))
            {
                str.Append(TranslateLike(newWhere));
            }

            // Other binary comparisons are written back unchanged in their legacy text form.
            if (op is BinaryOperator && ((BinaryOperator)op).OperatorType != BinaryOperatorType.Like)
            {
                BinaryOperator bin = op as BinaryOperator;
                str.Append(bin.LegacyToString());
            }

            // Between Expression
            if (op is BetweenOperator)
            {
                str.Append(TranslateBetween(newWhere));
            }

            // Not Between
            if (op is UnaryOperator
                && newWhere.Contains("Between"))
            {
                // A unary operator counts as Not Between when its text contains "Between". The
                // substring test is case-sensitive.
                str.Append(TranslateBetween(newWhere));
            }

            // In Expression
            if (op is InOperator)
            {
                str.Append(TranslateIn(newWhere));
            }

            // Not In Expresion
            if (op is UnaryOperator
                && newWhere.Contains("In"))
            {
                // A unary operator counts as Not In when its text contains "In". The test is
                // case-sensitive.
                str.Append(TranslateIn(newWhere));
            }

            // Is Null/Is Not Null Expression
            if (op is UnaryOperator
                && newWhere.Contains("Null"))
            {
                // A unary operator whose text contains "Null" goes to TranslateNULL.
                str.Append(TranslateNULL(newWhere));
            }

            // Function
            if (op is FunctionOperator || (op is UnaryOperator
                && ((UnaryOperator)op).OperatorType == UnaryOperatorType.Not
                && ((UnaryOperator)op).Operand is FunctionOperator))
            {
                // Function calls, alone or under Not, are rebuilt from their legacy text form.
                str.Append(TranslateFunction(op.LegacyToString()));
            }

            // Group Expression
            if (op is GroupOperator)
            {
                // And/Or groups are handled by TranslateGroup, which recurses into nested groups.
                str.Append(TranslateGroup(op as GroupOperator));
            }

            return str.ToString();
        }

        /// <summary>
        /// Writes a function call as "Name(arg1,arg2)", taking the name from the DevExpress
        /// function type. Under Not, 'Not' is added as an extra last argument:
        /// "Name(arg1,arg2,'Not')".
        /// </summary>
        private string TranslateFunction(string toTranslate)
        {
            StringBuilder str = new StringBuilder();
            string result = string.Empty;
            OperandValue[] val;
            CriteriaOperator op = CriteriaOperator.Parse(toTranslate, out val);

            if (op is FunctionOperator)
            {
                string strCount = ((FunctionOperator)(op)).OperatorType.ToString();
                str.Append(strCount + "(");
                foreach (CriteriaOperator oper in ((FunctionOperator)(op)).Operands)
                {
                    str.Append(oper.ToString() + ",");
                }
                result = str.ToString();
                // Trims the trailing comma left by the loop. With no operands the result is
                // "Name()".
                result = result.Trim(',');
                result += ")";
            }
            

            if (op is UnaryOperator)
            {
                string not = string.Empty;
                if (((UnaryOperator)op).OperatorType == UnaryOperatorType.Not)
                {
                    not = "'Not'";
                }
                if (((UnaryOperator)(op)).Operand is FunctionOperator)
                {
                    FunctionOperator function = ((UnaryOperator)(op)).Operand as FunctionOperator;
                    string strFunction = function.OperatorType.ToString();

                    str.Append(strFunction + "(");
                    foreach (CriteriaOperator oper in ((FunctionOperator)(function)).Operands)
                    {
                        str.Append(oper.ToString() + ",");
                    }
                    str.Append(not + ")");
                    result = str.ToString();
                }
            }
          

            return result;
        }

        /// <summary>
        /// Translates each operand of a group with the same rules as Translate and joins them with
        /// " &amp;&amp; " or " || ". The trailing joiner is trimmed at the end, so A And B gives
        /// "A' &amp;&amp; B'".
        /// </summary>
        private string TranslateGroup(GroupOperator groupOperator)
        {
            StringBuilder str = new StringBuilder();
            foreach (CriteriaOperator op in groupOperator.Operands)
            {
                // Contains Expression
                if ((op is BinaryOperator && ((BinaryOperator)op).OperatorType == BinaryOperatorType.Like)
                    || (op is UnaryOperator && ((UnaryOperator)op).OperatorType == UnaryOperatorType.Not
                    && ((UnaryOperator)op).Operand is BinaryOperator && ((BinaryOperator)(((UnaryOperator)op).Operand)).OperatorType == BinaryOperatorType.Like))
                    str.Append(TranslateLike(op.LegacyToString()));

                if (op is BinaryOperator && ((BinaryOperator)op).OperatorType != BinaryOperatorType.Like)
                {
                    BinaryOperator bin = op as BinaryOperator;
                    str.Append(bin.LegacyToString());
                }

                // Between Expression
                if (op is BetweenOperator)
                    str.Append(TranslateBetween(op.LegacyToString()));

                // Not Between
                if (op is UnaryOperator
                    && op.LegacyToString().Contains("Between"))
                {
                    str.Append(TranslateBetween(op.LegacyToString()));
                }

                // In Expression
                if (op is InOperator)
                    str.Append(TranslateIn(op.LegacyToString()));

                // Not In Expresion
                if (op is UnaryOperator
                    && op.LegacyToString().Contains("In"))
                {
                    str.Append(TranslateIn(op.LegacyToString()));
                }

                // Is Null/Is Not Null Expression
                if (op is UnaryOperator
                    && op.LegacyToString().Contains("Null"))
                {
                    str.Append(TranslateNULL(op.LegacyToString()));
                }

                // Function
                if (op is FunctionOperator || (op is UnaryOperator
                    && ((UnaryOperator)op).OperatorType == UnaryOperatorType.Not
                    && ((UnaryOperator)op).Operand is FunctionOperator))
                {
                    str.Append(TranslateFunction(op.LegacyToString()));
                }

                // Group Expression
                if (op is GroupOperator)
                {
                    str.Append(TranslateGroup(op as GroupOperator));
                }

                // The joiner is added after every operand, including the last, which is why the
                // result is trimmed.
                if (groupOperator.OperatorType == GroupOperatorType.And)
                {
                    str.Append(" && ");
                }
                else if (groupOperator.OperatorType == GroupOperatorType.Or)
                {
                    str.Append(" || ");
                }
            }

            // TrimEnd removes any run of trailing '|', '&' and space characters.
            return str.ToString().TrimEnd(new char[] { '|', '&', ' ' });
        }

        /// <summary>
        /// Translates blank fields in a filter expression into values so that the filter can be applied correctly
        /// </summary>
        private string TranslateNULL(string toTranslate)
        {
            StringBuilder str = new StringBuilder();
            OperandValue[] val;
            CriteriaOperator op = CriteriaOperator.Parse(toTranslate, out val);
            string result = string.Empty;

            // "[A] Is Null" becomes "NVL([A])". Under Not, the inner operand's text without "Is
            // Null" comes first and 'Not' second, e.g. "NVL([A] , 'Not')".
            if (op is UnaryOperator)
            {
                UnaryOperator unaryop = op as UnaryOperator;
                if (unaryop.OperatorType == UnaryOperatorType.Not)
                {
                    result = "'Not'";
                }
                if (unaryop.Operand is UnaryOperator)
                {
                    str.Append(string.Format("NVL({0}, {1})", unaryop.Operand.ToString().Replace("Is Null", string.Empty), result));
                }
                else
                {
                    str.Append(string.Format("NVL({0})", unaryop.Operand.ToString()));
                }
            }


            // In a group each unary operand becomes one NVL call, and the calls are joined with &&
            // or || as in TranslateGroup. Once set, result stays 'Not' for the operands after it.
            if (op is GroupOperator)
            {
                GroupOperator groupOp = op as GroupOperator;
                foreach (CriteriaOperator operands in groupOp.Operands)
                {
                    if (operands is UnaryOperator)
                    {
                        UnaryOperator unaryop = operands as UnaryOperator;
                        if (unaryop.OperatorType == UnaryOperatorType.Not)
                        {
                            result = "'Not'";
                        }
                        if (unaryop.Operand is UnaryOperator)
                        {
                            str.Append(string.Format("NVL({0}, {1})", unaryop.Operand.ToString().Replace("Is Null", string.Empty), result));
                        }
                        else
                        {
                            str.Append(string.Format("NVL({0})", unaryop.Operand.ToString()));
                        }
                    }
                    if (groupOp.OperatorType == GroupOperatorType.And)
                    {
                        str.Append(" && ");
                    }
                    else if (groupOp.OperatorType == GroupOperatorType.Or)
                    {
                        str.Append(" || ");
                    }
                }

            }

            return str.ToString().TrimEnd(new char[] { '|', '&', ' ' });
        }

        /// <summary>
        /// Writes an In test as "IN(left,'v1,v2,')", with the whole value list inside one quoted
        /// string and a trailing comma. Not In adds 'Not' as a third argument:
        /// "IN(left,'v1,v2,','Not')".
        /// </summary>
        private string TranslateIn(string newWhere)
        {
            OperandValue[] val;
            StringBuilder str = new StringBuilder();
            string left = string.Empty;
            string arry = string.Empty;
            string not = string.Empty;
            CriteriaOperator op = CriteriaOperator.Parse(newWhere, out val);

            if (op is InOperator)
            {
                InOperator inOp = op as InOperator;
                arry = "'";
                foreach (CriteriaOperator oper in inOp.Operands)
                {
                    arry += oper.ToString() + ",";
                }
                arry += "'";
                left = ((InOperator)inOp).LeftOperand.ToString();
                str.Append(string.Format("IN({0},{1})", left, arry));
            }


            if (op is UnaryOperator)
            {
                UnaryOperator unaryOp = op as UnaryOperator;
                unaryOp = op as UnaryOperator;
                if (unaryOp.OperatorType == UnaryOperatorType.Not)
                {
                    not = "'Not'";
                }
                CriteriaOperator c = unaryOp.Operand;

                if (c is InOperator)
                {
                    InOperator inOp = c as InOperator;
                    arry = "'";
                    foreach (CriteriaOperator oper in inOp.Operands)
                    {
                        arry += oper.ToString() + ",";
                    }
                    arry += "'";
                    left = ((InOperator)inOp).LeftOperand.ToString();
                    str.Append(string.Format("IN({0},{1},{2})", left, arry, not));
                }
            }
            // Text that is neither In nor Not over In gives an empty string.
            return str.ToString();
        }
    }
    #endregion
}
