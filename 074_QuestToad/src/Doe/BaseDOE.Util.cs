/*
 * Turns a missing object name into the localized Untitled placeholder for titles and passes any
 * other name through.
 */
using Quest.Toad.Util;

namespace Quest.Toad.Doe
{
	/// <summary>
	/// Utility methods of BaseDoeForm.
	/// </summary>
	public partial class BaseDoeForm
	{
		protected static string Untitle(string databaseObject)
		{
			if (databaseObject == null || databaseObject.Length == 0)
			{
				return Global.GetString(typeof(BaseDoeForm), "<Untitled>");
			}
			return databaseObject;
		}
	}
}
