/*
 * Extends the common result with one named value, as returned by service-value, session-value and
 * trace-file requests; DorreNoClient builds one from a plain result when needed.
 */
using System.Runtime.Serialization;

namespace Shared
{
    [DataContract]
    public class DorreNoValueResult : DorreNoCommonResult, IDorreNoValueResult
    {
        string name;
        object value;

        [DataMember]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [DataMember]
        public object Value
        {
            get { return value;  }
            set { this.value = value; }
        }
    }
}
