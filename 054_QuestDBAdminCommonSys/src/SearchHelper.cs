/*
 * Declares an empty helper class that has only a default constructor.
 */
namespace Quest.DBAdmin.Common.Sys
{
	public class SearchHelper
	{
		public SearchHelper()
		{}
	}
}
