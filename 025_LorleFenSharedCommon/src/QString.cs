using System;
using System.Collections.Generic;

namespace LorleFen.Shared.Common
{
	/// <summary>
	/// Text helpers that split a string around single marker characters. A null input throws.
	/// </summary>
	public class QString
	{
		/// <summary>
		/// Returns defaultOutput when the token is absent. For example, "ab:cd" with ':' gives
		/// "ab".
		/// </summary>
		public static string GetTextBeforeFirstToken(string input, char token, string defaultOutput)
		{
			int lastIndexOfToken = input.IndexOf(token);

			if (lastIndexOfToken == -1)
				return (defaultOutput);

			return (input.Remove(lastIndexOfToken));
		}

		/// <summary>
		/// Returns an empty string when the token is absent. For example, "ab:cd" with ':' gives
		/// "cd".
		/// </summary>
		public static string GetTextAfterFirstToken(string input, char token)
		{
			int lastIndexOfToken = input.IndexOf(token);

			if (lastIndexOfToken == -1)
				return ("");

			return (input.Remove(0, lastIndexOfToken+1));
		}

		public static string GetTextBeforeLastToken(string input, char token)
		{
			int lastIndexOfToken = input.LastIndexOf(token);

			if (lastIndexOfToken == -1)
				return ("");

			return (input.Substring(0, lastIndexOfToken));
		}

		public static string GetTextAfterLastToken(string input, char token)
		{
			int lastIndexOfToken = input.LastIndexOf(token);

			if (lastIndexOfToken == -1 || lastIndexOfToken == input.Length - 1)
				return ("");

			return (input.Substring(lastIndexOfToken+1));
		}

		/// <summary>
		/// Text after the first token1 and before the next token2, e.g. "x[ab]y" with '[' and ']'
		/// gives "ab". Returns empty if either token is missing.
		/// </summary>
		public static string GetTextBetweenTokens(string input, char token1, char token2)
		{
			string textAfterFirstToken = GetTextAfterFirstToken(input, token1);
			return (GetTextBeforeFirstToken(textAfterFirstToken, token2, ""));
		}

		/// <summary>
		/// Zero-based field of a Split; an out-of-range index returns empty. For example, "a,b,c"
		/// with ',' and index 1 gives "b".
		/// </summary>
		public static string GetTokenText(string input, char token, int textIndex)
		{
			string[] values = input.Split(token);

			if (textIndex < 0 || textIndex > values.Length - 1)
				return ("");

			return (values[textIndex]);
		}

        /// <summary>
        /// Capitalizes the specified input string.  Useful for capitalising the first char of the name of an enum type when using the name as a description.
        /// </summary>
        /// <param name="input">The input string to capitalize</param>
        /// <returns>The capitalized output string.</returns>
		public static string Capitalize(string input)
		{
			char[] chars = input.ToLower().ToCharArray();

			for (int i = 0; i < chars.Length; i++)
			{
				if (i == 0 || ((i > 0) && (chars[i-1] == ' ')))
					chars[i] = Char.ToUpper(chars[i]);
			}

			return (new string(chars));
		}
	} // End of QString Class
} // End of Namespace
