/*
 * Holds a query's results as returned by the service: column names and types, a flat ResultSet
 * array, row and column counts, and output bind variables. A large result can arrive in several
 * parts marked by SequenceNumber and IncompleteResults. DorreNoQueryResultCollator joins these
 * parts into a single instance of this class.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Shared
{
    [DataContract]
    public class DorreNoQueryResult : DorreNoCommonResult, IDorreNoQueryResult
    {
        string queryName;
        int rowCount;
        int colCount;
        object[] resultSet;
        string[] columnNames;
        GenericDataTypes[] columnTypes;
        bool partialResults;
        int sequenceNumber;

        /// <summary>
        /// Uses the same find-or-create lookup as DorreNoQuery, so asking GetBindVariableValue for
        /// an unknown name appends an empty variable and returns null.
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

        public object GetBindVariableValue(string name)
        {
            return GetBindVariable(name).Value;
        }

        /// <summary>
        /// Indexes follow the order in which variables were added; an index outside the list throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public object GetVariableValueByIndex(int Index)
        {
            return variables[Index].Value;
        }

        public string GetVariableNameByIndex(int Index)
        {
            return variables[Index].Name;
        }

        [DataMember]
         public string QueryName
        {
            get 
            { 
                return queryName; 
            }
            set 
            { 
                queryName = value; 
            }
        }
       


        [DataMember]
        public int ColCount
        {
            get { return colCount; }
            set { colCount = value; }
        }

        [DataMember]
        public int RowCount
        {
            get { return rowCount; }
            set { rowCount = value; }
        }

        /// <summary>
        /// Holds every cell in one array; in a collated result, its length divided by ColCount
        /// gives RowCount.
        /// </summary>
        [DataMember]
        public object[] ResultSet
        {
            get { return resultSet; }
            set { resultSet = value; }
        }

        [DataMember]
        public string[] ColumnNames
        {
            get { return columnNames; }
            set { columnNames = value; }
        }

        [DataMember]
        public GenericDataTypes[] ColumnTypes
        {
            get { return columnTypes; }
            set { columnTypes = value; }
        }

        [DataMember]
        public List<DorreNoBindVariable> Variables
        {
            get { return variables; }
            set { variables = value; }
        }

        /// <summary>
        /// True while more parts of the same query are still to come; the part with this set to
        /// false ends a multi-part result.
        /// </summary>
        [DataMember]
        public bool IncompleteResults 
        { 
            get { return partialResults; }
            set { partialResults = value; }
        }

        [DataMember]
        public int SequenceNumber 
        {
            get { return sequenceNumber; }
            set { sequenceNumber = value; }
        }

        private List<DorreNoBindVariable> variables = new List<DorreNoBindVariable>();


        /// <summary>
        /// A read-only view that copies the list into a new interface array on each read.
        /// </summary>
        IDorreNoBindVariable[] IDorreNoQueryResult.Variables
        {
            get 
            {
                int i = variables.Count;
                IDorreNoBindVariable[] result = new IDorreNoBindVariable[i];
                for (int j = 0; j < i; ++j)
                {
                    result[j] = variables[j];
                }
                return result;
            }
        }

        public int VariableCount
        {
            get { return variables.Count; }
        }
    }
}
