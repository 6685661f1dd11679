/*
 * On its first call only, sets UI.Options.UserFolder to the plugin's application data directory
 * and returns true; later calls return false.
 */
using System.Diagnostics;

namespace Quest.Compare.Schema.MySQL.Wrapper
{
    public static class OnceCalledStarter
    {
        static private bool s_bPassed = false;
        static public bool PassedOnce { [DebuggerStepThrough] get { return s_bPassed; } }
        public static bool StartOnce()
        {
            if (PassedOnce)
                return false;
            UI.Options.UserFolder = Quest.Toad.Plugin.Plugin.ApplicationDataDirectory;
            s_bPassed = true;

            return true;
        }
    }
}
