using System;

namespace Quest.Toad.CodeInsight
{
	public interface IInsightItem
	{
	}
}
