namespace Quest.JobManagement.UI.Console
{
    public delegate void CheckServerHandle(object sender, CheckServerEventArgs e);
}
