/*
 * Delegate type for handlers that receive progress-bar event arguments.
 */
namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.Jobs
{
    public delegate void ProgBarHandler(ProgBarEventArgs e);
}
