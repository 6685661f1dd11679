using System;

namespace Quest.Elevation
{
	public static class ElevationTools
	{
	}
}
