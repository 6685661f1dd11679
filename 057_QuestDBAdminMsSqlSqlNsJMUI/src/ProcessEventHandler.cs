namespace Quest.DBAdmin.MsSql.SqlNsJM.UI
{
    public delegate void ProcessEventHandler(object sender, System.EventArgs e);
}
