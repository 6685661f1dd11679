using System.Xml.Serialization;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Data Compare Sync Options, stored in Activity
    /// </summary>
    public class DataCompareSyncOptions
    {
        /// <summary>
        /// Sync target db with source?
        /// </summary>
        public bool SyncTargetWithSource
        {
            get { return syncTargetWithSource; }
            set { syncTargetWithSource = value; }
        }
        /// <summary>
        /// Defaults to true, so a new instance reads "Make target like source".
        /// </summary>
        private bool syncTargetWithSource = true;

        /// <summary>
        /// Prefix target db tables with schema name?
        /// </summary>
        public bool PrefixSchema
        {
            get { return prefixSchema; }
            set { prefixSchema = value; }
        }
        /// <summary>
        /// Defaults to true, like UseTransactions; the remaining options default to false.
        /// </summary>
        private bool prefixSchema = true;

        /// <summary>
        /// Drop foreign keys on target db before syncing?
        /// </summary>
        public bool DropForeignKeys
        { get; set; }

        /// <summary>
        /// Drop primary/unique keys on target db before syncing?
        /// </summary>
        public bool DropPKs
        { get; set; }

        /// <summary>
        /// Disable triggers on target db before syncing, reenable after?
        /// </summary>
        public bool DisableTriggers
        { get; set; }

        /// <summary>
        /// Exclude identity columns in script (or dml)
        /// </summary>
        public bool ExcludeIdentityColumns
        { get; set; }

        /// <summary>
        /// Perform sync inside a transaction block
        /// </summary>
        public bool UseTransactions
        {
            get { return useTransactions; }
            set { useTransactions = value; }
        }
        private bool useTransactions = true;

        /// <summary>
        /// Text to display for instance of this class
        /// </summary>
        public override string ToString()
        {
            // The text depends only on the sync direction, so two instances with different drop or
            // trigger options show the same text.
            if (!syncTargetWithSource) return "Make source like target";
            return "Make target like source";
        }

        /// <summary>
        /// Every option is a bool, so copying the seven properties gives a fully separate copy.
        /// </summary>
        public object Clone()
        {
            return new DataCompareSyncOptions
            {
                SyncTargetWithSource = this.SyncTargetWithSource,
                PrefixSchema = this.PrefixSchema,
                DropForeignKeys = this.DropForeignKeys,
                DropPKs = this.DropPKs,
                DisableTriggers = this.DisableTriggers,
                ExcludeIdentityColumns = this.ExcludeIdentityColumns,
                UseTransactions = this.UseTransactions
            };
        }
    }
}
