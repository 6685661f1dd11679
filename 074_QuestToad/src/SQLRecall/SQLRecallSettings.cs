/*
 * Holds the SQL Recall module's persisted settings, a recent-search string and a maximum MRU
 * count. The count getter calls ApplySQLRecallLimit, which checks the application map for a
 * freeware, non-MySQL build without a particular feature entry, and in that case reports 5
 * whatever is stored. The shared instance comes from the base class's GetInstance, looked up by
 * type, and the serialization constructor passes through to the base.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using Quest.Toad.Settings;

namespace Quest.Toad.SQLRecall
{
    [Serializable]
    public sealed class SQLRecallSettings : ModuleSettings
    {

        [DefaultValue(null)]
        public string SearchRecentStrings
        {
            get
            {
                return searchRecentStrings;
            }
            set
            {
                searchRecentStrings = value;
            }
        }

        public const string SettingId = "SQLRecall";
        private string searchRecentStrings = null;
        public bool ApplySQLRecallLimit()
        {
            return (Quest.Toad.Map.MapValidation.IsAppFreeware() && !Quest.Toad.Map.MapValidation.IsMySQLApp() &&
                !Quest.Toad.Map.MapResolver.CheckEntry("Feature:FiveSqlRecallLimitForFreeware"));
        }

        private int maxMRUCount = 100;

        [DefaultValue(100)]
        public int MaximumMRUCount
        {
            get
            {
                // The stored value is never altered; the cap only affects reads, so setting 100
                // while the limit applies still reads back 5.
                if (ApplySQLRecallLimit())
                {
                    return 5;
                }
                else
                {
                    return maxMRUCount;
                }
            }
            set
            {
                maxMRUCount = value;
            }
        }

        public SQLRecallSettings()
        {
        }

        public SQLRecallSettings(SerializationInfo sinfo, StreamingContext sc)
            : base(sinfo, sc)
        {
        }

        public static SQLRecallSettings Instance
        {
            get
            {
                return (SQLRecallSettings)GetInstance(typeof(SQLRecallSettings));
            }
        }
    }
}
