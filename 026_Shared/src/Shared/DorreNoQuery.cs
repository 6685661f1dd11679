/*
 * Builds a named SQL statement and its bind variables to send to the service. Callers set values
 * by name, and a name that is not found adds a new variable. DBNull inputs are replaced by a value
 * chosen from the data type before they are stored. The explicit IDorreNoQuery members expose the
 * list as an interface array and rebuild it from one.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Shared
{
    [DataContract]
    public class DorreNoQuery : IDorreNoQuery
    {
        string statement = "";
        string name = "";

        /// <summary>
        /// Matches names ignoring case under the current culture, or appends a new variable; for
        /// example, setting "ID" and then "id" updates the same entry.
        /// </summary>
        DorreNoBindVariable GetBindVariable(string Name)
        {
            foreach (DorreNoBindVariable variable in variables)
            {
                if (variable.Name.Equals(Name, StringComparison.CurrentCultureIgnoreCase))
                {
                    return variable;
                }
            }
            DorreNoBindVariable newVariable = new DorreNoBindVariable();
            variables.Add(newVariable);
            newVariable.Name = Name;
            return newVariable;
        }

        /// <summary>
        /// Picks the value stored in place of DBNull: 0.0 for Double, a boxed long 0 for Integer,
        /// DateTime.MinValue for DateTime, and null for String, Clob and ByteArray. Any other type
        /// throws NotImplementedException.
        /// </summary>
        private object GetNullValue(GenericDataTypes dataType)
        {
            switch (dataType)
            {
                case GenericDataTypes.Double:
                    return (double) 0;

                case GenericDataTypes.Integer:
                    return (long) 0;

                case GenericDataTypes.String:
                    return (string) null;

                case GenericDataTypes.DateTime:
                    return Convert.ToDateTime(null);

                case GenericDataTypes.ByteArray:
                    return null;

                case GenericDataTypes.Clob:
                    return (string) null;

                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Called from within the client code to attach values to bind variables.
        /// Values are stored in the COM object and can then be used, if required,
        /// to collect output bind variables from a query.
        /// The temporary DBNull object is converted to a value that can be set
        /// immediately so that the correct type can be determined at a later 
        /// stage.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="dataType"></param>
        public void SetBindVariable(string name, object value, GenericDataTypes dataType)
        {
            // A null value is kept as null; only a DBNull instance is replaced.
            if (value != null && value.GetType() == typeof (DBNull))
            {
                value = GetNullValue(dataType);
            }

            // Here dataType only picks the DBNull replacement; the variable's VariableType is left
            // as it was.
            GetBindVariable(name).Value = value;
        }

        public void SetBindVariableArray(string Name, object[] Value, GenericDataTypes dataType)
        {
            // Rewrites DBNull entries in the caller's own array, which the variable then keeps by
            // reference. A null array throws at Length.
            for (int i = 0; i < Value.Length; ++i)
            {
                if (Value[i] != null && Value[i].GetType() == typeof (DBNull))
                {
                    Value[i] = GetNullValue(dataType);
                }
            }

            DorreNoBindVariable bindVariable = GetBindVariable(Name);
            bindVariable.ValueArray = Value;
            bindVariable.VariableType = dataType;
        }

        [DataMember]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [DataMember]
        public string Statement
        {
            get { return statement; }
            set { statement = value; }
        }

        [DataMember]
        public List<DorreNoBindVariable> Variables
        {
            get { return variables; }
            set { variables = value; }
        }

        /// <summary>
        /// Each read returns a new array holding the same variable objects. The setter clears the
        /// list and adds a copy of each element made by DorreNoDataContractBuilder.
        /// </summary>
        IDorreNoBindVariable[] IDorreNoQuery.Variables
        {
            get 
            {
                int I = variables.Count;
                IDorreNoBindVariable[] result = new IDorreNoBindVariable[I];
                for (int i = 0; i < I; ++i)
                {
                    result[i] = variables[i];
                }
                return result;
            }
            set 
            {
                int I = value.GetLength(0);
                variables.Clear();
                for (int i = 0; i < I; ++i)
                {
                    variables.Add( DorreNoDataContractBuilder.Build( value[i] ) );
                }
            }
        }

        /// <summary>
        /// Reading gives the list count; assigning always throws.
        /// </summary>
        int IDorreNoQuery.VariableCount
        {
            get { return variables.Count; }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// DataContractSerializer does not run field initializers, so a deserialized instance gets
        /// this list from the Variables data member.
        /// </summary>
        private List<DorreNoBindVariable> variables = new List<DorreNoBindVariable>();
    }
}
