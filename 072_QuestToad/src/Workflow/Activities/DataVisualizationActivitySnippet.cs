/*
 * Keeps a visualization step's four settings as XML and rebuilds the step from them. Save first
 * copies the settings from the live activity through PopulateSnippet, then serializes the snippet
 * to FileName. Load creates a new activity with the stored values, which the toolbox item uses
 * when it is dropped.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using System.Workflow.ComponentModel;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Saved form of a visualization step: the visualization document and the file it exports.
    /// </summary>
    [ToolboxItem(typeof(SnippetToolboxItem))]
    public sealed class DataVisualizationActivitySnippet : Snippet
    {
        public DataVisualizationActivitySnippet() { }
        public DataVisualizationActivitySnippet(string fileName) : base(fileName) { }

        public override Type ActivityType
        {
            get { return typeof(DataVisualizationActivity); }
        }

        /// <summary>
        /// Each call returns a new activity, so each drop from the toolbox gets its own step.
        /// </summary>
        public override Activity Load()
        {
            return new DataVisualizationActivity
            {
                VisualizationDocument = VisualizationDocument,
                ResultFileName = ResultFileName,
                Suffix = Suffix,
                Overwrite = Overwrite
            };
        }

        public override void PopulateSnippet(Activity activity)
        {
            // A step of another type leaves the stored values as they were, and Save still writes
            // them.
            DataVisualizationActivity act = activity as DataVisualizationActivity;
            if (act != null)
            {
                VisualizationDocument = act.VisualizationDocument;
                ResultFileName = act.ResultFileName;
                Suffix = act.Suffix;
                Overwrite = act.Overwrite;
            }
        }

        public override void Save(Activity activity)
        {
            PopulateSnippet(activity);
            XmlSerializer serializer = new XmlSerializer(GetType());
            // FileMode.Create truncates an existing file, so an earlier snippet saved under the
            // same name is replaced.
            using (FileStream stream = new FileStream(FileName, FileMode.Create))
            {
                serializer.Serialize(stream, this);
            }
        }

        public string VisualizationDocument { get; set; }
        public string ResultFileName { get; set; }
        public string Suffix { get; set; }
        public bool Overwrite { get; set; }
    }
}
