using System.Windows.Forms;

namespace Quest.Toad.Controls
{
	/// <summary>
	/// The application's label.
	/// </summary>
	public class ToadLabel : Label
	{
	}
}
