// Stand-in for DevExpress: whether an operand is one of a list of values.
using System;
using System.Text;

namespace DevExpress.Data.Filtering
{
    [Serializable]
    public class InOperator : CriteriaOperator
    {
        public InOperator() { }
        public InOperator(CriteriaOperator leftOperand, params CriteriaOperator[] operands) { LeftOperand = leftOperand; Operands.AddRange(operands); }
        public InOperator(string propertyName, System.Collections.IEnumerable values)
        {
            LeftOperand = new OperandProperty(propertyName);
            foreach (var v in values) Operands.Add(new OperandValue(v));
        }

        public CriteriaOperator LeftOperand { get; set; }
        public CriteriaOperatorCollection Operands { get; } = new CriteriaOperatorCollection();

        internal override void Write(StringBuilder sb, bool nested)
        {
            WriteOperand(sb, LeftOperand);
            sb.Append(" In (");
            for (int i = 0; i < Operands.Count; i++)
            {
                if (i > 0) sb.Append(", ");
                WriteOperand(sb, Operands[i]);
            }
            sb.Append(')');
        }
    }
}
