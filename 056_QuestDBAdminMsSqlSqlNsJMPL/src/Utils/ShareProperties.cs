/*
 * Reads facts about the server once, in the constructor. Between ADOHelper.Connect and Disconnect
 * it fetches a version text, the major version number and the server name, logging as it goes, and
 * then exposes them read-only. ServerVersion can also be called on its own with a connection that
 * is already open.
 */
using System;
using System.Data.SqlClient;
using System.Data.SqlClient;
using System.Xml.Serialization;
using Quest.DBAdmin.Common.Sys;
using Quest.JobManagement;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.Resources;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils
{
	public class ShareProperties
	{
		
		#region Public Members
        private string serverName;
        public string ServerName
        {
            get { return serverName; }
        }
        private string m_productVersion = string.Empty;


        #endregion
        #region Private members
        private int m_majorVersion;
        #endregion

        #region Constructor
        public ShareProperties(SqlConnection server)
		{
			// Initialize all read-only properties
			LoadParams(server);
		}
        #endregion
        #region Public Properties
        public string ProductVersion
        {
            get { return m_productVersion; }
        }

        public int MajorVersion
        {
            get { return m_majorVersion; }
        }
        #endregion

        #region MethodsPrivate
        private void LoadParams(SqlConnection con)
        {
            // All three queries below run through con, so it is connected first and disconnected
            // only after the last one.
            ADOHelper.Connect(con);
            Settings.Logger.Write(ProjectStringsLog.LogLoad + " SQL Server version.", SeverityLevels.Information, Settings.SharePropertiesUnitName);

            m_productVersion = ServerVersion(con);

            Settings.Logger.Write(Settings.Resource.OperatorPropertiesLog.GetResString("ReadingMajorVersionProperty"), SeverityLevels.Information, Settings.SharePropertiesUnitName);
            m_majorVersion = ADOHelper.ServerMajorVersion(con);
            serverName = ADOHelper.GetServerName(con);
            ADOHelper.Disconnect(con);

        }

        public static string ServerVersion(SqlConnection con)
        {
            string retVal = "";
            try
            {
                SqlCommand Command = con.CreateCommand();
                Command.CommandText = "SELECT @@version";
                string RetValue = (string)Command.ExecuteScalar();

                string productLevel = ADOHelper.GetProductLevel(con);
                string[] spl = RetValue.Split(new Char[] { '\n', '\t' });
                // For example, with a first line 'A - 1.2.3 (B)' and product level 'L', the text
                // after '- ' is '1.2.3 (B)', cutting before '(' gives '1.2.3 ', and the result is
                // 'v1.2.3 (L)'.
                spl[0] = spl[0].Substring(spl[0].IndexOf("- ") + 2);
                productLevel = "(" + productLevel + ")";
                retVal = "v" + (spl[0].Substring(0, spl[0].IndexOf("(")) +productLevel).Trim();
            }
            catch (Exception E)
            {
                // Any failure, such as a line with no '(' that makes Substring throw, is logged
                // and leaves the empty result.
                Settings.Logger.Write(E.Message, SeverityLevels.Error, Settings.SharePropertiesUnitName);
            }
            return retVal;
        }
        #endregion
    }
}
