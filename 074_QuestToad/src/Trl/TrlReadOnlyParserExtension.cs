namespace Quest.Toad.Trl
{
	/// <summary>
	/// Read-only views of locator parsers.
	/// </summary>
	public static class TrlReadOnlyParserExtension
	{
		/// <summary>
		/// The parser itself when it is read-only already, else a read-only copy.
		/// </summary>
		public static TrlReadOnlyParser AsReadOnly(this ITrlParser parser)
		{
			return parser as TrlReadOnlyParser ?? new TrlReadOnlyParser(parser);
		}
	}
}
