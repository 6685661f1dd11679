namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.ConnectionProperties
{
    /// <summary>
    /// The connection properties dialog; only its help switch is set from outside.
    /// </summary>
    public class ConnectionPropertiesControlNUI
    {
        public static bool ShowHelp;
    }
}
