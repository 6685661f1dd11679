namespace Quest.DBAdmin.MsSql.SqlNsJM.UI
{
    /// <summary>
    /// Logging settings of the dialogs, set by the helper from the registry.
    /// </summary>
    public class Settings
    {
        public static bool SaveScriptToLog;
        public static int LoggingLevel;
    }
}
