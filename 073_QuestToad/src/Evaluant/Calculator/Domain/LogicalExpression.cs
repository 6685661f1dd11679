/*
 * Turns the tree the expression parser builds into expression objects. Create switches on each
 * node's token type from CalculatorTreeParser and recurses into the children, giving literal
 * values, unary and binary operators, function calls and parameters. String literals pass through
 * extractString first to drop their quotes and resolve escapes. Accept lets a visitor walk the
 * finished expression.
 */
using System;
using Antlr.Runtime.Tree;
using Evaluant.Calculator;

namespace Evaluant.Calculator.Domain
{
    public abstract class LogicalExpression
    {
        #region Constants
        private const char BS = '\\';
	    #endregion

        /// <summary>
        /// Takes the literal with its quotes, e.g. 'a\tb', and returns its content with the escapes
        /// resolved. The search starts at 1 to skip the opening quote.
        /// </summary>
        private static string extractString(string text)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder(text);
            int index = 1;
            int backslashIndex;

            // The string is rebuilt on each pass because the builder shrinks with every escape it
            // replaces.
            while ((backslashIndex = builder.ToString().IndexOf(BS, index)) != -1)
            {
                // A backslash just before the closing quote reads that quote as the escape letter,
                // which ends in the default case and throws.
                char esc = builder[backslashIndex+1];
               
                switch (esc)
                {
                    case 'u':
                        string lowByteHex = builder[backslashIndex + 4].ToString() + builder[backslashIndex + 5].ToString();
                        string highByteHex = builder[backslashIndex + 2].ToString() + builder[backslashIndex + 3].ToString();
                        char uniChar = System.Text.Encoding.Unicode.GetChars( new byte[] {Convert.ToByte(lowByteHex, 16), 
                            Convert.ToByte(highByteHex, 16)})[0];

                        // Six characters (backslash, u and four digits) are replaced by the single
                        // decoded character.
                        builder.Remove(backslashIndex, 6).Insert(backslashIndex, uniChar);
                        break; 
                    case 'n':
                        builder.Remove(backslashIndex, 2).Insert(backslashIndex, '\n');
                        break;
                    case 'r':
                        builder.Remove(backslashIndex, 2).Insert(backslashIndex, '\r');
                        break;
                    case 't':
                        builder.Remove(backslashIndex, 2).Insert(backslashIndex, '\t');
                        break;
                    case '\'':
                        builder.Remove(backslashIndex, 2).Insert(backslashIndex, '\'');
                        break;
                    case '\\':
                        builder.Remove(backslashIndex, 2).Insert(backslashIndex, '\\');
                        break;
                    // Any other escape letter, such as \q, fails the whole parse instead of being
                    // kept as typed.
                    default:
                        throw new ApplicationException("Unvalid escape sequence: " + BS + esc);
                }

                // Searching resumes after the inserted character, so a backslash produced by \\ is
                // never read as the start of a new escape. For example, 'a\\b' becomes a\b after
                // one pass.
                index = backslashIndex + 1;
            }

            // Drops the opening and closing quote; this only happens after the escapes are
            // resolved.
            builder.Remove(0, 1);
            builder.Remove(builder.Length - 1, 1);

            return builder.ToString();
        }

        /// <summary>
        /// Builds the expression for one node and, through recursion, for its whole subtree.
        /// </summary>
        public static LogicalExpression Create(CommonTree ast)
        {
            if (ast == null)
                throw new ArgumentNullException("tree");

            switch (ast.Type)
            {
                case CalculatorTreeParser.TOK_STRING:
                    return new Value(extractString(ast.Text), ValueType.String);
                case CalculatorTreeParser.TOK_INTEGER:
                    // Numeric, boolean and date literals keep their token text as it stands,
                    // tagged with a ValueType. Only strings are unescaped.
                    return new Value(ast.Text, ValueType.Integer);
                case CalculatorTreeParser.TOK_BOOLEAN:
                    return new Value(ast.Text, ValueType.Boolean);
                case CalculatorTreeParser.TOK_DATETIME:
                    return new Value(ast.Text, ValueType.DateTime);
                case CalculatorTreeParser.TOK_DOUBLE:
                    return new Value(ast.Text, ValueType.Float);
                case CalculatorTreeParser.NOT:
                    return new UnaryExpression(UnaryExpressionType.Not, Create((CommonTree)ast.GetChild(0)));
                // MINUS is the unary negation with a single child. Subtraction arrives as MINUSB
                // with two children.
                case CalculatorTreeParser.MINUS:
                    return new UnaryExpression(UnaryExpressionType.Negate, Create((CommonTree)ast.GetChild(0)));
                // Each binary node has the left operand as child 0 and the right operand as child
                // 1.
                case CalculatorTreeParser.STAR:
                    return new BinaryExpresssion(BinaryExpressionType.Times, Create((CommonTree)ast.GetChild(0)), Create((CommonTree)ast.GetChild(1)));
                // The double slash maps to Modulo and the double star to Pow.
                case CalculatorTreeParser.SLASHSLASH:
                    return new BinaryExpresssion(BinaryExpressionType.Modulo, Create((CommonTree)ast.GetChild(0)), Create((CommonTree)ast.GetChild(1)));
                case CalculatorTreeParser.STARSTAR:
                    return new BinaryExpresssion(BinaryExpressionType.Pow, Create((CommonTree)ast.GetChild(0)), Create((CommonTree)ast.GetChild(1)));
                case CalculatorTreeParser.SLASH:
                    return new BinaryExpresssion(BinaryExpressionType.Div, Create((CommonTree)ast.GetChild(0)), Create((CommonTree)ast.GetChild(1)));
                case CalculatorTreeParser.PLUS:
                    return new BinaryExpresssion(BinaryExpressionType.Plus, Create((CommonTree)ast.GetChild(0)), Create((CommonTree)ast.GetChild(1)));
                case CalculatorTreeParser.MINUSB:
                    return new BinaryExpresssion(BinaryExpressionType.Minus, Create((CommonTree)ast.GetChild(0)), Create((CommonTree)ast.GetChild(1)));
                case CalculatorTreeParser.LESSTHEN:
                    return new BinaryExpresssion(BinaryExpressionType.Lesser, Create((CommonTree)ast.GetChild(0)), Create((CommonTree)ast.GetChild(1)));
                case CalculatorTreeParser.LESSTHENOREQ:
                    return new BinaryExpresssion(BinaryExpressionType.LesserOrEqual, Create((CommonTree)ast.GetChild(0)), Create((CommonTree)ast.GetChild(1)));
                case CalculatorTreeParser.GREATERTHEN:
                    return new BinaryExpresssion(BinaryExpressionType.Greater, Create((CommonTree)ast.GetChild(0)), Create((CommonTree)ast.GetChild(1)));
                case CalculatorTreeParser.GREATERTHENOREQ:
                    return new BinaryExpresssion(BinaryExpressionType.GreaterOrEqual, Create((CommonTree)ast.GetChild(0)), Create((CommonTree)ast.GetChild(1)));
                case CalculatorTreeParser.EQ:
                    return new BinaryExpresssion(BinaryExpressionType.Equal, Create((CommonTree)ast.GetChild(0)), Create((CommonTree)ast.GetChild(1)));
                case CalculatorTreeParser.NOTEQ:
                    return new BinaryExpresssion(BinaryExpressionType.NotEqual, Create((CommonTree)ast.GetChild(0)), Create((CommonTree)ast.GetChild(1)));
                case CalculatorTreeParser.AND:
                    return new BinaryExpresssion(BinaryExpressionType.And, Create((CommonTree)ast.GetChild(0)), Create((CommonTree)ast.GetChild(1)));
                case CalculatorTreeParser.OR:
                    return new BinaryExpresssion(BinaryExpressionType.Or, Create((CommonTree)ast.GetChild(0)), Create((CommonTree)ast.GetChild(1)));
                // The node's text is the function name, and each child, in order, is one argument.
                // A call with no arguments gets an empty array.
                case CalculatorTreeParser.TOK_FUNCTION:
                    LogicalExpression[] expressions = new LogicalExpression[ast.ChildCount];
                    for (int i = 0; i < ast.ChildCount; i++)
                        expressions[i] = Create((CommonTree)ast.GetChild(i));

                    return new Function(ast.Text, expressions);
                case CalculatorTreeParser.TOK_PARAMETER:
                    // The parameter's name is the text of its first child, not of the node itself.
                    return new Parameter(((CommonTree)ast.GetChild(0)).Text);
                // Token types with no case here, such as IDENT, the parentheses or COMMA, give
                // null. A null child is passed into its parent's constructor without a check.
                default:
                    break;
            }
            
            return null;
        }

        public virtual void Accept(LogicalExpressionVisitor visitor)
        {
            // The base form passes this typed as LogicalExpression, so the visitor gets its most
            // general Visit unless a subclass overrides Accept.
            visitor.Visit(this);
        }
    }
}
