using Quest.Toad.Util;

namespace Quest.Toad.Map
{

    /// <summary>
    /// enumeration describing the versions of the application that are understood by this code
    /// </summary>
    public enum ApplicationIdentityType
    {
        Unknown,
        Commercial,
        Freeware,
        Beta,
        Trial,
        Agile,
        Analyst_Pro_PostgreSQL
    }
}
