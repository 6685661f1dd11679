using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;

namespace Quest.Compare.General.UI
{
	/// <summary>
	/// Implements conditional fore color text formatting.
	/// </summary>
	public abstract class BaseSpanIndicator : SpanIndicator
	{
		#region BaseSpanIndicator

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		/// <param name="name">The name.</param>
		protected BaseSpanIndicator(string name) : base(name)
		{ }


		#endregion
	
	}
}
