/*
 * Represents a DB2 server for the comparison engine. The constructor creates a CNSDB2Connection,
 * and ScriptUseDatabase later checks that connection's server OS. Script helpers produce the
 * schema switch, double-quoted identifiers, a comment header and the transaction statements.
 * HasDatabaseConcept is false, so the current database name is used as a schema. Databases are
 * created as CNSDB2Database, and only the DB2 provider's DB2Exception counts as a server-specific
 * error.
 */
using System;
using Quest.DataCompare.PL;
using Quest.DataCompare.PLDB2;
using System.Text;
using Quest.DataCompare.PL.DataCompareOptions;

using SQLObject = Quest.DataCompare.PL.Enumerators.SQLObject;
using ServerType = Quest.DataCompare.PL.Enumerators.ServerType;

namespace Quest.DataCompare.PLDB2
{
    /// <summary>
    /// Summary description for Server.
    /// </summary>
	public class ServerDB2: Quest.DataCompare.PL.Server
    {
        public ServerDB2()
        {
            m_ioConnection=new CNSDB2Connection();
        }

        public override string ScriptUseDatabase()
        {
            StringBuilder sScript = new StringBuilder();
            // The current database name is used as the schema. For example, MY"S becomes SET
            // SCHEMA "MY""S"; once Quote doubles the embedded quote.
            sScript.Append("SET SCHEMA " + Quote(Connection.Parameters.CurrentDB) + ";");

            CNSDB2Connection cnsDB2Connection = m_ioConnection as CNSDB2Connection;
            if (cnsDB2Connection != null)
            {
                // On z/OS the same name is also set as the SQLID, written as a string literal with
                // single quotes doubled. A null name becomes an empty literal.
                if (cnsDB2Connection.ServerOSType == ServerOS.zOS)
                {
                    sScript.Append(System.Environment.NewLine);
                    sScript.Append("SET CURRENT SQLID = '" + (Connection.Parameters.CurrentDB ?? string.Empty).Replace("'", "''")
                        + "';");
                }
            }
            return sScript.ToString();
        }

        public override string Quote(string name)
        {
            // A null name gives an empty string, not a pair of quotes. Otherwise ab"c becomes
            // "ab""c".
            if (name == null)
            {
                return string.Empty;
            }
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Fills the three caption templates with the local time, the target database and data
        /// source, and the target, source and source server names. It then wraps them in a block
        /// comment followed by two blank lines. SyncOptions and isUsedByGenerateDataScript are not
        /// read.
        /// </summary>
        public override string ScriptHeader(string SourceServerName, SynchOptions SyncOptions, string TargetDB,string SourceDB, bool isUsedByGenerateDataScript)
        {
            string sCaption_1 = ScriptCaption_1;
            string sCaption_2,sCaption_3;
            

            sCaption_1=string.Format(sCaption_1, DateTime.Now.ToString()) ;
            sCaption_2=string.Format(ScriptCaption_2, TargetDB + " " + PL_on + " " + Connection.Parameters.DataSource);
            sCaption_3=string.Format(ScriptCaption_3_DB2, TargetDB, SourceDB, SourceServerName);

            StringBuilder sScript = new StringBuilder("/*" + System.Environment.NewLine + sCaption_1);
            sScript.Append(System.Environment.NewLine + sCaption_2);
            sScript.Append(System.Environment.NewLine + sCaption_3);
            sScript.Append(System.Environment.NewLine + "*/");
            sScript.Append(System.Environment.NewLine);
            sScript.Append(System.Environment.NewLine);           
            return sScript.ToString();
        }

        public override string BeginTranStatement
        {
            // No explicit begin statement is emitted; generated scripts only end work with the
            // COMMIT below.
            get { return "";}
        }

        public override string CommitStatement
        {
            get { return "COMMIT;"; }
        }

        public override bool HasDatabaseConcept
        {
            get
            {
                return false;
            }
        }

        protected override Database newDbObject()     
        {
            return new CNSDB2Database();
        }

        public override ServerType ServerType
        {
            get { return ServerType.DB2; }
        }

        public override bool IsSpecificSqlException(Exception e)
        {
            return e is IBM.Data.DB2.DB2Exception;
        }
    }
}
