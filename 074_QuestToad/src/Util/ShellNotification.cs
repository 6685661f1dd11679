using System;
using System.Runtime.InteropServices;

namespace Quest.Toad.Util
{
	/// <summary>
	/// Tells the shell that its data changed, so that it shows the new state.
	/// </summary>
	internal static class ShellNotification
	{
		private const int SHCNE_ASSOCCHANGED = 0x08000000;
		private const uint SHCNF_IDLIST = 0x0000;

		[DllImport("shell32.dll")]
		private static extern void SHChangeNotify(int eventId, uint flags, IntPtr item1, IntPtr item2);

		/// <summary>
		/// File types were registered or removed: the shell reloads its icons and commands.
		/// </summary>
		public static void NotifyAssociationChanged()
		{
			SHChangeNotify(SHCNE_ASSOCCHANGED, SHCNF_IDLIST, IntPtr.Zero, IntPtr.Zero);
		}
	}
}
