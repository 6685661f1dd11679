// Stand-in for DevExpress: the error of criteria text that does not parse.
using System;

namespace DevExpress.Data.Filtering
{
    public class CriteriaParserException : Exception
    {
        public CriteriaParserException(string message) : base(message) { }
    }
}
