/*
 * Holds one named bind variable as a serializable data contract: a scalar Value, an array
 * ValueArray and a GenericDataTypes tag. DorreNoQuery fills it, and DorreNoQueryResult carries it
 * back.
 */
using System.Runtime.Serialization;

namespace Shared
{
    [DataContract]
    public class DorreNoBindVariable : IDorreNoBindVariable
    {
        string name;
        object value;
        /// <summary>
        /// Set by SetBindVariableArray together with VariableType; SetBindVariable sets only Value.
        /// </summary>
        object[] valueArray;
        GenericDataTypes type;

        [DataMember]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
     
        [DataMember]
        public object Value
        {
            get { return value; }
            set { this.value = value; }
        }

        [DataMember]
        public object[] ValueArray
        {
            get { return valueArray;  }
            set { valueArray = value; }
        }

        [DataMember]
        public GenericDataTypes VariableType
        {
            get { return type; }
            set { type = value; }
        }
    }
}
