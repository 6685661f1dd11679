using System;
using System.Collections.Generic;

using Quest.Toad.Notification;
using Quest.Toad.Trl;

namespace Quest.Toad.Cache
{
	/// <summary>
	/// The cached list of a trl that also follows the objects listed: a change to any of them
	/// invalidates the list too.
	/// </summary>
	[Serializable]
	public class FollowChildCache : FilterLiveCache
	{
		[NonSerialized]
		private string[] childPaths;

		public FollowChildCache(ITrl trl, object data)
			: base(trl, data)
		{
		}

		/// <summary>
		/// The locators of the objects listed; the cache subscribes to them anew.
		/// </summary>
		public void SetListenPaths(string[] paths)
		{
			childPaths = paths;
			NotificationManager.RemoveSubscriber(this);
			NotificationManager.AddSubscriber(this);
		}

		public override object[] GetListenPaths()
		{
			List<object> paths = new List<object>(base.GetListenPaths());
			if (childPaths != null)
				foreach (string path in childPaths)
					paths.Add(new TrlReadOnlyParser(path));
			return paths.ToArray();
		}

		public override bool CheckTrl(ITrl trl)
		{
			return base.CheckTrl(trl) || IsLocationInPaths(trl.Location, childPaths);
		}
	}
}
