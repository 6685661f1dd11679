/*
 * Looks up the framework's strings by key in this assembly's embedded resource table.
 */
using System.Reflection;

namespace Quest.Compare.General.Sys
{
	/// <summary>
	/// The framework's own localized strings.
	/// </summary>
	internal class Resources
	{
		private static ResourceHelper m_reshelper = null;

		public static string GetResString(string key)
		{
			// Created on first use and kept for every later lookup.
			if(m_reshelper == null)
				m_reshelper = new ResourceHelper(Assembly.GetExecutingAssembly(), "Quest.Compare.General.Sys.Resources.res.resources");
			return m_reshelper.GetResString(key);
		}
	}
}
