using System;

namespace Quest.Toad.SQLRecall
{
	public class SQLRecallDataset
	{
	}
}
