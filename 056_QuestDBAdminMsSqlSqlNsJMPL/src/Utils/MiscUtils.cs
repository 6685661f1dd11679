/*
 * Two static text helpers for SQL Server scripting. One splits a two-part owner.name object name.
 * The other strips batch-separator GO lines from a script while leaving any GO inside comments,
 * strings or bracketed names in place.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text.RegularExpressions;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils
{
    public class MiscUtils
    {
        public static string ParceDmoObject(string strDmoObject, Parse parce)
        {
            string[] strTemp = strDmoObject.Split('.');

            for (int i = 0; i < strTemp.Length; i++)
            {
                string strPart = strTemp[i];
                // Brackets are removed only when they enclose the whole part, so "[dbo].[Orders]"
                // yields dbo and Orders. Exactly two parts are required, otherwise a localized
                // ApplicationException is thrown.
                if (strPart[0] == '[' && strPart[strPart.Length - 1] == ']')
                {
                    strTemp[i] = strPart.Substring(1, strPart.Length - 2);
                }
            }

            if (strTemp.Length == 2)
            {
                if (parce == Parse.Owner) return strTemp[0];
                return strTemp[1];
            }
            else throw new ApplicationException(Settings.Resource.Utils.GetResString("ErrorParce"));
        }
        public static string GetSQLCommand(string script)
        {
            SortedList list = new SortedList();

            RegexOptions options = RegexOptions.ExplicitCapture | RegexOptions.Multiline | RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline;
            // Comments, quoted strings and bracketed identifiers are alternatives too, so a GO
            // inside them is consumed without filling the named group. Only a GO alone on its
            // line, with nothing but whitespace around it, sets "match".
            string pattern = @"(--.*?(\n|\z))|(/\*.*?\*/)|((?<=\[)([^\]]*?(\]\].*?)?'.*?)*(?=\]))|(\'.*?\')|(?<match>(?<=^[\s]*)GO(?=[\s]*$))";

            foreach (Match match in Regex.Matches(script, pattern, options))
            {
                if (match.Groups["match"].Success)
                {
                    list.Add(match.Groups["match"].Index, match.Groups["match"].Value);
                }
            }

            String result = script;

            // Removing from the highest index down keeps the earlier indexes valid. For "SELECT
            // 1\nGO\nSELECT 2", the GO at index 9 is removed, leaving "SELECT 1\n\nSELECT 2".
            for (int i = list.Count - 1; i >= 0; i--)
            {
                Int32 index = (int)list.GetKey(i);
                result = result.Remove(index, ((string)list[index]).Length);
            }

            return result;
        }
    }
}
