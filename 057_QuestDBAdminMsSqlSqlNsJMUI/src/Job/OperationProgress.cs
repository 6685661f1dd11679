/*
 * Callback that receives an operation's progress, wrapped in OperationProgressArgs.
 */
namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.Job
{
    public delegate void OperationProgress(OperationProgressArgs e);
}
