// Stand-in for Devart dotConnect for MySQL: the server's error with its code; the driver's
// errors are handed on as this type.
using System;
using System.Data.Common;
using M = MySql.Data.MySqlClient;

namespace Devart.Data.MySql
{
    public class MySqlException : DbException
    {
        private readonly int m_nCode;

        public MySqlException(string message, int code, Exception innerException)
            : base(message, innerException)
        {
            m_nCode = code;
        }

        /// <summary>
        /// The server's error number.
        /// </summary>
        public int Code { get { return m_nCode; } }

        public override int ErrorCode { get { return m_nCode; } }

        /// <summary>
        /// Runs a driver call, handing its MySqlException on as this type.
        /// </summary>
        internal static object Run(Func<object> call)
        {
            try
            {
                return call();
            }
            catch (M.MySqlException e)
            {
                // The driver wraps some server errors (a refused login) in an error of its own.
                int code = e.Number;
                for (Exception inner = e.InnerException; code == 0 && inner is M.MySqlException; inner = inner.InnerException)
                    code = ((M.MySqlException)inner).Number;
                throw new MySqlException(e.Message, code, e);
            }
        }
    }
}
