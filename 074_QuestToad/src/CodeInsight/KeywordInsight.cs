using System;

namespace Quest.Toad.CodeInsight
{
	public class KeywordInsight
	{
	}
}
