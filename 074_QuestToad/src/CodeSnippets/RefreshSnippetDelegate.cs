using ActiproSoftware.SyntaxEditor;

namespace Quest.Toad.CodeSnippets
{
	/// <summary>
	/// Tells the snippets window that a snippet's properties changed.
	/// </summary>
	public delegate void RefreshSnippetDelegate(CodeSnippet snippet);
}
