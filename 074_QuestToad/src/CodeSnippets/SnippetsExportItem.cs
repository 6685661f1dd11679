namespace Quest.Toad.CodeSnippets
{
	/// <summary>
	/// A folder or file of a snippets export: where it comes from and where it goes.
	/// </summary>
	public sealed class SnippetsExportItem
	{
		public readonly string Source;
		public readonly string Target;

		public SnippetsExportItem(string source, string target)
		{
			Source = source;
			Target = target;
		}
	}
}
