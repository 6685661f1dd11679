using System;

namespace Quest.Toad.CodeInsight
{
	public class ObjectInsight
	{
	}
}
