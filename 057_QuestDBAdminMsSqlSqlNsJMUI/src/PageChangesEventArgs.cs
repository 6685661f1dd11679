namespace Quest.DBAdmin.MsSql.SqlNsJM.UI
{
    /// <summary>
    /// The page that is about to become active.
    /// </summary>
    public class PageChangesEventArgs : System.EventArgs
    {
        public PropertiesControlPage NewPage;
    }
}
