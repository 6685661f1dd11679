using ActiproSoftware.SyntaxEditor;

namespace Quest.Compare.General.UI
{
	/// <summary>
	/// Represents a text document in the SyntaxEditor environment.
	/// </summary>
	public class BaseSEDocument : Document
	{
		/// <summary>
		/// An empty subclass that gives the application its own SyntaxEditor document type.
		/// </summary>
		public BaseSEDocument()
		{
		}
	}
}
