using System;
using System.Text;

namespace Quest.Toad.Expression
{
	/// <summary>
	/// Splits an expression into numbers, quoted literals ('...' or "...", a doubled quote stands for
	/// itself), identifiers (letters, digits, _, $ and dots; with SqlIdentifiers also starting with
	/// @ or : and quoted in `...` or [...]) and operators (AND, OR, IN and the signs the evaluator
	/// knows, with &lt;=, &gt;=, !=, &lt;&gt; and || as one token). Tokens can be replaced in the text.
	/// </summary>
	public class DefaultTokenizer : ITokenizer
	{
		private static readonly string[] twoCharOperators = { "<=", ">=", "!=", "<>", "||" };
		private const string operatorChars = "()[]!/*%+-<>=|&,";

		private string text;
		private int position;
		private int offset;
		private int line = 1;
		private int column = 1;

		public DefaultTokenizer(string text)
		{
			this.text = text ?? string.Empty;
		}

		public bool SqlIdentifiers { get; set; }

		public int Offset
		{
			get { return offset; }
		}

		public int Line
		{
			get { return line; }
		}

		public int Column
		{
			get { return column; }
		}

		public Token NextToken()
		{
			while (position < text.Length && char.IsWhiteSpace(text[position]))
			{
				Advance(1);
			}
			if (position >= text.Length)
			{
				return null;
			}
			offset = position;
			char c = text[position];
			if (char.IsDigit(c) || c == '.' && position + 1 < text.Length && char.IsDigit(text[position + 1]))
			{
				int start = position;
				while (position < text.Length && (char.IsDigit(text[position]) || text[position] == '.'))
				{
					Advance(1);
				}
				return new Token(TokenType.Number, text.Substring(start, position - start));
			}
			if (c == '\'' || c == '"')
			{
				return new Token(TokenType.Literal, Quoted(c, c));
			}
			if (SqlIdentifiers && (c == '`' || c == '['))
			{
				return new Token(TokenType.Identifier, Quoted(c, c == '[' ? ']' : c));
			}
			if (char.IsLetter(c) || c == '_' || SqlIdentifiers && (c == '@' || c == ':'))
			{
				int start = position;
				Advance(1);
				while (position < text.Length && (char.IsLetterOrDigit(text[position]) || text[position] == '_' || text[position] == '$' || text[position] == '.' || text[position] == '@'))
				{
					Advance(1);
				}
				string word = text.Substring(start, position - start);
				switch (word.ToUpperInvariant())
				{
					case "AND":
					case "OR":
					case "IN":
						return new Token(TokenType.Operator, word);
				}
				return new Token(TokenType.Identifier, word);
			}
			foreach (string op in twoCharOperators)
			{
				if (string.CompareOrdinal(text, position, op, 0, 2) == 0)
				{
					Advance(2);
					return new Token(TokenType.Operator, op);
				}
			}
			if (operatorChars.IndexOf(c) >= 0)
			{
				Advance(1);
				return new Token(TokenType.Operator, c.ToString());
			}
			throw new EvaluationException(this, "Unexpected character: " + c);
		}

		/// <summary>Puts the replacement in place of the text of the last token read.</summary>
		public void ReplaceLastToken(string replacement)
		{
			text = text.Substring(0, offset) + replacement + text.Substring(position);
			position = offset + replacement.Length;
		}

		/// <summary>The text, with the replacements made.</summary>
		public override string ToString()
		{
			return text;
		}

		/// <summary>Reads a quoted text; a doubled closing quote stands for itself.</summary>
		private string Quoted(char open, char close)
		{
			Advance(1);
			StringBuilder sb = new StringBuilder();
			while (position < text.Length)
			{
				char c = text[position];
				Advance(1);
				if (c == close)
				{
					if (position < text.Length && text[position] == close)
					{
						sb.Append(c);
						Advance(1);
						continue;
					}
					return sb.ToString();
				}
				sb.Append(c);
			}
			throw new EvaluationException(this, "Unterminated quote: " + open);
		}

		private void Advance(int count)
		{
			for (int i = 0; i < count; i++, position++)
			{
				if (text[position] == '\n')
				{
					line++;
					column = 1;
				}
				else
				{
					column++;
				}
			}
		}
	}
}
