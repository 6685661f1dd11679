/*
 * Callback that receives the file string of a recent-list entry to open.
 */
namespace Quest.Compare.General.UI.Recentlist
{
	public delegate void OpenEventHandler(string file);
}
