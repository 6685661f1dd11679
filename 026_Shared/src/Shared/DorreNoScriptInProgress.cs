/*
 * Data-contract result for the ScriptRunning callback. It names the SQL statement a running script
 * is on and whether it is reported before or after that statement.
 */
using System.Runtime.Serialization;

namespace Shared
{
    [DataContract]
    public class DorreNoScriptInProgress : DorreNoCommonResult
    {
        private string currentSQL;
        private DorreNoScriptTiming timing;
        [DataMember]
        public string CurrentSQLStatement
        {
            get { return currentSQL; }
            set { currentSQL = value; }
        }
        [DataMember]
        public DorreNoScriptTiming Timing
        {
            get { return timing; }
            set { timing = value; }
        }
    }
}
