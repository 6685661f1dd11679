/*
 * Decides whether a numbered product feature is enabled by mapping it to the edition flags held in
 * MapValidation.CurrToadOptions. Check compares the integer with ToadFunction values and combines
 * the matching flags with || and &&, plus MapValidation helpers and AnalystSettings values for a
 * few cases; any value with no case yields false. CheckMap is the gated entry point: on its first
 * call it tries to build the single private MapManager instance and, when that succeeds, forwards
 * to Check. Check itself does not touch the instance, so it depends only on static state and can
 * also be called directly.
 */
using System;
using System.Security;
using Quest.Toad.Notification;

namespace Quest.Toad.Map
{
	/// <summary>
	/// A class to manage which menu items are on and which are off based
	/// on the editions of the product.  Each function should be tied to
	/// a feature present or absent in a certain edition of the product.
	/// </summary>
	public sealed class MapManager
	{
		/// <summary>
		/// Set once by CheckMap; if construction threw it stays null, and every later CheckMap call
		/// then returns false.
		/// </summary>
		private static MapManager instance;
		/// <summary>
		/// Records that construction has been attempted. It is set before the attempt, so a failure
		/// is reported once and never retried.
		/// </summary>
		private static bool loaded;

		/// <summary>
		/// Creates a new MapManager object.
		/// </summary>
		private MapManager()
		{
		}

		/// <summary>
		/// Checks to see if a function should be enabled or disabled based
		/// on the mapped information.
		/// </summary>
		/// <param name="function">The integer value of the ToadFunction to
		/// check for.
		/// </param>
		/// <returns>
		/// True if the function is mapped or if no enabling/disabling
		/// should be done, otherwise false.
		/// </returns>
		public static bool Check(int function)
		{

			// Every case below overwrites this value, and the default branch sets false again, so
			// unknown values come out disabled.
			bool retVal = false;

			// The argument is compared with ToadFunction values cast to int, so any integer is
			// accepted; one with no case, including an unlisted enum value, falls to default.
			switch (function)
			{
					#region MySQL menu items

				// Connecting needs any one of the three MySQL editions. Each later MySQL feature
				// tests a single flag of its own, so a freeware or trial holder can connect but
				// gets none of those features unless that flag is also set.
				case (int)ToadFunction.ConnectToMySql:
					retVal = MapValidation.CurrToadOptions.MySQLFreeware ||
							 MapValidation.CurrToadOptions.MySQLTrial ||
							 MapValidation.CurrToadOptions.MySQLCore;
					break;
				case (int)ToadFunction.BuildScripts:
					retVal = MapValidation.CurrToadOptions.MySQLCore;
					break;
				case (int)ToadFunction.DebugProjects:
					retVal = MapValidation.CurrToadOptions.MySQLDebugger;
					break;
				case (int)ToadFunction.Solutions:
					retVal = MapValidation.CurrToadOptions.MySQLDBA;
					break;
				case (int)ToadFunction.KeyXGen:
					retVal = MapValidation.CurrToadOptions.MySQLKXGen;
					break;
				case (int)ToadFunction.KSPlSql:
					retVal = MapValidation.CurrToadOptions.MySQLKSPlSql;
					break;
				case (int)ToadFunction.Tuning:
					retVal = MapValidation.CurrToadOptions.MySQLXpertTuning;
					break;
				case (int)ToadFunction.AnalyzeTheWorks:
					retVal = MapValidation.CurrToadOptions.MySQLTheWorks;
					break;
					#endregion

					#region SQLServer menu items

					// Same pattern as MySQL: any of the three SQL Server edition flags allows
					// connecting, and each later feature depends on one flag alone.
					case (int)ToadFunction.ConnectToSqlServer:
					retVal = MapValidation.CurrToadOptions.SqlServerFreeware ||
							 MapValidation.CurrToadOptions.SqlServerTrial ||
							 MapValidation.CurrToadOptions.SqlServerCore;
					break;
				case (int)ToadFunction.SqlServerBuildScripts:
					retVal = MapValidation.CurrToadOptions.SqlServerCore;
					break;
				case (int)ToadFunction.SqlServerDebugProjects:
					retVal = MapValidation.CurrToadOptions.SqlServerDebugger;
					break;
				case (int)ToadFunction.SqlServerSolutions:
					retVal = MapValidation.CurrToadOptions.SqlServerDBA;
					break;
				case (int)ToadFunction.SqlServerKeyXGen:
					retVal = MapValidation.CurrToadOptions.SqlServerKXGen;
					break;
				case (int)ToadFunction.SqlServerKSPlSql:
					retVal = MapValidation.CurrToadOptions.SqlServerKSPlSql;
					break;
				case (int)ToadFunction.SqlServerTuning:
					retVal = MapValidation.CurrToadOptions.SqlServerXpertTunig;
					break;
				case (int)ToadFunction.SqlServerAnalyzeTheWorks:
					retVal = MapValidation.CurrToadOptions.SqlServerTheWorks;
					break;
					#endregion

					#region DB2 menu items

                // The || chain stops at the first true term, so isDB2FullTrialKey is only called
                // when neither freeware flag is set. A true result from it allows LUW connecting
                // even when no DB2 edition flag is set.
                case (int)ToadFunction.ConnectToDB2LUW:
                    retVal = MapValidation.CurrToadOptions.DB2LUWFreeware ||
                             MapValidation.CurrToadOptions.DB2LUWFreewarePlusSupport ||
                             MapValidation.isDB2FullTrialKey() ||
                             MapValidation.CurrToadOptions.DB2LUWCore ||
                             MapValidation.CurrToadOptions.Db2LuwPro ||
                             MapValidation.CurrToadOptions.DB2LUWXpert ||
                             MapValidation.CurrToadOptions.DB2LUWSuite;
                    break;

				// Mirrors the LUW case but has no freeware-plus-support term, so that flag alone
				// allows LUW connecting but not ZOS connecting.
				case (int)ToadFunction.ConnectToDB2ZOS:
                    retVal = MapValidation.CurrToadOptions.DB2ZOSFreeware ||
                        MapValidation.isDB2FullTrialKey() ||
                        MapValidation.CurrToadOptions.DB2ZOSCore ||
                        MapValidation.CurrToadOptions.DB2ZOSPro ||
                        MapValidation.CurrToadOptions.DB2ZOSXpert ||
                        MapValidation.CurrToadOptions.DB2ZOSSuite;
					break;

                // Backup here is granted only by the freeware flags; a Core, Pro, Xpert or Suite
                // holder without them gets false.
                case (int)ToadFunction.DB2LUWBackup:
                    retVal = MapValidation.CurrToadOptions.DB2LUWFreeware ||
                             MapValidation.CurrToadOptions.DB2LUWFreewarePlusSupport;
                    break;

                case (int)ToadFunction.DB2ZOSBackup:
                    retVal = MapValidation.CurrToadOptions.DB2ZOSFreeware;
                    break;

                case (int)ToadFunction.DB2LUWBuildScripts:
                    retVal = MapValidation.CurrToadOptions.DB2LUWCore;
                    break;

                case (int)ToadFunction.DB2ZOSBuildScripts:
                    retVal = MapValidation.CurrToadOptions.DB2ZOSCore;
                    break;

                // Debugging needs Pro, Xpert or Suite, or the full trial key; Core alone is not
                // enough, unlike the build-scripts cases just above.
                case (int)ToadFunction.DB2LUWDebugProjects:
                    retVal = MapValidation.CurrToadOptions.Db2LuwPro ||
                             MapValidation.isDB2FullTrialKey() ||
                             MapValidation.CurrToadOptions.DB2LUWXpert ||
                             MapValidation.CurrToadOptions.DB2LUWSuite;
                    break;

                case (int)ToadFunction.DB2ZOSDebugProjects:
					retVal = MapValidation.CurrToadOptions.DB2ZOSPro ||
						MapValidation.isDB2FullTrialKey() ||
						MapValidation.CurrToadOptions.DB2ZOSXpert ||
						MapValidation.CurrToadOptions.DB2ZOSSuite;
					break;

                // Solutions narrow further to Xpert, Suite or the full trial key, so a Pro holder
                // can debug but cannot reach solutions.
                case (int)ToadFunction.DB2LUWSolutions:
                    retVal = MapValidation.CurrToadOptions.DB2LUWXpert ||
                             MapValidation.isDB2FullTrialKey() ||
                             MapValidation.CurrToadOptions.DB2LUWSuite;
                    break;

                case (int)ToadFunction.DB2ZOSSolutions:
                    retVal = MapValidation.CurrToadOptions.DB2ZOSXpert ||
                             MapValidation.isDB2FullTrialKey() ||
                             MapValidation.CurrToadOptions.DB2ZOSSuite;
                    break;

                case (int)ToadFunction.DB2LUWAnalyzeWorks:
                    retVal = MapValidation.CurrToadOptions.DB2LUWSQLAnalysis ||
                             MapValidation.isDB2FullTrialKey();
                    break;

                // The flags that count depend on LicenseVersion: from 3 up only the Dba flags
                // count, and below 3 only Pro, Xpert or Suite count. For example, version 3 with
                // Db2LuwDba set gives true, while version 2 with only Db2LuwDba set gives false.
                case (int)ToadFunction.DB2Xpert:
                    retVal = (MapValidation.CurrToadOptions.LicenseVersion >= 3 &&
                             (MapValidation.CurrToadOptions.Db2ZOSDba || MapValidation.CurrToadOptions.Db2LuwDba)) ||
                             (MapValidation.CurrToadOptions.LicenseVersion < 3 &&
                             (MapValidation.CurrToadOptions.Db2LuwPro || MapValidation.CurrToadOptions.DB2ZOSPro ||
                             MapValidation.CurrToadOptions.DB2LUWXpert || MapValidation.CurrToadOptions.DB2ZOSXpert ||
                             MapValidation.CurrToadOptions.DB2LUWSuite || MapValidation.CurrToadOptions.DB2ZOSSuite));
                    break;
                // Tuning uses the Dba flag for its platform or the full trial key, with no
                // LicenseVersion check.
                case (int)ToadFunction.DB2LUWTuning:
					retVal = MapValidation.CurrToadOptions.Db2LuwDba || MapValidation.isDB2FullTrialKey();
					break;

                case (int)ToadFunction.DB2ZOSTuning:
					retVal = MapValidation.CurrToadOptions.Db2ZOSDba || MapValidation.isDB2FullTrialKey();
					break;
					#endregion

					#region Oracle menu items

				// Oracle follows the MySQL and SQL Server layout: three edition flags for
				// connecting, then one flag per feature.
				case (int)ToadFunction.ConnectToOracle:
					retVal = MapValidation.CurrToadOptions.OracleFreeware ||
							 MapValidation.CurrToadOptions.OracleTrial ||
							 MapValidation.CurrToadOptions.OracleCore;
					break;
				case (int)ToadFunction.OracleBuildScripts:
					retVal = MapValidation.CurrToadOptions.OracleCore;
					break;
				case (int)ToadFunction.OracleDebugProjects:
					retVal = MapValidation.CurrToadOptions.OracleDebugger;
					break;
				case (int)ToadFunction.OracleSolutions:
					retVal = MapValidation.CurrToadOptions.OracleDBA;
					break;
				case (int)ToadFunction.OracleKeyXGen:
					retVal = MapValidation.CurrToadOptions.OracleKXGen;
					break;
				case (int)ToadFunction.OracleKSPlSql:
					retVal = MapValidation.CurrToadOptions.OracleKSPlSql;
					break;
				case (int)ToadFunction.OracleTuning:
					retVal = MapValidation.CurrToadOptions.OracleXpertTunig;
					break;
				case (int)ToadFunction.OracleAnalyzeTheWorks:
					retVal = MapValidation.CurrToadOptions.OracleTheWorks;
					break;
					#endregion

				// Either Analyst flag enables the analyst itself; the two cases after it also
				// require the matching AnalystSettings value.
				case (int)ToadFunction.ProjectAnalyst:
					retVal = MapValidation.CurrToadOptions.AnalystCore ||
						MapValidation.CurrToadOptions.AnalystFreeware;
					break;

				// Once an Analyst flag is set, AnalystSettings.Instance is read on every call, so
				// a change to UseGrouping shows up on the next check. With neither flag set, the
				// && stops before the settings are touched.
				case (int)ToadFunction.ProjectAnalystProjectExplorerGrouping:
					retVal = (MapValidation.CurrToadOptions.AnalystCore ||
						MapValidation.CurrToadOptions.AnalystFreeware) &&
						Quest.Toad.Settings.AnalystSettings.Instance.UseGrouping;
					break;
				case (int)ToadFunction.ProjectAnalystWizardbar:
					retVal = (MapValidation.CurrToadOptions.AnalystCore ||
						MapValidation.CurrToadOptions.AnalystFreeware) &&
						Quest.Toad.Settings.AnalystSettings.Instance.UseWizardbar;
					break;
                // Enabled whatever the edition flags say.
                case (int)ToadFunction.EFNBackup:
                    retVal = true;
					break;

				case (int)ToadFunction.SybaseDebugProjects:
					retVal = MapValidation.CurrToadOptions.SybaseDebugger;
					break;
				
                case (int)ToadFunction.SybaseXpertSolution:
					retVal = MapValidation.CurrToadOptions.SybaseXpert;
					break;

				// The result is exactly what IsAppReadOnly returns, so Backup is enabled only when
				// that call is true.
				case (int)ToadFunction.Backup:
					retVal = MapValidation.IsAppReadOnly();
					break;

				// Enabled unconditionally, unlike Backup just above.
				case (int)ToadFunction.Restore:
					retVal = true;
					break;

                // This case and the SqlServerKxSolutions case below test the same ten terms, so
                // they always agree; editing one without the other would make them differ.
                case (int)ToadFunction.OracleKxSolutions:
					retVal = MapValidation.CurrToadOptions.MySQLCore  ||
						MapValidation.CurrToadOptions.SqlServerCore ||
						MapValidation.CurrToadOptions.SybaseCore ||
						MapValidation.CurrToadOptions.OracleCore ||
						MapValidation.isDB2FullTrialKey()  ||
						MapValidation.CurrToadOptions.AnalystCore ||
						MapValidation.CurrToadOptions.Db2LuwPro ||
						MapValidation.CurrToadOptions.DB2ZOSPro ||
						MapValidation.CurrToadOptions.DB2LUWCore ||
						MapValidation.CurrToadOptions.DB2ZOSCore;
					break;

                case (int)ToadFunction.SqlServerKxSolutions:
                    retVal = MapValidation.CurrToadOptions.MySQLCore  ||
						MapValidation.CurrToadOptions.SqlServerCore ||
						MapValidation.CurrToadOptions.SybaseCore ||
						MapValidation.CurrToadOptions.OracleCore ||
						MapValidation.isDB2FullTrialKey()  ||
						MapValidation.CurrToadOptions.AnalystCore ||
						MapValidation.CurrToadOptions.Db2LuwPro ||
						MapValidation.CurrToadOptions.DB2ZOSPro ||
						MapValidation.CurrToadOptions.DB2LUWCore ||
						MapValidation.CurrToadOptions.DB2ZOSCore;
					break;

                // A narrower set: only the MySQL, SQL Server or Oracle Core flags, with no DB2,
                // Sybase or Analyst term.
                case (int)ToadFunction.SybaseKxSolutions:
                    retVal = MapValidation.CurrToadOptions.MySQLCore ||
						MapValidation.CurrToadOptions.SqlServerCore ||
						MapValidation.CurrToadOptions.OracleCore;
					break;

                // Adds SybaseDBA to the core list but leaves out SybaseCore and AnalystCore, so an
                // Analyst Core holder with no other flag gets false here.
                case (int)ToadFunction.Db2KxSsolutions:
                    retVal = MapValidation.CurrToadOptions.SybaseDBA ||
                        MapValidation.CurrToadOptions.MySQLCore ||
						MapValidation.CurrToadOptions.SqlServerCore ||
						MapValidation.CurrToadOptions.OracleCore ||
						MapValidation.isDB2FullTrialKey()  ||
						MapValidation.CurrToadOptions.Db2LuwPro ||
						MapValidation.CurrToadOptions.DB2ZOSPro ||
						MapValidation.CurrToadOptions.DB2LUWCore ||
						MapValidation.CurrToadOptions.DB2ZOSCore;
					break;

				// True unless SybaseIQ is set and none of the other terms is. For example,
				// SybaseIQ alone gives !(true) = false, and SybaseIQ with OracleCore gives true.
				// With SybaseIQ clear the result is true whatever else is set, even when no flag
				// is set at all.
				case (int)ToadFunction.AnalystKxSolutions:
					retVal = !(MapValidation.CurrToadOptions.SybaseIQ &&
						!MapValidation.CurrToadOptions.MySQLCore  &&
						!MapValidation.CurrToadOptions.SqlServerCore &&
						!MapValidation.CurrToadOptions.OracleCore &&
						!MapValidation.CurrToadOptions.AnalystCore &&
						!MapValidation.isDB2FullTrialKey()  &&
						!MapValidation.CurrToadOptions.Db2LuwPro &&
						!MapValidation.CurrToadOptions.DB2ZOSPro &&
						!MapValidation.CurrToadOptions.DB2LUWCore &&
						!MapValidation.CurrToadOptions.DB2ZOSCore);
					break;

				case (int)ToadFunction.ProTools:
					retVal = MapValidation.CurrToadOptions.AnalystProfessional;
					break;

				case (int)ToadFunction.SecurityTools:
					retVal = MapValidation.CurrToadOptions.AnalystPremium;
					break;

				// Mixes the MySQL and Oracle DBA flags with the SQL Server Core flag and SybaseIQ;
				// any single term is enough.
				case (int)ToadFunction.NewXpert:
					retVal = (MapValidation.CurrToadOptions.AnalystCore ||
							MapValidation.CurrToadOptions.MySQLDBA ||
							MapValidation.CurrToadOptions.SqlServerCore ||
							MapValidation.CurrToadOptions.OracleDBA ||
							MapValidation.isDB2FullTrialKey() ||
							MapValidation.CurrToadOptions.Db2LuwPro ||
							MapValidation.CurrToadOptions.DB2ZOSPro ||
							MapValidation.CurrToadOptions.SybaseIQ);
					break;

				// The DBA flag of any listed platform, or the DB2 full trial key, enables the DBA
				// features.
				case (int)ToadFunction.DbaFeatures:
					retVal = MapValidation.CurrToadOptions.MySQLDBA ||
						MapValidation.CurrToadOptions.SqlServerDBA ||
						MapValidation.CurrToadOptions.OracleDBA ||
						MapValidation.isDB2FullTrialKey() ||
						MapValidation.CurrToadOptions.Db2LuwDba ||
						MapValidation.CurrToadOptions.Db2ZOSDba ||
						MapValidation.CurrToadOptions.SybaseDBA;
					break;

				case (int)ToadFunction.AnalystFreeware:
					retVal = MapValidation.CurrToadOptions.AnalystFreeware;
					break;

				// One of the listed flags must be set and the Analyst freeware flag must be clear.
				// For example, OracleCore set with AnalystFreeware also set gives true && false =
				// false.
				case (int)ToadFunction.CommercialFeatures:
					retVal = (MapValidation.CurrToadOptions.MySQLCore ||
						MapValidation.CurrToadOptions.SqlServerCore ||
						MapValidation.CurrToadOptions.SybaseIQ ||
						MapValidation.CurrToadOptions.OracleCore ||
						MapValidation.isDB2FullTrialKey() ||
						MapValidation.CurrToadOptions.AnalystCore ||
						MapValidation.CurrToadOptions.Db2LuwPro ||
						MapValidation.CurrToadOptions.DB2ZOSPro ||
						MapValidation.CurrToadOptions.DB2LUWCore ||
						MapValidation.CurrToadOptions.DB2ZOSCore) &&
						!MapValidation.CurrToadOptions.AnalystFreeware;
					break;

				// Catches every integer without a case, so a new ToadFunction value stays disabled
				// until a case is added for it.
				default:
					retVal = false;
					break;
			}

			return retVal;
		}

		/// <summary>
		/// Checks to see if a function should be enabled or disabled based
		/// on the mapped information.
		/// </summary>
		/// <param name="function">The integer value of the ToadFunction to
		/// check for.
		/// </param>
		/// <returns>
		/// True if the function is mapped or if no enabling/disabling
		/// should be done, otherwise false.
		/// </returns>
		public static bool CheckMap(int function)
		{
			// Returned as false both when construction failed and when Check disables the
			// function.
			bool retVal = false;
			
			// Runs only on the first call; after that loaded stays true and the block is skipped.
			if(!loaded)
			{
				// Set before construction, so that if the constructor throws, the exception is
				// reported once and not again on every later check.
				loaded = true;
				try
				{
					instance = new MapManager();
				}
				catch(Exception ex)
				{
					// The exception is reported and swallowed; instance stays null and the method
					// goes on to the null check below.
					NotificationManager.Exception(null, ex);
				}
			}

			// After a failed construction every function reports disabled, including those Check
			// enables unconditionally, such as Restore.
			if (instance == null)
			{
				retVal = false;
				return retVal;
			}

			// Once the instance exists, Check's answer is returned unchanged.
			retVal = Check(function);
			return retVal;
		}
	}
}
