/*
 * Patterns are converted in two ways: Translate builds an anchored regular expression character by
 * character, and FromRegex reads a simple expression back into glob or LIKE wildcards. Every
 * public method is virtual, so a filter type's converter can replace any one of them, and results
 * are lowercased only when the caller asks.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace Quest.Toad.Filter
{
    /// <summary>
    /// Converts name patterns between the forms a filter is written in (glob: * and ?, SQL LIKE:
    /// % and _, regular expression). A regular expression that LIKE cannot express becomes "%",
    /// leaving the exact match to the expression itself.
    /// </summary>
    public abstract class PatternConverter
    {
        public virtual string GlobToLike(string glob, bool lowerCase)
        {
            // Wildcards map one to one, so "EMP*?" becomes "EMP%_"; any lowercasing comes after.
            string like = glob.Replace('*', '%').Replace('?', '_');
            return lowerCase ? like.ToLower() : like;
        }

        public virtual string GlobToRegex(string glob)
        {
            // For example, "a*b?" becomes "^a.*b.$".
            return Translate(glob, '*', '?');
        }

        public virtual string LikeToRegex(string like)
        {
            return Translate(like, '%', '_');
        }

        public virtual string RegexToLike(string regex, bool lowerCase)
        {
            string like = FromRegex(regex, "%", "_");
            // Null means the expression uses something other than anchors, ".*", "." and escapes.
            if (like == null)
                return "%";
            return lowerCase ? like.ToLower() : like;
        }

        /// <summary>The glob form of a simple expression; others are returned as they are.</summary>
        public virtual string RegexToGlob(string regex, bool lowerCase)
        {
            string glob = FromRegex(regex, "*", "?");
            // An expression with no glob form is kept as written.
            if (glob == null)
                return regex;
            return lowerCase ? glob.ToLower() : glob;
        }

        private static string Translate(string pattern, char many, char one)
        {
            // Anchoring at both ends makes the pattern match the whole name, not just part of it.
            StringBuilder regex = new StringBuilder("^");
            foreach (char c in pattern)
            {
                if (c == many)
                    regex.Append(".*");
                else if (c == one)
                    regex.Append('.');
                else
                    regex.Append(Regex.Escape(c.ToString()));
            }
            return regex.Append('$').ToString();
        }

        /// <summary>
        /// Anchors, ".*", "." and escaped characters only; null for anything else.
        /// </summary>
        private static string FromRegex(string regex, string many, string one)
        {
            StringBuilder result = new StringBuilder();
            int start = 0, end = regex.Length;
            // Without a leading ^ the expression may match anywhere, so the result starts with a
            // wildcard; "EMP" gives "%EMP%" in LIKE form.
            if (regex.StartsWith("^"))
                start = 1;
            else
                result.Append(many);
            // A final $ anchors only when it is not escaped: "a\$" ends in a literal dollar and
            // stays unanchored.
            bool anchoredEnd = end > start && regex[end - 1] == '$' && (end < 2 || regex[end - 2] != '\\');
            if (anchoredEnd)
                end--;
            for (int i = start; i < end; i++)
            {
                char c = regex[i];
                // An escaped character is copied as a literal, without its backslash.
                if (c == '\\' && i + 1 < end)
                    result.Append(regex[++i]);
                else if (c == '.' && i + 1 < end && regex[i + 1] == '*')
                {
                    result.Append(many);
                    // Skips the '*' of ".*" so that it is not read as a metacharacter.
                    i++;
                }
                else if (c == '.')
                    result.Append(one);
                else if ("[](){}+?*|^$".IndexOf(c) >= 0)
                    return null;
                else
                    result.Append(c);
            }
            if (!anchoredEnd)
                result.Append(many);
            // For example, "^EMP.*$" gives "EMP%".
            return result.ToString();
        }
    }
}
