/*
 * Tree node for a function call in a logical expression: an identifier plus its argument
 * expressions, each itself a node, which a LogicalExpressionVisitor walks by double dispatch.
 */
namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// A call of a built-in or caller-supplied function with its argument expressions.
    /// </summary>
    public class Function : LogicalExpression
    {
        private string identifier;
        private LogicalExpression[] expressions;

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
            // Picks the visitor's Function overload; the visitor, not this node, decides whether
            // and in what order the arguments are visited.
            visitor.Visit(this);
        }
    }
}
