/*
 * Server tree whose add-server command uses the Toad add-server dialog.
 */
using Quest.JobManagement.UI.TaskScheduler;

namespace Quest.JobManagement.UI.Plugin
{
    public class ToadWinServersTree : WinServersTree
    {
        public override IBaseAddServerDialog GetAddServerDialog()
        {
            return new ToadAddServerDialog();
        }
    }
}
