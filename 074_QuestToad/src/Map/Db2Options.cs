/*
 * Bit flags for DB2 license options across LUW and z/OS editions. Past bit 1, each option is a
 * distinct power of two up to 131072, so options combine with OR and are tested with AND.
 */
namespace Quest.Toad.Map
{
    public struct Db2Options
    {
        public const int Freeware = 0;
        /// <summary>
        /// TrialLimitOverRide and TRIAL share value 1, so they name the same bit and testing either
        /// gives the same result.
        /// </summary>
        public const int TrialLimitOverRide = 1;
        public const int TRIAL = 1;
        public const int Db2LuwAnalyst = 2;
        public const int Db2LuwPro = 4;
        public const int Db2LuwXpert = 8;
        public const int Db2LuwSuite = 16;
        public const int Db2ZOSAnalyst = 32;
        public const int Db2ZOSDPro = 64;
        public const int Db2ZOSXpert = 128;
        public const int Db2ZOSSuite = 256;
        public const int Db2FreewarePlusSupport = 512;
        public const int DB2ZOSFreeware = 1024;
        public const int Db2LuwLogreader = 2048;
        public const int Db2LuwDBA = 4096;
        public const int DB2ZosDBA = 8192;
        public const int DB2LUWCore = 16384;
        public const int DB2ZosCore = 32768;
        public const int DB2LUWSQLAnalysis = 65536;
        public const int DB2ZOSTuning = 131072;
    }
}
