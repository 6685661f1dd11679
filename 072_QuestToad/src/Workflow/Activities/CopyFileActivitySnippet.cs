/*
 * Bridges a copy-file workflow activity and a snippet file: Load builds a new CopyFileActivity
 * from the six stored settings, PopulateSnippet copies those settings back from an existing
 * activity, and Save runs PopulateSnippet before writing the whole snippet to FileName as XML. The
 * same six properties carry data both ways, so adding a setting means changing Load,
 * PopulateSnippet and the property list together.
 */
using System;
using System.Workflow.ComponentModel;
using System.IO;

using Quest.Toad.Workflow.Activities;

namespace Quest.Toad.Workflow.Activities
{
    #region Snippet Classes
    //================================= Snippet Classes ==================================//


    [System.ComponentModel.ToolboxItem(typeof(SnippetToolboxItem))]
    public sealed class CopyFileActivitySnippet : Snippet
    {
        /// <summary>
        /// XmlSerializer needs a parameterless constructor to read the snippet back.
        /// </summary>
        public CopyFileActivitySnippet() { }
        public CopyFileActivitySnippet(string fileName)
            : base(fileName)
        {
        }

        public override System.Type ActivityType
        {
            get { return typeof(CopyFileActivity); }
        }
        public override Activity Load()
        {
            return new CopyFileActivity()
            {
                SourceFileName = this.SourceFileName,
                DestinationFolder = this.DestinationFolder,
                DestinationFileName = this.DestinationFileName,
                Move = this.Move,
                Overwrite = this.Overwrite,
                Suffix = this.Suffix
            };
        }
        /// <summary>
        /// An activity that is not a CopyFileActivity, including null, leaves the stored settings
        /// unchanged.
        /// </summary>
        public override void PopulateSnippet(Activity activity)
        {
            CopyFileActivity copyFileActivity = activity as CopyFileActivity;
            if (copyFileActivity != null)
            {
                this.SourceFileName = copyFileActivity.SourceFileName;
                this.DestinationFolder = copyFileActivity.DestinationFolder;
                this.DestinationFileName = copyFileActivity.DestinationFileName;
                this.Overwrite = copyFileActivity.Overwrite;
                this.Move = copyFileActivity.Move;
                this.Suffix = copyFileActivity.Suffix;
            }
        }
        public override void Save(Activity activity)
        {
            this.PopulateSnippet(activity);
            System.Xml.Serialization.XmlSerializer s = new System.Xml.Serialization.XmlSerializer(this.GetType());
            // FileMode.Create truncates an existing file, so saving replaces the previous snippet
            // contents.
            using (FileStream fs = new FileStream(this.FileName, FileMode.Create))
            {
                s.Serialize(fs, this);
            }
        }

        /// <summary>
        /// Public get and set are what let XmlSerializer write and read these values.
        /// </summary>
        public string SourceFileName { get; set; }
        public string DestinationFolder { get; set; }
        public string DestinationFileName { get; set; }
        public bool Overwrite { get; set; }
        public bool Move { get; set; }
        public string Suffix { get; set; }
    }
    #endregion
}
