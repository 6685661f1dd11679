using System;

namespace Quest.Toad.Doe
{
	public class DoePageCollection
	{
	}
}
