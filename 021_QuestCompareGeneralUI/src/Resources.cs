/*
 * Gives static access to this assembly's string resources. The first GetResString call creates the
 * shared ResourceHelper over the embedded resource file, and later calls reuse it.
 */
using System.Windows.Forms;
using System.Reflection;
using Quest.Compare.General.Sys;

namespace Quest.Compare.General.UI
{
	public class Resources
	{
		#region Declarations
		private static string m_sControlHostName = string.Empty;
		private static Quest.Compare.General.Sys.ResourceHelper m_reshelper = null;
		#endregion
	
		private Resources()
		{
		}

		public static string GetResString( string key )
		{
			if( m_reshelper == null )
			{
				m_reshelper = new ResourceHelper(Assembly.GetExecutingAssembly(),"Quest.Compare.General.UI.Resources.res.resources");
			}
			return m_reshelper.GetResString( key );
		}
	}

}
