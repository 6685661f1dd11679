namespace Quest.DBAdmin.MsSql.SqlNsJM.UI
{
    /// <summary>
    /// A dialog window that reports what it did to the server.
    /// </summary>
    public interface ISqlNsWindow
    {
        event Quest.JobManagement.Events.SomeActionHandler SomeActionHappened;
    }
}
