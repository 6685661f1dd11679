namespace Evaluant.Calculator
{
    /// <summary>
    /// Token types of the expression language: the node types of the trees ECalcParser builds,
    /// which LogicalExpression.Create turns into expressions, and the lexer's other tokens.
    /// </summary>
    public static class CalculatorTreeParser
    {
        public const int EOF = -1;
        public const int TOK_STRING = 4;
        public const int TOK_INTEGER = 5;
        public const int TOK_BOOLEAN = 6;
        public const int TOK_DATETIME = 7;
        public const int TOK_DOUBLE = 8;
        public const int TOK_FUNCTION = 9;
        public const int TOK_PARAMETER = 10;
        public const int NOT = 11;
        public const int MINUS = 12;
        public const int STAR = 13;
        public const int SLASHSLASH = 14;
        public const int STARSTAR = 15;
        public const int SLASH = 16;
        public const int PLUS = 17;
        public const int MINUSB = 18;
        public const int LESSTHEN = 19;
        public const int LESSTHENOREQ = 20;
        public const int GREATERTHEN = 21;
        public const int GREATERTHENOREQ = 22;
        public const int EQ = 23;
        public const int NOTEQ = 24;
        public const int AND = 25;
        public const int OR = 26;
        public const int IDENT = 27;
        public const int LPAREN = 28;
        public const int RPAREN = 29;
        public const int COMMA = 30;
    }
}
