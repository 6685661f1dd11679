using System.ComponentModel;
using System.IO;
using System.Workflow.ComponentModel;
using System.Xml.Serialization;


namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Data Comparison Activity Snippet
    /// </summary>
    [ToolboxItem(typeof (SnippetToolboxItem))]
    public sealed class DataCompareActivitySnippet : Snippet
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataCompareActivitySnippet"/> class.
        /// </summary>
        public DataCompareActivitySnippet()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataCompareActivitySnippet"/> class.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public DataCompareActivitySnippet(string fileName)
            : base(fileName)
        {
        }


        /// <summary>
        /// Gets the type of the activity.
        /// </summary>
        /// <value>The type of the activity.</value>
        public override System.Type ActivityType
        {
            get { return typeof(DataCompareActivity); }
        }


        /// <summary>
        /// Loads the target activity with the same type data as the snippet
        /// </summary>
        /// <returns></returns>
        public override Activity Load()
        {
            // All eight stored settings are copied into a new activity. A new setting must be
            // added here and in PopulateSnippet, or it will not round-trip.
            return new DataCompareActivity
            {
                ProjectFileName = ProjectFileName,
                ResultFileName = ResultFileName,
                Suffix = Suffix,
                Overwrite = Overwrite,
                DetailReportsFolder = DetailReportsFolder,
                SyncScriptName = SyncScriptName,
                ExecuteSyncScript = ExecuteSyncScript,
                DeleteSyncScript = DeleteSyncScript,
            };
        }

        /// <summary>
        /// Populates the snippet.
        /// </summary>
        /// <param name="activity">The activity.</param>
        public override void PopulateSnippet(Activity activity)
        {
            // An activity of another type is ignored, so the snippet keeps whatever values it
            // already held.
            DataCompareActivity a = activity as DataCompareActivity;
            if(a != null)
            {
                ProjectFileName = a.ProjectFileName;
                ResultFileName = a.ResultFileName;                
                DetailReportsFolder = a.DetailReportsFolder;
                SyncScriptName = a.SyncScriptName;
                ExecuteSyncScript = a.ExecuteSyncScript;
                Suffix = a.Suffix;
                Overwrite = a.Overwrite;
                DeleteSyncScript = a.DeleteSyncScript;
            }
        }

        /// <summary>
        /// Saves the specified activity to file.
        /// </summary>
        /// <param name="activity">The activity.</param>
        public override void Save(Activity activity)
        {
            // The snippet is filled from the activity first, so the file holds the activity's
            // current settings.
            PopulateSnippet(activity);
            // The serializer is built from the runtime type, so every public read/write property
            // of this snippet is written.
            XmlSerializer xs = new XmlSerializer(GetType());

            // FileMode.Create truncates an existing file or creates a new one, so no separate
            // delete is needed.
            using (FileStream fs = new FileStream(FileName, FileMode.Create))
            {
                xs.Serialize(fs, this);
            }
        }

        /// <summary>
        /// Gets or sets the name of the project file.
        /// </summary>
        /// <value>The name of the project file.</value>
        public string ProjectFileName { get; set; }

        /// <summary>
        /// Gets or sets the name of the result file.
        /// </summary>
        /// <value>The name of the result file.</value>
        public string ResultFileName { get; set; }

        /// <summary>
        /// Gets or sets the name of the details folder.
        /// </summary>
        /// <value>The name of the details folder.</value>
        public string DetailReportsFolder { get; set; }

        /// <summary>
        /// Gets or sets the name of the synchronization script.
        /// </summary>
        /// <value>The name of the synchronization script.</value>
        public string SyncScriptName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [execute synchronization script].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [execute synchronization script]; otherwise, <c>false</c>.
        /// </value>
        public bool ExecuteSyncScript { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [delete synchronization script].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [delete synchronization script]; otherwise, <c>false</c>.
        /// </value>
        public bool DeleteSyncScript { get; set; }

        /// <summary>
        /// Gets or sets the suffix.
        /// </summary>
        /// <value>The suffix.</value>
        public string Suffix { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [overwrite].
        /// </summary>
        /// <value><c>true</c> if [overwrite]; otherwise, <c>false</c>.</value>
        public bool Overwrite { get; set; }
    }
}
