using Quest.Toad.Gui;

namespace Quest.Toad.Analyst
{
	/// <summary>
	/// The launch page document: the main window keeps its tab last.
	/// </summary>
	public class LaunchPageForm : DocumentForm
	{
	}
}
