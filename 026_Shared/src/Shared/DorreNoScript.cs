/*
 * Carries a named SQL script, and whether the service should ignore errors in it, as a data
 * contract. Callback is not a data member, so it is not serialized; DorreNoClient keeps it locally
 * and forwards pre-statement progress to it.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Shared
{
    [DataContract]
    public class DorreNoScript : IDorreNoScript
    {
        string name = "";
        string script = "";
        IDorreNoScriptProgress callback;
        bool ignoreScriptErrors;

        [DataMember]
        public bool IgnoreScriptErrors
        {
            get { return ignoreScriptErrors; }
            set { ignoreScriptErrors = value; }
        }

        [DataMember]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [DataMember]
        public string Script
        {
            get { return script; }
            set { script = value; }
        }

        public IDorreNoScriptProgress Callback
        {
            get { return callback; }
            set { callback = value; }
        }
    }
}
