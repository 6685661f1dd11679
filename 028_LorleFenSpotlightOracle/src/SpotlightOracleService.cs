/*
 * Runs Oracle work for one service session through Devart's Oracle provider. Callers of
 * DorreNoConnection queue a JobDetails on a DorreNoConnectionWorkerThread, together with the
 * current WCF callback channel. The worker raises ProcessJob to do the work and FinishJob or
 * TimeoutJob to report it, and the connection sends each outcome back through that channel.
 * Queries go through a new QueryRunner that reads rows in batches of 25, sends each full batch as
 * soon as more rows remain, and sends the last batch at the end. ClientList separately keeps
 * distinct client names and raises a notification when a removal leaves it empty.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Text;
using System.Data;
using LorleFen.Spotlight.Oracle.Shared;
using LorleFen.Spotlight.Oracle.DorreNoTrace;
using Devart.Data.Oracle;
using LorleFen.Spotlight.OracleService;

namespace LorleFen.Spotlight.Oracle
{
    //////////////////////////////////////////////////////////////////////
    internal class ClientList
    {
        #region Inner Classes
        /// <summary>
        /// Signature of the handler called once a removal leaves the list empty; the sender passed
        /// is the ClientList itself.
        /// </summary>
        internal delegate void LastClientRemovedEventHandler(object sender);
        #endregion

        #region Class Declarations
        /// <summary>
        /// A plain delegate field rather than an event, so any code in the assembly can assign or
        /// invoke it directly; null means nobody is notified.
        /// </summary>
        internal LastClientRemovedEventHandler LastClientRemovedEvent;
        /// <summary>
        /// Holds each client name at most once, because AddClientToList skips names that are
        /// already present.
        /// </summary>
        private List<string> clients = new List<string>();
        #endregion

        #region Methods

        internal ClientList()
        {
        }

        /// <summary>
        /// Adding the same name twice leaves a single entry, so one RemoveClientFromList call for
        /// that name is enough to take it out.
        /// </summary>
        internal void AddClientToList(string clientName)
        {
            if (clients.IndexOf(clientName) < 0)
            {
                clients.Add(clientName);
            }
        }

        /// <summary>
        /// Removing a name that is not present does nothing, so the notification fires only when a
        /// real removal takes the count from 1 to 0, never for a list that was already empty.
        /// </summary>
        internal void RemoveClientFromList(string clientName)
        {
            int index = clients.IndexOf(clientName);
            if (index >= 0)
            {
                clients.Remove(clientName);
                if (clients.Count == 0)
                {
                    DoLastClientRemovedEvent();
                }
            }
        }

        //////////////////////////////////////////////////////////////////////
        protected virtual void DoLastClientRemovedEvent()
        {
            // Skipped when no handler has been assigned.
            if (LastClientRemovedEvent != null)
            {
                LastClientRemovedEvent(this);
            }
        }
        #endregion
    }

    //////////////////////////////////////////////////////////////////////
    internal class JobDetails
    {
        #region Object Variables
        /// <summary>
        /// Payload of the job: a DorreNoSessionValue, DorreNoQuery or DorreNoScript, depending on
        /// the constructor used; the type-only constructors leave it null.
        /// </summary>
        private object input;
        /// <summary>
        /// Result object, filled in by the processing step or by the timeout handler and read when
        /// replying to the caller.
        /// </summary>
        private object output;
        /// <summary>
        /// Stays -1 unless the timeout constructor receives a positive value.
        /// </summary>
        private int milliSecondTimeout = -1;
        private bool timedOut = false;
        private JobDetailType type;
        /// <summary>
        /// Channel the result is sent back on; it is null for a disconnect queued without a
        /// callback.
        /// </summary>
        private IDorreNoServiceCallback callBack;
        #endregion

        #region Construction
        internal JobDetails(DorreNoSessionValue value, IDorreNoServiceCallback callback)
        {
            input = value;
            callBack = callback;
            type = JobDetailType.SessionValue;
        }

        internal JobDetails(DorreNoQuery query, IDorreNoServiceCallback callback)
        {
            input = query;
            callBack = callback;
            type = JobDetailType.Query;
        }

        internal JobDetails(DorreNoScript script, IDorreNoServiceCallback callback)
        {
            input = script;
            callBack = callback;
            type = JobDetailType.Script;
        }

        internal JobDetails(JobDetailType jobType, IDorreNoServiceCallback callback)
        {
            type = jobType;
            callBack = callback;
        }

        /// <summary>
        /// Normalises the timeout so that any value below 1 is stored as -1, the same as the field
        /// default. For example, 0 or -500 become -1, while 3000 stays 3000.
        /// </summary>
        internal JobDetails(JobDetailType jobType, int milliSecondTimeOut,
          IDorreNoServiceCallback callback)
        {
            type = jobType;
            if (milliSecondTimeOut < 1)
            {
                milliSecondTimeout = -1;
            }
            else
            {
                milliSecondTimeout = milliSecondTimeOut;
            }
            callBack = callback;
        }
        #endregion

        #region Properties
        internal IDorreNoServiceCallback CallerProxy
        {
            get
            {
                return callBack;
            }
        }
        /// <summary>
        /// These accessors cast the shared payload, so reading one that does not match the payload
        /// given to the constructor throws InvalidCastException; read only the accessor that
        /// matches Type.
        /// </summary>
        internal DorreNoQuery Query
        {
            get
            {
                return (DorreNoQuery)input;
            }
        }
        internal DorreNoSessionValue Value
        {
            get
            {
                return (DorreNoSessionValue)input;
            }
        }
        internal DorreNoScript Script
        {
            get
            {
                return (DorreNoScript)input;
            }
        }
        /// <summary>
        /// Assigned by QueryRunner on every transmission, and by the connection for all other job
        /// types.
        /// </summary>
        internal object Results
        {
            get
            {
                return output;
            }
            set
            {
                output = value;
            }
        }
        internal JobDetailType Type
        {
            get
            {
                return type;
            }
        }
        internal Int32 MilliSecondTimeOut
        {
            get
            {
                return milliSecondTimeout;
            }
        }
        internal bool TimedOut
        {
            get
            {
                return timedOut;
            }
            set
            {
                timedOut = value;
            }
        }
        #endregion
    }

    //////////////////////////////////////////////////////////////////////
    internal class QueryRunner
    {
        #region Object Variables
        /// <summary>
        /// Batch number stamped on each result. It is reset to 0 at the start of every
        /// DoExecuteQuery call and advanced after each batch.
        /// </summary>
        private int sequenceNumber = 0;
        /// <summary>
        /// Bind parameters added by PreQueryProcessBindVariables accumulate on this command; the
        /// connection creates a new runner for every query job.
        /// </summary>
        private Devart.Data.Oracle.OracleCommand command = new Devart.Data.Oracle.OracleCommand();
        private IDorreNoTraceFile trace;
        private Devart.Data.Oracle.OracleConnection connection;
        /// <summary>
        /// Column kinds found by DefineResultSetColumns. ReadCurrentRow and AssignRowToResultSet
        /// index into this array, so it must be set before any row is read.
        /// </summary>
        private GenericDataTypes[] columnTypes;
        /// <summary>
        /// Maximum number of rows per batch; it also sets the size of each batch buffer.
        /// </summary>
        private static Int32 ROW_FETCH_COUNT = 25;
        #endregion

        internal QueryRunner(Devart.Data.Oracle.OracleConnection conn, IDorreNoTraceFile trace)
        {
            this.trace = trace;
            this.connection = conn;
        }

        #region DoExecuteQuery member function
        /// <summary>
        /// Runs the job's query and sends every result to the caller itself, which is why
        /// worker_FinishJob does nothing for queries. Bind variables decide the path: all-scalar
        /// variables lead to a reader, while an array variable leads to an array execution.
        /// </summary>
        internal void DoExecuteQuery(OracleJobEvent e)
        {            
            DorreNoQueryResult results = CreateQueryResultObject(e.Details.Query.Name);
            DateTime dt = DateTime.Now;

            this.trace.AddMessage("Start DoExecuteQuery " + e.Details.Query.Name);

            Shared.DorreNoCommonResult response = Shared.DorreNoUtilities.OracleExceptionHandling(trace, () =>
            {
                // Reset inside the guarded block so every query run by this runner starts at batch
                // 0.
                sequenceNumber = 0;

                command.Connection = connection;

                command.CommandText = e.Details.Query.Statement;
                command.CommandType = CommandType.Text;

                // Returns 0 when every variable is scalar; otherwise it returns the length of an
                // array-bound variable, which selects the array execution path.
                Int32 executed = PreQueryProcessBindVariables(e.Details.Query);

                if (executed == 0)
                {
                    results = ExecuteQuery(e);                 
                }
                else
                {
                    // Executes the statement as an array execution with that many iterations. No
                    // rows are read here, and the caller gets an empty result that carries only
                    // the query name; output variables are not collected on this path.
                    command.ExecuteArray(executed);

                    results = CreateQueryResultObject(e.Details.Query.Name);
                }

                trace.AddMessage("Finish DoExecuteQuery " + e.Details.Query.Name);
            });

            // Any error type other than Undefined replaces whatever was built with an error
            // result. The query name is set on it again so the caller can match the reply to its
            // query.
            if (response.ErrorType != DorreNoErrorType.Undefined)
            {
                results = DorreNoDataContractBuilder.BuildQueryResult(response);
                results.QueryName = e.Details.Query.Name;
            }

            // Sends the final or only batch, or the error result; the earlier partial batches were
            // already sent from ExecuteQuery.
            TransmitResultSet(e, results);

            // The measured time also covers sending the results, so a slow callback counts too.
            // Only runs over 500 ms or over 1000 ms are traced.
            TimeSpan elapsedTime = DateTime.Now - dt;
            if (elapsedTime.TotalMilliseconds > 1000)
            {
                trace.AddMessage("[Query Execution Time > 1000] " + e.Details.Query.Name);
            }
            else if (elapsedTime.TotalMilliseconds > 500)
            {
                trace.AddMessage("[Query Execution Time > 500] " + e.Details.Query.Name);
            }
        }

        private static DorreNoQueryResult CreateQueryResultObject(string queryName)
        {
            return new DorreNoQueryResult()
            {
                QueryName = queryName,
            };
        }

        /// <summary>
        /// The first dr.Read() checks that at least one row exists. Each loop pass allocates a
        /// fresh buffer, fills up to 25 rows and sends the batch at once if more rows remain. The
        /// last batch gets the bind variables, is trimmed, and is returned for the caller to send.
        /// For example, 60 rows produce batches 0 and 1 with 25 rows each, sent here, and batch 2
        /// with 10 rows, returned.
        /// </summary>
        private Shared.DorreNoQueryResult ExecuteQuery(OracleJobEvent e)
        {
            DorreNoQueryResult results = CreateQueryResultObject(e.Details.Query.Name);
            Boolean eor = false;

            using (OracleDataReader dr = command.ExecuteReader())
            {
                // Column types must be known before any row is converted.
                DefineResultSetColumns(results, dr);
                List<object[]> rows = new List<object[]>();
                if (dr.Read())
                {
                    while (!eor)
                    {
                        CreateEmptyResultSet(results);

                        // FillResultSet returns true while unread rows remain, so eor becomes true
                        // after the batch that consumed the last row.
                        eor = !FillResultSet(results, dr);

                        // send partial results
                        if (results.IncompleteResults == true)
                        {
                            TransmitResultSet(e, results);
                        }
                        // Increments after sending, so the next batch carries the next number and
                        // the returned last batch keeps its own.
                        sequenceNumber++;
                    }
                }

                dr.Close();
            }
            // Runs only after the reader has been closed, and only on this reader path.
            PostQueryProcessBindVariables(results);
            TrimExcessResults(results);

            return results;
        }

        private void TrimExcessResults(DorreNoQueryResult results)
        {
            // change the object[] array to fit the EXACT number of values fetched;
            // the buffer is allocated for a full batch of rows

            Int32 needed = results.RowCount * results.ColCount;

            // For example, 3 rows of 4 columns need 12 slots out of the 100 allocated, so the
            // first 12 are copied into an exact-size array. When needed is 0, the short-circuit
            // skips the cast, so a result with no rows is left as it is.
            if (needed > 0 && needed < ((object[])results.ResultSet).Length)
            {
                object[] replHeap = new object[needed];

                for (Int32 i = 0; i < replHeap.Length; i++)
                {
                    replHeap[i] = ((object[])results.ResultSet)[i];
                }

                results.ResultSet = replHeap;
            }
        }

        /// <summary>
        /// Stores the batch on the job before the callback, so the job always holds the latest
        /// batch sent. The callback call is wrapped in ComExceptionHandling with the trace.
        /// </summary>
        private void TransmitResultSet(OracleJobEvent e, DorreNoQueryResult results)
        {
            e.Details.Results = results;

            DorreNoUtilities.ComExceptionHandling(trace, () =>
            {
                e.Details.CallerProxy.QueryReturned(results);
            });
        }

        /// <summary>
        /// Called with the reader already on an unread row. The condition increments r before
        /// comparing it, and the loop step reads the next row, so the loop stops after 25 rows or
        /// when Read returns false. Either way r ends one past the number of rows taken. With 3
        /// rows left, r ends at 4 and RowCount is 3. With 26 rows left, RowCount is 25, more is
        /// true, and the reader stays on row 26 for the next batch.
        /// </summary>
        private Boolean FillResultSet(DorreNoQueryResult results, OracleDataReader dr)
        {
            Int32 r = 0;
            Int32 c = 0;

            Boolean more = true;

            for (; r++ < ROW_FETCH_COUNT && more != false; more = dr.Read())
            {
                object[] row = ReadCurrentRow(dr);

                // c carries the next write position from row to row, so rows are stored one after
                // another in row-major order.
                c = AssignRowToResultSet(results, c, row);
            }

            results.IncompleteResults = more;
            results.RowCount = r - 1;
            return more;
        }

        private void CreateEmptyResultSet(DorreNoQueryResult results)
        {
            // the last heap will overrun - allow this - over estimate max size
            results.ResultSet = new object[results.ColCount * ROW_FETCH_COUNT];
            // Each new buffer is stamped with the current batch number, and ExecuteQuery advances
            // that number afterwards.
            results.SequenceNumber = sequenceNumber;
        }

        #endregion

        #region Variable Bindings

        /// <summary>
        /// Adds every bind variable to the command. A non-null ValueArray becomes a typed array
        /// parameter, and the returned count is that array's length; when there are several array
        /// variables, the length of the last one wins. Scalar variables are added as InputOutput
        /// with their value, so their values after execution can be read back by
        /// PostQueryProcessBindVariables.
        /// </summary>
        private Int32 PreQueryProcessBindVariables(DorreNoQuery query)
        {
            Int32 ArrayBindCount = 0;

            GenericDataTypes type;
            OracleParameter parm;

            foreach (DorreNoBindVariable bv in query.Variables)
            {
                if ((object[])bv.ValueArray != null)
                {
                    ArrayBindCount = ((object[])bv.ValueArray).Length;

                    type = bv.VariableType;

                    // The array type mapping is: GdbDouble to Float, GdbInt to Integer, GdbString
                    // to VarChar and GdbDate to Date. Any other generic type throws
                    // NotImplementedException.
                    switch (type)
                    {
                        case GenericDataTypes.GdbDouble:
                            command.Parameters.Add(bv.Name, Devart.Data.Oracle.OracleDbType.Float);
                            command.Parameters[bv.Name].Value = (object[])bv.ValueArray;
                            break;
                        case GenericDataTypes.GdbInt:
                            command.Parameters.Add(bv.Name, Devart.Data.Oracle.OracleDbType.Integer);
                            command.Parameters[bv.Name].Value = (object[])bv.ValueArray;
                            break;
                        case GenericDataTypes.GdbString:
                            command.Parameters.Add(bv.Name, Devart.Data.Oracle.OracleDbType.VarChar);
                            command.Parameters[bv.Name].Value = (object[])bv.ValueArray;
                            break;
                        case GenericDataTypes.GdbDate:
                            command.Parameters.Add(bv.Name, Devart.Data.Oracle.OracleDbType.Date);
                            command.Parameters[bv.Name].Value = (object[])bv.ValueArray;
                            break;
                        default:
                            throw new NotImplementedException(String.Format("GenericDataTypes \"{0}\" not supported", type));
                    }

                }
                else
                {
                    parm = command.Parameters.AddWithValue(bv.Name, bv.Value);
                    parm.Direction = ParameterDirection.InputOutput;
                }
            }

            return ArrayBindCount;
        }

        /// <summary>
        /// Copies every command parameter into results.Variables, named by the parameter's
        /// ToString, and reports a DBNull value as null.
        /// </summary>
        private void PostQueryProcessBindVariables(DorreNoQueryResult results)
        {
            foreach (OracleParameter parm in command.Parameters)
            {
                var variable = new DorreNoBindVariable();
                variable.Name = parm.ToString();
                variable.Value = parm.Value.GetType() == typeof(System.DBNull) ? null : parm.Value;
                results.Variables.Add(variable);
            }
        }

        #endregion
        #region ResultSet Processing Helper functions

        // Assign Reference to object[] of length numColumns(rowCount - 1) + columns(last)
        private void AssignRowsToResultSet(DorreNoQueryResult results, List<object[]> rows)
        {
            results.ResultSet = null;

            if (results.RowCount > 0)
            {
                results.ResultSet = new object[results.RowCount * results.ColCount];
            }

            Int32 idx = 0;

            foreach (object[] row in rows)
            {
                idx = AssignRowToResultSet(results, idx, row);
            }
        }

        /// <summary>
        /// Writes one row's cells into the flat buffer starting at index and returns the position
        /// after them. For example, with ColCount 4 and index 8 it fills slots 8 to 11 and returns
        /// 12. Number cells are converted from OracleNumber to double or long, dates and timestamps
        /// become DateTime, strings and binaries become their plain values, and CLOB cells are
        /// stored as ReadCurrentRow left them.
        /// </summary>
        private Int32 AssignRowToResultSet(DorreNoQueryResult results, Int32 index, object[] row)
        {
            for (Int32 i = 0; i < results.ColCount; i++)
            {
                // Null cells are handled before the switch, so the Oracle-type casts below only
                // see non-null values.
                if (row[i].GetType() == typeof(System.DBNull))
                {
                    ((object[])results.ResultSet)[index++] = null;
                }
                else
                {
                    switch (columnTypes[i])
                    {
                        case GenericDataTypes.GdbDouble:
                            ((object[])results.ResultSet)[index++] = Convert.ToDouble(((OracleNumber)row[i]).Value);
                            break;
                        case GenericDataTypes.GdbInt:
                            ((object[])results.ResultSet)[index++] = Convert.ToInt64(((OracleNumber)row[i]).Value);
                            break;
                        case GenericDataTypes.GdbString:
                            ((object[])results.ResultSet)[index++] = ((OracleString)row[i]).Value;
                            break;
                        case GenericDataTypes.GdbDate:
                            ((object[])results.ResultSet)[index++] = Convert.ToDateTime(((OracleDate)row[i]).Value);
                            break;
                        case GenericDataTypes.GdbTimeStamp:
                            ((object[])results.ResultSet)[index++] = Convert.ToDateTime(((OracleTimeStamp)row[i]).Value);
                            break;
                        case GenericDataTypes.GdbBinary:
                            ((object[])results.ResultSet)[index++] = ((OracleBinary)row[i]).Value;
                            break;
                        case GenericDataTypes.GdbClob:
                            ((object[])results.ResultSet)[index++] = row[i];
                            break;
                        default:
                            break;
                    }
                }
            }

            return index;
        }

        /// <summary>
        /// Maps each column to a GenericDataTypes value and records the names and types both on the
        /// result and in columnTypes. The order of the tests matters: the CLOB type name is checked
        /// first, then decimal or double become GdbDouble, then string and Int32, then the
        /// TIMESTAMP type name ahead of the general DateTime test, then byte[]. For example, a
        /// decimal field becomes GdbDouble, and any unlisted field type throws
        /// NotImplementedException.
        /// </summary>
        private void DefineResultSetColumns(DorreNoQueryResult results, OracleDataReader dr)
        {
            results.ColCount = dr.FieldCount;
            results.ColumnTypes = new GenericDataTypes[results.ColCount];
            results.ColumnNames = new string[results.ColCount];

            columnTypes = new GenericDataTypes[results.ColCount];
            for (int index = 0; index < results.ColCount; index++)
            {
                Type type = dr.GetFieldType(index);              
                string datatype = dr.GetDataTypeName(index);
                
                if (dr.GetDataTypeName(index).Equals("CLOB", StringComparison.CurrentCultureIgnoreCase))
                {
                    columnTypes[index] = GenericDataTypes.GdbClob;
                }
                else if (type == typeof(decimal) || type == typeof(double))
                {
                    columnTypes[index] = GenericDataTypes.GdbDouble;
                }
                else if (type == typeof(string))
                {
                    columnTypes[index] = GenericDataTypes.GdbString;
                }
                else if (type == typeof(Int32))
                {
                    columnTypes[index] = GenericDataTypes.GdbInt;
                }
                else if (dr.GetDataTypeName(index).Equals("TIMESTAMP", StringComparison.CurrentCultureIgnoreCase))
                {
                    columnTypes[index] = GenericDataTypes.GdbTimeStamp;
                }
                else if (type == typeof(DateTime))
                {
                    columnTypes[index] = GenericDataTypes.GdbDate;
                }
                else if (type == typeof(byte[])) // raw data
                {
                    columnTypes[index] = GenericDataTypes.GdbBinary;
                }
                else
                {
                    throw new NotImplementedException(String.Format("GenericDataTypes \"{0}\" not supported", type.ToString()));
                }
                
                results.ColumnTypes[index] = columnTypes[index];
                results.ColumnNames[index] = dr.GetName(index).ToString();
            }
        }

        /// <summary>
        /// Fills the row with the provider's Oracle-typed values, then replaces each non-null CLOB
        /// cell with its text, read through GetString at the ordinal found from the column's name.
        /// </summary>
        private object[] ReadCurrentRow(OracleDataReader dr)
        {
            object[] row = new object[dr.FieldCount];

            dr.GetOracleValues(row);

            for (int index = 0; index < dr.FieldCount; index++)
            {
                if (dr.GetValue(index).GetType() != typeof(System.DBNull) && columnTypes[index] == GenericDataTypes.GdbClob)
                {
                    Int32 ordinal = dr.GetOrdinal(dr.GetName(index).ToString());
                    row[index] = dr.GetString(ordinal);
                }
            }

            return row;
        }

        #endregion
    }

    //////////////////////////////////////////////////////////////////////
    public class DorreNoConnection : IDisposable
    {
        #region Object Variables
        /// <summary>
        /// Replaced by TrialConnect on every connect attempt; it stays null until the first Connect
        /// job runs, and GetSupportbundleInformation reports that state.
        /// </summary>
        Devart.Data.Oracle.OracleConnection connection;
        private IDorreNoTraceFile trace;
        private DorreNoSessionDetails connectionDetails = new DorreNoSessionDetails();
        private List<DorreNoBindVariable> bindVariables = new List<DorreNoBindVariable>();
        /// <summary>
        /// One worker per connection; the constructor subscribes to its events and Dispose kills
        /// it.
        /// </summary>
        private DorreNoConnectionWorkerThread worker = new DorreNoConnectionWorkerThread();

        #endregion

        #region Construction and Destruction
        protected DorreNoConnection()
        {
        }

        /// <summary>
        /// Copies each session field into a DorreNoSessionDetails of its own, so later changes to
        /// the caller's object's properties do not reach this connection. It then subscribes to the
        /// worker's three job events.
        /// </summary>
        public DorreNoConnection(DorreNoSessionDetails details, IDorreNoTraceFile traceFile)
        {
            trace = traceFile;
            connectionDetails.ConnectString = details.ConnectString;
            connectionDetails.UserName = details.UserName;
            connectionDetails.Password = details.Password;
            connectionDetails.ConnectMode = details.ConnectMode;
            connectionDetails.Name = details.Name;
            connectionDetails.HomeMode = details.HomeMode;
            connectionDetails.OracleHome = details.OracleHome;
            connectionDetails.SessionID = details.SessionID;
            trace.AddMessage("Setting DorreNoSessionDetails in DorreNoService");

            worker.ProcessJob += new DorreNoConnectionWorkerThread.OracleJobEventHandler(worker_ProcessJob);
            worker.FinishJob += new DorreNoConnectionWorkerThread.OracleJobEventHandler(worker_FinishJob);
            worker.TimeoutJob += new DorreNoConnectionWorkerThread.OracleJobEventHandler(worker_TimeoutJob);
        }

        //////////////////////////////////////////////////////////////////////
        public void Dispose()
        {
            worker.KillWorkerThread();
        }
        #endregion

        #region Properties
        public DorreNoSessionDetails Details
        {
            get
            {
                return connectionDetails;
            }
        }
        #endregion

        #region Support Bundle
        //////////////////////////////////////////////////////////////////////
        public string GetSupportbundleInformation()
        {
            // Reports the server, client, home and Unicode details only for an open connection;
            // before any connect attempt it only notes that no connection is assigned.
            StringBuilder info = new StringBuilder();

            info.AppendLine(String.Format("Connection Name  : {0}", connectionDetails.Name));

            if (connection != null)
            {
                info.AppendLine(String.Format("Connection State : {0}", connection.State.ToString()));

                if (connection.State == ConnectionState.Open)
                {
                    info.AppendLine(String.Format("Server version   : {0}", connection.ServerVersion));
                    info.AppendLine(String.Format("Client version   : {0}", connection.ClientVersion));
                    info.AppendLine(String.Format("Connection Home  : {0}", connection.Home));
                    info.AppendLine(String.Format("Unicode          : {0}", connection.Unicode.ToString()));
                }
            }
            else
            {
                info.AppendLine("Connection not assigned");
            }

            return info.ToString();
        }
        #endregion

        #region Worker Methods
        //////////////////////////////////////////////////////////////////////
        private void worker_TimeoutJob(object sender, OracleJobEvent e)
        {
            trace.AddMessage("TimeoutJob " + e.Details.Type.ToString());

            // Every type listed here gets a result derived from DorreNoCommonResult, so the
            // timeout error can be set on it below.
            switch (e.Details.Type)
            {
                case JobDetailType.Commit:
                    e.Details.Results = new DorreNoCommonResult();
                    break;
                case JobDetailType.Connect:
                    e.Details.Results = new DorreNoCommonResult();
                    break;
                case JobDetailType.Disconnect:
                    e.Details.Results = new DorreNoCommonResult();
                    break;
                case JobDetailType.Query:
                    e.Details.Results = new DorreNoQueryResult();
                    break;
                case JobDetailType.Rollback:
                    e.Details.Results = new DorreNoCommonResult();
                    break;
                case JobDetailType.Script:
                    e.Details.Results = new DorreNoCommonResult();
                    break;
                case JobDetailType.SessionValue:
                    e.Details.Results = new DorreNoValueResult();
                    break;
            }
            (e.Details.Results as DorreNoCommonResult).ErrorType = DorreNoErrorType.Timeout;
            (e.Details.Results as DorreNoCommonResult).ErrorCode = DorreNoErrorCodes.Timeout;

            if (e.Details.Type == JobDetailType.Query)
            {
                e.Details.CallerProxy.QueryReturned((DorreNoQueryResult)e.Details.Results);
            }
            else
            {
                worker_FinishJob(sender, e);
            }
        }

        //////////////////////////////////////////////////////////////////////
        private void worker_FinishJob(object sender, OracleJobEvent e)
        {
            // Sends the job's Results to the callback method that matches its type, with each call
            // wrapped in ComExceptionHandling; queries are skipped because QueryRunner already
            // delivered them.
            trace.AddMessage("FinishJob " + e.Details.Type.ToString());

            switch (e.Details.Type)
            {
                case JobDetailType.Connect:
                    {
                        DorreNoUtilities.ComExceptionHandling(trace, () =>
                        {
                            e.Details.CallerProxy.ConnectReturned((DorreNoCommonResult)e.Details.Results);
                        });
                    }
                    break;

                case JobDetailType.Disconnect:
                    {
                        // A disconnect queued by DisconnectWithoutCallback has no proxy, so the
                        // reply is skipped and only the shutdown runs.
                        if (e.Details.CallerProxy != null)
                        {
                            DorreNoUtilities.ComExceptionHandling(trace, () =>
                            {
                                e.Details.CallerProxy.DisconnectReturned((DorreNoCommonResult)e.Details.Results);
                            });
                        }

                        // Runs whatever the disconnect result was, so later worker events no
                        // longer reach this object's handlers.
                        ShutdownConnection();
                    }
                    break;

                case JobDetailType.Script:
                    {
                        DorreNoUtilities.ComExceptionHandling(trace, () =>
                        {
                            e.Details.CallerProxy.ScriptReturned((DorreNoCommonResult)e.Details.Results);
                        });
                    }
                    break;

                case JobDetailType.Commit:
                    {
                        DorreNoUtilities.ComExceptionHandling(trace, () =>
                        {
                            e.Details.CallerProxy.CommitReturned((DorreNoCommonResult)e.Details.Results);
                        });
                    }
                    break;

                case JobDetailType.Rollback:
                    {
                        DorreNoUtilities.ComExceptionHandling(trace, () =>
                        {
                            e.Details.CallerProxy.RollbackReturned((DorreNoCommonResult)e.Details.Results);
                        });
                    }
                    break;

                case JobDetailType.SessionValue:
                    {
                        DorreNoUtilities.ComExceptionHandling(trace, () =>
                        {
                            e.Details.CallerProxy.GetOracleSessionValueReturned((DorreNoValueResult)e.Details.Results);
                        });
                    }
                    break;

                case JobDetailType.Query:
                    break;

                default:
                    break;
            }
        }

        //////////////////////////////////////////////////////////////////////
        private void ShutdownConnection()
        {
            // Removing a newly created delegate still works, because delegates compare equal when
            // they wrap the same method on the same target.
            worker.ProcessJob -= new DorreNoConnectionWorkerThread.OracleJobEventHandler(worker_ProcessJob);
            worker.FinishJob -= new DorreNoConnectionWorkerThread.OracleJobEventHandler(worker_FinishJob);
            worker.TimeoutJob -= new DorreNoConnectionWorkerThread.OracleJobEventHandler(worker_TimeoutJob);
        }

        //////////////////////////////////////////////////////////////////////
        private void worker_ProcessJob(object sender, OracleJobEvent e)
        {
            // Does the job raised by the worker and stores its result for worker_FinishJob;
            // queries store theirs through QueryRunner instead.
            trace.AddMessage("ProcessJob " + e.Details.Type.ToString());

            switch (e.Details.Type)
            {
                case JobDetailType.Commit:
                    e.Details.Results = DoCommit();
                    break;
                case JobDetailType.Rollback:
                    e.Details.Results = DoRollback();
                    break;
                case JobDetailType.Query:
                    DoExecuteQuery(e);
                    break;
                case JobDetailType.Script:
                    e.Details.Results = DoExecuteScript(e);
                    break;
                case JobDetailType.Connect:
                    e.Details.Results = DoConnect();
                    break;
                case JobDetailType.Disconnect:
                    e.Details.Results = DoDisconnect();
                    break;
                case JobDetailType.SessionValue:
                    e.Details.Results = DoGetSessionValue(e.Details.Value);
                    break;
            }
        }

        //////////////////////////////////////////////////////////////////////
        private DorreNoValueResult DoGetSessionValue(DorreNoSessionValue dorreNoSessionValue)
        {
            // Only the server version is handled; any other requested value returns a result with
            // Value left unset. An Oracle error replaces the result with one built from the error.
            DorreNoValueResult result = new DorreNoValueResult();

            DorreNoCommonResult response = DorreNoUtilities.OracleExceptionHandling(trace, () =>
            {
                switch (dorreNoSessionValue)
                {
                    case DorreNoSessionValue.DorreNoSessionValue_SERVERVERSION:
                        result.Value = connection.ServerVersion;
                        break;
                }
            });

            if (response.ErrorType != DorreNoErrorType.Undefined)
            {
                result = DorreNoDataContractBuilder.BuildValueResult(response);
            }

            return result;
        }

        //////////////////////////////////////////////////////////////////////
        private DorreNoCommonResult DoConnect()
        {
            // Builds a connection string from the copied session details with Direct mode and
            // pooling turned off, then opens the connection according to HomeMode: a named home,
            // the default home, or a search through all homes. A HomeMode that matches no case
            // makes no attempt and returns a fresh result.
            DorreNoCommonResult response = new DorreNoCommonResult();

            this.trace.AddMessage("Start DoConnect " + connectionDetails.Name);

            OracleConnectionStringBuilder connectStringBuilder = new OracleConnectionStringBuilder();
            connectStringBuilder.Server = connectionDetails.ConnectString;
            connectStringBuilder.UserId = connectionDetails.UserName;
            connectStringBuilder.Password = connectionDetails.Password;
            connectStringBuilder.ConnectMode = GetConnectionMode();
            connectStringBuilder.Direct = false;
            connectStringBuilder.Pooling = false;

            switch (connectionDetails.HomeMode)
            {
                case DorreNoHomeSelection.SpecificHome:
                    connectStringBuilder.Home = connectionDetails.OracleHome;
                    response = DorreNoUtilities.OracleExceptionHandling(trace, () =>
                    {
                        this.TrialConnect(connectStringBuilder);
                    });
                    break;
                case DorreNoHomeSelection.DefaultHome:
                    connectStringBuilder.Home = OracleConnection.Homes.DefaultHome.Name;
                    response = DorreNoUtilities.OracleExceptionHandling(trace, () =>
                    {
                        this.TrialConnect(connectStringBuilder);
                    });
                    break;
                case DorreNoHomeSelection.AnyHome:
                    response = this.ConnectWithAnyHome(connectStringBuilder);
                    break;
                default:
                    break;
            }

            return response;
        }

        private DorreNoCommonResult ConnectWithAnyHome(OracleConnectionStringBuilder connectStringBuilder)
        {
            // The default home comes first and is then listed again among all installed homes, so
            // it can be tried twice. The search stops at the first home that opens.
            List<string> homes = new List<string>();
            homes.Add(OracleConnection.Homes.DefaultHome.Name);
            foreach (OracleHome home in OracleConnection.Homes)
            {
                homes.Add(home.Name);
            }
            DorreNoCommonResult response = DorreNoUtilities.OracleExceptionHandling(trace, () =>
            {
                foreach (string homeName in homes)
                {
                    try
                    {
                        connectStringBuilder.Home = homeName;
                        this.TrialConnect(connectStringBuilder);
                        break;
                    }
                    catch (BadImageFormatException)
                    {
                        /*keep going until homes list exhausted*/
                    }
                }
            });
            return response;
        }

        private void TrialConnect(OracleConnectionStringBuilder connectStringBuilder)
        {
            // Each attempt replaces the connection field, so the last attempted connection is the
            // one later jobs use. The connect mode is set both in the string and on the object.
            connection = new OracleConnection(connectStringBuilder.ConnectionString);
            connection.ConnectMode = this.GetConnectionMode();
            connection.Open();
        }

        //////////////////////////////////////////////////////////////////////
        private DorreNoCommonResult DoDisconnect()
        {
            DorreNoCommonResult response = new DorreNoCommonResult();

            // Oracle errors from closing are returned as the result rather than thrown.
            response = DorreNoUtilities.OracleExceptionHandling(trace, () =>
            {
                connection.Close();
            });

            return response;
        }

        //////////////////////////////////////////////////////////////////////
        private DorreNoCommonResult DoCommit()
        {
            DorreNoCommonResult response = new DorreNoCommonResult();

            // Commits on the connection that TrialConnect last set; an Oracle error is returned in
            // the result.
            response = DorreNoUtilities.OracleExceptionHandling(trace, () =>
            {
                connection.Commit();
            });

            return response;
        }

        //////////////////////////////////////////////////////////////////////
        private DorreNoCommonResult DoRollback()
        {
            DorreNoCommonResult response = new DorreNoCommonResult();

            // Rolls back on the connection that TrialConnect last set; an Oracle error is returned
            // in the result.
            response = DorreNoUtilities.OracleExceptionHandling(trace, () =>
            {
                connection.Rollback();
            });

            return response;
        }

        //////////////////////////////////////////////////////////////////////
        //
        // This member function executes the given query
        //
        private void DoExecuteQuery(OracleJobEvent e)
        {
            // A new runner per query, so its command starts with no parameters and its batch
            // numbering starts fresh.
            QueryRunner qr = new QueryRunner(connection, trace);
            qr.DoExecuteQuery(e);
        }
        #endregion

        #region ScriptRunner

        private DorreNoCommonResult DoExecuteScript(OracleJobEvent e)
        {
            // The returned result is stored by worker_ProcessJob and sent by the Script case of
            // worker_FinishJob.
            ScriptRunner sr = new ScriptRunner(connection, trace);

            return sr.DoExecuteScript(e);
        }

        #endregion

        #region Common Routines used by worker methods

        private Devart.Data.Oracle.OracleConnectMode GetConnectionMode()
        {
            // SysDBA maps to SysDba and SysOPER to SysOper; any other mode maps to Default.
            if (connectionDetails.ConnectMode == DorreNoSessionType.SysDBA)
            {
                return Devart.Data.Oracle.OracleConnectMode.SysDba;
            }
            else if (connectionDetails.ConnectMode == DorreNoSessionType.SysOPER)
            {
                return Devart.Data.Oracle.OracleConnectMode.SysOper;
            }
            else
            {
                return Devart.Data.Oracle.OracleConnectMode.Default;
            }
        }

        #endregion

        #region Calling Methods

        //////////////////////////////////////////////////////////////////////
        // Execute the query. Default timeout is used.
        //
        internal virtual void ExecuteQuery(DorreNoQuery query)
        {
            // OperationContext.Current is set only while a WCF operation is being served, so these
            // methods must run inside a service call to capture the callback channel. The result
            // arrives later through that channel rather than being returned.
            JobDetails jd = new JobDetails(query, OperationContext.Current.GetCallbackChannel<IDorreNoServiceCallback>());
            worker.EnqueueJob(jd);
        }

        //////////////////////////////////////////////////////////////////////
        // Execute a SQL*Plus script. 
        //
        internal virtual void ExecuteScript(DorreNoScript script)
        {
            JobDetails jd = new JobDetails(script, OperationContext.Current.GetCallbackChannel<IDorreNoServiceCallback>());
            worker.EnqueueJob(jd);
        }

        //////////////////////////////////////////////////////
        //
        // This method retrieves the given Oracle Property
        //
        internal virtual void GetOracleSessionValue(DorreNoSessionValue value)
        {
            worker.EnqueueJob(new JobDetails(value, OperationContext.Current.GetCallbackChannel<IDorreNoServiceCallback>()));
        }

        //////////////////////////////////////////////////////////////////////
        // Connect to Oracle Session
        //
        internal virtual void Connect(Int32 timeOut)
        {
            // JobDetails normalises the timeout, so a value of 0 or less is stored as -1.
            worker.EnqueueJob(new JobDetails(JobDetailType.Connect, timeOut, OperationContext.Current.GetCallbackChannel<IDorreNoServiceCallback>()));
        }

        //////////////////////////////////////////////////////////////////////
        // Disconnect from Oracle Session
        //
        internal virtual void Disconnect(Int32 timeOut)
        {
            worker.EnqueueJob(new JobDetails(JobDetailType.Disconnect, timeOut, OperationContext.Current.GetCallbackChannel<IDorreNoServiceCallback>()));
        }

        //////////////////////////////////////////////////////////////////////
        // Disconnect from Oracle Session
        //
        internal void DisconnectWithoutCallback(Int32 timeOut)
        {
            // Uses the constructor without a timeout and with a null callback, so the job keeps a
            // timeout of -1 and worker_FinishJob sends no reply but still removes the handlers.
            worker.EnqueueJob(new JobDetails(JobDetailType.Disconnect, null));
        }

        //////////////////////////////////////////////////////////////////////
        // Commit changes to database
        //
        internal virtual void Commit()
        {
            // Uses the type-only constructor, so the job keeps a timeout of -1.
            worker.EnqueueJob(new JobDetails(JobDetailType.Commit, OperationContext.Current.GetCallbackChannel<IDorreNoServiceCallback>()));
        }

        //////////////////////////////////////////////////////////////////////
        // Roll back changes to database
        //
        internal virtual void Rollback()
        {
            worker.EnqueueJob(new JobDetails(JobDetailType.Rollback, OperationContext.Current.GetCallbackChannel<IDorreNoServiceCallback>()));
        }
        #endregion
    }
}
