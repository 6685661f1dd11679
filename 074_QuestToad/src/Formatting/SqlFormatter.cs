using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Quest.QP5;
using Quest.Toad.Editor.Parsers;
using Quest.Toad.Parser;
using Quest.Toad.Util;

namespace Quest.Toad.Formatting
{
	/// <summary>
	/// Formats SQL text statement by statement with the parser's formatter; the text between
	/// statements is kept, and a statement the formatter gives nothing for is kept as it is. The
	/// parser's messages of the last run are kept in Messages. The formatter first reads the
	/// options file the settings name (the Format SQL button's drop-down chooses it), when it exists.
	/// </summary>
	public static class SqlFormatter
	{
		[ThreadStatic]
		private static List<ParserMessage> messages;

		public static List<ParserMessage> Messages
		{
			get { return messages ?? (messages = new List<ParserMessage>()); }
		}

		public static string FormatText(IParser parser, string text)
		{
			messages = new List<ParserMessage>();
			if (string.IsNullOrEmpty(text))
			{
				return text;
			}
			if (parser == null)
			{
				parser = ParserShell.CreateParser;
			}
			if (Global.Settings != null)
			{
				string options = Path.Combine(Global.Settings.FormatOptionsDir, Global.Settings.FormatOptionsFile);
				if (File.Exists(options))
				{
					Shell.LoadFormatOptionsFile(options);
				}
			}
			StringBuilder result = new StringBuilder();
			int position = 0;
			foreach (IParserChunk chunk in parser.Chunks(text))
			{
				using (chunk)
				{
					int start = Math.Max(position, Math.Min(chunk.Offset, text.Length));
					result.Append(text, position, start - position);
					string formatted = chunk.FormattedText();
					result.Append(string.IsNullOrEmpty(formatted) ? chunk.Text : formatted);
					position = Math.Min(text.Length, Math.Max(start, chunk.Offset + chunk.Size));
					foreach (IParserMessage message in chunk.Messages)
					{
						messages.Add(new ParserMessage(message));
					}
				}
			}
			result.Append(text, position, text.Length - position);
			return result.ToString();
		}
	}
}
