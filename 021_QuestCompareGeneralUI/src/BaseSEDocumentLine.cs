using ActiproSoftware.SyntaxEditor;

namespace Quest.Compare.General.UI
{
	/// <summary>
	/// Base class for document lines.
	/// </summary>
	public class BaseSEDocumentLine
	{
		/// <summary>
		/// Protected, so only derived classes can create instances.
		/// </summary>
		protected BaseSEDocumentLine()
		{
		}
	}
}
