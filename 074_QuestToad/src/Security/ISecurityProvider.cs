/*
 * Returns the security classes for a facility type on a connection.
 */
using Quest.Toad.Db;

namespace Quest.Toad.Security
{
    public interface ISecurityProvider
    {
        SecurityClassCollection GetSecurityClasses(string facilityType, IConnection connection);
    }
}
