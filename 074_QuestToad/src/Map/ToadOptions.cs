/*
 * Flat record of decoded license options: one boolean per edition or module for MySQL, SQL Server,
 * DB2 LUW and z/OS, Oracle, Analyst and Sybase, plus seat and server counts. As a struct it is
 * copied on assignment, so editing a copy leaves the caller's value unchanged, and every field
 * starts false or zero.
 */
namespace Quest.Toad.Map
{
    public struct ToadOptions
    {
        public int LicenseVersion;
        /// <summary>
        /// The seat count pairs with this flag, but nothing here ties the two together or limits
        /// the count's range.
        /// </summary>
        public bool MySQLLicensedBySeats;
        public int MySQLNoOfSeatsLicensed;
        /// <summary>
        /// A single override flag shared by all platforms, not one per platform.
        /// </summary>
        public bool TrialLimitOverRide;
        public bool MySQLFreeware;
        public bool MySQLTrial;
        public bool MySQLCore;
        public bool MySQLDebugger;
        public bool MySQLDBA;
        public bool MySQLKXGen;
        public bool MySQLKSPlSql;
        public bool MySQLXpertTuning;
        public bool MySQLTheWorks;
        /// <summary>
        /// CloudDBFreeware is the only cloud field.
        /// </summary>
        public bool CloudDBFreeware;
        public bool SqlServerLicensedBySeats;
        public int SqlServerNoOfSeatsLicensed;
        public bool SqlServerFreeware;
        public bool SqlServerCore;
        public bool SqlServerTrial;
        public bool SqlServerDebugger;
        public bool SqlServerDBA;
        public bool SqlServerKXGen;
        public bool SqlServerKSPlSql;
        public bool SqlServerXpertTunig;
        public bool SqlServerTheWorks;
        /// <summary>
        /// DB2LUW, DB2ZOS and DB2iSeries are family flags, kept apart from the per-edition DB2
        /// flags that follow.
        /// </summary>
        public bool DB2LUW;
        public bool DB2ZOS;
        public bool DB2iSeries;
        public bool DB2LicensedBySeats;
        public int DB2NoOfSeatsLicensed;
        public bool DB2LUWFreeware;
        public bool DB2LUWFreewarePlusSupport;
        public bool DB2ZOSFreeware;
        public bool DB2Trial;
        public bool DB2LUWAnalyst;
        public bool DB2LUWCore;
        public bool Db2LuwPro;
        public bool Db2LuwDba;
        public bool DB2LUWXpert;
        public bool DB2LUWSQLAnalysis;
        public bool DB2LUWSuite;
        public bool DB2ZOSAnalyst;
        public bool DB2ZOSCore;
        public bool DB2ZOSPro;
        public bool Db2ZOSDba;
        public bool DB2ZOSXpert;
        public bool DB2ZOSSuite;
        public bool DB2ZOSTuning;
        public bool DB2LUWLogreader;
        /// <summary>
        /// DB2 alone has both a seats pair and a servers pair.
        /// </summary>
        public bool DB2LicensedByServers;
        public int DB2NoOfServersLicensed;
        public bool OracleLicensedBySeats;
        public int OracleNoOfSeatsLicensed;
        public bool OracleFreeware;
        public bool OracleCore;
        public bool OracleTrial;
        public bool OracleDebugger;
        public bool OracleDBA;
        public bool OracleKXGen;
        public bool OracleKSPlSql;
        public bool OracleXpertTunig;
        public bool OracleTheWorks;
        /// <summary>
        /// Analyst has a seat count but no matching LicensedBySeats flag.
        /// </summary>
        public int AnalystNoOfSeatsLicensed;
        public bool AnalystFreeware;
        public bool AnalystCore;
        public bool AnalystProfessional;
        public bool AnalystPremium;
        public bool AnalystAnalytics;
        public bool AnalystMySQLCore;
        public bool AnalystSQLServerCore;
        public bool AnalystDB2LUWCore;
        public bool AnalystDB2ZOSCore;
        public bool AnalystOracleCore;
        public bool AnalystOdbcCore;
        public bool AnalystTrial;
        public bool AnalystSybaseCore;
        /// <summary>
        /// The Sybase fields have no seat count or LicensedBySeats flag.
        /// </summary>
        public bool SybaseASE;
        public bool SybaseIQ;
        public bool SybaseAnywhere;
        public bool SybaseCore;
        public bool SybaseXpert;
        public bool SybaseDBA;
        public bool SybaseDebugger;
        public bool SybaseFreeware;
        public bool SybaseTrial;
    }
}
