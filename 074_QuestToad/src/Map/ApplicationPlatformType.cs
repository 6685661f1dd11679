/*
 * Database platforms with fixed numeric values: 0 to 9 for known platforms, and 127 for Other.
 */
namespace Quest.Toad.Map
{
    public enum ApplicationPlatformType
    {
        Unknown = 0,
        Analyst = 1,
        Oracle = 2,
        SqlServer = 3,
        DB2 = 4,
        MySQL = 5,
        ToadStudio = 6,
        ToadForCloud = 7,
        ToadForSybase = 8,
        ToadForAzure = 9,
        Other = 127
    }
}
