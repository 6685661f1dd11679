using System.ComponentModel;
using System.IO;
using System.Workflow.ComponentModel;
using System.Xml.Serialization;


namespace Quest.Toad.Workflow.Activities.Database
{
    /// <summary>
    /// Import Wizard Activity Snippet
    /// </summary>
    [ToolboxItem(typeof (SnippetToolboxItem))]
    public sealed class ImportWizardActivitySnippet : Snippet
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImportWizardActivitySnippet"/> class.
        /// </summary>
        public ImportWizardActivitySnippet()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportWizardActivitySnippet"/> class.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public ImportWizardActivitySnippet(string fileName) : base(fileName)
        {
        }


        /// <summary>
        /// Gets the target activity type.
        /// </summary>
        /// <value>The type of the activity.</value>
        public override System.Type ActivityType
        {
            get { return typeof (ImportWizardActivity); }
        }


        /// <summary>
        /// Loads the target activity with the same type data as the snippet
        /// </summary>
        /// <returns></returns>
        public override Activity Load()
        {
            // Only ImportTemplate and UseAutomationConnection are carried from the snippet into
            // the new activity; any other activity setting gets its default.
            return new ImportWizardActivity
                       {
                           ImportTemplate = ImportTemplate,
                           UseAutomationConnection = UseAutomationConnection
                       }
                ;
        }

        /// <summary>
        /// Populates the snippet.
        /// </summary>
        /// <param name="activity">The activity.</param>
        public override void PopulateSnippet(Activity activity)
        {
            // An activity of another type is ignored, so the snippet keeps whatever values it
            // already held.
            ImportWizardActivity a = activity as ImportWizardActivity;
            if (a != null)
            {
                ImportTemplate = a.ImportTemplate;
                UseAutomationConnection = a.UseAutomationConnection;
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
            // FileMode.CreateNew below throws if the file exists, so any earlier snippet file is
            // removed first.
            if (File.Exists(FileName))
            {
                File.Delete(FileName);
            }
            // The serializer is built from the runtime type, so every public read/write property
            // of this snippet is written.
            XmlSerializer xs = new XmlSerializer(GetType());

            using (var fs = new FileStream(FileName, FileMode.CreateNew))
            {
                xs.Serialize(fs, this);
            }
        }

        /// <summary>
        /// Gets or sets the name of the import template.
        /// </summary>
        /// <value>The name of the import template.</value>
        public string ImportTemplate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [use automation connection].
        /// </summary>
        /// <value><c>true</c> if [use automation connection]; otherwise, <c>false</c>.</value>
        public bool UseAutomationConnection { get; set; }
    }
}
