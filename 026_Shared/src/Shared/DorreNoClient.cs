using System;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using System.IO;

namespace Shared
{
    /// <summary>
    /// Client request to the Oracle Service.
    /// A no-exception version of the Oracle Service proxy.
    /// Behaves as a synchronous interface to the async duplex communication of the Service.
    /// </summary>
    public class DorreNoClient
    {
        /// <summary>
        /// Outer attempts for the service relaunch loop. With a limit of 2, the first pass tries
        /// once without launching and the second pass launches the service and tries up to 20 more
        /// times.
        /// </summary>
        private static int RETRY_LIMIT = 2;
        private DorreNoServiceCallback callBack;
        private DuplexChannelFactory<IDorreNoService> factory;
        /// <summary>
        /// Shared by every request. The callback overwrites it on each response, so a caller should
        /// read the returned object before issuing another request.
        /// </summary>
        private DorreNoCommonResult result = new DorreNoCommonResult();
        /// <summary>
        /// Set before a request is sent and cleared by the response callback or by a failure path.
        /// Only one request can be outstanding at a time.
        /// </summary>
        private bool pendingResponse = false;
        /// <summary>
        /// The channel of the request in progress; once it has faulted or closed, no response comes.
        /// </summary>
        private ICommunicationObject requestChannel;
        private DorreNoTrace.IDorreNoTraceFile traceFile = DorreNoTrace.DorreNoServiceTraceManager.GetTraceFileByName("DorreNoClient.txt");

        private delegate void WorkDelegate(IDorreNoService oracleService);

        public DorreNoClient()
        {
            // The callback must exist before the factory is created, because the factory is bound
            // to this callback instance.
            CreateCallBackInstance();
            CreateOracleServiceFactory();
        }

        private void CreateCallBackInstance()
        {
            callBack = new DorreNoServiceCallback();
            callBack.ServiceResponseEvent += new DorreNoServiceCallback.ServiceResponseEventHandler(callBack_ServiceResponseEvent);
            callBack.ScriptInProgressEvent += new DorreNoServiceCallback.ScriptProgressEventHandler(callBack_ScriptInProgressEvent);
        }

        /// <summary>
        /// Only the Before timing is forwarded, and only while ExecuteScript has a callback
        /// registered. Other timings are dropped.
        /// </summary>
        void callBack_ScriptInProgressEvent(object sender, DorreNoScriptEvent e)
        {
            if (scriptCallback != null && e.Result.Timing == DorreNoScriptTiming.PreStatement)
            {
                scriptCallback.BeforeExecute(e.Result.CurrentSQLStatement);
            }
        }

        private void CreateOracleServiceFactory()
        {
            // The endpoint name passed to the factory is resolved from this configuration file.
            // The message box only warns the user, and factory creation still goes ahead.
            string configFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;

            if (!File.Exists(configFile))
            {
                MessageBox.Show("Config file '" + configFile + "' does not exist.\nThis file is required to specify binding type and service name.");
            }

            // Callbacks for every channel made by this factory arrive on the same
            // DorreNoServiceCallback instance.
            factory = new DuplexChannelFactory<IDorreNoService>(callBack, "LorleFen.Spotlight.Oracle.OracleService");
        }

        private IDorreNoService CreateOracleServiceProxy()
        {
            IDorreNoService proxy = factory.CreateChannel();
            return proxy;
        }

        public DorreNoCommonResult GetSessionID(DorreNoSessionDetails connectionDetails)
        {
            return PerformCommon(delegate(IDorreNoService oracleService) { oracleService.GetSessionID(connectionDetails); });
        }

        public DorreNoCommonResult Connect(Guid sessionID, int timeOut)
        {
            return PerformCommon(delegate(IDorreNoService oracleService) { oracleService.Connect(sessionID, timeOut); });
        }

        /// <summary>
        /// Turns any exception into a Client/ServiceNotReachable result, so public request methods
        /// never throw for transport failures. The request's own response is returned, or on failure
        /// the shared result object.
        /// </summary>
        private DorreNoCommonResult PerformCommon(WorkDelegate work)
        {
            try
            {
                return BlockUntilWorkDone(work);
            }
            catch (Exception ex)
            {
                // Cleared so that a later request does not spin forever waiting for a response
                // that will never arrive.
                pendingResponse = false;
                result.ErrorType = DorreNoErrorType.Client;
                result.ErrorCode = DorreNoErrorCodes.ServiceNotReachable;
                result.ErrorMessage = ex.Message;
            }

            return result;
        }

        /// <summary>
        /// Waits for any earlier request to finish, sends this one, then pumps the message loop
        /// until the callback clears pendingResponse before closing the channel. Returns this
        /// request's response and puts back the earlier one, which a request waiting further out
        /// in the message loop returns.
        /// </summary>
        private DorreNoCommonResult BlockUntilWorkDone(WorkDelegate work)
        {
            BlockDuringOutstandingServiceRequest();
            DorreNoCommonResult earlier = result;

            // Must be set before the call is made, in case the callback fires before work returns.
            pendingResponse = true;
            IDorreNoService oracleService = CreateOracleServiceProxy();
            requestChannel = (ICommunicationObject)oracleService;
            work(oracleService);

            // Closing the channel before the callback arrives would lose the response.
            BlockDuringOutstandingServiceRequest();

            (oracleService as IDuplexContextChannel).Close();
            DorreNoCommonResult response = result;
            result = earlier;
            return response;
        }

        /// <summary>
        /// Polls every 50 ms and keeps the Windows Forms message loop running with DoEvents. This
        /// lets the UI stay responsive, and any UI event handler can re-enter this client while it
        /// waits.
        /// </summary>
        private void BlockDuringOutstandingServiceRequest()
        {
            while (pendingResponse)
            {
                // Read before the pump, so that a response received before the channel went down
                // is still handled.
                bool channelDown = requestChannel.State == CommunicationState.Faulted || requestChannel.State == CommunicationState.Closed;
                Thread.Sleep(50);
                Application.DoEvents();
                if (channelDown && pendingResponse)
                {
                    throw new CommunicationException("The channel to the service closed before the response arrived.");
                }
            }
        }

        /// <summary>
        /// Perform the given work, and if the Service is unavailable then retry using the
        /// back-off strategy below.
        /// </summary>
        /// <param name="work"></param>
        /// <returns></returns>
        private bool PerformWithServiceRelaunch(WorkDelegate work)
        {
            traceFile.AddMessage("PerformWithServiceRelaunch Starting");
            bool serviceConnected = false;
            // Here are the retry back-off numbers to appy. Sleep times are in ms.
            int relaunchRetries = RETRY_LIMIT;
            // The first pass makes a single attempt before any launch is tried.
            int retriesBeforeRelaunch = 1;
            while (relaunchRetries-- > 0)
            {
                while (retriesBeforeRelaunch-- > 0)
                {
                    try
                    {
                        BlockUntilWorkDone(work);
                        // Setting both counters to zero ends both loops after a success.
                        relaunchRetries = 0;    // Break out of while loop, because we've got it
                        retriesBeforeRelaunch = 0;
                        serviceConnected = true;
                    }
                    catch (EndpointNotFoundException)
                    {
                        // Catch and ignore endpoint not found exceptions - keep trying!
                        // Setting pendingResponse to false will stop this command loop and will also
                        // make outstanding responses ignored.
                        traceFile.AddMessage("EndpointNotFoundException - wait for response");
                        // Cleared so that the next BlockUntilWorkDone does not wait on the failed
                        // request. Exceptions other than EndpointNotFoundException propagate to
                        // the caller of Hello.
                        pendingResponse = false;
                        System.Threading.Thread.Sleep(100);
                    }
                    catch (Exception)
                    {
                        pendingResponse = false;
                        throw;
                    }
                }
                if (!serviceConnected)
                {
                    traceFile.AddMessage("Service not running - calling DorreNoUtilities.LaunchService()");
                    DorreNoUtilities.LaunchService();
                    // After a launch, up to 20 attempts are made about 100 ms apart, giving the
                    // service roughly two seconds to come up.
                    retriesBeforeRelaunch = 20;
                    Thread.Sleep(100);  // give service a chance to start up
                }

            }
            traceFile.AddMessage("PerformWithServiceRelaunch Finishing");
            return serviceConnected;
        }

        public DorreNoCommonResult Disconnect(Guid sessionID, int timeOut)
        {
            return PerformCommon(delegate(IDorreNoService oracleService) { oracleService.Disconnect(sessionID, timeOut); });
        }

        public DorreNoQueryResult ExecuteQuery(Guid sessionID, DorreNoQuery query)
        {
            // A failed or non-query response arrives as a plain DorreNoCommonResult and is
            // wrapped below, so callers always receive a DorreNoQueryResult.
            DorreNoCommonResult result = PerformCommon(delegate(IDorreNoService oracleService) { oracleService.ExecuteQuery(sessionID, query); });

            // If the result returned is a DorreNoQueryResult, the service returned the result.
            // Otherwise wrap up the results in one to simplify everything.
            return result as DorreNoQueryResult ?? DorreNoDataContractBuilder.BuildQueryResult(result);
        }

        /// <summary>
        /// Runs on whichever thread delivers the callback. Storing the result before clearing the
        /// flag ensures the waiting loop never returns a stale result.
        /// </summary>
        void callBack_ServiceResponseEvent(object sender, DorreNoServiceEvent e)
        {
            result = e.Result;
            pendingResponse = false;
        }

        public DorreNoCommonResult Rollback(Guid sessionID)
        {
            return PerformCommon(delegate(IDorreNoService oracleService) { oracleService.Rollback(sessionID); });
        }

        public DorreNoCommonResult Commit(Guid sessionID)
        {
            return PerformCommon(delegate(IDorreNoService oracleService) { oracleService.Commit(sessionID); });
        }

        public DorreNoCommonResult ExecuteScript(Guid sessionID, DorreNoScript script)
        {
            // Registered only for the lifetime of this call. The finally block removes it even if
            // PerformCommon throws.
            scriptCallback = script.Callback;
            try
            {
                return PerformCommon(delegate(IDorreNoService oracleService) { oracleService.ExecuteScript(sessionID, script); });
            }
            finally
            {
                scriptCallback = null;
            }
        }

        public DorreNoValueResult GetServiceDetails(DorreNoServiceValue value)
        {
            DorreNoCommonResult result = PerformCommon(delegate(IDorreNoService oracleService) { oracleService.GetOracleServiceValue(value); });

            return result as DorreNoValueResult ?? DorreNoDataContractBuilder.BuildValueResult(result);
        }

        public DorreNoValueResult SetTraceFileProperties(string traceFilePath, bool enabled)
        {
            DorreNoCommonResult result = PerformCommon(delegate(IDorreNoService oracleService) { oracleService.SetTraceFileProperties(traceFilePath, enabled); });

            return result as DorreNoValueResult ?? DorreNoDataContractBuilder.BuildValueResult(result);
        }

        public DorreNoValueResult GetSessionDetails(Guid sessionID, DorreNoSessionValue value)
        {
            DorreNoCommonResult result = PerformCommon(delegate(IDorreNoService oracleService) { oracleService.GetOracleSessionValue(sessionID, value); });

            return result as DorreNoValueResult ?? DorreNoDataContractBuilder.BuildValueResult(result);
        }

        /// <summary>
        /// Goodbye is sent only after a successful Hello on this client. Otherwise a success result
        /// is returned without contacting the service.
        /// </summary>
        public DorreNoCommonResult Goodbye(string uniqueIdentifier)
        {
            // Only say goodbye if we've said hello to the service!
            if (hasSaidHello)
            { 
                return PerformCommon(delegate(IDorreNoService oracleService) { oracleService.Goodbye(uniqueIdentifier); });
            }

            return new DorreNoCommonResult { ErrorType = DorreNoErrorType.None };
        }
        /// <summary>
        /// Tell the service about ourselves. This is used so that the Service knows when to die.
        /// If we can't initialise the service, then that will be indicated by an error in the result.
        /// </summary>
        /// <param name="uniqueIdentifier">A unique identifier that represents us within the UI process</param>
        /// <returns>An indication of whether we were able to talk to the service and get a connection up.</returns>
        public DorreNoCommonResult Hello(string uniqueIdentifier)
        {
            DorreNoCommonResult returnHello = new DorreNoCommonResult();
            // Hello is the only request that relaunches the service when it cannot be reached. All
            // other requests fail fast through PerformCommon.
            if (PerformWithServiceRelaunch(delegate(IDorreNoService oracleService)
                                            { oracleService.Hello(uniqueIdentifier); }))
            {
                hasSaidHello = true;
                returnHello.ErrorCode = 0;
                returnHello.ErrorType = DorreNoErrorType.None;
                returnHello.ErrorMessage = "";
            }
            else
            {
                returnHello.ErrorType = DorreNoErrorType.Client;
                returnHello.ErrorCode = DorreNoErrorCodes.ServiceNotReachable;
                returnHello.ErrorMessage = "Unable to initialize service.";
            }
            return returnHello;
        }

        private bool hasSaidHello = false;

        #region IDorreNoScriptProgress Members

        private IDorreNoScriptProgress scriptCallback;

        #endregion
    }
}
