/*
 * Loads images, icons and strings from one embedded .resources stream, opened lazily and cached in
 * static fields shared by every caller. The constructor taking an assembly only chooses which
 * assembly Init reads, and it matters only before the first lookup builds the ResourceSet.
 */
using System;
using System.Resources;
using System.Reflection;
using System.IO;
using System.Drawing;

namespace Quest.Windows.UI.Shared
{
	class ResourceExtractor
	{
		private static Assembly m_Assembly;
		private static ResourceSet m_resSet;
		private static Stream m_stream;

		public ResourceExtractor(Assembly _Assembly)
		{
			m_Assembly = _Assembly;
		}

		public ResourceExtractor()
		{
		}
		public static Image GetImageFromResources(string _sResourceName)
		{
			Image retImage = null;
			if (Init())
			{
				retImage = m_resSet.GetObject(_sResourceName) as Image;
			}
			return retImage;
		}

		public static Icon GetIconFromResources(string _sResourceName)
		{
			Icon retIcon = null;
			if (Init())
			{
				retIcon = m_resSet.GetObject(_sResourceName) as Icon;
			}
			return retIcon;
		}

		protected static bool Init()
		{
			if (m_resSet != null)
				return true;

			if (m_Assembly == null)
				m_Assembly = System.Reflection.Assembly.GetExecutingAssembly();

			// The manifest name is the assembly's simple name plus
			// ".Resources.Resource.resources"; if no stream is found, Init returns false and the
			// getters return null.
			string sResourceName = m_Assembly.GetName().Name + ".Resources.Resource.resources";
			if (m_stream == null)
				m_stream = m_Assembly.GetManifestResourceStream(sResourceName);

			if (m_resSet == null && m_stream != null)
			{
				m_resSet = new ResourceSet(m_stream);
			}
			
			return m_resSet != null;
		}

		public static string GetStringFromResources ( string _sResourceName, params string[] args) 
		{
			string retVal = null;
			if (Init())
				retVal = m_resSet.GetObject(_sResourceName) as string;
			// Formatting runs only when arguments are given; for example, "Server {0}" with "A"
			// gives "Server A".
			if (retVal != null && args.Length > 0)
				retVal = String.Format(retVal, args);
			return retVal;
		}


	}
}
