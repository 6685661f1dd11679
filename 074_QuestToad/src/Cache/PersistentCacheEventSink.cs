using Quest.Toad.Notification;

namespace Quest.Toad.Cache
{
	/// <summary>
	/// Keeps the shared annotation database in step: an annotation created or changed here is
	/// refreshed from the share, so other users' edits of the same object are seen.
	/// </summary>
	public sealed class PersistentCacheEventSink : IPersistentCacheEventSink
	{
		/// <summary>
		/// The main window makes the sink as it starts: the cache is connected then, so a document
		/// that keeps annotations in it (the query builder's notes, on save) finds it before any
		/// database browser has opened.
		/// </summary>
		public PersistentCacheEventSink()
		{
			PersistentCache.Connect(CacheSettings.Instance.PersistentCacheDirectory, CacheSettings.Instance.PersistentCacheShare, CacheSettings.Instance.PersistentCacheShareHiddenColumns);
			NotificationManager.AddSubscriber(this);
		}

		public void PersistentCacheChange(object sender, PersistentCacheArgs args)
		{
			if (string.IsNullOrEmpty(CacheSettings.Instance.PersistentCacheShare))
				return;
			if (args.operation == PersistentCacheArgs.Operation.Create || args.operation == PersistentCacheArgs.Operation.Update)
				Quest.PersistentCache.PersistentCache.RefreshSharedValue(args.cacheId, args.cacheType);
		}
	}
}
