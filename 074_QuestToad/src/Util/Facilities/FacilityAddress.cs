using System;

namespace Quest.Toad.Util.Facilities
{
	public class FacilityAddress
	{
	}
}
