using System.Collections;
using ActiproSoftware.SyntaxEditor;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.General.Sys;

namespace Quest.Compare.General.UI
{
	/// <summary>
	/// Compare texts by 1-st level of AST - collection of tokens (TSourceToken).
	/// Equals - text or text attributes of token.
	/// Text formatting and others ignored!
	/// </summary>
	public class TextsComparerByTokens : TextsComparerByItems
	{
		public TextsComparerByTokens(TokenStream tokenstream1, TokenStream tokenstream2)
		{
			RefreshDictionary(tokenstream1, tokenstream2);
		}

		/// <summary>
		/// A null stream leaves that side's previously built data unchanged.
		/// </summary>
		public void RefreshDictionary(TokenStream tokenstream1, TokenStream tokenstream2)
		{
			if (tokenstream1!=null)
				RefreshDictionary(tokenstream1, m_txtadaptorFirst);
			if (tokenstream2!=null)
				RefreshDictionary(tokenstream2, m_txtadaptorSecond);
		}

		public int Compare(TokenStream tokenstream1, TokenStream tokenstream2,
							bool bRefreshDictionary,
							out int[] anLCSFirst, out int[] anLCSSecond)
		{
			if (bRefreshDictionary) RefreshDictionary(tokenstream1, tokenstream2);

			return Compare(out anLCSFirst, out anLCSSecond);
		}


		/// <summary>
		/// Turns each non-whitespace token into an integer id and stores its offset and length.
		/// Equal token text always maps to the same id.
		/// </summary>
		private void RefreshDictionary(TokenStream tokenstream, TextAdaptor txtadaptor)
		{
			// Only for compare texts - compare with conetnts of collection with indexes!

			IToken token;
			int nLength = 0;

			tokenstream.Position = 0;
			// The first pass only counts tokens so the arrays can be sized exactly.
			while (!(token = tokenstream.Read()).IsDocumentEnd)
			{
				// Pass Whitespase (space, tab, e.c.)
				if (!token.IsWhitespace)
					nLength ++;
			}

			// Bad load factor(0.75),... ??
			if (m_htblDictionary==null) m_htblDictionary = new Hashtable((nLength*2)/3);
			// The dictionary is shared across calls and both sides, so new ids continue from the
			// current count.
			int nIndexMax = m_htblDictionary.Count-1;
			int nIndex;
			object objValue;

			int nIndexSubTokensLast = -1;
			txtadaptor.m_abyteID = new byte[nLength*TypeHelper.TypeSizeof.Int32Size];
			txtadaptor.m_anStart = new int[nLength];
			txtadaptor.m_anLength = new int[nLength];

			string sText = string.Empty;

			tokenstream.Position = 0;
			while (!(token = tokenstream.Read()).IsDocumentEnd)
			{
				// Pass Whitespase (space, tab, e.c.)
				if (!token.IsWhitespace)
				{
					sText = tokenstream.Document.GetTokenText(token);

					objValue = m_htblDictionary[sText];
					if (objValue==null)
					{
						m_htblDictionary.Add(sText, ++nIndexMax);
						nIndex = nIndexMax;
					}
					else
					{
						nIndex = (int)objValue;
					}

					// Ids are packed as Int32 bytes at position index * Int32Size; token 2 is
					// written at byte 8.
					ConvertHelper.Int32ToByteArray(nIndex, ref txtadaptor.m_abyteID, ++nIndexSubTokensLast*TypeHelper.TypeSizeof.Int32Size);
					txtadaptor.m_anStart[nIndexSubTokensLast] = token.StartOffset;
					txtadaptor.m_anLength[nIndexSubTokensLast] = token.Length;
				}
			}
		}
	}
}
