/*
 * Returns tokens one at a time through NextToken, with Offset, Line and Column giving the current
 * position.
 */
namespace Quest.Toad.Expression
{
    public interface ITokenizer
    {
        Token NextToken();

        int Offset
        {
            get;
        }

        int Line
        {
            get;
        }

        int Column
        {
            get;
        }
        
    }
}
