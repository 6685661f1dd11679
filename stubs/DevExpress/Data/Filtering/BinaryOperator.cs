// Stand-in for DevExpress: a comparison or arithmetic of two operands.
using System;
using System.Text;

namespace DevExpress.Data.Filtering
{
    public enum BinaryOperatorType { Equal, NotEqual, Greater, Less, LessOrEqual, GreaterOrEqual, Like, BitwiseAnd, BitwiseOr, BitwiseXor, Divide, Modulo, Multiply, Plus, Minus }

    [Serializable]
    public class BinaryOperator : CriteriaOperator
    {
        static readonly string[] signs = { "=", "<>", ">", "<", "<=", ">=", "Like", "&", "|", "^", "/", "%", "*", "+", "-" };

        public BinaryOperator() { }
        public BinaryOperator(CriteriaOperator left, CriteriaOperator right, BinaryOperatorType type) { LeftOperand = left; RightOperand = right; OperatorType = type; }
        public BinaryOperator(string propertyName, object value) : this(new OperandProperty(propertyName), new OperandValue(value), BinaryOperatorType.Equal) { }
        public BinaryOperator(string propertyName, object value, BinaryOperatorType type) : this(new OperandProperty(propertyName), new OperandValue(value), type) { }

        public CriteriaOperator LeftOperand { get; set; }
        public CriteriaOperator RightOperand { get; set; }
        public BinaryOperatorType OperatorType { get; set; }

        internal static string Sign(BinaryOperatorType t) => signs[(int)t];

        internal override void Write(StringBuilder sb, bool nested)
        {
            bool arithmetic = OperatorType >= BinaryOperatorType.BitwiseAnd;
            if (nested && arithmetic) sb.Append('(');
            WriteOperand(sb, LeftOperand);
            sb.Append(' ').Append(signs[(int)OperatorType]).Append(' ');
            WriteOperand(sb, RightOperand);
            if (nested && arithmetic) sb.Append(')');
        }
    }
}
