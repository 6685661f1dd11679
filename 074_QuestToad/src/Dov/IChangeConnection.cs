/*
 * Holds an IConnection and checks whether a given connection is acceptable, optionally showing an
 * error message.
 */
using Quest.Toad.Db;
using Quest.Toad.Trl;

namespace Quest.Toad.Dov
{
    public interface IChangeConnection
    {
        bool TestAcceptabilityConnection(IConnection connection, bool withShowErrorMessage);

        IConnection Connection
        {
            get;
            set;
        }
    }
}
