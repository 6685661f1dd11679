/*
 * Bit flags for Oracle license editions. Freeware is 0, meaning no bits are set, and
 * TrialLimitOverRide and TRIAL share bit 1.
 */
namespace Quest.Toad.Map
{
    public struct OracleOptions
    {
        public const int Freeware = 0;
        public const int TrialLimitOverRide = 1;
        public const int TRIAL = 1;
        public const int Standard = 2;
        public const int Pro = 4;
        public const int DBA = 8;
        public const int Xpert = 16;
        public const int Admin = 32;
    }
}
