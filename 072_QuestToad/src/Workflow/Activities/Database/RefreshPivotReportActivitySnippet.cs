/*
 * Stores the settings of a RefreshPivotReportActivity as an XML snippet file and rebuilds an
 * activity from it. PopulateSnippet copies the four settings from an activity into this snippet's
 * properties. Save then serialises those properties to FileName, and Load copies them back onto a
 * new activity.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.IO;

using System.Workflow.ComponentModel;

namespace Quest.Toad.Workflow.Activities.Database {

    [ToolboxItem(typeof(SnippetToolboxItem))]
    public sealed class RefreshPivotReportActivitySnippet : Snippet  {
        public RefreshPivotReportActivitySnippet() {
        }
        
        public RefreshPivotReportActivitySnippet(string fileName)
			:base(fileName)
		{
		}
        
        public override Type ActivityType {
			get { return typeof(RefreshPivotReportActivity); }
		}
        
        public override Activity Load() {
            return new RefreshPivotReportActivity
                       {
                           PivotGridFile = PivotGridFile,
						   ReportFileName = ReportFileName,
						   Suffix = Suffix,
						   Overwrite = Overwrite
					   };
        }
        
        /// <summary>
        /// An activity of any other type is ignored, so the properties keep whatever they held
        /// before, and Save writes those values unchanged.
        /// </summary>
        public override void PopulateSnippet(Activity activity) {
            RefreshPivotReportActivity obj = activity as RefreshPivotReportActivity;
			if (obj == null)
				return;
            
            PivotGridFile = obj.PivotGridFile;
			ReportFileName = obj.ReportFileName;
			Suffix = obj.Suffix;
			Overwrite = obj.Overwrite;
		}
        
        public override void Save(Activity activity) {
            PopulateSnippet(activity);
			// The old file is removed first because FileMode.CreateNew throws when the file
			// already exists.
			if (File.Exists(FileName))
				File.Delete(FileName);
			
			var serializer = new XmlSerializer(GetType());
			using(var stream = new FileStream(FileName, FileMode.CreateNew)) {
				serializer.Serialize(stream, this);
			}
		}

        
        public String PivotGridFile { get; set; }
        
		public String ReportFileName { get; set; }
        
		public String Suffix { get; set; }
        
		public Boolean Overwrite { get; set; }
    }
}
