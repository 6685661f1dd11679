/*
 * Converts an ExportWizardActivity to an XML file and back through two properties. Load builds a
 * new activity from them. Save first copies them from the given activity with PopulateSnippet,
 * deletes any existing file because FileMode.CreateNew would throw, and then serializes this
 * snippet to FileName.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms.Design;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using System.Workflow.Runtime;
using System.Workflow.Activities;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Quest.Toad.Workflow.Activities.Database
{
    [ToolboxItem(typeof(SnippetToolboxItem))]
    public sealed class ExportWizardActivitySnippet : Snippet
    {
        public ExportWizardActivitySnippet()
        {
        }

        public ExportWizardActivitySnippet(string fileName) : base(fileName) { }

        public string ExportTemplate { get; set; }

        public bool UseAutomationConnection { get; set; }

        public override Type ActivityType
        {
            get { return typeof(ExportWizardActivity); }
        }

        public override System.Workflow.ComponentModel.Activity Load()
        {
            return new ExportWizardActivity() {ExportTemplate = ExportTemplate, UseAutomationConnection = UseAutomationConnection};
        }

        /// <summary>
        /// If the activity is not an ExportWizardActivity, the properties keep their current
        /// values, and Save still writes them.
        /// </summary>
        public override void PopulateSnippet(System.Workflow.ComponentModel.Activity activity)
        {
            ExportWizardActivity a = activity as ExportWizardActivity;
            if (a != null)
            {
                ExportTemplate = a.ExportTemplate;
                UseAutomationConnection = a.UseAutomationConnection;
            }
        }

        public override void Save(System.Workflow.ComponentModel.Activity activity)
        {
            PopulateSnippet(activity);
            if (File.Exists(FileName))
            {
                File.Delete(FileName);
            }

            XmlSerializer serializer = new XmlSerializer(GetType());
            using (FileStream writer = new FileStream(FileName, FileMode.CreateNew))
            {
                serializer.Serialize(writer, this);
            }
        }
    }
}
