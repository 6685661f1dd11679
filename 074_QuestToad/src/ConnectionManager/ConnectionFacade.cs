/*
 * Obtains a database connection from connect options by reusing an open one, connecting directly,
 * connecting in the background, or falling back to a password prompt dialog. GetConnection first
 * looks for a reusable connection, then resolves saved options and hands them to the two-argument
 * NewConnection. That method tries Provider.Connect and opens ConnectionPropertiesForm when it
 * cannot connect or authentication fails. The one-argument NewConnection starts a background
 * connect, keeps it in a static field until its Done handler runs, and the handler then fills the
 * current connection's Filter from sysusers for IQ and SqlAnywhere connections.
 */
using System;
using System.Data.Common;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Util;

namespace Quest.Toad.ConnectionManager
{
    /// <summary>
    /// Class ConnectionFacade.
    /// </summary>
    public sealed class ConnectionFacade
    {
        /// <summary>
        /// The _background connector
        /// </summary>
        private static Provider.BackgroundConnector backgroundConnector;

        /// <summary>
        /// Prevents a default instance of the <see cref="ConnectionFacade"/> class from being created.
        /// </summary>
        private ConnectionFacade() { }

        /// <summary>
        /// News the connection.
        /// </summary>
        /// <param name="connectOptions">The connect options.</param>
        /// <param name="promptUIToConnectIfNeed">if set to <c>true</c> [prompt UI to connect if need].</param>
        /// <returns>Connection.</returns>
        public static Connection NewConnection(ConnectMediator connectOptions, bool promptUIToConnectIfNeed)
        {
            // Null options give null without any prompt.
            if (connectOptions == null) return null;
            // A direct attempt is made only when the options can connect unaided or a password,
            // even an empty one, is already set; otherwise control goes straight to the prompt
            // decision.
            if (connectOptions.CanAutoConnect || connectOptions.Password != null)
            {
                try
                {
                    return Provider.Connect(connectOptions);
                }
                catch (DbException e)
                {
                    // A message containing SQL30082N is taken as an authentication failure: the
                    // password is emptied and control falls through to the prompt, so with
                    // promptUIToConnectIfNeed false the caller gets null; every other DbException
                    // propagates.
                    if (e.Message.Contains("SQL30082N"))
                    {
                        //authentication failure
                        connectOptions.Password = string.Empty ;
                    }
                    else
                    {
                        throw e;
                    }
                }

               
            }

            // The dialog opens in password-prompt style, and whatever it returns is handed back as
            // the connection.
            if (promptUIToConnectIfNeed) return ConnectionPropertiesForm.ShowDialog(connectOptions, ConnectionFormStyle.PromptForPassword);

            return null;
        }

        /// <summary>
        /// News the connection.
        /// </summary>
        /// <param name="connectOptions">The connect options.</param>
        public static void NewConnection(ConnectMediator connectOptions)
        {
            if (connectOptions != null)
            {
                if (connectOptions.CanAutoConnect)
                {
                    // The connector stays reachable through the static field until Done fires; a
                    // second call overwrites the field, and the handler is attached only after
                    // BackgroundConnect has returned.
                    backgroundConnector = Provider.BackgroundConnect(connectOptions);
                    backgroundConnector.Done += backgroundConnector_Done;
                }
                else
                {
                    // Without auto-connect, the dialog's result is not kept, since this overload
                    // returns nothing.
                    ConnectionPropertiesForm.ShowDialog(connectOptions, ConnectionFormStyle.PromptForPassword);
                }
               
            }
        }

        /// <summary>
        /// Handles the Done event of the backgroundConnector control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Quest.Toad.Db.Provider.ConnectionCreatedArgs"/> instance containing the event data.</param>
        private static void backgroundConnector_Done(object sender, Provider.ConnectionCreatedArgs e)
        {
            // The field is cleared first, whether or not a connection was created.
            backgroundConnector = null;
            if (e.Connection != null)
            {
                // The type is compared case-insensitively under the current culture; the IQ and
                // SqlAnywhere branches do the same work.
                if (e.Connection.Type.Equals("IQ", StringComparison.CurrentCultureIgnoreCase))
                {
                    // The sysusers query runs on Global.CurrentConnection, not on e.Connection.
                    IConnection conn = Global.CurrentConnection;
                    IFastTable resulttable = new FastTable();
                    FastTable table = new FastTable();
                    conn.Adapter("select * from sysusers").Fill(table);

                    if (table != null && table.Rows.Count > 0)
                    {
                        for (int i = 0; i < table.Rows.Count; i++)
                        {

                            // Names already in Filter are skipped, so repeated runs add no
                            // duplicates; for example, Filter {a} with rows a and b ends as {a,
                            // b}.
                            if (!Global.CurrentConnection.ConnectOptions.Filter.Contains(table.Rows[i]["name"].ToString()))
                            {
                                Global.CurrentConnection.ConnectOptions.Filter.Add(table.Rows[i]["name"].ToString());
                            }
                        }
                       
                    }
                }
                else if (e.Connection.Type.Equals("SqlAnywhere", StringComparison.CurrentCultureIgnoreCase))
                {
                    IConnection conn = Global.CurrentConnection;
                    IFastTable resulttable = new FastTable();
                    FastTable table = new FastTable();
                    conn.Adapter("select * from sysusers").Fill(table);

                    if (table != null && table.Rows.Count > 0)
                    {
                        for (int i = 0; i < table.Rows.Count; i++)
                        {

                            if (!Global.CurrentConnection.ConnectOptions.Filter.Contains(table.Rows[i]["name"].ToString()))
                            {
                                Global.CurrentConnection.ConnectOptions.Filter.Add(table.Rows[i]["name"].ToString());
                            }
                        }
                    }
                }
                
            }
            
        }

        /// <summary>
        /// Gets the connection.
        /// </summary>
        /// <param name="connectOptions">The connect options.</param>
        /// <param name="promptUIToConnectIfNeed">if set to <c>true</c> [prompt UI to connect if need].</param>
        /// <returns>Connection.</returns>
        public static Connection GetConnection(ConnectMediator connectOptions, bool promptUIToConnectIfNeed = true)
        {
            // The out flag from the other overload is discarded here.
            bool inDirectoryList = true;
            return GetConnection(connectOptions, out inDirectoryList, promptUIToConnectIfNeed);
        }

        public static Connection GetConnection(ConnectMediator connectOptions, out bool isInGlobalConnectionList, bool promptUIToConnectIfNeed = true)
        {
            // The flag stays true when an open connection is reused or notification is left on;
            // only the suppressed-notification path sets it false.
            isInGlobalConnectionList = true;
            // A matching open connection is returned as is, with no prompt and no decryption.
            Connection reusableConnection = ConnectionHierarchy.FindFirstConnection(connectOptions);
            if (reusableConnection == null)
            {
                // Saved options found in the global hierarchy replace the caller's. Their password
                // is set by decrypting the caller's Password, but only when they cannot
                // auto-connect.
                var newConnectionOptions = Global.ConnHierarchy.Find(connectOptions, true);
                if (newConnectionOptions != null)
                {
                    if (!newConnectionOptions.CanAutoConnect)
                    {
                        newConnectionOptions.Password =
                            Encryption.Decrypt(connectOptions.Password);
                    }
                }
                else
                {
                    newConnectionOptions = connectOptions;
                }

                // The caller's Notification decides this, not the saved options'. Example: caller
                // false, saved true: the saved options read false during NewConnection and are set
                // back to true in the finally block, even if connecting throws.
                if ( !connectOptions.Notification)
                {
                    bool savedVal = newConnectionOptions.Notification;
                    newConnectionOptions.Notification = false;
                    try
                    {
                        return NewConnection(newConnectionOptions, promptUIToConnectIfNeed);
                    }
                    finally
                    {
                        newConnectionOptions.Notification = savedVal;
                        isInGlobalConnectionList = false;
                    }
                }
                else
                {
                    return NewConnection(newConnectionOptions,
                        promptUIToConnectIfNeed);
                }
            }

            return reusableConnection;
        }
    }
}
