using System;

namespace Quest.Toad.CodeSnippets
{
	public class SnippetsExporter
	{
	}
}
