/*
 * Reads the application name from embedded resources once, when the class is first used, and
 * SetApplication copies it into the SQL connection layer and the job-management UI.
 */
using Quest.JobManagement.UI.Plugin;

namespace Quest.JobManagement.UI.Plugin
{
    public class Common
    {
        public static string ApplicationName = ResourceExtractor.GetStringFromResources("ApplicationName");

        public static void SetApplication()
        {
            Quest.DBAdmin.MsSql.SpaceManagement.ConnectionManager.SqlServerConnection.ApplicationName = Common.ApplicationName;
            Quest.JobManagement.UI.Common.ApplicationName = Common.ApplicationName;
        }

    }
}
