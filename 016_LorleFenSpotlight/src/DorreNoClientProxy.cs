/*
 * Adapts the shared client interface onto two service connections. Session, query, script and
 * service-detail calls forward to a shared client. The support-bundle request goes to a separate
 * duplex support client. Interface arguments are first rebuilt as concrete data contracts before
 * they are sent.
 */
using System;
using System.ServiceModel;


namespace LorleFen.Spotlight
{
    /// <summary>
    /// Each instance owns its own service client and support client, created when its fields are
    /// initialised.
    /// </summary>
    public class DorreNoClientProxy : Shared.IDorreNoClient
    {
        /// <summary>
        /// All proxies log to the trace file named "DorreNoClient.txt".
        /// </summary>
        private DorreNoTrace.IDorreNoTraceFile traceFile   = DorreNoTrace.DorreNoServiceTraceManager.GetTraceFileByName("DorreNoClient.txt");
        /// <summary>
        /// Handles every call except the support bundle.
        /// </summary>
        private Shared.DorreNoClient client                    = new Shared.DorreNoClient();
        /// <summary>
        /// Its constructor opens a duplex channel at once, so building a proxy sets up that channel
        /// before any call is made. Dispose closes it.
        /// </summary>
        private QuestSupportClient support                         = new QuestSupportClient();

        public DorreNoClientProxy()
        { 
            traceFile.AddMessage("Constructor DorreNoClientProxy");
        }

        #region IDorreNoService Members
        public Shared.IDorreNoCommonResult InitializeService(string uniqueIdentifier)
        {
            traceFile.AddMessage("DorreNoClientProxy - Hello");
            // Hello and Goodbye bracket the client's use of the service for the given identifier.
            return client.Hello(uniqueIdentifier);
        }

        public Shared.IDorreNoCommonResult FinalizeService(string uniqueIdentifier)
        {
            traceFile.AddMessage("DorreNoClientProxy - Goodbye");
            return client.Goodbye(uniqueIdentifier);
        }

        /// <summary>
        /// Closes the support channel. The service client closes its channel after each request.
        /// </summary>
        public void Dispose()
        {
            support.Close();
        }

        public Shared.IDorreNoCommonResult CreateSession(Shared.IDorreNoSessionDetails connectionData)
        {
            // The caller's interface object is copied into the concrete contract type the service
            // expects.
            Shared.DorreNoSessionDetails sessionDetails    = Shared.DorreNoDataContractBuilder.Build(connectionData);
            // A fresh Guid is assigned here, overwriting any ID the caller supplied, so each call
            // asks for a distinct session.
            sessionDetails.SessionID                           = Guid.NewGuid();
            return client.GetSessionID(sessionDetails);
        }

        public Shared.IDorreNoValueResult GetTNSFileName()
        {
            // These getters share one service call and differ only in the selector value passed.
            return client.GetServiceDetails(Shared.DorreNoServiceValue.TNSFileName);
        }

        public Shared.IDorreNoValueResult SetTraceFileProperties(string traceFilePath, bool enabled)
        {
            return client.SetTraceFileProperties(traceFilePath, enabled); ;
        }

        public Shared.IDorreNoValueResult GetClientVersion()
        {
            return client.GetServiceDetails(Shared.DorreNoServiceValue.ClientVersion);
        }

        public Shared.IDorreNoValueResult GetCurrentOracleHomeInUse()
        {
            return client.GetServiceDetails(Shared.DorreNoServiceValue.CurrentOracleHomeInUse);
        }

        public Shared.IDorreNoValueResult GetServerVersion(Guid sessionID)
        {
            // This value is read per session, so it needs an ID from CreateSession.
            return client.GetSessionDetails(sessionID,Shared.DorreNoSessionValue.ServerVersion);
        }

        public Shared.IDorreNoValueResult GetSupportBundleInformation()
        {
            // Blocks until the service reports the bundle complete or the support channel faults
            // or closes.
            return support.BuildSupportBundle();
        }

        public Shared.IDorreNoQuery CreateDorreNoQuery()
        {
            // Only builds a local object. Nothing is sent until it is passed to ExecuteQuery or
            // ExecuteScript.
            return new Shared.DorreNoQuery();
        }

        public Shared.IDorreNoScript CreateDorreNoScript()
        {
            return new Shared.DorreNoScript();
        }

        public Shared.IDorreNoCommonResult Connect(Guid sessionID, Int32 timeOut)
        {
            return client.Connect(sessionID, timeOut);
        }

        public Shared.IDorreNoCommonResult Disconnect(Guid sessionID,Int32 timeOut)
        {
            return client.Disconnect(sessionID, timeOut);
        }

        public Shared.IDorreNoCommonResult Commit(Guid sessionID)
        {
           return client.Commit(sessionID);
        }

        public Shared.IDorreNoCommonResult Rollback(Guid sessionID)
        {
            return client.Rollback(sessionID);
        }

        public Shared.IDorreNoQueryResult ExecuteQuery(Guid sessionID, Shared.IDorreNoQuery query)
        {
            // The caller's query is rebuilt as the concrete contract before it is sent with the
            // session ID.
            Shared.DorreNoQuery sessionQuery = Shared.DorreNoDataContractBuilder.Build(query);
            return client.ExecuteQuery(sessionID, sessionQuery);
        }

        public Shared.IDorreNoCommonResult ExecuteScript(Guid sessionID, Shared.IDorreNoScript script)
        {
            Shared.DorreNoScript sessionScript = Shared.DorreNoDataContractBuilder.Build(script);
            return client.ExecuteScript(sessionID, sessionScript);
        }
        #endregion
    }
}
