/*
 * A node of the calculator's expression tree for a binary operation. It holds the operator kind
 * and the left and right operand expressions, and all three can be replaced after construction.
 * Accept hands the node to a LogicalExpressionVisitor.
 */
using System;

namespace Evaluant.Calculator.Domain
{
    public class BinaryExpresssion : LogicalExpression
    {
        private LogicalExpression leftExpression;
        private LogicalExpression rightExpression;
        private BinaryExpressionType type;

        public BinaryExpresssion(BinaryExpressionType type, LogicalExpression leftExpression, LogicalExpression rightExpression)
        {
            this.type = type;
            this.leftExpression = leftExpression;
            this.rightExpression = rightExpression;
        }
        public LogicalExpression LeftExpression
        {
            get { return leftExpression; }
            set { leftExpression = value; }
        }
        public LogicalExpression RightExpression
        {
            get { return rightExpression; }
            set { rightExpression = value; }
        }
        public BinaryExpressionType Type
        {
            get { return type; }
            set { type = value; }
        }
        public override void Accept(LogicalExpressionVisitor visitor)
        {
            // This calls the visitor's overload for BinaryExpresssion. The visitor, not the node,
            // decides whether to visit the operands and in which order.
            visitor.Visit(this);
        }
    }
}
