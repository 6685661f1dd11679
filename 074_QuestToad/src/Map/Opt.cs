/*
 * Integer codes 1 to 11 naming option fields: seats, per-platform option sets, servers and
 * unit-of-measure settings. They are sequential, not bits.
 */
namespace Quest.Toad.Map
{
    public struct Opt
    {
        public const int SEATS = 1;
        public const int MySQLOptions = 2;
        public const int SqlServerOPtions = 3;
        public const int DB2Options = 4;
        public const int OracleOptions = 5;
        public const int TrialLimitOverride = 6;
        public const int Options7 = 7;
        public const int Options8 = 8;
        public const int SERVERS = 9;
        public const int UOMQuantity = 10;
        public const int UOMType = 11;
    }
}
