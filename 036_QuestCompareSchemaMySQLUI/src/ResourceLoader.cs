/*
 * Static helpers for this UI assembly: lazy lookup of localized strings from its embedded resource
 * set, and checks for a thread abort anywhere in an exception's inner-exception chain.
 */
using System;
using System.Reflection;

namespace Quest.Compare.Schema.MySQL.UI
{
    public class ResourceLoader
    {
        #region Methods

        /// <summary>
        /// Walks the InnerException chain recursively and returns true only for a
        /// ThreadAbortException whose ExceptionState is the CommandQueue type object; any other
        /// abort continues to the next inner exception.
        /// </summary>
        public static bool IsExceptionIsThreadAbortException(Exception exc)
        {
            if (exc is System.Threading.ThreadAbortException)
            {
                System.Threading.ThreadAbortException tae = (System.Threading.ThreadAbortException)exc;
                if (tae.ExceptionState == typeof(Quest.Compare.General.Sys.CommandQueue))
                {
                    return true;
                }
            }

            if (exc.InnerException != null)
            {
                return IsExceptionIsThreadAbortException(exc.InnerException);
            }

            return false;
        }
        /// <summary>
        /// The same chain walk, but any ThreadAbortException matches, whatever its state.
        /// </summary>
        public static bool IsExceptionIsThreadAbortExceptionOnlyByType(Exception exc)
        {
            if (exc is System.Threading.ThreadAbortException)
            {
                return true;
            }

            if (exc.InnerException != null)
            {
                return IsExceptionIsThreadAbortExceptionOnlyByType(exc.InnerException);
            }

            return false;
        }

        private ResourceLoader()
        {
        }
        #endregion
        #region Public members
        public static string GetResString(string key)
        {
            // The helper is built on the first lookup and reused for every later one.
            if (m_reshelper == null)
            {
                m_reshelper = new General.Sys.ResourceHelper(Assembly.GetExecutingAssembly(), "Quest.Compare.Schema.MySQL.UI.Resources.res.resources");
            }
            return m_reshelper.GetResString(key);
        }
        #endregion

        #region private members
        private static General.Sys.ResourceHelper m_reshelper = null;
        #endregion

    }
}
