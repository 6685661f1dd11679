/*
 * Gives the data type name, whether its values need quoting in SQL, and the parameter direction.
 */
using System.Data;

namespace Quest.Toad.Trl
{
    public interface ITrlDatatype
    {
        string Datatype { get; }
        bool QuoteInSql { get; }
        ParameterDirection Direction { get; }
    }
}
