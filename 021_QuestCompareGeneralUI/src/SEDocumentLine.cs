/*
 * Reports whether a line of a SyntaxEditor document holds only whitespace tokens.
 */
using System;
using ActiproSoftware.SyntaxEditor;
using Quest.Compare.General.Sys;
using Quest.Compare.General.SysInterfaces;
namespace Quest.Compare.General.UI
{
	public class SEDocumentLine : BaseSEDocumentLine
	{
		protected SEDocumentLine()
		{
		}
		public static bool IsEmpty(DocumentLine docline, Document doc)
		{
			bool result = true;
			TokenStream tokenStream = doc.GetTokenStream(doc.Tokens.IndexOf(docline.StartOffset));
			while (true)
			{
				IToken token = tokenStream.Read();
				// Reading stops at the first token beginning after the line or at document end. So
				// a line of spaces returns true, and any non-whitespace token returns false.
				if (token.StartOffset > docline.EndOffset || token.IsDocumentEnd)
				{
					break;
				}
				if (!token.IsWhitespace)
				{
					result = false;
					break;
				}
			}
			return result;
		}
	}
}
