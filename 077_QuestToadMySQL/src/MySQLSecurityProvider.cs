/*
 * Builds the list of securable browser entries for MySQL. Each SecurityClass pairs the "Browser"
 * category with a key, a localized description and a caption. The key is either an object type,
 * such as TABLE, or a type and tab, such as TABLE.DATA. The type and connection arguments are not
 * read. When MapValidation reports the analysts app, the index Columns tab, triggers and the
 * server-wide types are left out.
 */
using System.Text;
using Quest.Toad.Security;
using Quest.Toad.Map;
using Quest.Toad.Util;

namespace Quest.Toad.MySQL
{
	public sealed class MySQLSecurityProvider : ISecurityProvider
	{
		#region ISecurityProvider Members

		public SecurityClassCollection GetSecurityClasses(string type, Quest.Toad.Db.IConnection connection)
		{
			// A fresh collection is built on every call, so a caller may change it without
			// affecting later calls.
			SecurityClassCollection col = new SecurityClassCollection();

			// The value is read once, so all three conditional blocks below see the same answer.
			bool analystsApp = MapValidation.IsAnalystsApp();

			// Captions such as Columns or Script repeat across object types. Only the dotted key
			// and the description text tell those entries apart.
			col.Add(new SecurityClass("Browser", "TABLE", Global.GetString(this.GetType(), "Tables  browser type"), Global.GetString(this.GetType(), "Tables")));
			col.Add(new SecurityClass("Browser", "TABLE.COLUMNS", Global.GetString(this.GetType(), "Tables  browser tab Columns"), Global.GetString(this.GetType(), "Columns")));
			col.Add(new SecurityClass("Browser", "TABLE.DATA", Global.GetString(this.GetType(), "Tables  browser tab Data"), Global.GetString(this.GetType(), "Data")));
			col.Add(new SecurityClass("Browser", "TABLE.PROPERTIES", Global.GetString(this.GetType(), "Tables  browser tab Information"), Global.GetString(this.GetType(), "Information")));
			col.Add(new SecurityClass("Browser", "TABLE.INDEXES", Global.GetString(this.GetType(), "Tables  browser tab Indexes"), Global.GetString(this.GetType(), "Indexes")));
			col.Add(new SecurityClass("Browser", "TABLE.CONSTRAINT", Global.GetString(this.GetType(), "Tables  browser tab Constraints"), Global.GetString(this.GetType(), "Constraints")));
			col.Add(new SecurityClass("Browser", "TABLE.TRIGGERS", Global.GetString(this.GetType(), "Tables  browser tab Triggers"), Global.GetString(this.GetType(), "Triggers")));
			col.Add(new SecurityClass("Browser", "TABLE.SCRIPT", Global.GetString(this.GetType(), "Tables  browser tab Script"), Global.GetString(this.GetType(), "Script")));

			col.Add(new SecurityClass("Browser", "VIEW", Global.GetString(this.GetType(), "Views  browser type"), Global.GetString(this.GetType(), "Views")));
			col.Add(new SecurityClass("Browser", "VIEW.COLUMNS", Global.GetString(this.GetType(), "Views  browser tab Columns"), Global.GetString(this.GetType(), "Columns")));
			col.Add(new SecurityClass("Browser", "VIEW.DATA", Global.GetString(this.GetType(), "Views  browser tab Data"), Global.GetString(this.GetType(), "Data")));
			col.Add(new SecurityClass("Browser", "VIEW.PROPERTIES", Global.GetString(this.GetType(), "Views  browser tab Information"), Global.GetString(this.GetType(), "Information")));
			col.Add(new SecurityClass("Browser", "VIEW.SCRIPT", Global.GetString(this.GetType(), "Views  browser tab Script"), Global.GetString(this.GetType(), "Script")));

			col.Add(new SecurityClass("Browser", "INDEX", Global.GetString(this.GetType(), "Indexes  browser type"), Global.GetString(this.GetType(), "Indexes")));
			// In the analysts app, index nodes stay listed but their Columns tab does not.
			if (!analystsApp)
				col.Add(new SecurityClass("Browser", "INDEX.COLUMNS", Global.GetString(this.GetType(), "Indexes  browser tab Columns"), Global.GetString(this.GetType(), "Columns")));

			col.Add(new SecurityClass("Browser", "STOREDPROC", Global.GetString(this.GetType(), "Procedures  browser type"), Global.GetString(this.GetType(), "Procedures")));
			col.Add(new SecurityClass("Browser", "FUNCTION", Global.GetString(this.GetType(), "Functions  browser type"), Global.GetString(this.GetType(), "Functions")));

			// In the analysts app the whole TRIGGER type is dropped, while the TABLE.TRIGGERS tab
			// above is added in both modes.
			if (!analystsApp)
			{
				col.Add(new SecurityClass("Browser", "TRIGGER", Global.GetString(this.GetType(), "Triggers browser type"), Global.GetString(this.GetType(), "Triggers")));
				col.Add(new SecurityClass("Browser", "TRIGGER.PROPERTIES", Global.GetString(this.GetType(), "Triggers browser tab Properties"), Global.GetString(this.GetType(), "Properties")));
				col.Add(new SecurityClass("Browser", "TRIGGER.SOURCE", Global.GetString(this.GetType(), "Triggers browser tab Script"), Global.GetString(this.GetType(), "Script")));
			}

			// DATABASE is added in both modes.
			col.Add(new SecurityClass("Browser", "DATABASE", Global.GetString(this.GetType(), "Databases browser type"), Global.GetString(this.GetType(), "Databases")));			

			// User, host, session, variable and status entries appear only outside the analysts
			// app.
			if (!analystsApp)
			{
				col.Add(new SecurityClass("Browser", "USER", Global.GetString(this.GetType(), "Users browser type"), Global.GetString(this.GetType(), "Users")));
				col.Add(new SecurityClass("Browser", "USER.PROPERTIES", Global.GetString(this.GetType(), "Users browser tab Credentials"), Global.GetString(this.GetType(), "Credentials")));
				col.Add(new SecurityClass("Browser", "USER.ACCESS", Global.GetString(this.GetType(), "Users browser tab Access"), Global.GetString(this.GetType(), "Access")));
				col.Add(new SecurityClass("Browser", "USER.SCRIPT", Global.GetString(this.GetType(), "Users browser tab Script"), Global.GetString(this.GetType(), "Script")));
				col.Add(new SecurityClass("Browser", "HOST", Global.GetString(this.GetType(), "Hosts browser type"), Global.GetString(this.GetType(), "Hosts")));
				col.Add(new SecurityClass("Browser", "SESSION", Global.GetString(this.GetType(), "Sessions browser type"), Global.GetString(this.GetType(), "Sessions")));
				col.Add(new SecurityClass("Browser", "VARIABLE", Global.GetString(this.GetType(), "Variables browser type"), Global.GetString(this.GetType(), "Variables")));
				col.Add(new SecurityClass("Browser", "STATUS", Global.GetString(this.GetType(), "Status browser type"), Global.GetString(this.GetType(), "Status")));
			}
			return col;
		}

		#endregion
	}
}
