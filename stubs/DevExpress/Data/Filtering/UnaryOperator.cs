// Stand-in for DevExpress: Not, Is Null or a sign applied to one operand.
using System;
using System.Text;

namespace DevExpress.Data.Filtering
{
    public enum UnaryOperatorType { BitwiseNot, Plus, Minus, Not, IsNull }

    [Serializable]
    public class UnaryOperator : CriteriaOperator
    {
        public UnaryOperator() { }
        public UnaryOperator(UnaryOperatorType type, CriteriaOperator operand) { OperatorType = type; Operand = operand; }
        public UnaryOperator(UnaryOperatorType type, string propertyName) : this(type, new OperandProperty(propertyName)) { }

        public CriteriaOperator Operand { get; set; }
        public UnaryOperatorType OperatorType { get; set; }

        internal override void Write(StringBuilder sb, bool nested)
        {
            switch (OperatorType)
            {
                case UnaryOperatorType.IsNull: WriteOperand(sb, Operand); sb.Append(" Is Null"); break;
                case UnaryOperatorType.Not: sb.Append("Not "); WriteOperand(sb, Operand); break;
                case UnaryOperatorType.Minus: sb.Append('-'); WriteOperand(sb, Operand); break;
                case UnaryOperatorType.Plus: sb.Append('+'); WriteOperand(sb, Operand); break;
                default: sb.Append('~'); WriteOperand(sb, Operand); break;
            }
        }
    }
}
