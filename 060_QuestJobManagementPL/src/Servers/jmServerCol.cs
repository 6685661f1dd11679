/*
 * A list of servers that adds lookup by name and operations over all of them. The string indexer
 * compares names case-insensitively and returns the first match, or null when none matches.
 * IsHistoryPeriod is true as soon as any server reports true for the start time. ClearHistory
 * empties each server's Histories collection.
 */
#region Using

using System;
using System.Collections.Generic;
using Quest.JobManagement.PL.Utils;
using System.Collections;

#endregion

namespace Quest.JobManagement.PL.Servers
{
    public class JMServerCol : List<IServer>, IServerCol
    {
        #region IJObCol Members

        public IList List
        {
            get
            {
                // Returns the collection itself rather than a copy, so changes made through List
                // affect this list.
                return this;
            }
        }
        public IServer this[string strName]
        {
            get
            {
                IServer srv = null;
                foreach (IServer s in this)
                {
                    if (string.Compare(s.Name, strName, true) == 0)
                    {
                        srv = s;
                        break;
                    }
                }
                return srv;
            }
        }

        #endregion

        #region IServerCol Members

        public bool IsHistoryPeriod(DateTime start)
        {
            bool isHistoryPeriod = false;
            foreach (IServer server in this)
            {
                if (server.IsHistoryPeriod(start))
                {
                    isHistoryPeriod = true;
                    break;
                }
            }
            return isHistoryPeriod;
        }

        public void ClearHistory()
        {
            foreach (IServer server in this)
            {
                server.Histories.Clear();
            }
        }

        #endregion
    }
}
