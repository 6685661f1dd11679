using System;
using Quest.Toad.Exceptions;

namespace Quest.Toad.Filter
{
    /// <summary>
    /// A filter that cannot be applied, such as an invalid pattern; the cause is the inner
    /// exception.
    /// </summary>
    [Serializable]
    public class FilterException : BaseException
    {
        public FilterException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
