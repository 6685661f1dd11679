using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Workflow.ComponentModel;
using System.Xml.Serialization;

namespace Quest.Toad.Workflow.Activities.Database
{
    /// <summary>
    /// The snippet for a <see cref="ToadReportActivity"/>.
    /// </summary>
    [ToolboxItem(typeof(SnippetToolboxItem))]
    public sealed class ToadReportActivitySnippet : Snippet
    {
        #region Member Variables

        private List<FileDescriptionXml> reportFileNames = new List<FileDescriptionXml>();

        #endregion

        #region Construction and Destruction

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to deserialize a snippet.
        /// </summary>
        public ToadReportActivitySnippet()
        { }

        public ToadReportActivitySnippet(String fileName)
            : base(fileName)
        { }

        #endregion

        #region Public Methods

        public override Type ActivityType
        {
            get { return typeof(ToadReportActivity); }
        }

        /// <summary>
        /// Each file description is cloned, so the new activity and the snippet never share
        /// entries.
        /// </summary>
        public override Activity Load()
        {
            // create a new activity
            ToadReportActivity activity = new ToadReportActivity();
            // ExportFileName in the snippet maps to ResultFileName on the activity.
            foreach (FileDescriptionXml item in ReportFileNames)
            {
                activity.ReportFileNames.Add((FileDescriptionXml)item.Clone());
            }
            // populate the properties of the activity
            activity.ResultFileName = ExportFileName;
            activity.Suffix = Suffix;
            activity.Overwrite = Overwrite;
            return activity;


        }

        /// <summary>
        /// Any other activity type leaves the snippet unchanged. Report files replace the entries
        /// already held.
        /// </summary>
        public override void PopulateSnippet(Activity activity)
        {
            //check our activity instance
            if (activity is ToadReportActivity)
            {
                // set up our properties
                this.ReportFileNames.Clear();
                foreach (FileDescriptionXml item in ((ToadReportActivity)activity).ReportFileNames)
                {
                    this.ReportFileNames.Add((FileDescriptionXml)item.Clone());
                }
                this.ExportFileName = ((ToadReportActivity)activity).ResultFileName;
                this.Suffix = ((ToadReportActivity)activity).Suffix;
                this.Overwrite = ((ToadReportActivity)activity).Overwrite;
            }
        }

        /// <summary>
        /// Deletes any existing file because FileMode.CreateNew throws IOException when the file
        /// exists. Every public read/write property is written.
        /// </summary>
        public override void Save(Activity activity)
        {
            PopulateSnippet(activity);

            if (File.Exists(FileName))
                File.Delete(FileName);

            XmlSerializer xmlSerialzer = new XmlSerializer(typeof(ToadReportActivitySnippet));
            using (FileStream fs = new FileStream(FileName, FileMode.CreateNew))
            {
                xmlSerialzer.Serialize(fs, this);
            }
        }


        #endregion

        #region Public Properties

        /// <summary>
        /// Gets and sets the report file names
        /// </summary>
        public List<FileDescriptionXml> ReportFileNames
        {
            get { return reportFileNames; }
            set { reportFileNames = value; }
        }

        /// <summary>
        /// Gets and sets the Export file name
        /// </summary>
        public string ExportFileName { get; set; }

        /// <summary>
        /// Gets and sets the suffix to the export file name
        /// </summary>
        public string Suffix { get; set; }

        /// <summary>
        /// Gets and sets the overwrite flag
        /// </summary>
        public bool Overwrite { get; set; }

        #endregion
    }
}
