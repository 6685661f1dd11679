/*
 * Declares an abstract visitor with one Visit overload for each kind of logical expression node,
 * to be written by a concrete subclass. The Parameters table, the Result value and the two public
 * handler fields are shared state with no logic of their own here. The Parameters setter can
 * replace the whole table.
 */
using System;
using System.Collections;

namespace Quest.Toad.Workflow.Activities
{
    public abstract class LogicalExpressionVisitor
    {
        private Hashtable parameters = new Hashtable();

        public Hashtable Parameters
        {
            get { return parameters; }
            set { parameters = value; }
        }

        private Object result;
        public EvaluateFunctionHandler EvaluateFunction;
        public EvaluateParameterHandler EvaluateParameter;

        public Object Result
        {
            get { return result; }
            set { result = value; }
        }

        public abstract void Visit(LogicalExpression expression);
        public abstract void Visit(BinaryExpression expression);
        public abstract void Visit(UnaryExpression expression);
        public abstract void Visit(Value expression);
        public abstract void Visit(Function function);
        public abstract void Visit(Parameter function);
    }
}
