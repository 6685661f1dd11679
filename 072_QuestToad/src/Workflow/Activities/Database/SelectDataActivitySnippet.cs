/*
 * Stores the settings of a SelectDataActivity as an XML snippet file and rebuilds an activity from
 * it. The same nine properties are copied in both directions. PopulateSnippet reads them from an
 * activity, Save serialises the snippet to FileName, and Load sets them on a new
 * SelectDataActivity. A property added to one of these copy lists must also be added to the other
 * and declared here, or its value is lost on the round trip.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.IO;

using System.Workflow.ComponentModel;

namespace Quest.Toad.Workflow.Activities.Database {

    [ToolboxItem(typeof(SnippetToolboxItem))]
    public sealed class SelectDataActivitySnippet : Snippet  {
        public SelectDataActivitySnippet() {
        }
        
        public SelectDataActivitySnippet(string fileName)
			:base(fileName)
		{
		}
        
        public override Type ActivityType {
			get { return typeof(SelectDataActivity); }
		}
        
        public override Activity Load() {
            return new SelectDataActivity
                       {
                           LinkFile = LinkFile,
						   SqlScript = SqlScript,
						   DatabaseName = DatabaseName,
						   TableName = TableName,
						   TruncateTable = TruncateTable,
						   SaveDestinationType = SaveDestinationType,
						   ConnectionDescriptionTS = ConnectionDescriptionTS,
						   DatasetName = DatasetName,
						   TruncateDataset = TruncateDataset
					   };
        }
        
        /// <summary>
        /// An activity of another type is skipped, and the snippet keeps its earlier values, which
        /// Save then writes unchanged.
        /// </summary>
        public override void PopulateSnippet(Activity activity) {
            SelectDataActivity obj = activity as SelectDataActivity;
			if (obj == null)
				return;
            
            LinkFile = obj.LinkFile;
			SqlScript = obj.SqlScript;
			DatabaseName = obj.DatabaseName;
			TableName = obj.TableName;
			TruncateTable = obj.TruncateTable;
			SaveDestinationType = obj.SaveDestinationType;
			ConnectionDescriptionTS = obj.ConnectionDescriptionTS;
			DatasetName = obj.DatasetName;
			TruncateDataset = obj.TruncateDataset;
		}
        
        public override void Save(Activity activity) {
            PopulateSnippet(activity);
			// An existing file must be removed first because FileMode.CreateNew fails when the
			// file already exists.
			if (File.Exists(FileName))
				File.Delete(FileName);
			
			// The serializer is built for the snippet's own runtime type, so the properties
			// declared below are written to the file.
			var serializer = new XmlSerializer(GetType());
			using(var stream = new FileStream(FileName, FileMode.CreateNew)) {
				serializer.Serialize(stream, this);
			}
		}

        
        public Boolean LinkFile { get; set; }
        
		public String SqlScript { get; set; }
        
		public String DatabaseName { get; set; }
        
		public String TableName { get; set; }
        
		public Boolean TruncateTable { get; set; }
        
		public Quest.Toad.Automation.StorageType SaveDestinationType { get; set; }
        
		public ConnectionDescription ConnectionDescriptionTS { get; set; }
        
		public String DatasetName { get; set; }
        
		public Boolean TruncateDataset { get; set; }
    }
}
