using System;
using System.Collections;
using Antlr.Runtime.Tree;
using Antlr.Runtime;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Provides a way to compute value of an expression ( like in a SELECT statement).
    /// </summary>
    public class Expression
    {
        /// <summary>
        /// Shared with each visitor by reference in Evaluate, so the visitor sees any later
        /// changes.
        /// </summary>
        private Hashtable parameters = new Hashtable();

        /// <summary>
        /// Creates new instance of the <see cref="Expression"/> class.
        /// </summary>
        /// <param name="expression">Expression represented with a string.</param>
        /// <exception cref="ArgumentException">Is thrown if expression is empty.</exception>
        public Expression(string expression)
        {
            // Whitespace-only text is accepted here and fails later, in Parse.
            if (expression == null || expression == string.Empty)
                throw new ArgumentException("Expression can't be empty", "expression");

            this.expression = expression;
        }

        /// <summary>
        /// Parses given logical expression.
        /// </summary>
        /// <returns>Root of the abstract syntax tree.</returns>
        /// <exception cref="EvaluationException"/>
        protected CommonTree Parse(string expression)
        {
            ECalcLexer lexer = new ECalcLexer(new ANTLRStringStream(expression));
            ECalcParser parser = new ECalcParser(new CommonTokenStream(lexer));

            try
            {
                // Parse errors are read from the parser's flag instead of being thrown, so they
                // are checked right after.
                RuleReturnScope rule = parser.expression();
                if (parser.HasError)
                    throw new EvaluationException(parser.ErrorMessage + " " + parser.ErrorPosition);

                return rule.Tree as CommonTree;
            }
            catch (EvaluationException)
            {
                throw;
            }
            catch (Exception e)
            {
                // Any other failure is wrapped, so callers only need to catch EvaluationException.
                throw new EvaluationException(e.Message, e);
            }
        }
        /// <summary>
        /// Evaluates expression using specified visitor.
        /// </summary>
        /// <param name="visitor"></param>
        /// <returns></returns>
        /// <exception cref="EvaluationException">Is thrown in any error occurres while expression evaluation.</exception>
        public object Evaluate(LogicalExpressionVisitor visitor)
        {
            // Handlers are added on every call and never removed, so reusing one visitor adds the
            // handlers again each time.
            visitor.EvaluateFunction += EvaluateFunction;
            visitor.EvaluateParameter += EvaluateParameter;
            visitor.Parameters = parameters;
            // The text is parsed anew on every evaluation; no tree is cached.
            LogicalExpression expression = LogicalExpression.Create(Parse(this.expression));
            expression.Accept(visitor);
            return visitor.Result;
        }
        /// <summary>
        /// Used to evaluate expression that employes a user-defined functions.
        /// </summary>
        public event EvaluateFunctionHandler EvaluateFunction;
        /// <summary>
        /// Used to query expression parameter values.
        /// </summary>
        public event EvaluateParameterHandler EvaluateParameter;
        /// <summary>
        /// An expression string.
        /// </summary>
        protected string expression;
        /// <summary>
        /// Gets or sets expression parameters.
        /// </summary>
        public Hashtable Parameters { get { return parameters; } set { parameters = value; } }
    }
}
