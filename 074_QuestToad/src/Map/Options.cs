/*
 * Bit flags for general license options: per-platform core modules, debugger, DBA, tuning and
 * analyst features. Each is a distinct power of two from 2 to 16384, so options combine with OR.
 */
namespace Quest.Toad.Map
{
    public struct Options
    {
        public const int Freeware = 0;
        /// <summary>
        /// TrialLimitOverRide and TRIAL are both 1, so they name the same bit.
        /// </summary>
        public const int TrialLimitOverRide = 1;
        public const int TRIAL = 1;
        public const int MySQLCORE = 2;
        public const int SSCore = 4;
        public const int DB2Core = 8;
        public const int OracleCore = 16;
        public const int DEBUGGER = 32;
        public const int DBA = 64;
        public const int KXGEN = 128;
        public const int KXPLSQL = 256;
        public const int XPERTTUNING = 512;
        public const int THEWORKS = 1024;
        public const int ANALYST = 2048;
        public const int FREE_2 = 4096;
        public const int FREE_3 = 8192;
        public const int FREE_4 = 16384;
    }
}
