/*
 * Declares a class that cannot be instantiated from outside and has no members.
 */
namespace Quest.Compare.General.Sys
{
	public class CLR20Helper
	{
		/// <summary>
		/// Ctor is private so no need to raise Code Analysis warning
		/// </summary>
		private CLR20Helper(){}
	}
}
