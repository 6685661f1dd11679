// Stand-in for DevExpress: a property (column) named in a criterion.
using System;
using System.Text;

namespace DevExpress.Data.Filtering
{
    [Serializable]
    public class OperandProperty : CriteriaOperator
    {
        public OperandProperty() { }
        public OperandProperty(string propertyName) { PropertyName = propertyName; }

        public string PropertyName { get; set; }

        internal override void Write(StringBuilder sb, bool nested) => sb.Append('[').Append(PropertyName).Append(']');
    }
}
