namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// An operator between two expressions (arithmetic, comparison, and/or).
    /// </summary>
    public class BinaryExpression : LogicalExpression
    {
        private LogicalExpression leftExpression;
        private LogicalExpression rightExpression;
        private BinaryExpressionType type;

        public BinaryExpression(BinaryExpressionType type, LogicalExpression leftExpression, LogicalExpression rightExpression)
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
            visitor.Visit(this);
        }
    }
}
