using System.Windows.Forms;

namespace Quest.Toad.QueryBuilder
{
	/// <summary>
	/// Asks about a direct connection on the main window's thread.
	/// </summary>
	internal delegate DialogResult DirectConnectDelegate();
}
