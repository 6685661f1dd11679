using System;

namespace Quest.Toad.Util
{
	public class Facility
	{
	}
}
