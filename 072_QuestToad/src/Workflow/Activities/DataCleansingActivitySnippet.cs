/*
 * Stores the settings of a DataCleansingActivity as an XML-serializable snippet and turns them
 * back into a new activity. PopulateSnippet copies the activity's values into the snippet's
 * properties, Save writes those properties to FileName, and Load builds a fresh activity from
 * them. ReportFileName on the snippet corresponds to ResultFileName on the activity.
 */
using System;
using System.IO;
using System.Workflow.ComponentModel;
using System.Xml.Serialization;
using Quest.Toad.Automation;
using System.ComponentModel;
using Quest.Toad.Workflow.Activities.Database;

namespace Quest.Toad.Workflow.Activities
{
    [ToolboxItem(typeof(SnippetToolboxItem))]
    public sealed class DataCleansingActivitySnippet : Snippet
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create instances when it reads
        /// snippets back.
        /// </summary>
        public DataCleansingActivitySnippet()
        {
        }

        public DataCleansingActivitySnippet(string fileName) : base(fileName) { }


        public override Type ActivityType
        {
            get { return typeof (DataCleansingActivity); }
        }

        public override Activity Load()
        {
            DataCleansingActivity activity = new DataCleansingActivity();
            // Each snippet property is copied to its activity counterpart, the same pairs that
            // PopulateSnippet reads in the other direction.
            activity.DataCleansingFileName = DataCleansingFileName;
            activity.ResultFileName = ReportFileName;
            activity.Suffix = Suffix;
            activity.FileOverwrite = FileOverwrite;
            activity.DatabaseName = DatabaseName;
            activity.TableName = TableName;
            activity.TruncateTable = TruncateTable;
            return activity;
        }

        public override void PopulateSnippet(Activity activity)
        {
            // Any other activity type, or null, leaves the snippet unchanged.
            DataCleansingActivity smartMatchActivity = activity as DataCleansingActivity;
            if (smartMatchActivity != null)
            {
                DataCleansingFileName = smartMatchActivity.DataCleansingFileName;
                ReportFileName = smartMatchActivity.ResultFileName;
                Suffix = smartMatchActivity.Suffix;
                FileOverwrite = smartMatchActivity.FileOverwrite;
                DatabaseName = smartMatchActivity.DatabaseName;
                TableName = smartMatchActivity.TableName;
                TruncateTable = smartMatchActivity.TruncateTable;
            }
        }

        public override void Save(Activity activity)
        {
            PopulateSnippet(activity);

            // The existing file is deleted first because FileMode.CreateNew throws an IOException
            // when the file already exists.
            if (File.Exists(FileName))
            {
                File.Delete(FileName);
            }
            // The serializer is built from the runtime type, so all public read/write properties
            // of this class are written.
            XmlSerializer ser = new XmlSerializer(GetType());
            using (FileStream stream = new FileStream(FileName, FileMode.CreateNew))
            {
                ser.Serialize(stream, this);
            }
        }

        public String ReportFileName { get; set; }

        public String DataCleansingFileName { get; set; }

        public String Suffix { get; set; }

        public Boolean FileOverwrite { get; set; }

        public String DatabaseName { get; set; }

        public String TableName { get; set; }

        public Boolean TruncateTable{ get; set; }
    }
}
