// Stand-in for DevExpress: criteria joined with And or Or.
using System;
using System.Collections.Generic;
using System.Text;

namespace DevExpress.Data.Filtering
{
    public enum GroupOperatorType { And, Or }

    [Serializable]
    public class GroupOperator : CriteriaOperator
    {
        public GroupOperator() { }
        public GroupOperator(params CriteriaOperator[] operands) : this(GroupOperatorType.And, operands) { }
        public GroupOperator(GroupOperatorType type, params CriteriaOperator[] operands) : this(type, (IEnumerable<CriteriaOperator>)operands) { }
        public GroupOperator(GroupOperatorType type, IEnumerable<CriteriaOperator> operands)
        {
            OperatorType = type;
            foreach (var o in operands) if (!ReferenceEquals(o, null)) Operands.Add(o);
        }

        public GroupOperatorType OperatorType { get; set; }
        public CriteriaOperatorCollection Operands { get; } = new CriteriaOperatorCollection();

        internal override void Write(StringBuilder sb, bool nested)
        {
            if (nested) sb.Append('(');
            for (int i = 0; i < Operands.Count; i++)
            {
                if (i > 0) sb.Append(OperatorType == GroupOperatorType.And ? " And " : " Or ");
                WriteOperand(sb, Operands[i]);
            }
            if (nested) sb.Append(')');
        }
    }
}
