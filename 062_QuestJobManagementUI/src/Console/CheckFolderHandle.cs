namespace Quest.JobManagement.UI.Console
{
    public delegate void CheckFolderHandle(object sender, CheckFolderEventArgs e);
}
