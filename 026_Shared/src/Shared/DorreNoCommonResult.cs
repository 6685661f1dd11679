/*
 * Carries the fields every service response shares: error code, error message, error type and
 * session ID, each serialized as a data member. DorreNoQueryResult and DorreNoValueResult extend
 * it, and DorreNoClient fills one with a Client error type and ServiceNotReachable when a request
 * fails in transport.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Shared
{
    [DataContract]
    public class DorreNoCommonResult : IDorreNoCommonResult, IDisposable
    {
        Guid sessionID;
        /// <summary>
        /// Starts as an empty string, so a freshly made result has a non-null message.
        /// </summary>
        string errorMessage = "";
        int errorCode;
        DorreNoErrorType errorType;


        [DataMember]
        public int ErrorCode
        {
            get { return errorCode; }
            set { errorCode = value; }
        }

        [DataMember]
        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; }
        }

        [DataMember]
        public DorreNoErrorType ErrorType
        {
            get { return errorType; }
            set { errorType = value; }
        }

        [DataMember]
        public Guid SessionID
        {
            get { return sessionID; }
            set { sessionID = value; }
        }

        #region IDisposable Members

        /// <summary>
        /// The body is empty, so disposing has no effect.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion
    }
}
