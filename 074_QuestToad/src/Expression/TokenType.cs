/*
 * Six token categories, including separate unary and binary operators.
 */
namespace Quest.Toad.Expression
{
    public enum TokenType
    {
        Operator,
        Literal,
        Identifier,
        Number,
        UnaryOperator,
        BinaryOperator,
    }
}
