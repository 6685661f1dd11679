/*
 * Requests a support bundle over a duplex service channel and waits for it to arrive through
 * callbacks. BuildSupportBundle clears the shared state, sends the request with retries, then
 * pumps the message loop until BuildSupportBundleComplete clears the pending flag. Data chunks
 * arrive through SupportBundleDataAvailable and are appended to a shared buffer. The retry path
 * can start the service or rebuild the channel, depending on the exception.
 */
using System;
using System.Linq;
using System.Text;
using System.ServiceModel;

namespace LorleFen.Spotlight
{
    /// <summary>
    /// The service calls back into this instance, so the callback methods write the state that
    /// BuildSupportBundle reads.
    /// </summary>
    public class QuestSupportClient : Shared.IQuestSupportServiceCallback
    {

        #region Members
        private Shared.IQuestSupportService supportService;
        /// <summary>
        /// With two outer and two inner passes, up to four request attempts are made.
        /// </summary>
        private static int RETRY_LIMIT = 2;
        /// <summary>
        /// Set before the request and cleared only by the completion callback. It ends the wait
        /// loop.
        /// </summary>
        private bool pendingResponse = false;
        /// <summary>
        /// The same result object is returned on every call, so a result from an earlier call is
        /// overwritten by later ones.
        /// </summary>
        private Shared.DorreNoValueResult results = new Shared.DorreNoValueResult();
        private delegate void WorkDelegate();
        /// <summary>
        /// Collects the callback chunks in the order they arrive.
        /// </summary>
        private StringBuilder supportBundle = new StringBuilder();
        private DorreNoTrace.IDorreNoTraceFile traceFile = DorreNoTrace.DorreNoServiceTraceManager.GetTraceFileByName("DorreNoSupport.txt");
        #endregion

        #region constructor
        public QuestSupportClient()
        {
            traceFile.AddMessage("Start constructor QuestSupportClient()");
            CreateSupportServiceProxy();
            traceFile.AddMessage("Finish constructor QuestSupportClient()");
        }

        private void CreateSupportServiceProxy()
        {
            traceFile.AddMessage("Start CreateSupportServiceProxy()");
            // This instance is passed as the callback object, and the string names the endpoint
            // configuration to use.
            DuplexChannelFactory<Shared.IQuestSupportService> factory = new DuplexChannelFactory<Shared.IQuestSupportService>
                                                            (
                                                            this,
                                                            "LorleFen.Spotlight.Oracle.OracleService"
                                                            );
            traceFile.AddMessage("supportService = factory.CreateChannel()");
            supportService = factory.CreateChannel();
            traceFile.AddMessage("Finish CreateSupportServiceProxy()");
        }

        /// <summary>
        /// Closes the support channel; one that cannot be closed is aborted.
        /// </summary>
        internal void Close()
        {
            // Service channels also implement ICommunicationObject, which gives access to Close
            // and Abort.
            ICommunicationObject channel = (ICommunicationObject)supportService;
            try
            {
                channel.Close();
            }
            catch (Exception)
            {
                // Abort tears the channel down when a graceful close throws, for example on a
                // faulted channel.
                channel.Abort();
            }
        }
        #endregion

        #region Support bundle - staging

        internal Shared.IDorreNoValueResult BuildSupportBundle()
        {
            // This local buffer shadows the result field. The field gets its text at the end.
            StringBuilder results = new StringBuilder();
            // Set before the request is sent so a completion callback during the call is not lost.
            pendingResponse = true;
            supportBundle.Clear();

            results.AppendLine(string.Format("Client process information:\n{0}", Shared.QuestUtilities.GetProcessInformation()));
            results.AppendLine(string.Format("Client module information:\n{0}", Shared.QuestUtilities.GetModuleInformation()));
            
            // Starts as a client error and only becomes None (no error) when the completion callback runs.
            this.results.ErrorType = Shared.DorreNoErrorType.Client;
            if (BuildSupportBundleWithExceptionHandling())
            {
                // Pumps the message loop until the completion callback clears the flag or the
                // channel faults or closes; there is no timeout otherwise.
                while (pendingResponse
                    && ((ICommunicationObject)supportService).State != CommunicationState.Faulted
                    && ((ICommunicationObject)supportService).State != CommunicationState.Closed)
                {
                    // Runs pending messages so the callbacks can be delivered on this thread.
                    System.Windows.Forms.Application.DoEvents();
                }
                // Only text from this call is returned, because supportBundle is cleared before
                // each call.
                results.AppendLine(supportBundle.ToString());
            }
            this.results.Value = results.ToString();
            return this.results;
        }

        private bool BuildSupportBundleWithExceptionHandling()
        {
            // Example: the first attempt throws EndpointNotFoundException, so the service is
            // launched and the inner loop tries once more. If that succeeds, both counters are set
            // to 0 and both loops end.
            Int32 retryCount = RETRY_LIMIT;
            bool retVal = false;
            while (retryCount-- > 0)
            {
                try
                {
                    int innerRetryCount = RETRY_LIMIT;
                    while (innerRetryCount-- > 0)
                    {

                        try
                        {
                            this.supportService.BuildSupportBundle();
                            // Zeroing both counters ends both loops after the first successful
                            // request.
                            innerRetryCount = 0;
                            retryCount = 0;
                            retVal = true;
                        }
                        catch (EndpointNotFoundException)
                        {
                            // After two inner failures the inner loop exits, and the outer loop
                            // retries unless it is used up.
                            Shared.DorreNoUtilities.LaunchService();
                        }
                    }
                }
                catch (CommunicationObjectFaultedException)
                {
                    // A faulted channel escapes the inner loop. The proxy is rebuilt, which uses
                    // up one outer pass. Other exceptions propagate to the caller.
                    CreateSupportServiceProxy();
                }
            }
            // False means no attempt succeeded, so the caller skips the wait and returns only the
            // client-side information.
            return retVal;
        }

        public void BuildSupportBundleComplete()
        {
            // Marks the shared result as error-free and releases the wait loop in
            // BuildSupportBundle.
            this.results.ErrorType = Shared.DorreNoErrorType.None;
            pendingResponse = false;
        }

        public void SupportBundleDataAvailable(string data)
        {
            supportBundle.Append(data);
        }
        #endregion
    }
}
