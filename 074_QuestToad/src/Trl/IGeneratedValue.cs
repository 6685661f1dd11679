/*
 * Computes the actual value from the connection, the database connection and the posted row.
 */
using System.Data;
using Quest.FastData;
using Quest.Toad.Db;

namespace Quest.Toad.Trl
{
    public interface IGeneratedValue
    {
        object ActualValue(IConnection connection, IDbConnection dbConnection, IFastRow postedRow);
    }
}
