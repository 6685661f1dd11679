namespace Quest.Toad.Editor
{
	/// <summary>
	/// A template that embeds SQL text in program code: the code with its %SqlVar%, %SqlText%,
	/// %SqlTextNext%, %EndLine% and %EndStmt% places, and the texts that fill them.
	/// </summary>
	public class SqlConversionTemplate
	{
		public string Name;
		public string SqlVar;
		public string StringDelimiter;
		public string EscapeCharacter;
		public string EndLine;
		public string EndStmt;
		public string Template;

		public override string ToString()
		{
			return Name;
		}
	}
}
