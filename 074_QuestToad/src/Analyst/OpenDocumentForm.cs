using Quest.Toad.Gui;

namespace Quest.Toad.Analyst
{
	/// <summary>
	/// The document that lists the open documents: the main window keeps its tab last.
	/// </summary>
	public class OpenDocumentForm : DocumentForm
	{
	}
}
