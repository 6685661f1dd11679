namespace Quest.Toad.CodeSnippets
{
	/// <summary>
	/// Exports the snippets folder tree to a folder in the background, replacing files there;
	/// each report carries the SnippetsExportItem of a folder or file.
	/// </summary>
	public class SnippetsExporter : SnippetsMigrator
	{
		public SnippetsExporter(string source, string destination)
			: base(source, destination)
		{
		}

		protected override bool Overwrite
		{
			get { return true; }
		}

		protected override object CreateItem(string sourcePath, string targetPath, bool isFile)
		{
			return new SnippetsExportItem(sourcePath, targetPath);
		}
	}
}
