using System;
using System.Data.OleDb;
using System.IO;
using Quest.Toad.Notification;

namespace Quest.Toad.Cache
{
	/// <summary>
	/// The shared object annotation database that the cache options page offers (a Jet database,
	/// QuestShared.mdb, in a shared directory; Quest.PersistentCache writes the annotations into
	/// its PersistentCacheFact and PersistentCacheDimension tables). The connect string is the one
	/// the persistent cache uses, with its redacted password placeholder.
	/// </summary>
	internal static class SharedDatabase
	{
		private const string FileName = "QuestShared.mdb";

		private static string ConnectString(string directory)
		{
			return "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Path.Combine(directory, FileName) +
				";Jet OLEDB:Database Password=DB_PASSWORD_PLACEHOLDER;";
		}

		/// <summary>True when the directory holds a shared database.</summary>
		public static bool Exists(string directory)
		{
			return File.Exists(Path.Combine(directory, FileName));
		}

		/// <summary>True when the shared database of the directory can be opened.</summary>
		public static bool TestConnection(string directory)
		{
			try
			{
				using (OleDbConnection connection = new OleDbConnection(ConnectString(directory)))
					connection.Open();
				return true;
			}
			catch (Exception ex)
			{
				NotificationManager.Exception(null, ex);
				return false;
			}
		}

		/// <summary>
		/// Creates the shared database of the directory (through the Jet catalog, ADOX) with the
		/// tables the persistent cache fills; false, with the error reported, when it can't be made.
		/// </summary>
		public static bool CreateDatabase(string directory)
		{
			if (Exists(directory))
				return true;
			try
			{
				Type catalogType = Type.GetTypeFromProgID("ADOX.Catalog");
				if (catalogType == null)
					throw new NotSupportedException("The Jet database catalog (ADOX) is not installed.");
				object catalog = Activator.CreateInstance(catalogType);
				catalogType.InvokeMember("Create", System.Reflection.BindingFlags.InvokeMethod, null, catalog, new object[] { ConnectString(directory) });
				using (OleDbConnection connection = new OleDbConnection(ConnectString(directory)))
				{
					connection.Open();
					new OleDbCommand("CREATE TABLE PersistentCacheFact (FactId COUNTER PRIMARY KEY, DbObject MEMO, ModifiedBy MEMO, ModifiedDate DATETIME)", connection).ExecuteNonQuery();
					new OleDbCommand("CREATE TABLE PersistentCacheDimension (DimensionId GUID PRIMARY KEY, FactId INTEGER, DimensionType TEXT(50), DimensionValue MEMO, ModifiedBy MEMO, ModifiedDate DATETIME)", connection).ExecuteNonQuery();
				}
				return true;
			}
			catch (Exception ex)
			{
				NotificationManager.Exception(null, ex);
				return false;
			}
		}
	}
}
