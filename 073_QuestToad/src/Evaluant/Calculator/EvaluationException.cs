using System;

namespace Evaluant.Calculator
{
    /// <summary>
    /// Exception class for errors during parameter evaluation.
    /// </summary>
    public class EvaluationException : ApplicationException
    {
        /// <summary>
        /// Thrown when evaluating a parameter fails; the second constructor also keeps the
        /// underlying cause.
        /// </summary>
        public EvaluationException(string message) : base(message)
        {
        }

        public EvaluationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
