using System.Windows.Forms;
using ActiproSoftware.ComponentModel;
using ActiproSoftware.Windows;
using ActiproSoftware.SyntaxEditor;

namespace Quest.Compare.General.UI
{
	/// <summary>
	/// Don't forget to add each language to Editor language selection combobox:
	/// Tools | Syntax Languages... and push '+' and select new syntax language
	/// No need to add to syntax languages collection - IDE handles it automaticaly.
	/// </summary>
	public class SyntaxLanguageCollectionAdv : BaseSyntaxLanguageCollection
	{
		public SyntaxLanguageCollectionAdv()
		{
		}

		/// <summary>
		/// Exposes the protected AddCore so a language can be added directly; the returned index
		/// comes from AddCore.
		/// </summary>
		public int Add(SyntaxLanguage synlanguage)
		{
			// The cast is required because AddCore takes a logical tree node rather than a
			// SyntaxLanguage.
			return base.AddCore((ActiproSoftware.ComponentModel.ILogicalTreeNode)synlanguage);
		}
	}
}
