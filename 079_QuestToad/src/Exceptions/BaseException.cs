using System;
using System.Runtime.Serialization;

namespace Quest.Toad.Exceptions
{
    /// <summary>
    /// Base excepiton
    /// </summary>
    [Serializable]
    public class BaseException : ApplicationException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public BaseException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// The inner exception keeps its own stack trace and message, which
        /// DatabaseException.ServerMessage reads.
        /// </summary>
        public BaseException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// The message falls back to the framework's default text.
        /// </summary>
        public BaseException()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseException"/> class.
        /// </summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        protected BaseException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
    }
}
