/*
 * Expression-tree leaf holding only a parameter name; Accept hands the node to the visitor's
 * overload for parameters.
 */
namespace Evaluant.Calculator.Domain
{
    public class Parameter : LogicalExpression
    {
        private string name;

        public Parameter(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get => name;
            // The name can be replaced after construction.
            set => name = value;
        }

        public override void Accept(LogicalExpressionVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
