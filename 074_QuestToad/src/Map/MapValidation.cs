using System;

namespace Quest.Toad.Map
{
	public class MapValidation
	{
	}
}
