/*
 * Thrown to abandon an operation when a retry handler declines another attempt.
 */
using System;

namespace Quest.DataCompare.PL.Progress
{
    public class ProgressCancelException : Exception
    {
        public ProgressCancelException() : base() { }
    }
}
