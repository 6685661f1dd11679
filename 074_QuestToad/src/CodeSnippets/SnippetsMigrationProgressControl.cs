using System;

namespace Quest.Toad.CodeSnippets
{
	public class SnippetsMigrationProgressControl : Quest.Toad.Controls.BaseUserControl
	{
	}
}
