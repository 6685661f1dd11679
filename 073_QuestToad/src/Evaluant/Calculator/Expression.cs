using System;
using Antlr.Runtime;
using Antlr.Runtime.Tree;
using Evaluant.Calculator.Domain;

namespace Evaluant.Calculator
{
    /// <summary>
    /// Computes the value of an expression such as those of the data cleansing rules:
    /// operators, 'strings', #dates#, numbers and functions.
    /// </summary>
    public class Expression
    {
        /// <summary>
        /// An expression string.
        /// </summary>
        protected string expression;

        /// <exception cref="ArgumentException">Is thrown if expression is empty.</exception>
        public Expression(string expression)
        {
            if (expression == null || expression == string.Empty)
                throw new ArgumentException("Expression can't be empty", "expression");
            this.expression = expression;
        }

        /// <summary>
        /// Parses the expression into its syntax tree.
        /// </summary>
        /// <exception cref="EvaluationException"/>
        protected CommonTree Parse(string expression)
        {
            ECalcParser parser = new ECalcParser(new CommonTokenStream(new ECalcLexer(new ANTLRStringStream(expression))));
            try
            {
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
                throw new EvaluationException(e.Message, e);
            }
        }

        /// <summary>
        /// Evaluates the expression; the result is a bool, decimal, int, string or DateTime.
        /// </summary>
        /// <exception cref="EvaluationException">Is thrown if the expression can't be parsed.</exception>
        public object Evaluate()
        {
            EvaluationVisitor visitor = new EvaluationVisitor();
            visitor.EvaluateFunction += EvaluateFunction;
            visitor.EvaluateParameter += EvaluateParameter;
            LogicalExpression.Create(Parse(expression)).Accept(visitor);
            return visitor.Result;
        }

        /// <summary>
        /// Used to evaluate user-defined functions; a handler leaving no result lets the built-ins answer.
        /// </summary>
        public event EvaluateFunctionHandler EvaluateFunction;

        /// <summary>
        /// Used to query [parameter] values.
        /// </summary>
        public event EvaluateParameterHandler EvaluateParameter;
    }
}
