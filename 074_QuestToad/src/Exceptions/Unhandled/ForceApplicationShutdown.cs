using System;

namespace Quest.Toad.Exceptions.Unhandled
{
	public static class ForceApplicationShutdown
	{
	}
}
