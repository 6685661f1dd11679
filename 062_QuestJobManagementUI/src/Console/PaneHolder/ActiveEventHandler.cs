namespace Quest.JobManagement.UI.Console.PaneHolder
{
    public delegate void ActiveEventHandler(object sender, ActiveEventArgs e);
}
