/*
 * Carries the outcome of one request back across the pipe, keyed by the request's id: each
 * constructor sets either the return value or the exception, never both. BinaryFormatter
 * serializes it as it stands, so the value and exception must themselves be serializable.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;

namespace Torritix.NamedPipeRPC
{
    [Serializable()]
    internal class MessageResponse
    {
        private int messageID;
        private object response;
        private Exception exception;

        internal int MessageId
        {
            get { return messageID; }
        }

        public object Response
        {
            get { return response; }
        }

        public Exception Exception
        {
            get { return exception; }
        }

        internal MessageResponse(MessageRequest request, Exception exception)
        {
            this.messageID = request.MessageId;
            this.exception = exception;
        }

        internal MessageResponse(MessageRequest request, object response)
        {
            this.messageID = request.MessageId;
            this.response = response;
        }
    }
}
