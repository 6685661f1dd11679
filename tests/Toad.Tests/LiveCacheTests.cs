using System;
using System.Collections;
using Quest.Toad.Cache;
using Quest.Toad.Trl;
using Xunit;

namespace Toad.Tests
{
	/// <summary>
	/// A cached object list kept by location, pinned while some view listens to its updates.
	/// </summary>
	public class LiveCacheTests
	{
		/// <summary>
		/// A view that stops listening twice (closed, then disposed) does not unpin the cache for
		/// the next view that listens.
		/// </summary>
		[Fact]
		public void ACacheStaysPinnedWhileAViewListensAfterAnotherDetachedTwice()
		{
			SimpleListCache cache = new SimpleListCache(new BaseTrl("qbtest://qb/shop/TABLE", QueryBuilderTests.Connection()), new ArrayList { "orders" });
			EventHandler first = delegate { };
			EventHandler second = delegate { };
			try
			{
				cache.Updated += first;
				cache.Updated -= first;
				cache.Updated -= first;
				cache.Updated += second;
				Assert.True(cache.Pinned);
			}
			finally
			{
				cache.Dispose();
			}
		}
	}
}
