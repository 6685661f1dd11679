/*
 * Turns an expression's characters into tokens one at a time for the calculator parser,
 * implementing the ANTLR token source contract by hand. NextToken skips whitespace and then picks
 * the token kind from the first character: digit, quote, hash, bracket, letter, or operator,
 * trying two-character operators before single ones. Peek maps the end of input to char.MaxValue,
 * which every loop checks, so an unterminated literal raises an EvaluationException with its start
 * offset. Token texts are cut straight from the input, so literals keep their delimiters.
 */
using System;
using System.Text;
using Antlr.Runtime;

namespace Evaluant.Calculator
{
    /// <summary>
    /// Splits an expression into tokens: numbers, 'strings' (with \ escapes), #dates#, true/false,
    /// names, [parameters], operators (+ - * / % ** &lt; &lt;= &gt; &gt;= = == != &lt;&gt; ! not and &amp;&amp; or ||)
    /// and parentheses and commas. A [parameter] is one IDENT token holding the name between the
    /// brackets, typed TOK_PARAMETER.
    /// </summary>
    public class ECalcLexer : ITokenSource
    {
        private readonly ICharStream input;

        public ECalcLexer(ICharStream input)
        {
            this.input = input;
        }

        public string SourceName
        {
            get { return "expression"; }
        }

        public string[] TokenNames
        {
            get { return new string[0]; }
        }

        public IToken NextToken()
        {
            while (char.IsWhiteSpace(Peek(0)))
                input.Consume();

            // The start offset is taken after the whitespace, so it points at the token's first
            // real character.
            int start = input.Index;
            char c = Peek(0);
            // Empty or all-blank input yields EOF at once.
            if (c == char.MaxValue)
                return Token(CalculatorTreeParser.EOF, string.Empty, start);

            // A leading point counts when a digit follows, so .5 is a number.
            if (char.IsDigit(c) || (c == '.' && char.IsDigit(Peek(1))))
            {
                bool isDouble = false;
                // Only one point is taken, and only before a digit: 1.2.3 gives 1.2 then .3, while
                // in 1. the point is left for the next token.
                while (char.IsDigit(Peek(0)) || (Peek(0) == '.' && !isDouble && char.IsDigit(Peek(1))))
                {
                    if (Peek(0) == '.')
                        isDouble = true;
                    input.Consume();
                }
                // An exponent, with optional sign, makes the number a double even without a point:
                // 2e5 is TOK_DOUBLE.
                if (Peek(0) == 'e' || Peek(0) == 'E')
                {
                    isDouble = true;
                    input.Consume();
                    if (Peek(0) == '+' || Peek(0) == '-')
                        input.Consume();
                    while (char.IsDigit(Peek(0)))
                        input.Consume();
                }
                return Token(isDouble ? CalculatorTreeParser.TOK_DOUBLE : CalculatorTreeParser.TOK_INTEGER, Text(start), start);
            }
            if (c == '\'')
            {
                input.Consume();
                while (Peek(0) != '\'')
                {
                    if (Peek(0) == char.MaxValue)
                        throw new EvaluationException("Unterminated string at " + start);
                    // A backslash consumes the next character too, so \' does not close the
                    // string; the escape stays in the text.
                    if (Peek(0) == '\\')
                        input.Consume();
                    input.Consume();
                }
                input.Consume();
                return Token(CalculatorTreeParser.TOK_STRING, Text(start), start);
            }
            if (c == '#')
            {
                input.Consume();
                while (Peek(0) != '#')
                {
                    if (Peek(0) == char.MaxValue)
                        throw new EvaluationException("Unterminated date at " + start);
                    input.Consume();
                }
                input.Consume();
                // The text keeps both # characters, which EvaluationVisitor strips before parsing.
                return Token(CalculatorTreeParser.TOK_DATETIME, Text(start), start);
            }
            if (c == '[')
            {
                input.Consume();
                StringBuilder name = new StringBuilder();
                while (Peek(0) != ']')
                {
                    if (Peek(0) == char.MaxValue)
                        throw new EvaluationException("Unterminated parameter at " + start);
                    // Only the name between the brackets is kept, spaces included, so [Total
                    // Amount] gives Total Amount.
                    name.Append(Peek(0));
                    input.Consume();
                }
                input.Consume();
                return Token(CalculatorTreeParser.TOK_PARAMETER, name.ToString(), start);
            }
            if (char.IsLetter(c) || c == '_')
            {
                // Dots belong to names, so a.b is one IDENT.
                while (char.IsLetterOrDigit(Peek(0)) || Peek(0) == '_' || Peek(0) == '.')
                    input.Consume();
                string word = Text(start);
                // Keywords match in any case and keep their written text.
                switch (word.ToLowerInvariant())
                {
                    case "true":
                    case "false":
                        return Token(CalculatorTreeParser.TOK_BOOLEAN, word, start);
                    case "and":
                        return Token(CalculatorTreeParser.AND, word, start);
                    case "or":
                        return Token(CalculatorTreeParser.OR, word, start);
                    case "not":
                        return Token(CalculatorTreeParser.NOT, word, start);
                }
                return Token(CalculatorTreeParser.IDENT, word, start);
            }

            int type;
            // At the end of input Peek(1) is char.MaxValue, so no pair can match.
            string two = new string(new[] { c, Peek(1) });
            switch (two)
            {
                case "**": type = CalculatorTreeParser.STARSTAR; break;
                case "<=": type = CalculatorTreeParser.LESSTHENOREQ; break;
                case ">=": type = CalculatorTreeParser.GREATERTHENOREQ; break;
                case "==": type = CalculatorTreeParser.EQ; break;
                case "!=": type = CalculatorTreeParser.NOTEQ; break;
                case "<>": type = CalculatorTreeParser.NOTEQ; break;
                case "&&": type = CalculatorTreeParser.AND; break;
                case "||": type = CalculatorTreeParser.OR; break;
                default: type = 0; break;
            }
            // Pairs win, so <= is never split into < and =.
            if (type != 0)
            {
                input.Consume();
                input.Consume();
                return Token(type, two, start);
            }
            switch (c)
            {
                case '+': type = CalculatorTreeParser.PLUS; break;
                case '-': type = CalculatorTreeParser.MINUSB; break;
                case '*': type = CalculatorTreeParser.STAR; break;
                case '/': type = CalculatorTreeParser.SLASH; break;
                case '%': type = CalculatorTreeParser.SLASHSLASH; break;
                case '<': type = CalculatorTreeParser.LESSTHEN; break;
                case '>': type = CalculatorTreeParser.GREATERTHEN; break;
                // A single = is the same equality token as ==.
                case '=': type = CalculatorTreeParser.EQ; break;
                case '!': type = CalculatorTreeParser.NOT; break;
                case '(': type = CalculatorTreeParser.LPAREN; break;
                case ')': type = CalculatorTreeParser.RPAREN; break;
                case ',': type = CalculatorTreeParser.COMMA; break;
                default:
                    // Any other character, such as a point with no digit after it, stops lexing
                    // with the character and its offset.
                    throw new EvaluationException(string.Format("Unexpected character '{0}' at {1}", c, start));
            }
            input.Consume();
            return Token(type, c.ToString(), start);
        }

        private char Peek(int offset)
        {
            int c = input.LA(offset + 1);
            return c == CharStreamConstants.EndOfFile ? char.MaxValue : (char)c;
        }

        private string Text(int start)
        {
            return input.Substring(start, input.Index - start);
        }

        private static IToken Token(int type, string text, int start)
        {
            CommonToken token = new CommonToken(type, text);
            token.StartIndex = start;
            // The input is treated as one line, so the column is the absolute offset.
            token.CharPositionInLine = start;
            return token;
        }
    }
}
