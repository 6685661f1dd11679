/*
 * Snippet for SchemaCompareActivity that remembers the activity's report, sync-script and option
 * settings so that a new activity can be pre-filled. Load builds an activity from the stored
 * properties, and PopulateSnippet copies them back from an existing activity. Save does that copy
 * and then writes the whole snippet as XML to FileName.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Workflow.Activities;
using System.Workflow.ComponentModel;
using Quest.Toad.Automation;
using System.IO;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace Quest.Toad.Workflow.Activities
{
    [ToolboxItem(typeof(SnippetToolboxItem))]
    public sealed class SchemaCompareActivitySnippet : Snippet
    {
        public SchemaCompareActivitySnippet() { }
        public SchemaCompareActivitySnippet(string fileName) : base(fileName) { }
        public override System.Type ActivityType
        {
            get { return typeof(SchemaCompareActivity); }
        }
        /// <summary>
        /// Names differ between the two sides: ResultFileName feeds SummaryReportFileName,
        /// DetailReportFile feeds DetailReportFileName, and SyncScriptName feeds
        /// SyncScriptFileName.
        /// </summary>
        public override Activity Load()
        {
            return new SchemaCompareActivity() 
            { 
                SummaryReportFileName = this.ResultFileName, 
                Suffix = this.Suffix, 
                Overwrite = this.Overwrite,
                DetailReportFileName = this.DetailReportFile,
                SyncScriptFileName = this.SyncScriptName,
                Options = this.Options,
                ExecuteSyncScript = this.ExecuteSyncScript
            };
        }
        public override void PopulateSnippet(Activity activity)
        {
            // Passing any other activity type leaves the snippet unchanged.
            SchemaCompareActivity s = activity as SchemaCompareActivity;
            if (s != null)
            {
                this.ResultFileName = s.SummaryReportFileName;
                this.DetailReportFile = s.DetailReportFileName;
                this.SyncScriptName = s.SyncScriptFileName;
                this.Options = s.Options;
                this.ExecuteSyncScript = s.ExecuteSyncScript;
                this.Suffix = s.Suffix;
                this.Overwrite = s.Overwrite;
            }
        }
        public override void Save(Activity activity)
        {
            //Remember the activity's values for the next time this snippet is accessed
            PopulateSnippet(activity);
            //Write the current instance to a file
            // to be read by later calls to this method.
            XmlSerializer xs = new XmlSerializer(this.GetType());
            // FileMode.Create truncates an existing file. XmlSerializer writes every public
            // read/write property, including ProjectFileName, and writes the Options byte array as
            // base64.
            using (FileStream fs = new FileStream(FileName, FileMode.Create))
            {
                xs.Serialize(fs, this);
            }
        }

        #region Properties
        /// <summary>
        /// Neither Load nor PopulateSnippet reads or sets this property; it is only carried through
        /// XML serialization.
        /// </summary>
        public string ProjectFileName { get; set; }
        public string ResultFileName { get; set; }
        public string DetailReportFile { get; set; }
        public byte[] Options { get; set; }
        public string SyncScriptName { get; set; }
        public bool ExecuteSyncScript { get; set; }
        public string Suffix { get; set; }
        public bool Overwrite { get; set; }
        #endregion
    }
}
