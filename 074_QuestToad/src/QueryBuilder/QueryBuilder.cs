using System;

namespace Quest.Toad.QueryBuilder
{
	public class QueryBuilder : Quest.Toad.Gui.DocumentForm
	{
	}
}
