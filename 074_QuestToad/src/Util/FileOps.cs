/*
 * Holds two static helpers: a recursive folder copy, and an XML pretty-printer that scans
 * characters instead of parsing. FormatXml walks the input and lets ReadTag classify each tag and
 * move past its '>'. AppendText copies pending input spans, and AppendIndent inserts a newline
 * plus indentation by nesting depth. Any exception is swallowed and whatever output was built is
 * returned.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
// Sharpcode
using ICSharpCode.SharpZipLib.Zip;
using System.Net.Mail;
using Quest.Toad.Util;

namespace Quest.Toad.Util
{
	public static class FolderUtils
	{
		//
		// This function takes a source folder and destination folder and copies 
		// all files from the source folder into the destination folder. Note that this
		// function is recursive in that you can have folders withing folders and
		// it copies all folders and their subfolders into the destination folder.
		//
		public static void CopyFolder(string sourceFolder, string destFolder)
		{
			// File.Copy here does not overwrite, so an existing file of the same name in the
			// destination throws.
			if (!Directory.Exists(destFolder))
				Directory.CreateDirectory(destFolder);

			// Get Files of the Directory and copy them to the new location
			string[] files = Directory.GetFiles(sourceFolder);
			foreach (string file in files)
			{
				string name = Path.GetFileName(file);
				string dest = Path.Combine(destFolder, name);
				File.Copy(file, dest);
			}

			// Get the sub folders
			string[] folders = Directory.GetDirectories(sourceFolder);
			foreach (string folder in folders)
			{
				string name = Path.GetFileName(folder);
				string dest = Path.Combine(destFolder, name);
				// Each subfolder is copied into a same-named subfolder of the destination, to any
				// depth.
				FolderUtils.CopyFolder(folder, dest);
			}
		}
	}
	/// <summary>
	/// Fast Xml for FormatXml method
	/// </summary>
	public static class FastXmlFormatter
	{
		private enum TagType
		{
			ElementStart,
			ElementEnd,
			SingleElement,
			Comment,
			CDATA,
			Declaration,
			DTDDeclaration,
			Unknown
		}

		/// <summary>
		/// Two spaces per nesting level.
		/// </summary>
		private const string INDENT = "  ";

		#region " Public methods "

		public static string FormatXml(string input)
		{
			if (input == null) return null;

			StringBuilder output = new StringBuilder(input.Length);
			try
			{
				// textStart marks input not yet copied, and tagStart is the current depth.
				// plainTextLevel is the depth where non-whitespace text was seen, with
				// int.MaxValue meaning none. Indentation is suppressed at or below that depth.
				int textStart = 0, tagStart = 0;
				int plainTextLevel = int.MaxValue;
				TagType prevTagType = TagType.Unknown;
				for (int pos = 0; pos < input.Length; )
				{
					char nextChar = input[pos];
					if (nextChar == '<')
					{
						int tempTagStart = pos;
						TagType tagType = ReadTag(input, ref pos);

						// Text before a tag is kept in mixed content or between an open tag and
						// its close. Otherwise the whitespace between tags is dropped and replaced
						// by computed indentation.
						if (plainTextLevel <= tagStart || (prevTagType == TagType.ElementStart && tagType == TagType.ElementEnd))
							AppendText(input, output, ref textStart, tempTagStart);
						else
							textStart = tempTagStart;

						switch (tagType)
						{
							case TagType.ElementStart:
								AppendIndent(output, tagStart, plainTextLevel);
								AppendText(input, output, ref textStart, pos);
								++tagStart;
								break;

							case TagType.ElementEnd:
								// The post-decrement compares the depth before closing. For
								// "<a><b>x</b></a>", x sets plainTextLevel to 2, and "</b>"
								// matches, resets it and gets no indent. "</a>" then drops to 0
								// and is indented, giving "<a>", "  <b>x</b>", "</a>" on separate
								// lines.
								if (plainTextLevel == tagStart--)
									plainTextLevel = int.MaxValue;
								else if (prevTagType != TagType.ElementStart)
									AppendIndent(output, tagStart, plainTextLevel);
								AppendText(input, output, ref textStart, pos);
								break;

							case TagType.SingleElement:
							case TagType.Comment:
							case TagType.CDATA:
								AppendIndent(output, tagStart, plainTextLevel);
								AppendText(input, output, ref textStart, pos);
								break;

							// Declarations, DTD tags and unknown tags are copied inline with no
							// newline.
							default:
								AppendText(input, output, ref textStart, pos);
								break;

						}

						prevTagType = tagType;
						continue;
					}

					if (!char.IsWhiteSpace(nextChar) && plainTextLevel > tagStart)
						plainTextLevel = tagStart;
					++pos;
				}
				// Flushes any text after the last tag.
				AppendText(input, output, ref textStart, input.Length);
			}
			catch
			{
				// ignore errors (the output will be unformatted)
			}
			return output.ToString();
		}

		#endregion

		#region " Auxiliary methods "

		private static void AppendText(string input, StringBuilder output, ref int appendFrom, int currentOffset)
		{
			output.Append(input, appendFrom, currentOffset - appendFrom);
			appendFrom = currentOffset;
		}

		private static void AppendIndent(StringBuilder output, int nestingLevel, int plainTextLevel)
		{
			// No leading newline before the first tag.
			if (output.Length == 0) return;
			// Inside an element holding text, adding whitespace would change its content.
			if (nestingLevel >= plainTextLevel) return;
			output.Append(Environment.NewLine);
			for (int i = 0; i < nestingLevel; i++)
				output.Append(INDENT);
		}

		/// <summary>
		/// Called with offset on '&lt;'. Returns the tag's kind and leaves offset one past the
		/// closing '&gt;'.
		/// </summary>
		private static TagType ReadTag(string input, ref int offset)
		{
			char prevChar = '\0', currChar = '\0';
			int commentStart = 0;
			TagType result = TagType.Unknown;
			while (offset < input.Length)
			{
				prevChar = currChar;
				currChar = input[offset];

				// Closing tag
				if ((currChar == '>') && !((result == TagType.Comment && ((prevChar != '-') || (input[offset - 2] != '-') || (offset - 2 < commentStart))) ||
					  	       (result == TagType.CDATA && ((prevChar != ']') || (input[offset - 2] != ']')))))
				{
					// A kind still unknown at '>' means an ordinary tag, and a '/' just before '>'
					// marks a self-closing one like "<br/>".
					if (result == TagType.Unknown)
						result = (prevChar == '/') ? TagType.SingleElement : TagType.ElementStart;
					break;
				}

				// New tag
				if (prevChar == '<')
				{
					switch (currChar)
					{
						case '/':
							result = TagType.ElementEnd;
							break;
						case '?':
							result = TagType.Declaration;
							break;
						case '!':
							// commentStart points past "<!--", so the opening dashes cannot close
							// the comment, as in "<!-->".
							if (offset + 2 < input.Length && input[offset + 1] == '-' && input[offset + 2] == '-') { result = TagType.Comment; commentStart = offset + 3; }
							else if (offset + 7 < input.Length && input.IndexOf("[CDATA[", offset + 1, 7) == (offset + 1)) result = TagType.CDATA;
							else result = TagType.DTDDeclaration;
							break;
					}
				}
				++offset;
			}
			++offset;
			return result;
		}

		#endregion
	}
}
