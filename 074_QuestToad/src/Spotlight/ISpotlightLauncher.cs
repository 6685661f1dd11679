/*
 * Supplies a product id, a URL and a connect string built for a connection.
 */
using Quest.Toad.Db;

namespace Quest.Toad.Spotlight
{
    public interface ISpotlightLauncher
    {
        string SpotlightProductId { get; }
        string SpotlightUrl { get; }
        string GetSpotlightConnectString(Connection connection);
    }
}
