/*
 * Two groups of constants: bit flags for DB2 LUW and z/OS monitoring, tuning, admin and space
 * features, and sequential pack codes.
 */
namespace Quest.Toad.Map
{
    public struct QCDb2Options
    {
        /// <summary>
        /// Values start at 2, so bit 1 is never used in this set.
        /// </summary>
        public const int DB2LUWPERMon = 2;
        public const int DB2SQLCollection = 4;
        public const int DB2LUWTuning = 8;
        public const int DB2LUWAdmin = 16;
        public const int DB2LUWSpacemanagement = 32;

        public const int ZOSPERMon = 64;
        public const int ZOSSQLTuning = 128;
        public const int ZOSAdmin = 256;
        public const int ZOSSpacemanagement = 512;

    }

     /// <summary>
     /// Pack codes run 0 to 5 in sequence; they are not bits, so packs cannot be combined with OR.
     /// </summary>
     public struct ToadPack
    {
        public const int Freeware = 0;
        public const int Core = 1;
        public const int DBA = 2;
        public const int Debugger = 3;
        public const int KXpert = 4;
        public const int SQLTuning = 5;
    }
}
