/*
 * Detects whether a query file's SQL contains an {{Odbc("DRIVER={ marker and, if so, requires the
 * database connection activity to point at an Access connection, switching it to the bundled
 * sample database when it can.
 */
using Quest.Toad.Workflow.Activities.Database;

namespace Quest.Toad.Workflow.Activities
{
    public class SqlCheck
    {
        public static bool HetrogeneiousQuerySetUpOK(string filename, string xml, DatabaseConnectionActivity dbConnect)
        {
            bool bOk = true;
            // SQL without the marker, or a null connection, counts as set up correctly.
            if (HetrogensiousQuery(filename, xml) && dbConnect.Connection != null)
            {
                bOk = CheckForAccessConnection(dbConnect);
            }
            return bOk;
        }

        private static bool CheckForAccessConnection(DatabaseConnectionActivity dbConnect)
        {
            // On success dbConnect.Connection is replaced with the bundled database entry, a
            // change the caller keeps after this returns.
            if (!dbConnect.Connection.NodePath.StartsWith("Access"))
            {
                // See if there's a bundled Access connection
                global::Quest.Toad.Db.Provider access = global::Quest.Toad.Db.Provider.Instance("Access");
                try
                {
                    ConnectionManager.ConnectMediator connectMediator = access.ConnectToBundledDatabase(true);
                    if (connectMediator != null)
                    {
                        dbConnect.Connection = new ConnectionDescription(@"Access\Toad Sample Database", "Toad Sample Database", global::Quest.Toad.Db.Provider.ConnectionTrl(connectMediator));
                    }
                }
                catch // Ignore problems creating bundled Access database
                { }
            }
            // In case Access connection operation failed everything is as before
            return dbConnect.Connection.NodePath.StartsWith(@"Access");
        }

        public static bool HetrogensiousQuery(string filename, string xml)
        {
            if (!string.IsNullOrEmpty(filename))
            {
                // For example, SQL containing {{Odbc("DRIVER={...}")}} returns true, while an
                // empty filename or empty SQL returns false.
                string sql = global::Quest.Toad.Automation.BindVariableCheck.GetSql(filename, xml);
                if (!string.IsNullOrEmpty(sql) && sql.Contains("{{Odbc(\"DRIVER={"))
                    return true;
            }
            return false;
        }
    }
}
