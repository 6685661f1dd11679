using System;
using System.Collections;
using System.Text.RegularExpressions;

using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
    /// <summary>
    /// Text helpers of the compare engine: comparing object texts and finding a token outside
    /// comments and quoted text.
    /// </summary>
    public class CNSTextHelper
    {
        public static bool AreTexstsEquals(ref string sText1, ref string sText2, bool bIgnoreWhitespaces, bool bIgnoreBrackets, DBInd dbInd)
        {
            return AreTexstsEquals(sText1, sText2, bIgnoreWhitespaces, bIgnoreBrackets, dbInd);
        }

        /// <summary>
        /// Ignoring whitespaces treats every run of whitespace as one space; ignoring brackets drops
        /// the identifier quotes of the server type.
        /// </summary>
        public static bool AreTexstsEquals(string sText1, string sText2, bool bIgnoreWhitespaces, bool bIgnoreBrackets, DBInd dbInd)
        {
            if (sText1 == null || sText2 == null)
                return sText1 == sText2;
            return Normalize(sText1, bIgnoreWhitespaces, bIgnoreBrackets, dbInd) == Normalize(sText2, bIgnoreWhitespaces, bIgnoreBrackets, dbInd);
        }

        private static string Normalize(string sText, bool bIgnoreWhitespaces, bool bIgnoreBrackets, DBInd dbInd)
        {
            if (bIgnoreBrackets)
                foreach (char c in (dbInd == DBInd.MySQL ? "`" : dbInd == DBInd.MSSQL ? "[]" : "\""))
                    sText = sText.Replace(c.ToString(), "");
            if (bIgnoreWhitespaces)
                sText = Regex.Replace(sText.Trim(), @"\s+", " ");
            return sText;
        }

        /// <summary>
        /// The characters that open and close quoted text on the server type.
        /// </summary>
        public static ArrayList GetQuotasList(DBInd dbInd)
        {
            ArrayList arrQuotas = new ArrayList(new char[] { '\'', '"' });
            if (dbInd == DBInd.MySQL)
                arrQuotas.Add('`');
            return arrQuotas;
        }

        /// <summary>
        /// The positions of sToFind in the text outside comments (--, #, /* */) and outside text
        /// quoted with one of the given characters; both key and value are the position.
        /// </summary>
        public static SortedList FindNonCommented(ref string sText, string sToFind, ArrayList arrQuotas, bool bCaseSensitive, bool bWholeWord)
        {
            SortedList slResults = new SortedList();
            StringComparison comparison = bCaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            for (int i = 0; i < sText.Length; i++)
            {
                char c = sText[i];
                if (c == '-' && i + 1 < sText.Length && sText[i + 1] == '-' || c == '#')
                {
                    int nEnd = sText.IndexOf('\n', i);
                    i = nEnd < 0 ? sText.Length : nEnd;
                }
                else if (c == '/' && i + 1 < sText.Length && sText[i + 1] == '*')
                {
                    int nEnd = sText.IndexOf("*/", i + 2);
                    i = nEnd < 0 ? sText.Length : nEnd + 1;
                }
                else if (arrQuotas != null && arrQuotas.Contains(c))
                {
                    for (i++; i < sText.Length && sText[i] != c; i++)
                        if (sText[i] == '\\')
                            i++;
                }
                else if (string.Compare(sText, i, sToFind, 0, sToFind.Length, comparison) == 0
                    && (!bWholeWord || (IsWordBound(sText, i - 1) && IsWordBound(sText, i + sToFind.Length))))
                {
                    slResults.Add(i, i);
                    i += sToFind.Length - 1;
                }
            }
            return slResults;
        }

        private static bool IsWordBound(string sText, int nIndex)
        {
            return nIndex < 0 || nIndex >= sText.Length || !(Char.IsLetterOrDigit(sText[nIndex]) || sText[nIndex] == '_');
        }
    }
}
