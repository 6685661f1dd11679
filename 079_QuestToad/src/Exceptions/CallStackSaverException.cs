using System;
using System.Runtime.Serialization;

namespace Quest.Toad.Exceptions
{
	/// <summary>
	/// Represents wraper for exception that cannot be placed into call stack saver
    /// without breaking call stack
	/// </summary>
	[Serializable]
	public sealed class CallStackSaverException: BaseException
	{
		/// <summary>
		/// Unwraps the given exception from any CallStackSaverException wrappers
		/// </summary>
		/// <param name="ex">Exception to unwrap</param>
		/// <returns>The innermost exception that is not a CallStackSaverException</returns>
		public static Exception GetRealException(Exception ex)
		{
			// Nested wrappers are unwrapped recursively. A null input returns null, and a wrapper
			// with no inner exception also yields null.
			CallStackSaverException sex = ex as CallStackSaverException;
			if(sex == null)
				return ex;

            return GetRealException(sex.InnerException);
		}

		/// <summary>
		/// Generates a wrapper for the given exception
		/// </summary>
		/// <param name="exception">Exception to wrap</param>
		public CallStackSaverException(Exception exception) : base(exception.Message, exception)
		{
		}

		/// <summary>
		/// Standard ctor required by serializer
		/// </summary>
        public CallStackSaverException(SerializationInfo info, StreamingContext context) : base(info, context)
		{ }

        /// <summary>
        /// Returns the innermost exception that is not a wrapper, never this instance.
        /// </summary>
        public Exception GetRealException()
        {
            return GetRealException(this);
        }
	}
}
