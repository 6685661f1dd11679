/*
 * Holds the settings of a RefreshSnapshotActivity in a form that can be saved as XML.
 * PopulateSnippet copies six properties from an activity into the snippet, Save does the same and
 * then writes the snippet to FileName, and Load builds a new activity from the stored values. The
 * same six properties travel in both directions, so a setting added to one side needs matching
 * changes in Load, PopulateSnippet and the property list.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using System.Xml.Serialization;
using Quest.Toad.Actions;
using Quest.Toad.Automation;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.ProjectManager;
using Quest.Toad.Util;

namespace Quest.Toad.Workflow.Activities.Database
{
    [ToolboxItem(typeof(SnippetToolboxItem))]
    public sealed class RefreshSnapshotActivitySnippet : Snippet
    {
        /// <summary>
        /// XmlSerializer requires a parameterless constructor to create the type when reading.
        /// </summary>
        public RefreshSnapshotActivitySnippet()
            : base()
        {
        }

        public RefreshSnapshotActivitySnippet(string fileName)
            : base(fileName)
        {
        }

        public override Type ActivityType
        {
            get
            {
                return typeof(RefreshSnapshotActivity);
            }
        }

        public override Activity Load()
        {
            // Load always returns a new activity carrying the six stored values; nothing else on
            // it is set here.
            return new RefreshSnapshotActivity()
            {
                DestinationType = this.DestinationType,
                DatabaseName = this.DatabaseName,
                SnapshotName = this.SnapshotName,
                ConnectionDescriptionTS = this.ConnectionDescriptionTS,
                DatasourceTSName = this.DatasourceTSName,
                SnapshotTSName = this.SnapshotTSName,
            };
        }

        public override void PopulateSnippet(Activity activity)
        {
            RefreshSnapshotActivity RefreshSnapshotActivity = activity as RefreshSnapshotActivity;
            // An activity of any other type leaves the snippet unchanged.
            if (RefreshSnapshotActivity != null)
            {
                this.DestinationType = RefreshSnapshotActivity.DestinationType;
                this.DatabaseName = RefreshSnapshotActivity.DatabaseName;
                this.SnapshotName = RefreshSnapshotActivity.SnapshotName;
                this.ConnectionDescriptionTS = RefreshSnapshotActivity.ConnectionDescriptionTS;
                this.DatasourceTSName = RefreshSnapshotActivity.DatasourceTSName;
                this.SnapshotTSName = RefreshSnapshotActivity.SnapshotTSName;
            }
        }

        public override void Save(Activity activity)
        {
            PopulateSnippet(activity);

            // The serializer is built from the runtime type, and FileMode.Create replaces any
            // existing file at FileName.
            XmlSerializer xmlSerializer = new XmlSerializer(this.GetType());
            using (FileStream fileStream = new FileStream(this.FileName, FileMode.Create))
            {
                xmlSerializer.Serialize(fileStream, this);
            }
        }

        public Quest.Toad.Automation.StorageType DestinationType { get; set; }

        public string DatabaseName { get; set; }

        public string SnapshotName { get; set; }

        public ConnectionDescription ConnectionDescriptionTS { get; set; }

        public string DatasourceTSName { get; set; }

        public string SnapshotTSName { get; set; }
    }
}
