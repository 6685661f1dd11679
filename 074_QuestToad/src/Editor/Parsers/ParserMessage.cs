/*
 * Holds one parser warning or error, copied field by field from an IParserMessage at construction,
 * and derives text for display from it. Token is taken lazily from the first quoted span of Text.
 * DisplayText turns error-severity messages into a localized line/column syntax message built
 * around that token.
 */
using System;
using System.Text;

using Quest.Toad.Parser;
using Quest.Toad.Util;

namespace Quest.Toad.Editor.Parsers
{
	/// <summary>
	/// Container for a warning/error message from a PLS or SQL parser.
	/// </summary>
	public sealed class ParserMessage
	{

		private int line;
		private int column;
		private int offset;
		private int endingOffset;
		private QP5.Severity severity;
		private QP5.MessageType type;
		private string text;
		private string token;
		private string expectedTokens;
		private string textOneLine;

		/// <summary>
		/// Token is not copied from msg. It stays null until the Token getter derives it from Text
		/// or a caller sets it.
		/// </summary>
		public ParserMessage(IParserMessage msg)
		{
			this.line = msg.Line;
			this.column = msg.Column;
			this.Offset = msg.Offset;
			this.EndingOffset = msg.EndingOffset;
			this.Severity = msg.Severity;
			this.Type = msg.Type;
			this.Text = msg.Text;
			this.ExpectedTokens = msg.ExpectedTokens;
			this.TextOneLine = msg.TextOneLine;
		}

		public int Line
		{
			get { return line; }
			set { line = value; }
		}

		public int Column
		{
			get { return column; }
			set { column = value; }
		}

		public int Offset
		{
			get { return offset; }
			set { offset = value; }
		}

		public int EndingOffset
		{
			get { return endingOffset; }
			set { endingOffset = value; }
		}

		public QP5.Severity Severity
		{
			get { return severity; }
			set { severity = value; }
		}

		public QP5.MessageType Type
		{
			get { return type; }
			set { type = value; }
		}

		public string Text
		{
			get { return text; }
			set { text = value; }
		}

		public string Token
		{
			// Takes the text between the first two single quotes and caches it; for example, Text
			// "unexpected 'FROM' found" gives FROM. With fewer than two quotes the result stays
			// null, and the search is repeated on every read.
			get
			{
				if (token == null)
				{
					int pos1 = text.IndexOf("'");
					if (pos1 > -1)
					{
						int pos2 = text.IndexOf("'", pos1 + 1);
						if (pos2 > pos1)
						{
							token = text.Substring(pos1 + 1, pos2 - pos1 - 1);
						}
					}
				}
				return token;
			}
			set { token = value; }
		}

		public string ExpectedTokens
		{
			get { return expectedTokens; }
			set { expectedTokens = value; }
		}

		public string TextOneLine
		{
			get { return textOneLine; }
			set { textOneLine = value; }
		}

        public string DisplayText
        {
            get
            {
                // Only errors get the "Incorrect syntax near" form; every other severity shows
                // Text unchanged. A null Token formats as an empty string inside the quotes.
                if (Severity == QP5.Severity.Error)
                    return string.Format(Global.GetString(typeof(ParserMessage), "line {0}, col {1}: Incorrect syntax near '{2}'"), Line, Column, Token);
                else
                    return Text;
            }
        }
	}
}
