using System;

namespace Torritix.NamedPipeRPC
{
    /// <summary>
    /// Raised when the message pump cannot start the process on the other end of the pipe.
    /// </summary>
    public class MessagePumpException : Exception
    {
        public MessagePumpException(string message)
            : base(message)
        {
        }
    }
}
