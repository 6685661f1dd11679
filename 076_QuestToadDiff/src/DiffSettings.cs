/*
 * Holds the persisted settings of the diff module: a serializable ModuleSettings subclass with a
 * recent-files list and its size limit. The shared object is obtained through
 * ModuleSettings.GetInstance keyed by this type.
 */
using Quest.Toad.Settings;
using Quest.Toad.Util;
using System;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace Quest.Toad.Diff
{
	[Serializable()]
	public sealed class DiffSettings : ModuleSettings
	{
		/// <summary>
		/// Deserialization constructor; restoring state is left to the base class.
		/// </summary>
		public DiffSettings(SerializationInfo sinfo, StreamingContext sc)
            : base(sinfo, sc)
		{
		}

		public DiffSettings() : base()
		{
		}

		// get instance
		public static new DiffSettings Instance
		{
			get
			{
				// Hides the base Instance and returns the object registered for DiffSettings, cast
				// to this type.
				return ((DiffSettings)(ModuleSettings.GetInstance(typeof(DiffSettings))));
			}
		}

		public const string SettingId = "Diff";

        private MRUList recentFiles = new MRUList();
        public MRUList RecentFiles
        {
            get
            {
                return recentFiles;
            }
            set
            {
                recentFiles = value;
            }
        }

        private int maxRecentFiles = 20;
        /// <summary>
        /// Maximum number of items to keep in the Recent Files list.
        /// </summary>
        [DefaultValue(20)]
        public int MaxRecentFiles
        {
            get
            {
                return maxRecentFiles;
            }
            set
            {
                // Each new value is also written to the Capacity of the current recentFiles list,
                // so setting 5 sets that list's capacity to 5.
                maxRecentFiles = value;

                // Reduce the max number of recent items we're keeping.
                recentFiles.Capacity = value;
            }
        }
	}
}
