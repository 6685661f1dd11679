/*
 * Carries the settings for one database connection as public fields, and builds a delimited
 * qualified name from the server, the database or alias, and the schema.
 */
using System;

namespace Quest.Compare.Schema.Common.PlInterfaces
{
    /// <summary>
    /// Structure of connect option
    /// </summary>
    public struct ConnectionOptions
    {
        public string DataSource;
        public string Login;
        public string Password;
        public string CurrentDB;
        public string CurrentSchema;
        public bool WinAuth;
        public string Protocol;
        public string Port;
        public int Timeout;
        public string Security;
        public string SupplyHostname;
        public string SupplyLogin;
        public string SupplyPassword;
        public string SupplyPort;
        public bool IsFake;
        public string Path;
        public bool ConnectByDBAlias;
        public string DBAlias;
        public bool NotExists;

        /// <summary>
        /// Returns empty when NotExists is set or CurrentSchema is null or empty; otherwise the
        /// untrimmed schema is prefixed, and only the prefixes are trimmed.
        /// </summary>
        public string GetFullDef(string sDelimiter)
        {
            if (NotExists) return string.Empty;

            string sFullDef = string.Empty;

            if (CurrentSchema != null && CurrentSchema != string.Empty)
            {
                sFullDef = CurrentSchema;

                // An alias takes the place of both the database and the data source; the alias is
                // used only when ConnectByDBAlias is set and DBAlias is not blank.
                if (ConnectByDBAlias
                    && DBAlias != null
                    && DBAlias.Trim() != string.Empty)
                {
                    sFullDef = DBAlias.Trim() + sDelimiter + sFullDef;
                }
                else if (CurrentDB != null && CurrentDB.Trim() != string.Empty)
                {
                    // With delimiter ".", DataSource "srv", CurrentDB " hr " and CurrentSchema
                    // "dbo", the result is "srv.hr.dbo"; DataSource is added only when a database
                    // name is present.
                    sFullDef = CurrentDB.Trim() + sDelimiter + sFullDef;

                    if (DataSource != null && DataSource.Trim() != string.Empty)
                    {
                        sFullDef = DataSource.Trim() + sDelimiter + sFullDef;
                    }
                }
            }

            return sFullDef;
        }
    }
}
