using System;

namespace Quest.Toad.Filter
{
	public class PatternConverter
	{
	}
}
