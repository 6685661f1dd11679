using System;

namespace Quest.Toad.Trl
{
	/// <summary>
	/// A locator taken apart once and not changed afterwards, so it can be shared and compared
	/// (two parsers are equal when their locators are).
	/// </summary>
	public sealed class TrlReadOnlyParser : ITrlParser
	{
		private readonly TrlParser parser;
		private readonly string trl;

		public TrlReadOnlyParser(string trl)
		{
			parser = new TrlParser(trl);
			this.trl = parser.ToString();
		}

		public TrlReadOnlyParser(ITrl trl)
			: this(trl.Parser)
		{
		}

		public TrlReadOnlyParser(ITrlParser source)
		{
			parser = new TrlParser();
			parser.BaseTrl = source.BaseTrl;
			parser.Type = source.Type;
			parser.Schema = source.Schema;
			parser.DatabaseObject = source.DatabaseObject;
			parser.Extra = source.Extra == null ? null : (string[])source.Extra.Clone();
			trl = parser.ToString();
		}

		public string BaseTrl { get { return parser.BaseTrl; } }
		public string Type { get { return parser.Type; } }
		public string Schema { get { return parser.Schema; } }
		public string DatabaseObject { get { return parser.DatabaseObject; } }

		/// <summary>A copy: changing it leaves the parser alone.</summary>
		public string[] Extra
		{
			get { return parser.Extra == null ? null : (string[])parser.Extra.Clone(); }
		}

		public string Scheme { get { return parser.Scheme; } }
		public string HostPort { get { return parser.HostPort; } }
		public string Path { get { return parser.Path; } }
		public string Trl { get { return trl; } }

		public override string ToString()
		{
			return trl;
		}

		public override bool Equals(object obj)
		{
			TrlReadOnlyParser other = obj as TrlReadOnlyParser;
			return other != null && other.trl == trl;
		}

		public override int GetHashCode()
		{
			return trl.GetHashCode();
		}
	}
}
