namespace Quest.DBAdmin.MsSql.SqlNsJM.UI
{
    public delegate void SelectPageEventHandler(object sender, PropertiesControlPage page);
}
