/*
 * Searches, adds and deletes server error messages in master.dbo.sysmessages through a
 * SqlConnection handed to the constructor. The constructor records the server's major version,
 * which later picks the registry procedure used by searches. Each public operation opens the
 * shared connection, runs SQL built as text, and closes the connection on both success and failure
 * before rethrowing. ReadMessageProperties fills the language list, the session language and the
 * first free user message number for callers preparing a new message. AddNewMessage and
 * ChangeLoggingForServer2005 both go through the static m_AddNewMessage, and adding a message in a
 * non-English language also adjusts that number's logging through ChangeLoggingForServer2005.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using Quest.DBAdmin.MsSql.SqlNsJM.PL.ErrorMessageSearch.Resources;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils;
using Quest.DBAdmin.Common.Sys;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL
{
    /// <summary>
    /// Holds one connection plus values cached by ReadMessageProperties; the connection is opened
    /// and closed inside each public call rather than kept open between calls.
    /// </summary>
    public class ErrorMessageSearchPL
    {
        private SqlConnection con;
        /// <summary>
        /// Language names of type LNG from spt_values; null until ReadMessageProperties runs with
        /// NewMessage true.
        /// </summary>
        private string[] m_Languages;
        /// <summary>
        /// Zero means not yet read, which GetServerVersion checks before querying.
        /// </summary>
        private int m_ServerVersion;
        private string m_CurrentLanguage = string.Empty;
        /// <summary>
        /// Stays -1 until ReadMessageProperties finds the first free user message number.
        /// </summary>
        private int m_FreeErrorNum = -1;

        /// <summary>
        /// Language of the base row that ChangeLoggingForServer2005 reads and rewrites, and the
        /// language for which AddNewMessage skips that extra logging step.
        /// </summary>
        private static string DEFAULT_LANGUAGE { get { return "English"; } }

        public string[] Languages { get { return m_Languages; } }
        public string CurrentLanguage { get { return m_CurrentLanguage; } }
        public int FreeErrorNum { get { return m_FreeErrorNum; } }
        public int ServerVersion { get { return m_ServerVersion; } }

        public ErrorMessageSearchPL( SqlConnection connection )
        {
            WriteLog( GetMessage( "Initialization" ), SeverityLevels.Information );
            con = connection;
            GetServerVersion();
        }

        /// <summary>
        /// Expects the connection to be open already. Numbers from 50001 upward are added through
        /// sp_sem_add_message; lower numbers only get their WITH_LOG flag changed, so Severity,
        /// MessageText, Language and Replace have no effect for them.
        /// </summary>
        private static void m_AddNewMessage( SqlConnection connection, int MessageNumber, int Severity, string MessageText, string Language, bool Logged, bool Replace )
        {
            SqlDataReader reader = null;
            try
            {
                // Without Replace, an existing row for the same number and language name stops the
                // add with a PLException naming the server, e.g. adding 50010 in English a second
                // time.
                if ( !Replace )
                {
                    reader = ADOHelper.ExecuteReader( connection,
                        string.Format( "SELECT error FROM master.dbo.sysmessages sm LEFT OUTER JOIN master.dbo.spt_values spt ON ((sm.msglangid = spt.number) AND (spt.type = 'LNG')) WHERE (error = {0} AND spt.name='{1}')",
                            MessageNumber.ToString(), ScriptFormat.TextFieldsReplaceQuotes( Language ) ) );
                    if ( reader.Read() )
                    {
                        reader.Close();
                        string errorText = string.Format( ProjectStrings.MessageAlreadyExist1, MessageNumber.ToString(), ADOHelper.GetServerName( connection ) );
                        throw new PLException( errorText, false );
                    }
                    reader.Close();
                }
            }
            catch
            {
                // Closes the reader on any failure, including the duplicate case, before
                // rethrowing.
                if ( reader != null )
                    reader.Close();
                throw;
            }

            string command;
            if ( MessageNumber >= 50001 )
            {
                command = string.Format( "EXEC msdb.dbo.sp_sem_add_message {0}, {1}, '{2}', '{3}', {4}",
                    MessageNumber.ToString(),
                    Severity.ToString(),
                    ScriptFormat.TextFieldsReplaceQuotes( MessageText ),
                    ScriptFormat.TextFieldsReplaceQuotes( Language ),
                    Logged ? "true" : "false" );
                // REPLACE is appended as an extra argument only when overwriting an existing
                // message.
                if ( Replace )
                    command += ", REPLACE";
                ADOHelper.ExecuteNonQuery( connection, command );

                // For a non-English language the logging flag is applied through
                // ChangeLoggingForServer2005; when that method re-adds the row it passes English,
                // so the nested call does not come back here.
                if ( Language != DEFAULT_LANGUAGE )
                    ChangeLoggingForServer2005( connection, MessageNumber, Logged );
            }
            else
            {
                try
                {
                    command = string.Format( "sp_altermessage {0}, 'WITH_LOG', '{1}'", MessageNumber.ToString(), Logged ? "true" : "false" );
                    ADOHelper.ExecuteNonQuery( connection, command );
                }
                catch ( Exception ex )
                {
                    // On major version 9 the failure is wrapped in a PLException that keeps the
                    // server's text in ExceptionDetails; other versions rethrow the original
                    // exception.
                    if ( ADOHelper.ServerMajorVersion( connection ) == 9 )
                    {
                        PLException plException = new PLException( ProjectStrings.errrAlterSystemMessage, true );
                        plException.ExceptionDetails = ex.Message;
                        throw plException;
                    }
                    throw;
                }
            }
        }

        /// <summary>
        /// Connects, reads three values, then disconnects; callers read the results afterwards
        /// through Languages, CurrentLanguage and FreeErrorNum.
        /// </summary>
        public void ReadMessageProperties( bool NewMessage )
        {
            bool connected = false;
            SqlDataReader reader = null;
            try
            {
                ConnectToServer();
                connected = true;

                // The language list is refreshed only for a new message; otherwise the earlier
                // array, or null, stays.
                if ( NewMessage )
                {
                    reader = ADOHelper.ExecuteReader( con, "SELECT name FROM master.dbo.spt_values WHERE (type = 'LNG')" );
                    List<string> languages = new List<string>();
                    while ( reader.Read() )
                        languages.Add( reader.GetString( 0 ) );
                    m_Languages = languages.ToArray();
                    reader.Close();
                    reader = null;
                }

                // Maps the session's @@langid to its message language id and then to its LNG name;
                // if no row comes back, CurrentLanguage keeps its earlier value.
                reader = ADOHelper.ExecuteReader( con, "SELECT name FROM master.dbo.spt_values WHERE (type = 'LNG') AND (number = (SELECT msglangid FROM master..syslanguages WHERE (langid = @@langid)))" );
                if ( reader.Read() && reader.FieldCount > 0 )
                    m_CurrentLanguage = reader.GetString( 0 );
                reader.Close();
                reader = null;

                // Counts up from 50001 until a number has no sysmessages row in any language, e.g.
                // with 50001 and 50002 taken it returns 50003.
                reader = ADOHelper.ExecuteReader( con, "SET NOCOUNT ON DECLARE @free_num int SELECT @free_num = 50001 WHILE (EXISTS (SELECT * FROM master.dbo.sysmessages WHERE error = @free_num)) SELECT @free_num = @free_num + 1 SET NOCOUNT OFF SELECT @free_num" );
                if ( reader.Read() && reader.FieldCount > 0 )
                    m_FreeErrorNum = reader.GetInt32( 0 );
                reader.Close();
                reader = null;

                DisconnectFromServer();
            }
            catch ( Exception ex )
            {
                if ( reader != null )
                    reader.Close();
                // Disconnects only if ConnectToServer succeeded, so a failed connect is not
                // followed by a disconnect.
                if ( connected )
                    DisconnectFromServer();
                WriteLog( ex.Message, SeverityLevels.Information );
                throw;
            }
        }

        /// <summary>
        /// Brackets m_AddNewMessage with connect and disconnect and logs any failure as a warning
        /// before rethrowing.
        /// </summary>
        public void AddNewMessage( int MessageNumber, int Severity, string MessageText, string Language, bool Logged, bool Replace )
        {
            bool connected = false;
            try
            {
                ConnectToServer();
                connected = true;
                m_AddNewMessage( con, MessageNumber, Severity, MessageText, Language, Logged, Replace );
                DisconnectFromServer();
            }
            catch ( Exception ex )
            {
                WriteLog( ex.Message, SeverityLevels.Warning );
                if ( connected )
                    DisconnectFromServer();
                throw;
            }
        }

        /// <summary>
        /// Returns one row per matching sysmessages entry with columns error, severity,
        /// message_language_name, logged, usermessage, description and loggedFlag. ErrorNumber -1,
        /// an empty Severity array and an empty MessageContans each turn that filter off; active
        /// filters are joined with AND.
        /// </summary>
        public DataTable SearchMessages( string MessageContans, int ErrorNumber, int[] Severity, bool LoggedOnly, bool UserOnly )
        {
            bool connected = false;
            try
            {
                WriteLog( GetMessage( "SearchingErrorMessages" ), SeverityLevels.Information );
                ConnectToServer();
                connected = true;

                string registryQuery;
                // Version 7 reads the SQLServerAgent NonAlertableErrors value with xp_regread;
                // every other version uses xp_instance_regread.
                if ( m_ServerVersion == 7 )
                    registryQuery = "DECLARE @retval nvarchar(255) EXECUTE master.dbo.xp_regread N'HKEY_LOCAL_MACHINE',N'SOFTWARE\\Microsoft\\MSSQLServer\\SQLServerAgent',N'NonAlertableErrors',@param = @retval OUTPUT SELECT @retval";
                else
                    registryQuery = "DECLARE @retval nvarchar(255) EXECUTE master.dbo.xp_instance_regread N'HKEY_LOCAL_MACHINE',N'SOFTWARE\\Microsoft\\MSSQLServer\\SQLServerAgent',N'NonAlertableErrors',@param = @retval OUTPUT SELECT @retval";

                string nonAlertableErrors = string.Empty;
                // A null or non-string scalar becomes empty, which skips the exclusion filter
                // below.
                nonAlertableErrors = ADOHelper.ExecuteScalar( con, registryQuery ) as string ?? string.Empty;

                string query = "SELECT error, CAST(severity as int) as [severity], message_language_name = ISNULL(spt.name, N'(unknown)'), cast((CASE WHEN (dlevel >= 128) OR (severity > 18) THEN 1 ELSE 0 END) as bit) logged, cast((CASE WHEN (error > 50000) THEN 1 ELSE 0 END) as bit) usermessage, description, cast((CASE WHEN (dlevel >= 128) THEN 1 ELSE 0 END) as bit) loggedFlag FROM   master.dbo.sysmessages sm LEFT OUTER JOIN master.dbo.spt_values spt ON ((sm.msglangid = spt.number) AND (spt.type = 'LNG'))";
                bool hasCondition = false;

                // The registry value is pasted unchanged into NOT IN, so the query only parses if
                // it is a comma-separated list of numbers.
                if ( nonAlertableErrors != string.Empty )
                {
                    query += " WHERE (sm.error NOT IN (";
                    query += nonAlertableErrors;
                    query += "))";
                    hasCondition = true;
                }

                if ( ErrorNumber != -1 )
                {
                    // hasCondition picks WHERE for the first filter and AND for the rest, e.g.
                    // ErrorNumber 50005 with severities {10,16} gives WHERE (error=50005) AND
                    // (severity IN (10,16)).
                    query += hasCondition ? " AND " : " WHERE ";
                    query += string.Format( " (error={0})", ErrorNumber.ToString() );
                    hasCondition = true;
                }

                if ( Severity.Length > 0 )
                {
                    query += hasCondition ? " AND " : " WHERE ";
                    query += " (severity IN (";
                    for ( int i = 0; i < Severity.Length; i++ )
                    {
                        query += Severity[i].ToString();
                        if ( i != Severity.Length - 1 )
                            query += ",";
                    }
                    query += "))";
                    hasCondition = true;
                }

                if ( MessageContans != string.Empty )
                {
                    query += hasCondition ? " AND " : " WHERE ";
                    // Both the description and the search text are uppercased, which makes the
                    // LIKE match case-insensitive; quotes in the text go through
                    // TextFieldsReplaceQuotes.
                    query += "(upper(description) LIKE '%";
                    query += ScriptFormat.TextFieldsReplaceQuotes( MessageContans.ToUpper() );
                    query += "%')";
                    hasCondition = true;
                }

                if ( LoggedOnly )
                {
                    query += hasCondition ? " AND " : " WHERE ";
                    // Same rule as the logged column: bit 128 of dlevel set, or severity above 18.
                    query += "((dlevel & 128 = 128) OR (severity > 18))";
                    hasCondition = true;
                }

                if ( UserOnly )
                {
                    query += hasCondition ? " AND " : " WHERE ";
                    query += "(error > 50000)";
                    hasCondition = true;
                }

                SqlCommand command = con.CreateCommand();
                command.CommandText = query;
                SqlDataAdapter adapter = new SqlDataAdapter( command );
                DataTable table = new DataTable();
                // Fill runs the built query on the connection opened above.
                adapter.Fill( table );

                DisconnectFromServer();
                return table;
            }
            catch ( Exception ex )
            {
                WriteLog( GetMessage( "Unsuccessful" ), SeverityLevels.Error );
                WriteLog( ex.Message, SeverityLevels.Error );
                if ( connected )
                    DisconnectFromServer();
                throw;
            }
        }

        /// <summary>
        /// Reads the major version through ShareProperties built on the connection, and only while
        /// the field is still zero.
        /// </summary>
        private void GetServerVersion()
        {
            if ( m_ServerVersion == 0 )
            {
                ShareProperties properties = new ShareProperties( con );
                m_ServerVersion = properties.MajorVersion;
            }
        }

        /// <summary>
        /// Drops the message for one number and language through msdb.dbo.sp_sem_drop_message,
        /// logging the number and language first.
        /// </summary>
        public void DeleteMessage( int ErrorMessage, string Language )
        {
            bool connected = false;
            try
            {
                string logText = GetMessage( "DeletingMessage" ) + " " + ErrorMessage.ToString() + " " + Language;
                WriteLog( logText, SeverityLevels.Information );

                ConnectToServer();
                connected = true;

                string command = "EXEC msdb.dbo.sp_sem_drop_message " + ErrorMessage.ToString() + ", '" + ScriptFormat.TextFieldsReplaceQuotes( Language ) + "'";
                ADOHelper.ExecuteNonQuery( con, command );

                DisconnectFromServer();
            }
            catch ( Exception ex )
            {
                if ( connected )
                    DisconnectFromServer();
                WriteLog( ex.Message, SeverityLevels.Error );
                throw;
            }
        }

        /// <summary>
        /// Expects an open connection. On any major version other than 9 it only sets WITH_LOG
        /// through sp_altermessage.
        /// </summary>
        public static void ChangeLoggingForServer2005( SqlConnection connection, int ErrorNumber, bool Logged )
        {
            if ( ADOHelper.ServerMajorVersion( connection ) != 9 )
            {
                string command = string.Format( "sp_altermessage {0}, 'WITH_LOG', '{1}'", ErrorNumber.ToString(), Logged ? "true" : "false" );
                ADOHelper.ExecuteNonQuery( connection, command );
                return;
            }

            // On version 9 it reads the English row for the number; if its dlevel bit 128 differs
            // from Logged, that English text is re-added with the same severity, Replace set and
            // the new Logged value. Without an English row nothing changes.
            string query = "SELECT severity, message_language_name = ISNULL(spt.name, N'(unknown)'), cast((CASE WHEN (dlevel >= 128) THEN 1 ELSE 0 END) as bit) logged, cast((CASE WHEN (error > 50000) THEN 1 ELSE 0 END) as bit) usermessage, description, cast((CASE WHEN (dlevel >= 128) THEN 1 ELSE 0 END) as bit) loggedFlag FROM   master.dbo.sysmessages sm LEFT OUTER JOIN master.dbo.spt_values spt ON ((sm.msglangid = spt.number) AND (spt.type = 'LNG')) ";
            query += string.Format( "WHERE (error={0}) and (spt.name='{1}')", ErrorNumber.ToString(), DEFAULT_LANGUAGE );

            SqlDataReader reader = null;
            try
            {
                reader = ADOHelper.ExecuteReader( connection, query );
                if ( reader.Read() )
                {
                    // Indexes follow the SELECT list: 0 is severity, 4 is description and 5 is
                    // loggedFlag.
                    int severity = Convert.ToInt32( reader.GetValue( 0 ) );
                    string description = reader.GetString( 4 );
                    bool loggedFlag = reader.GetBoolean( 5 );
                    // The reader is closed before m_AddNewMessage runs new commands on the same
                    // connection, since an open reader blocks further commands on it.
                    reader.Close();

                    if ( loggedFlag != Logged )
                        m_AddNewMessage( connection, ErrorNumber, severity, description, DEFAULT_LANGUAGE, Logged, true );
                }
            }
            catch ( Exception )
            {
                if ( reader != null )
                    reader.Close();
                throw;
            }
        }

        /// <summary>
        /// Looks up a log text by key in the ErrorMessageSearchLog resource.
        /// </summary>
        private string GetMessage( string key )
        {
            return Settings.Resource.ErrorMessageSearchLog.GetResString( key );
        }

        /// <summary>
        /// Writes to the shared logger under the ErrorMessageSearch unit name.
        /// </summary>
        private void WriteLog( string message, SeverityLevels level )
        {
            Settings.Logger.Write( message, level, Settings.ErrorMessageSearchUnitName );
        }

        /// <summary>
        /// Every public operation opens the connection through this helper and closes it through
        /// DisconnectFromServer.
        /// </summary>
        private void ConnectToServer()
        {
            ADOHelper.Connect( con );
        }

        private void DisconnectFromServer()
        {
            ADOHelper.Disconnect( con );
        }
    }
}
