/*
 * Receives the service's replies and raises them as events. Every reply method ends in
 * ServiceResponseEvent, which DorreNoClient uses to end its wait for a request; script progress
 * goes to ScriptInProgressEvent instead. Query replies that arrive in several parts are gathered
 * in one shared collator. They are raised once, either as a single joined result or as a client
 * error.
 */
using System.Runtime.InteropServices;
using DorreNoTrace;

namespace Shared
{
    /// <summary>
    /// Callback from the Oracle Service.
    /// Uses events to allow asychronous use of the service.
    /// </summary>
    public class DorreNoServiceCallback : IDorreNoServiceCallback
    {
        public delegate void ServiceResponseEventHandler(object sender, DorreNoServiceEvent e);
        public event ServiceResponseEventHandler ServiceResponseEvent;

        [ComVisible(true)]
        public delegate void ScriptProgressEventHandler(object sender, DorreNoScriptEvent e);
        public event ScriptProgressEventHandler ScriptInProgressEvent;


        /// <summary>
        /// Does nothing when no handler is attached, so the reply is then dropped.
        /// </summary>
        protected virtual void RaiseServiceResponseEvent(DorreNoCommonResult result)
        {
            if (ServiceResponseEvent != null)
            {
                ServiceResponseEvent(this, new DorreNoServiceEvent(result));
            }
        }

        private void RaiseScriptInProgressEvent(DorreNoScriptInProgress result)
        {
            if (ScriptInProgressEvent != null)
            {
                ScriptInProgressEvent(this, new DorreNoScriptEvent(result));
            }
        }

        #region IDorreNoServiceCallback Members

        public void GetOracleServiceValueReturned(DorreNoValueResult result)
        {
            RaiseServiceResponseEvent(result);
        }

        public void SetTraceFilePropertiesReturned(DorreNoValueResult result)
        {
            RaiseServiceResponseEvent(result);
        }

        public void GetOracleSessionValueReturned(DorreNoValueResult result)
        {
            RaiseServiceResponseEvent(result);
        }

        public void GetSessionIDReturned(DorreNoCommonResult result)
        {
            RaiseServiceResponseEvent(result);
        }

        public void ConnectReturned(DorreNoCommonResult result)
        {
            RaiseServiceResponseEvent(result);
        }

        public void DisconnectReturned(DorreNoCommonResult result)
        {
            RaiseServiceResponseEvent(result);
        }

        public void CommitReturned(DorreNoCommonResult result)
        {
            RaiseServiceResponseEvent(result);
        }

        public void RollbackReturned(DorreNoCommonResult result)
        {
            RaiseServiceResponseEvent(result);
        }

        /// <summary>
        /// A reply with SequenceNumber 0 and IncompleteResults false is a whole result and is
        /// raised directly; every other reply goes through the collator. For example, if parts 0
        /// and 1 are marked incomplete and part 2 is marked complete, one event is raised, after
        /// part 2.
        /// </summary>
        public void QueryReturned(DorreNoQueryResult result)
        {
            if (result.IncompleteResults || result.SequenceNumber>0)
            {
                HandlePartialResponseEvent(result);
            }
            else
            {
                RaiseServiceResponseEvent(result);
            }
        }

        private void HandlePartialResponseEvent(DorreNoQueryResult result)
        {
            // A new first part discards any collator left over from an earlier query.
            if (result.SequenceNumber == 0)
            {
                collator = new DorreNoQueryResultCollator();
            }
            try
            {
                collator.AddPartialResults(result);
                if(collator.IsFinishedCollating())
                {
                    DorreNoQueryResult completeResult = collator.BuildCompleteResultSet();
                    RaiseServiceResponseEvent(completeResult);
                }
            }
            catch (DorreNoQueryResultCollatorException collatorExceptions)
            {
                // A check failure becomes a client error result with code -2, raised in place of
                // the data so the waiting request still returns. The rejected part is not stored,
                // so later parts of the same query fail the sequence check and raise further
                // errors.
                DorreNoQueryResult errorResult = new DorreNoQueryResult();
                errorResult.ErrorType = DorreNoErrorType.Client;
                errorResult.ErrorMessage = collatorExceptions.Message;
                errorResult.ErrorCode = -2;
                RaiseServiceResponseEvent(errorResult);
            }
        }

        /// <summary>
        /// Shared across calls; null until the first part with SequenceNumber 0 arrives.
        /// </summary>
        private DorreNoQueryResultCollator collator;

        public void ScriptRunning(DorreNoScriptInProgress result)
        {
            RaiseScriptInProgressEvent(result);
        }

        public void ScriptReturned(DorreNoCommonResult result)
        {
            RaiseServiceResponseEvent(result);
        }

        public void HelloReturned(DorreNoCommonResult result)
        {
            RaiseServiceResponseEvent(result);
        }        

        /// <summary>
        /// The goodbye reply carries no result, so a new default result is raised to complete the
        /// waiting request.
        /// </summary>
        public void GoodbyeReturned()
        {
            RaiseServiceResponseEvent(new DorreNoCommonResult());
        }

        #endregion
    }
}
