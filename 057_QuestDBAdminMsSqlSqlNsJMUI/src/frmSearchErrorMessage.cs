namespace Quest.DBAdmin.MsSql.SqlNsJM.UI
{
    /// <summary>
    /// The error message search dialog; only its help switch is set from outside.
    /// </summary>
    public class frmSearchErrorMessage
    {
        public static bool ShowHelp;
    }
}
