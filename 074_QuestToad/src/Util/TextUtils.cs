using System.IO;
using System.Text;

namespace Quest.Toad.Util
{
    public static class TextUtils
    {
        /// <summary>
        /// True when the text's first letter is a, e, i, o or u (any case).
        /// </summary>
        public static bool StartsWithVowel(string text)
        {
            return !string.IsNullOrEmpty(text) && "aeiouAEIOU".IndexOf(text[0]) >= 0;
        }

        public static string RemoveAllWhiteSpaces(string text)
        {
            StringBuilder result = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                if (!char.IsWhiteSpace(c))
                    result.Append(c);
            }
            return result.ToString();
        }

        /// <summary>
        /// The text with every character that a file name cannot hold replaced by '_'.
        /// </summary>
        public static string ReplaceInvalidFileNameChars(string text)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
                text = text.Replace(c, '_');
            return text.Replace(':', '_').Replace('\\', '_');
        }
    }
}
