using System;

namespace Quest.Toad.Db
{
	public class SearchCriteria
	{
	}
}
