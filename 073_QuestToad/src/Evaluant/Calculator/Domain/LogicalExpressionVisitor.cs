/*
 * Abstract visitor over the calculator's logical expressions: a subclass supplies one Visit
 * overload for each of the six node types, and the compiler chooses the overload from the
 * argument's static type.
 */
namespace Evaluant.Calculator.Domain
{
	public abstract class LogicalExpressionVisitor 
	{
        #region CalcItem-specific Methods

        public abstract void Visit(LogicalExpression expression);
        public abstract void Visit(BinaryExpresssion expression);
        public abstract void Visit(UnaryExpression expression);
        public abstract void Visit(Value expression);
        public abstract void Visit(Function function);
        public abstract void Visit(Parameter function);
        #endregion

    }
}
