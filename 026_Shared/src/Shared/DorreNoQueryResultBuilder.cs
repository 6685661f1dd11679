/*
 * Joins a multi-part query result into one DorreNoQueryResult. The first part sets the column
 * layout and query name, and each later part is checked against them and must carry the next
 * SequenceNumber. The part with IncompleteResults false closes collation and supplies the bind
 * variables. BuildCompleteResultSet then concatenates the cells of all parts in arrival order. A
 * failed check throws DorreNoQueryResultCollatorException, which DorreNoServiceCallback turns into
 * an error result.
 */
using System;
using System.Collections.Generic;

namespace Shared
{
    /// <summary>
    /// Raised when any collation check fails, and when building is attempted before the last part
    /// has arrived.
    /// </summary>
    public class DorreNoQueryResultCollatorException : Exception
    {
        public DorreNoQueryResultCollatorException(string message)
            : base(message)
        {
        }
    }

    public class DorreNoQueryResultCollator
    {
        private bool finishedCollating;
        /// <summary>
        /// One cell array for each accepted part, in sequence order.
        /// </summary>
        private List<object[]> partialResults = new List<object[]>();
        private List<DorreNoBindVariable> bindVariables = new List<DorreNoBindVariable>();
        private GenericDataTypes[] columnTypes;
        private string[] columnNames;
        private string queryName;

        /// <summary>
        /// Checks run before anything is stored, so a rejected part leaves the collator unchanged.
        /// </summary>
        internal void AddPartialResults(DorreNoQueryResult result)
        {
            SanityTestIncomingResultSet(result);

            // Only the first part defines the column layout and query name; later parts are only
            // compared against them.
            if (result.SequenceNumber == 0)
            {
                DefineColumnDetails(result);
                queryName = result.QueryName;
            }

            partialResults.Add(result.ResultSet);
            // A part with IncompleteResults false finishes collation, and bind variables are taken
            // from that part alone.
            finishedCollating = !result.IncompleteResults;
            if (finishedCollating)
            {
                foreach (DorreNoBindVariable variable in result.Variables)
                {
                    bindVariables.Add(variable);
                }
            }
        }

        private void DefineColumnDetails(DorreNoQueryResult partialResult)
        {
            columnNames = new string[partialResult.ColCount];
            columnTypes = new GenericDataTypes[partialResult.ColCount];
            for (int i = 0; i < partialResult.ColCount; ++i)
            {
                columnNames[i] = partialResult.ColumnNames[i];
                columnTypes[i] = partialResult.ColumnTypes[i];
            }
        }

        /// <summary>
        /// Layout checks are skipped for the first part, which has nothing to compare with. The
        /// sequence check requires SequenceNumber to equal the number of parts held; after parts 0
        /// and 1, only 2 is accepted.
        /// </summary>
        private void SanityTestIncomingResultSet(DorreNoQueryResult result)
        {
            if (partialResults.Count > 0)
            {
                if (queryName != result.QueryName)
                {
                    throw new DorreNoQueryResultCollatorException("Mismatched query name received");
                }

                if (result.ColCount != columnTypes.Length)
                {
                    throw new DorreNoQueryResultCollatorException("Mismatched column count in result set");
                }

                for (int i = 0; i < columnTypes.Length; ++i)
                {
                    if (result.ColumnNames[i] != columnNames[i] ||
                        result.ColumnTypes[i] != columnTypes[i])
                    {
                        throw new DorreNoQueryResultCollatorException("Mismatched result set received");
                    }
                }
            }
            if (result.SequenceNumber != this.partialResults.Count)
            {
                throw new DorreNoQueryResultCollatorException("Results sets received out of order");
            }
            // Also rejects any part after the final one, even when its sequence number is correct.
            if (this.finishedCollating)
            {
                throw new DorreNoQueryResultCollatorException("Result sets received after being finalised");
            }
        }

        internal bool IsFinishedCollating()
        {
            return finishedCollating;
        }

        /// <summary>
        /// The steps below must run in this order: SetupColumnDefinitions sets ColCount, which
        /// InitialiseResultSet divides by.
        /// </summary>
        internal DorreNoQueryResult BuildCompleteResultSet()
        {
            if (!finishedCollating)
            {
                throw new DorreNoQueryResultCollatorException("Receiving partial result sets has yet to finish");
            }

            DorreNoQueryResult finalResultSet = new DorreNoQueryResult();
            finalResultSet.IncompleteResults = false;
            finalResultSet.QueryName = queryName;
            SetupColumnDefinitions(finalResultSet);
            InitialiseResultSet(finalResultSet);
            PopulateResultSet(finalResultSet);
            PopulateBindVariables(finalResultSet);

            return finalResultSet;
        }

        private void PopulateResultSet(DorreNoQueryResult masterResultSet)
        {
            int masterResultSetPointer = 0;

            foreach (object[] partialResult in partialResults)
            {
                for (int i = 0; i < partialResult.Length; ++i)
                {
                    masterResultSet.ResultSet[masterResultSetPointer++] = partialResult[i];
                }
            }
        }

        private void PopulateBindVariables(DorreNoQueryResult masterResultSet)
        {
            foreach (DorreNoBindVariable bindVariable in bindVariables)
            {
                masterResultSet.Variables.Add(bindVariable);
            }
        }

        /// <summary>
        /// Sums the part lengths to size the array. For example, parts of 6 and 4 cells with a
        /// ColCount of 2 give 10 cells and a RowCount of 5. Integer division drops any remainder,
        /// and a ColCount of 0 throws DivideByZeroException.
        /// </summary>
        private void InitialiseResultSet(DorreNoQueryResult masterResultSet)
        {
            int totalResultSetSize = 0;
            foreach (object[] partialResult in partialResults)
            {
                totalResultSetSize += partialResult.Length;
            }

            masterResultSet.ResultSet = new object[totalResultSetSize];
            masterResultSet.RowCount = totalResultSetSize/masterResultSet.ColCount;
        }

        private void SetupColumnDefinitions(DorreNoQueryResult masterResultSet)
        {
            masterResultSet.ColCount = columnTypes.Length;
            masterResultSet.ColumnTypes = new GenericDataTypes[masterResultSet.ColCount];
            masterResultSet.ColumnNames = new string[masterResultSet.ColCount];
            for (int i = 0; i < masterResultSet.ColCount; ++i)
            {
                masterResultSet.ColumnTypes[i] = columnTypes[i];
                masterResultSet.ColumnNames[i] = columnNames[i];
            }
        }
    }
}
