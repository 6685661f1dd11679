using System.Reflection;

namespace Quest.Compare.General.Sys
{
	/// <summary>
	/// Reads the string table embedded in an assembly (the helper of Quest.DBAdmin.Common.Sys).
	/// </summary>
	public class ResourceHelper : Quest.DBAdmin.Common.Sys.ResourceHelper
	{
		public ResourceHelper(Assembly assembly, string resourceName) : base(assembly, resourceName)
		{
		}
	}
}
