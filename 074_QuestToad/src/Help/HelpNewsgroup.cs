/*
 * Chooses forum, mailing-list and idea-page addresses from the running application variant, the
 * beta flag and which database platforms are installed, then opens the chosen page in the in-app
 * browser form. Each chooser tests its conditions in a fixed order and returns the first match, so
 * when several platforms are installed the earliest test wins. The idea-page update handler reuses
 * the same chooser to enable or disable a toolbar item.
 */
using DevExpress.XtraBars;
using Quest.Toad.Map;
using Quest.Toad.WebBrowser;
using Quest.Toad.Util;
namespace Quest.Toad.Help
{
	/// <summary>
	/// Class that opens the discussion forum and idea pages.
	/// </summary>
	public sealed class HelpNewsgroup
	{
		public HelpNewsgroup()
		{
		}

        /// <summary>
        /// Opens a browser window on the discussion forum.
        /// </summary>
        public static void SubscribeNewsgroup()
        {
            BrowserForm.Open(SubscribeDiscussionForumUrl());
        }

        public static void OpenNewsgroupWebpage()
        {
            BrowserForm.Open(DiscussionForumUrl());
        }

		/// <summary>
		/// The cloud variant is tested before the beta flag, so it gets one address in both beta
		/// and release builds. Otherwise both branches share one order: analysts variant, MySQL,
		/// SQL Server, Sybase, Oracle, DB2, then the studio forum as fallback. For example, a
		/// release build with both SQL Server and Oracle installed gets the SQL Server forum.
		/// </summary>
		public static string DiscussionForumUrl()
		{
			if (MapValidation.IsCloudsApp())
				return "toad://cloudforum/";

			if (Global.IsBeta)
			{
				if (MapValidation.IsAnalystsApp())
					return "toad://watsonforumbeta/";
				if (MapValidation.InstalledPlatforms.MySQLInstalled)
					return "toad://mysqlforumbeta/";
				if (MapValidation.InstalledPlatforms.SQLServerInstalled)
					return "toad://sqlserverforumbeta/";
				if (MapValidation.InstalledPlatforms.SybaseInstalled)
					return "toad://sybaseforumbeta/";
				if (MapValidation.InstalledPlatforms.OracleInstalled)
					return "toad://oracleforumbeta/";
				if (MapValidation.InstalledPlatforms.DB2Installed)
					return "toad://db2forumbeta/";

				return "toad://studioforumbeta/";
			}
			else
			{
				if (MapValidation.IsAnalystsApp())
					return "toad://watsonforum/";
				if (MapValidation.InstalledPlatforms.MySQLInstalled)
					return "toad://mysqlforum/";
				if (MapValidation.InstalledPlatforms.SQLServerInstalled)
					return "toad://sqlserverforum/";
				if (MapValidation.InstalledPlatforms.SybaseInstalled)
					return "toad://sybaseforum/";
				if (MapValidation.InstalledPlatforms.OracleInstalled)
					return "toad://oracleforum/";
				if (MapValidation.InstalledPlatforms.DB2Installed)
					return "toad://db2forum/";

				return "toad://studioforum/";			
			}
        }

        /// <summary>
        /// Follows the forum URL's order but has no cloud or Sybase test, so those cases fall
        /// through to the generic address, which beta and release share.
        /// </summary>
        public static string DiscussionForumEmail()
		{
			if (Global.IsBeta)
			{
				if (MapValidation.IsAnalystsApp())
					return "analysts-beta@groups.example";
				if (MapValidation.InstalledPlatforms.MySQLInstalled)
					return "mysql-beta@groups.example";
				if (MapValidation.InstalledPlatforms.SQLServerInstalled)
					return "sqlserver-beta@groups.example";
				if (MapValidation.InstalledPlatforms.OracleInstalled)
					return "oracle-beta@groups.example";
				if (MapValidation.InstalledPlatforms.DB2Installed)
					return "db2-beta@groups.example";
				return "forum@groups.example";
			}
			else
			{
				if (MapValidation.IsAnalystsApp())
					return "analysts@groups.example";
				if (MapValidation.InstalledPlatforms.MySQLInstalled)
					return "mysql@groups.example";
				if (MapValidation.InstalledPlatforms.SQLServerInstalled)
					return "sqlserver@groups.example";
				if (MapValidation.InstalledPlatforms.OracleInstalled)
					return "oracle@groups.example";
				if (MapValidation.InstalledPlatforms.DB2Installed)
					return "db2@groups.example";
				return "forum@groups.example";
			}
		}

        /// <summary>
        /// Returns the forum URL unchanged, so subscribing opens the same page as
        /// OpenNewsgroupWebpage.
        /// </summary>
        private static string SubscribeDiscussionForumUrl()
        {
			string url = DiscussionForumUrl();
			return url;
        }

		public static void OpenIdeaPondWebpage()
		{
			BrowserForm.Open(IdeaPondUrl());
		}

		/// <summary>
		/// The MySQL test here uses the application variant rather than the installed-platform
		/// flag, and there is no Oracle test. Any unmatched case returns an empty string.
		/// </summary>
		public static string IdeaPondUrl()
		{
			if(MapValidation.IsAnalystsApp())
				return "http://ideas-analysts.example/";
			if (MapValidation.IsMySQLApp())
				return "http://ideas-mysql.example/";
			if (MapValidation.InstalledPlatforms.SQLServerInstalled)
				return "http://ideas-sqlserver.example/";
			if (MapValidation.InstalledPlatforms.SybaseInstalled)
				return "http://ideas-sybase.example/";
			if (MapValidation.InstalledPlatforms.DB2Installed)
				return "http://ideas-db2.example/";
			return string.Empty;
		}

		public static void OpenIdeaPondWebpageUpdate(BarItem item)
		{
			// An empty URL disables the toolbar item, so it is enabled only when IdeaPondUrl found
			// a page.
			item.Enabled = (IdeaPondUrl() != string.Empty);
		}
	}
}
