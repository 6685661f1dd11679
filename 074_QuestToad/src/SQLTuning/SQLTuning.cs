using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Util;

namespace Quest.Toad.SQLTuning
{
	/// <summary>
	/// Hands a statement to the separately installed SQL tuning product (SQL Optimizer / Tuning
	/// Lab). That product is not part of this program and none is installed here: no connection
	/// type offers tuning, and Show says why.
	/// </summary>
	public static class SQLTuning
	{
		public static bool IsSQLOptimizer7Installed()
		{
			return false;
		}

		public static bool AvailableForConnectionType(string connectionType)
		{
			return false;
		}

		/// <summary>Tunes the statement (automatically, or in the tuning window).</summary>
		public static void Show(string sql, bool autoTune)
		{
			ConfirmationForm.Show(Global.GetString(typeof(SQLTuning), "SQL tuning needs the SQL Optimizer, which is not installed."));
		}
	}
}
