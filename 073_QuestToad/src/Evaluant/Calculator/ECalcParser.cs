/*
 * Turns a token stream into an expression tree by recursive descent. expression() starts at Or,
 * and each level from Or down to Power hands Binary two things: the next tighter level as its
 * operand reader, and the operator token types it accepts, so one loop builds every binary level.
 * Unary and Primary handle prefix operators, literals, parameters, parentheses and function calls.
 * All methods share one token stream and read it only through LA(1) and LT(1). A failure is
 * recorded through Error and thrown as EvaluationException, which expression() catches, so callers
 * check HasError instead of catching.
 */
using System;
using System.Collections.Generic;
using Antlr.Runtime;
using Antlr.Runtime.Tree;

namespace Evaluant.Calculator
{
    /// <summary>
    /// Parses the tokens of ECalcLexer into the tree LogicalExpression.Create reads. Precedence,
    /// loosest first: or, and, equality, comparison, + -, * / %, **, unary not and minus.
    /// A syntax error sets HasError, ErrorMessage and ErrorPosition.
    /// </summary>
    public class ECalcParser
    {
        private readonly ITokenStream input;

        public ECalcParser(ITokenStream input)
        {
            this.input = input;
        }

        public bool HasError { get; private set; }
        public string ErrorMessage { get; private set; }
        public int ErrorPosition { get; private set; }

        /// <summary>
        /// Returns a scope whose Tree is the whole expression. After a thrown error, Tree stays
        /// unset. Leftover tokens after a complete expression record an error but still keep the
        /// tree.
        /// </summary>
        public RuleReturnScope expression()
        {
            RuleReturnScope scope = new RuleReturnScope();
            try
            {
                CommonTree tree = Or();
                // Any token left once Or returns means the input is not one expression; for
                // example, "1 2" stops after 1 and reports '2'.
                if (input.LA(1) != CalculatorTreeParser.EOF)
                    Error("Unexpected '" + input.LT(1).Text + "'");
                scope.Tree = tree;
            }
            catch (EvaluationException e)
            {
                // Primary and Expect call Error before they throw, so this keeps their message and
                // position; only an exception thrown without Error is recorded here.
                if (!HasError)
                    Error(e.Message);
            }
            return scope;
        }

        private CommonTree Or()
        {
            return Binary(And, CalculatorTreeParser.OR);
        }

        private CommonTree And()
        {
            return Binary(Equality, CalculatorTreeParser.AND);
        }

        private CommonTree Equality()
        {
            return Binary(Comparison, CalculatorTreeParser.EQ, CalculatorTreeParser.NOTEQ);
        }

        private CommonTree Comparison()
        {
            return Binary(Additive, CalculatorTreeParser.LESSTHEN, CalculatorTreeParser.LESSTHENOREQ,
                CalculatorTreeParser.GREATERTHEN, CalculatorTreeParser.GREATERTHENOREQ);
        }

        private CommonTree Additive()
        {
            return Binary(Multiplicative, CalculatorTreeParser.PLUS, CalculatorTreeParser.MINUSB);
        }

        private CommonTree Multiplicative()
        {
            return Binary(Power, CalculatorTreeParser.STAR, CalculatorTreeParser.SLASH, CalculatorTreeParser.SLASHSLASH);
        }

        /// <summary>
        /// Built on Binary as well, so ** also groups left to right: 2 ** 3 ** 2 parses as (2 ** 3)
        /// ** 2.
        /// </summary>
        private CommonTree Power()
        {
            return Binary(Unary, CalculatorTreeParser.STARSTAR);
        }

        /// <summary>
        /// Reads one operand. Then, while the next token is one of operators, it makes that token
        /// the parent of the tree so far and of a fresh operand, so operators at one level group
        /// left to right: "1 - 2 - 3" becomes MINUSB(MINUSB(1, 2), 3). With no matching operator,
        /// the operand is returned untouched.
        /// </summary>
        private CommonTree Binary(Func<CommonTree> operand, params int[] operators)
        {
            CommonTree left = operand();
            while (Array.IndexOf(operators, input.LA(1)) >= 0)
            {
                CommonTree node = new CommonTree(input.LT(1));
                input.Consume();
                node.AddChild(left);
                node.AddChild(operand());
                left = node;
            }
            return left;
        }

        private CommonTree Unary()
        {
            // Prefix operators bind tighter than ** because Power reads its operands here, so -2
            // ** 2 parses as (-2) ** 2. The recursive call allows stacked prefixes such as not not
            // x.
            int type = input.LA(1);
            if (type == CalculatorTreeParser.NOT || type == CalculatorTreeParser.MINUSB)
            {
                IToken token = input.LT(1);
                input.Consume();
                // A minus sign arrives as MINUSB and is retyped to MINUS, so the tree tells
                // negation from subtraction; NOT keeps its type.
                CommonTree node = new CommonTree(new CommonToken(type == CalculatorTreeParser.NOT ? CalculatorTreeParser.NOT : CalculatorTreeParser.MINUS, token.Text));
                node.AddChild(Unary());
                return node;
            }
            return Primary();
        }

        private CommonTree Primary()
        {
            IToken token = input.LT(1);
            switch (token.Type)
            {
                case CalculatorTreeParser.TOK_STRING:
                case CalculatorTreeParser.TOK_INTEGER:
                case CalculatorTreeParser.TOK_BOOLEAN:
                case CalculatorTreeParser.TOK_DATETIME:
                case CalculatorTreeParser.TOK_DOUBLE:
                    input.Consume();
                    return new CommonTree(token);
                case CalculatorTreeParser.TOK_PARAMETER:
                    input.Consume();
                    // A parameter becomes a PARAM node whose one IDENT child carries the token's
                    // text.
                    CommonTree parameter = new CommonTree(new CommonToken(CalculatorTreeParser.TOK_PARAMETER, "PARAM"));
                    parameter.AddChild(new CommonTree(new CommonToken(CalculatorTreeParser.IDENT, token.Text)));
                    return parameter;
                case CalculatorTreeParser.LPAREN:
                    input.Consume();
                    CommonTree inner = Or();
                    Expect(CalculatorTreeParser.RPAREN, ")");
                    return inner;
                // An identifier is always read as a function call and must be followed by '('. An
                // empty list such as f() gives a node with no children; otherwise each
                // comma-separated argument is a full expression child.
                case CalculatorTreeParser.IDENT:
                    input.Consume();
                    CommonTree function = new CommonTree(new CommonToken(CalculatorTreeParser.TOK_FUNCTION, token.Text));
                    Expect(CalculatorTreeParser.LPAREN, "(");
                    if (input.LA(1) != CalculatorTreeParser.RPAREN)
                    {
                        function.AddChild(Or());
                        while (input.LA(1) == CalculatorTreeParser.COMMA)
                        {
                            input.Consume();
                            function.AddChild(Or());
                        }
                    }
                    Expect(CalculatorTreeParser.RPAREN, ")");
                    return function;
            }
            // Reports the offending token, or the end of input, then throws to unwind every level
            // up to expression().
            Error(token.Type == CalculatorTreeParser.EOF ? "Unexpected end of expression" : "Unexpected '" + token.Text + "'");
            throw new EvaluationException(ErrorMessage);
        }

        private void Expect(int type, string text)
        {
            if (input.LA(1) != type)
            {
                Error("Missing '" + text + "'");
                throw new EvaluationException(ErrorMessage);
            }
            input.Consume();
        }

        private void Error(string message)
        {
            HasError = true;
            ErrorMessage = message;
            // None of the callers has consumed the lookahead token, so its StartIndex points at
            // the token that failed.
            ErrorPosition = input.LT(1).StartIndex;
        }
    }
}
