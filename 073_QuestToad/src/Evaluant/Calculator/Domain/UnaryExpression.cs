/*
 * A Not or negation node wrapping one operand; Accept calls back the visitor's
 * Visit(UnaryExpression) overload, which is how EvaluationVisitor reaches its unary case.
 */
namespace Evaluant.Calculator.Domain
{
    /// <summary>
    /// A not or a negation of one expression.
    /// </summary>
    public class UnaryExpression : LogicalExpression
    {
        private LogicalExpression expression;
        private UnaryExpressionType type;

        public UnaryExpression(UnaryExpressionType type, LogicalExpression expression)
        {
            this.type = type;
            this.expression = expression;
        }

        public LogicalExpression Expression
        {
            get { return expression; }
            set { expression = value; }
        }

        public UnaryExpressionType Type
        {
            get { return type; }
            set { type = value; }
        }

        public override void Accept(LogicalExpressionVisitor visitor)
        {
            // Overload resolution on this node's static type picks the unary overload.
            visitor.Visit(this);
        }
    }
}
