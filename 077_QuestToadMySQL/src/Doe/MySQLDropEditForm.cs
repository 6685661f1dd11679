/*
 * Drop editor form for MySQL that runs its scripts on a background connection and rewrites one
 * driver error into a clearer message.
 */
using System;
using System.Text.RegularExpressions;
using Quest.Toad.Doe;
using Quest.Toad.Gui;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Notification;
using Quest.Toad.ServerSideObject;
using Quest.Toad.Exceptions;
using Quest.Toad.Gui.Dialogs;
using System.Text;
using Quest.Toad.Util;


namespace Quest.Toad.MySQL.Doe
{
    public class MySQLDropEditForm : DropEditForm
    {
        public MySQLDropEditForm()
        {
        }

        protected override ScriptEngine CreateScriptEngine()
        {
            ((Connection)this.Connection).Cancel();
            return new ScriptEngine(this.Connection, ConnectionType.Background);
        }

        protected override void ScriptSuccessfull(ScriptEngine engine)
        {
        }

        protected override void ScriptFailed(ScriptEngine engine)
        {
        }

        protected override void TranslateResultException(CommandResult result)
        {
            // Nothing is translated unless a driver exception is wrapped as the inner exception of
            // the result.
            if (result == null || result.Exception == null || result.Exception.InnerException == null)
            {
                return;
            }

            Regex dropPattern = new Regex("drop\\s+index", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

            // Both the Devart and MySql.Data exception types are checked. An exception of either
            // type leaves the result untouched unless its error number is 1025 and the command
            // contains DROP INDEX, in any case and with any spacing.
            Devart.Data.MySql.MySqlException mysqlDev = result.Exception.InnerException as Devart.Data.MySql.MySqlException;
            if (mysqlDev != null)
            {
                if (mysqlDev.Code != 1025 || !dropPattern.IsMatch(result.Command))
                {
                    return;
                }
            }

            MySql.Data.MySqlClient.MySqlException mysqlNet = result.Exception.InnerException as MySql.Data.MySqlClient.MySqlException;
            if (mysqlNet != null)
            {
                if (mysqlNet.Number != 1025 || !dropPattern.IsMatch(result.Command))
                {
                    return;
                }
            }

            // An inner exception from neither driver is left as it is.
            if (mysqlDev == null && mysqlNet == null)
            {
                return;
            }

            result.Exception = new DatabaseException(Global.GetString(typeof(MySQLDropEditForm), "Unable to drop index. Drop foreign key, first."), result.Connection);
        }
    }
}
