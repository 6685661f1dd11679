using System;

namespace Quest.Toad.Grid
{
	public class AdapterContextCollection
	{
	}
}
