using System;

namespace Quest.Toad.DecisionPointIntegration
{
    /// <summary>
    /// Facts about the machine the program runs on.
    /// </summary>
    public static class ToadEnvironment
    {
        public static bool IsOS64Bit()
        {
            return Environment.Is64BitOperatingSystem;
        }
    }
}
