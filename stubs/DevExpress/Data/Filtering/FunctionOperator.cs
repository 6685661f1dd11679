// Stand-in for DevExpress: a function call in a criterion (Contains, StartsWith, IsNull, Iif, Len...).
using System;
using System.Text;

namespace DevExpress.Data.Filtering
{
    public enum FunctionOperatorType
    {
        None, Custom, Iif, IsNull, IsNullOrEmpty, Trim, Len, Substring, Upper, Lower, Concat, Ascii, Char, ToStr, Replace, Reverse, Insert,
        CharIndex, Remove, Abs, Sqrt, Cos, Sin, Atn, Exp, Log, Rnd, Tan, Power, Sign, Round, Ceiling, Floor, Max, Min, Acos, Asin, Atn2,
        Cosh, Log10, Sinh, Tanh, PadLeft, PadRight, StartsWith, EndsWith, Contains, ToInt, ToLong, ToFloat, ToDouble, ToDecimal,
        GetDate, GetDay, GetMonth, GetYear, GetHour, GetMinute, GetSecond, GetDayOfWeek, GetDayOfYear, AddDays, AddMonths, AddYears,
        Now, Today, UtcNow
    }

    [Serializable]
    public class FunctionOperator : CriteriaOperator
    {
        public FunctionOperator() { }
        public FunctionOperator(FunctionOperatorType type, params CriteriaOperator[] operands) { OperatorType = type; Operands.AddRange(operands); }
        public FunctionOperator(string customFunctionName, params CriteriaOperator[] operands) : this(FunctionOperatorType.Custom, operands)
        {
            Operands.Insert(0, new OperandValue(customFunctionName));
        }

        public FunctionOperatorType OperatorType { get; set; }
        public CriteriaOperatorCollection Operands { get; } = new CriteriaOperatorCollection();

        internal override void Write(StringBuilder sb, bool nested)
        {
            int first = 0;
            if (OperatorType == FunctionOperatorType.Custom && Operands.Count > 0 && Operands[0] is OperandValue name) { sb.Append(name.Value); first = 1; }
            else sb.Append(OperatorType);
            sb.Append('(');
            for (int i = first; i < Operands.Count; i++)
            {
                if (i > first) sb.Append(", ");
                WriteOperand(sb, Operands[i]);
            }
            sb.Append(')');
        }
    }
}
