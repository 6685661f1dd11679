/*
 * Converts parsed DevExpress filter criteria for BETWEEN and LIKE into function-call text such as
 * BETWEEN(...), BeginsWith(...), EndsWith(...) and Contains(...), and applies a find-and-replace
 * action to one column. The find-and-replace runs each row of inputTable through
 * FindAndReplaceProcessRow into a cloned table, then swaps that table in. It also implements the
 * storage, background-task and connection interfaces. Definition writes the engine as
 * XmlSerializer text plus a Base32-encoded table, and FromDefinition reads both back and assigns
 * the table as InputTable. Background status comes from the adapter field and the accumulator
 * counters, and Cancel sets exportCancel, which CanCancel reports.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using ActiproSoftware.SyntaxEditor;
using DevExpress.Data.Filtering;
using Evaluant.Calculator;
using Evaluant.Calculator.Domain;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Exceptions;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.LocalStorage;
using Quest.Toad.LocalStorage.Dialogs;
using Quest.Toad.Processing;
using Quest.Toad.Util;
using Quest.Toad.Grid;
using System.Xml.Linq;

namespace Quest.Toad.DataCleansing
{
    public sealed partial class CleansingEngine : IActiveStorageSource, IBackgroundTask, IHasConnection
    {
        /// <summary>
        /// The field: target puts NonSerialized on the event's backing delegate field, so
        /// subscribers are left out by formatters that honor that attribute.
        /// </summary>
        [field: NonSerialized]
        public event ToadDataAdapter.PrePostProcessHandler PrePostProcess;
        [field: NonSerialized]
        public event EventHandler Done;

        #region public Translation Methods

        /// <summary>
        /// Handles two shapes: a top-level BetweenOperator gives BETWEEN(test,begin,end), and a
        /// UnaryOperator around a BetweenOperator gives a four-argument form whose last argument is
        /// 'Not' for a Not operator and empty otherwise. Each argument is the operand's ToString
        /// text. Any other shape returns an empty string.
        /// </summary>
        private string TranslateBetween(string newWhere)
        {
            OperandValue[] toks;

            StringBuilder translated = new StringBuilder();
            CriteriaOperator parsed = CriteriaOperator.Parse(newWhere, out toks);
            if (parsed is BetweenOperator)
            {
                BetweenOperator operatorBack = (parsed as BetweenOperator);
                translated.Append(string.Format("BETWEEN({0},{1},{2})", operatorBack.TestExpression, operatorBack.BeginExpression, operatorBack.EndExpression));
            }
            string not = string.Empty;
            if (parsed is UnaryOperator)
            {
                UnaryOperator operatorBack = (parsed as UnaryOperator);
                if (operatorBack.OperatorType == UnaryOperatorType.Not)
                {
                    not = "'Not'";
                }
                CriteriaOperator toTranslate = operatorBack.Operand;
                if (toTranslate is BetweenOperator)
                {
                    BetweenOperator betweenOperator = (toTranslate as BetweenOperator);

                    // For a unary operator other than Not, the fourth argument is empty, so the
                    // text ends in a comma followed by ")".
                    translated.Append(string.Format("BETWEEN({0},{1},{2},{3})", betweenOperator.TestExpression, betweenOperator.BeginExpression, betweenOperator.EndExpression, not));
                }
            }

            return translated.ToString();
        }

        /// <summary>
        /// Translates a single binary or unary LIKE, or one flat group of them. For a group, each
        /// operand's translation is followed by " &amp;&amp; " or " || " according to the group's
        /// operator, so "[A] Like '%x' And [B] Like 'y%'" gives EndsWith for A joined by &amp;&amp;
        /// to BeginsWith for B. Group operands that are neither binary nor unary add only a
        /// separator.
        /// </summary>
        private string TranslateLike(string toTranslate)
        {
            StringBuilder translated = new StringBuilder();
            OperandValue[] toks;
            CriteriaOperator parsed = CriteriaOperator.Parse(toTranslate, out toks);

            if (parsed is BinaryOperator)
            {
                translated.Append(TranslateBinaryLike(parsed));
            }
            if (parsed is UnaryOperator)
            {
                translated.Append(TranslateUnanaryLike(parsed));
            }

            if (parsed is GroupOperator)
            {
                GroupOperator toTest = parsed as GroupOperator;
                foreach (CriteriaOperator crit in toTest.Operands)
                {
                    if (crit is BinaryOperator)
                    {
                        translated.Append(TranslateBinaryLike(crit));
                    }
                    if (crit is UnaryOperator)
                    {
                        translated.Append(TranslateUnanaryLike(crit));
                    }
                    if (toTest.OperatorType == GroupOperatorType.And)
                    {
                        translated.Append(" && ");
                    }
                    else if (toTest.OperatorType == GroupOperatorType.Or)
                    {
                        translated.Append(" || ");
                    }
                }
            }
            // Removes the separator after the last operand; translated fragments end in ')', so
            // only the separator characters are stripped.
            return translated.ToString().TrimEnd(new char[] { '|', '&', ' ' });
        }

        /// <summary>
        /// Any BinaryOperator is treated as a LIKE pattern, whatever its operator type. The right
        /// operand's text picks the function: a leading '% with no trailing %' gives EndsWith, a
        /// trailing %' with no leading '% gives BeginsWith, and both or neither give Contains. Only
        /// the quote-adjacent % is removed, so '%abc' becomes EndsWith(left,'abc'), while a %
        /// inside the pattern stays.
        /// </summary>
        private string TranslateBinaryLike(CriteriaOperator crit)
        {
            BinaryOperator bi;
            StringBuilder translated = new StringBuilder();
            if (crit is BinaryOperator)
            {
                bi = (crit as BinaryOperator);
                CriteriaOperator left = bi.LeftOperand;
                CriteriaOperator right = bi.RightOperand;
                if ((right.ToString().StartsWith("'%") && !right.ToString().EndsWith("%'")))
                {
                    translated.Append(string.Format("EndsWith({0},{1})", left.ToString(), (right.ToString().Replace("'%", "'"))));
                }
                else if ((!right.ToString().StartsWith("'%") && right.ToString().EndsWith("%'")))
                {
                    translated.Append(string.Format("BeginsWith({0},{1})", left.ToString(), (right.ToString().Replace("%'", "'"))));
                }
                else
                {
                    translated.Append(string.Format("Contains({0},{1})", left.ToString(), (right.ToString().Replace("%'", "'").Replace("'%", "'"))));
                }

            }
            return translated.ToString();
        }

        /// <summary>
        /// Unlike TranslateBinaryLike, this removes every % in the pattern and adds a third
        /// argument. That argument is 'Not' for a Not operator and empty otherwise. For example,
        /// Not [A] Like 'a%b%' gives BeginsWith([A],'ab','Not').
        /// </summary>
        private string TranslateUnanaryLike(CriteriaOperator crit)
        {
            UnaryOperator un;
            BinaryOperator bi;
            StringBuilder translated = new StringBuilder();
            if (crit is UnaryOperator)
            {
                un = (crit as UnaryOperator);
                CriteriaOperator toTranslate = un.Operand;
                if (toTranslate is BinaryOperator)
                {
                    bi = (toTranslate as BinaryOperator);
                    CriteriaOperator left = bi.LeftOperand;
                    CriteriaOperator right = bi.RightOperand;
                    string not = string.Empty;
                    if (un.OperatorType == UnaryOperatorType.Not)
                    {
                        not = "'Not'";
                    }
                    if ((right.ToString().StartsWith("'%") && !right.ToString().EndsWith("%'")))
                    {
                        translated.Append(string.Format("EndsWith({0},{1},{2})", left.ToString(), (right.ToString().Replace("%", string.Empty)),not));
                    }
                    else if ((!right.ToString().StartsWith("'%") && right.ToString().EndsWith("%'")))
                    {
                        translated.Append(string.Format("BeginsWith({0},{1},{2})", left.ToString(), (right.ToString().Replace("%", string.Empty)),not));
                    }
                    else
                    {
                        translated.Append(string.Format("Contains({0},{1},{2})", left.ToString(), (right.ToString().Replace("%", string.Empty)),not));
                    }

                }
            }
            return translated.ToString();
        }
        #endregion

        #region find and replace
        private void ApplyFindAndReplace(CleansingAction action)
        {

            // The type name "Byte[]" is lowercased before comparing, so binary columns are
            // rejected before any row is touched.
            if (inputTable.Columns[action.Column].DataType.Name.ToLower() == "byte[]")
            {
                var ex = new Exception("Find and Replace is not allowed on LOB type columns");
                ex.Data.Add("troubleshoot", "Please use column that is not a LOB type for find and replace");
                throw ex;
            }

            FastTable newTable = inputTable.Clone(true);
            
            // If stopCurrentAction is set, the method returns before the swap below, and
            // inputTable keeps its original rows.
            foreach (FastRow row in inputTable.Rows)
            {

                if (stopCurrentAction)
                {
                    return;
                }

                // A separate array is filled from the row's values and handed to
                // FindAndReplaceProcessRow, which writes the new cell value into it.
                object[] newRow = new object[row.ItemArray.Count()];
                ((object[])row.ItemArray).CopyTo(newRow, 0);

                newTable.AddRowAccepted(FindAndReplaceProcessRow(action, newRow));

                string memoryCheckError = null;
                // Resources are checked after every row. In interactive use a warning is shown
                // first, and then OutOfMemoryException ends the operation before the swap.
                if (!ResourceCheck.MemoryResourcesOk(ref memoryCheckError))
                {
                    if (!Global.BatchMode && !usedByAutomation)
                    {
                        ConfirmationForm.Show("WARNING: Running low on resources!");
                    }
                    throw new OutOfMemoryException();
                }
            }


            // The old table is disposed only after every row has been copied, and then the new
            // table takes its place.
            inputTable.Dispose();
            inputTable = newTable;
            inputTable.AcceptChanges();
        }

        /// <summary>
        /// This performs the actual work of doing the find and replaces.  Note that this is now able to handle data in more than just the Apply table,
        /// since this operation could be performed at any time.  Also note that it is only called when Find and Replace is selected for a particular
        /// transformation.
        /// </summary>
        /// <param name="action">The Cleansing Action to be applied.</param>
        /// <param name="row">The data-related transformation object.</param>
        private object[] FindAndReplaceProcessRow(CleansingAction action, object[] row)
        {
            int columnIndex = 0;
            bool parsable = false;
            double result = 0;

            columnIndex = GetColumnIndex(action.Column);


            string original = null;
            // Dates are turned into text with the grid's DateTimeFormat, so find text is matched
            // against the date as displayed. Other values use ToString.
            if (row[columnIndex].GetType() == typeof(DateTime))
            {
                DateTime date = (DateTime)row[columnIndex];
                original = date.ToString(GridSettings.Instance.DateTimeFormat);
            }
            else
            {
                original = row[columnIndex].ToString();
            }
            string originalRow = original;

            // ReplaceText is parsed as a double with invariant culture and any number style, so
            // "1,000.5" counts as numeric and "abc" does not. An empty ReplaceText is not
            // parsable.
            parsable = double.TryParse(Convert.ToString(((FindReplaceOptions)action.Options).ReplaceText), System.Globalization.NumberStyles.Any, System.Globalization.NumberFormatInfo.InvariantInfo, out result);

            // The column type is checked on inputTable when it exists and otherwise on
            // conversionTable. Both paths reject a non-numeric replacement for a numeric column
            // with the same troubleshoot message.
            if (inputTable != null)
            {
                if (Connection.IsNumericType(inputTable.Columns[columnIndex].DataType, connection) && parsable == false)
                {

                    StringBuilder possibleCauses = new StringBuilder();

                    StringBuilder summary = new StringBuilder();

                    summary.Append(string.Format("{0} is a number and cannot be replaced with string value {1}", original, ((FindReplaceOptions)action.Options).ReplaceText));

                    possibleCauses.Append("Enter a number in the Replace with field, or perform Find and Replace on a string column.");

                    var ex = new Exception(summary.ToString());
                    ex.Data.Add("troubleshoot", possibleCauses.ToString());
                    throw ex;
                }
            }
            else
            {
                if (Connection.IsNumericType(conversionTable.Columns[columnIndex].DataType, connection) && parsable == false)
                {

                    StringBuilder possibleCauses = new StringBuilder();

                    StringBuilder summary = new StringBuilder();

                    summary.Append(string.Format("{0} is a number and cannot be replaced with string value {1}", original, ((FindReplaceOptions)action.Options).ReplaceText));

                    possibleCauses.Append("Enter a number in the Replace with field, or perform Find and Replace on a string column.");

                    var ex = new Exception(summary.ToString());
                    ex.Data.Add("troubleshoot", possibleCauses.ToString());
                    throw ex;
                }
            }

            // An empty FindText is split out because string.Replace throws on an empty search
            // string. An empty cell with empty FindText is filled with ReplaceText, and a
            // non-empty cell is left as it is. Otherwise every occurrence is replaced
            // case-sensitively, so "aXbX" with X replaced by "-" becomes "a-b-".
            if (((FindReplaceOptions)action.Options).FindText.Length == 0 && original.Length == 0)
            {
                original = ((FindReplaceOptions)action.Options).ReplaceText;
            }
            else if (((FindReplaceOptions)action.Options).FindText.Length == 0 && original.Length > 0)
            {
                row[columnIndex] = original;
            }
            else
            {
                original = original.Replace(((FindReplaceOptions)action.Options).FindText, ((FindReplaceOptions)action.Options).ReplaceText);
            }


            try
            {

                // Any exception from CreateVar is replaced by a format error that carries
                // troubleshoot text.
                row[columnIndex] = CreateVar(columnIndex, original);
            }
            catch
            {
                StringBuilder possibleCauses = new StringBuilder();
                StringBuilder summary = new StringBuilder();

                summary.Append("The resulting data is not in the format the datatype allows");

                possibleCauses.Append("Make sure that, after a Find and Replace, the data is still in the same format.");

                var ex = new Exception(summary.ToString());
                ex.Data.Add("troubleshoot", possibleCauses.ToString());
                throw ex;
            }


            // RowsProcessed counts only rows whose text changed, while RowNum counts every row.
            // With 10 rows and 3 changed, the summary reads "10 rows processed. 3 rows changed."
            // Both counters live on the action and are not reset here.
            if (original != originalRow)
            {
                action.RowsProcessed++;
            }
            action.RowNum++;

            action.ApplySummary = string.Format("{0} rows processed. {1} rows changed.", action.RowNum, action.RowsProcessed);

            return row;
        }
        #endregion

        #region CalcItem-specific Methods
        /// <summary>
        /// Holds a table and one row's value array together as a single object.
        /// </summary>
        private sealed class EvaluateContext
        {
            public FastTable Table;
            public object[] Row;

            public EvaluateContext(FastTable table, object[] row)
            {
                Table = table;
                Row = row;
            }
        }
        #endregion

        #region IActiveStorageSource Members

        /// <summary>
        /// Builds an EngineDefinition element with three children: Type holds the
        /// assembly-qualified type name, Engine holds this object serialized by XmlSerializer, and
        /// Table holds a Base32 encoding of a saved table. For SaveOverwrite the table comes from
        /// GetInputTableStub, and otherwise from a clone of destinationTable. FromDefinition reads
        /// back Engine and Table.
        /// </summary>
        XElement IActiveStorageSource.Definition
        {
            get 
            {
                XElement element = null;

                string definition = string.Empty;

                using (MemoryStream m = new MemoryStream())
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(CleansingEngine));
                    serializer.Serialize(m, this);
                    // The stream is rewound after serializing so that ReadToEnd reads the whole
                    // XML text.
                    m.Position = 0;
                    StreamReader reader = new StreamReader(m);
                    definition = reader.ReadToEnd();
                }


                using (var m = new MemoryStream())
                {
                    if (exportActions.LocalStorageAction == LocalStorageAction.SaveOverwrite)
                    {
                        // We need to store the input table, as that will be the source of the data
                        // to transform when we open this again. We'll clone it to remove the data
                        // since we don't need that.
                        this.GetInputTableStub().SaveToStream(m);
                        
                    }
                    else
                    {
                        // We need to store the results of the transformation here, but no data.
                        destinationTable.Clone().SaveToStream(m);
                    }

                    element = new XElement("EngineDefinition",
                                new XElement("Type", GetType().AssemblyQualifiedName),
                                new XElement("Engine", definition),
                                new XElement("Table", Global.Base32Encode(m.ToArray())));
                }

                return element;
            }
        }

        /// <summary>
        /// Scans the child elements by local name, and a later duplicate overwrites an earlier one.
        /// Both Engine and Table must be present, or BaseException is thrown. The decoded table
        /// becomes InputTable, and UsedByAutomation is set to false.
        /// </summary>
        public static IActiveStorageSource FromDefinition(XElement element)
        {
            string engineDefinition = null;
            string tableDefinition = null;

            foreach (XElement item in element.Elements())
            {
                switch (item.Name.LocalName)
                {
                    case "Engine":
                        engineDefinition = item.Value;
                        break;
                    case "Table":
                        tableDefinition = item.Value;
                        break;
                }
            }

            if (engineDefinition != null && tableDefinition != null)
            {
                FastTable table;

                using(var m = new MemoryStream(Global.Base32Decode(tableDefinition)))
                {
                    table = new FastTable(m);
                }

                XmlSerializer serializer = new XmlSerializer(typeof(CleansingEngine));
                CleansingEngine engine = (CleansingEngine)serializer.Deserialize(new StringReader(engineDefinition));

                engine.InputTable = table;
                engine.UsedByAutomation = false;

                return engine;
            }

            throw new BaseException("Invalid XML definition for Cleansing");
        }

        /// <summary>
        /// destinationTable is first set to inputTable, and ExportRefresh runs before the current
        /// destinationTable is returned.
        /// </summary>
        FastTable IActiveStorageSource.GetInitialTable()
        {
            destinationTable = inputTable;
            ExportRefresh();

            return destinationTable;
        }
        #endregion
        #region IBackground Members
        public bool IsAlive
        {
            // Reports true while a refresh is being set up or while the adapter is still running.
            get { return settingUpRefresh || (adapter != null && adapter.IsAlive); }
        }

        int IActiveStorageSource.ReadRows
        {
            // Returns -1 and ignores any assigned value.
            get { return -1; }
            set { }
        }

        int IActiveStorageSource.RowsRead
        {
            // Returns -1 when there is no adapter.
            get { return adapter != null ? adapter.RowsRead : -1; }
        }

        public void Cancel()
        {
            // The adapter is cancelled only if it has not already been cancelled. exportCancel is
            // set in every case, which makes CanCancel return false from then on.
            if (adapter != null && !adapter.Cancelled)
            {
                adapter.Cancel();
            }
            exportCancel = true;
        }

        public string Description
        {
            get
            {
                // While accumulatorCurrent is at most accumulatorTotal, the text shows rule
                // progress, such as "2 of 5 Rules". Past that point it reports duplicate
                // processing.
                if (accumulatorCurrent <= accumulatorTotal)
                {
                    return Global.GetString(typeof(CleansingEngine), "Doing Background Post Processing...(" + accumulatorCurrent + " of " + accumulatorTotal + " Rules)");
                }

                return Global.GetString(typeof(CleansingEngine), "Doing Background Post Processing for Duplicates");
                
            }
        }

        public bool CanCancel
        {
            get { return !exportCancel; }
        }

        public int TotalSteps
        {
            // -1 gives no fixed step count, and Processing and FinishedSteps below return
            // constants.
            get { return -1; }
        }
        #endregion

        #region IBackgroundTask Members

        public bool Processing
        {
            get
            {
                return true;
            }
        }

        public int FinishedSteps
        {
            get { return 1; }
        }
        #endregion

        #region IHasConnection Members

        IConnection IHasConnection.Connection
        {
            // Returns the adapter's connection, or null when there is no adapter.
            get { return (adapter == null ? null : adapter.Connection); }
        }

        #endregion
    }
}
