/*
 * Integer codes for the application edition: negative codes mark unknown, internal development and
 * beta builds, while 0 to 10 mark freeware, trial, commercial, read-only and analyst editions.
 */
namespace Quest.Toad.Map
{
    /// <summary>
    /// Holds only constants, so an instance carries no data.
    /// </summary>
    public struct AppIdentity
    {
        public const int APPUNKNOWN = -1;
        public const int APPINTERNALDEV = -2;
        public const int APPBETA = -3;
        public const int APPFREEWARE = 0;
        public const int APPTRIAL = 1;
        public const int APPCOMMERCIAL = 2;
        public const int APPNOEXPIREFREEWARE = 3;
        public const int ANALYSTAPPFREEWARE = 4;
        public const int READONLYAPPCOMMERCIAL = 5;
        public const int READONLYAPPTRIAL = 6;
        public const int ANALYSTAPPTRIAL = 7;
        public const int ANALYSTAPPCOMMERCIAL = 8;
        public const int READONLYANALYSTAPPTRIAL = 9;
        public const int READONLYANALYSTAPPCOMMERCIAL = 10;
    }
}
