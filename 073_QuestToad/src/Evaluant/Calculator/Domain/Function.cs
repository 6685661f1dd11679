/*
 * An expression-tree node for a function call. It holds the function's identifier and its argument
 * expressions, both replaceable, and passes itself to a LogicalExpressionVisitor through Accept.
 */
namespace Evaluant.Calculator.Domain
{
    public class Function : LogicalExpression
    {
        private string identifier;
        private LogicalExpression[] expressions;

        /// <summary>
        /// The argument array is stored as given, without a copy. Later changes the caller makes to
        /// its elements show through Expressions.
        /// </summary>
        public Function(string identifier, LogicalExpression[] expressions)
        {
            this.identifier = identifier;
            this.expressions = expressions;
        }
        public string Identifier
        {
            get { return identifier; }
            set { identifier = value; }
        }
        public LogicalExpression[] Expressions
        {
            get { return expressions; }
            set { expressions = value; }
        }
        public override void Accept(LogicalExpressionVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
