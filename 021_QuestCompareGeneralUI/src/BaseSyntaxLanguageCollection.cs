using System.Windows.Forms;
using ActiproSoftware.ComponentModel;
using ActiproSoftware.Windows;
using ActiproSoftware.SyntaxEditor;

namespace Quest.Compare.General.UI
{
	/// <summary>
	/// Base class of syntax languages collection
	/// 
	/// Don't forget to add each language to Editor language selection combobox:
	/// No need to add to syntax languages collection - IDE handles it automaticaly.
	/// </summary>
	public class BaseSyntaxLanguageCollection : SyntaxLanguageCollection
	{
		/// <summary>
		/// Adds no members; it gives derived language collections one shared base type inside this
		/// namespace.
		/// </summary>
		public BaseSyntaxLanguageCollection()
		{
		}
	}
}
