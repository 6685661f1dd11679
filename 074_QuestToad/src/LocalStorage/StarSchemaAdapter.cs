using System;

namespace Quest.Toad.LocalStorage
{
	public class StarSchemaAdapter
	{
	}
}
