// Stand-in for DevExpress: whether an operand lies between two values.
using System;
using System.Text;

namespace DevExpress.Data.Filtering
{
    [Serializable]
    public class BetweenOperator : CriteriaOperator
    {
        public BetweenOperator() { }
        public BetweenOperator(CriteriaOperator testExpression, CriteriaOperator beginExpression, CriteriaOperator endExpression)
        {
            TestExpression = testExpression; BeginExpression = beginExpression; EndExpression = endExpression;
        }

        public CriteriaOperator TestExpression { get; set; }
        public CriteriaOperator BeginExpression { get; set; }
        public CriteriaOperator EndExpression { get; set; }

        internal override void Write(StringBuilder sb, bool nested)
        {
            WriteOperand(sb, TestExpression);
            sb.Append(" Between(");
            WriteOperand(sb, BeginExpression);
            sb.Append(", ");
            WriteOperand(sb, EndExpression);
            sb.Append(')');
        }
    }
}
