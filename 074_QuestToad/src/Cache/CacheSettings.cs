using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Quest.Toad.Settings;
using Quest.Toad.Util;

namespace Quest.Toad.Cache
{
	/// <summary>
	/// Settings of the object cache: whether released object lists are kept in memory (up to a
	/// size), whether they are also kept on disk, and where the object annotation cache lives.
	/// </summary>
	[Serializable]
	public sealed class CacheSettings : ModuleSettings
	{
		private bool disableCaching;
		private bool dontUseDiskCache;
		private bool discardCacheOnExit;
		private bool expireDiskCacheOnStartExit = true;
		private long maxMemoryCacheSize = 64L * 1024 * 1024;
		private string persistentCacheDirectory;
		private string persistentCacheShare;
		private bool persistentCacheShareHiddenColumns;

		public CacheSettings()
		{
		}

		public CacheSettings(SerializationInfo sinfo, StreamingContext context)
			: base(sinfo, context)
		{
		}

		public static CacheSettings Instance
		{
			get { return (CacheSettings)GetInstance(typeof(CacheSettings)); }
		}

		[DefaultValue(false)]
		public bool DisableCaching { get { return disableCaching; } set { disableCaching = value; } }

		[DefaultValue(false)]
		public bool DontUseDiskCache { get { return dontUseDiskCache; } set { dontUseDiskCache = value; } }

		[DefaultValue(false)]
		public bool DiscardCacheOnExit { get { return discardCacheOnExit; } set { discardCacheOnExit = value; } }

		[DefaultValue(true)]
		public bool ExpireDiskCacheOnStartExit { get { return expireDiskCacheOnStartExit; } set { expireDiskCacheOnStartExit = value; } }

		/// <summary>Bytes.</summary>
		public long MaxMemoryCacheSize { get { return maxMemoryCacheSize; } set { maxMemoryCacheSize = value; } }

		/// <summary>Folder of the object annotation cache (the application data folder unless set).</summary>
		public string PersistentCacheDirectory
		{
			get { return string.IsNullOrEmpty(persistentCacheDirectory) ? Global.ApplicationDataDirectory : persistentCacheDirectory; }
			set { persistentCacheDirectory = value; }
		}

		/// <summary>Shared annotation database, or null.</summary>
		public string PersistentCacheShare { get { return persistentCacheShare; } set { persistentCacheShare = value; } }

		public bool PersistentCacheShareHiddenColumns { get { return persistentCacheShareHiddenColumns; } set { persistentCacheShareHiddenColumns = value; } }
	}
}
