/*
 * Exception type that only carries a message, passed straight to Exception.
 */
using System;

namespace Quest.SoX.Reporting
{
    public class ReportingException : Exception
    {

        public ReportingException(string message)
            : base(message)
        { }

    }
}
