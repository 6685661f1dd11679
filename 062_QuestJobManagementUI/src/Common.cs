/*
 * Write-only property that forwards the application name to FormsCaller.ApplicationName.
 */
using Quest.DBAdmin.MsSql.SqlNsJM.Helper;

namespace Quest.JobManagement.UI {
    public class Common
    {
        public static string ApplicationName { set { FormsCaller.ApplicationName = value; } }
    }
}
