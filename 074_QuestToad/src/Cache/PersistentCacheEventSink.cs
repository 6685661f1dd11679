using System;

namespace Quest.Toad.Cache
{
	public class PersistentCacheEventSink
	{
	}
}
