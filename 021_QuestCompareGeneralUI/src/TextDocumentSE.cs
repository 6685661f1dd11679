/*
 * TextDocument whose length comes from SEDocumentAdv.GetStringLengthInSE over the full text, not
 * from StringBuilder.Length.
 */
using System.Windows.Forms;

namespace Quest.Compare.General.UI
{
	public class TextDocumentSE :  TextDocument, Quest.Compare.General.SysInterfaces.ITextDocument
	{
		public TextDocumentSE()
		{
		}


		public override int GetTextLength()
		{
			string Str = sbuilder.ToString();
			return SEDocumentAdv.GetStringLengthInSE(ref Str);
		}
	}
}
