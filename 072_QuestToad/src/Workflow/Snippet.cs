/*
 * Base type for activity templates kept as XML files: each subclass names its activity type,
 * builds a new activity from its stored values, copies values from an activity and writes itself
 * to FileName. The XmlInclude list lets XmlSerializer read and write those subclasses through this
 * base type, so a new subclass has to be listed there too. The base members do nothing: Load
 * returns null and Save writes no file.
 */
namespace Quest.Toad.Workflow
{
    using System.Xml.Serialization;
    using System.Workflow.ComponentModel;
    using System;
    using Quest.Toad.Workflow.Activities.Database;
    using Quest.Toad.Workflow.Activities;

    /// <summary>
    /// Base class for all file based snippets.
    /// </summary>
    [XmlInclude(typeof(VariableActivitySnippet))]
    [XmlInclude(typeof(RunAutomationScriptActivitySnippet))]
    [XmlInclude(typeof(SchemaCompareActivitySnippet))]
    [XmlInclude(typeof(SendEmailActivitySnippet))]
    [XmlInclude(typeof(ArchiveActivitySnippet))]
    [XmlInclude(typeof(VariableValueActivitySnippet))]
    [XmlInclude(typeof(VariableIfElseActivitySnippet))]
    [XmlInclude(typeof(VariableLoopDatasetActivitySnippet))]
    [XmlInclude(typeof(VariableWhileActivitySnippet))]
    [XmlInclude(typeof(DataCleansingActivitySnippet))]
    [XmlInclude(typeof(CopyFileActivitySnippet))]
    [XmlInclude(typeof(DataCleansingActivitySnippet))]
    [XmlInclude(typeof(ExecuteToEditorActivitySnippet))]
    [XmlInclude(typeof(ExportWizardActivitySnippet))]
    [XmlInclude(typeof(ImportWizardActivitySnippet))]
    [XmlInclude(typeof(RefreshPivotReportActivitySnippet))]
    [XmlInclude(typeof(SelectDataActivitySnippet))]
    [XmlInclude(typeof(SelectToExcelActivitySnippet))]
    [XmlInclude(typeof(ToadReportActivitySnippet))]
    [XmlInclude(typeof(FindAndReplaceFileActivitySnippet))]
    [XmlInclude(typeof(DataCompareActivitySnippet))]
    [XmlInclude(typeof(DataVisualizationActivitySnippet))]
    [XmlInclude(typeof(DeleteFilesActivitySnippet))]
    [XmlInclude(typeof(DefaultDescriptionActivitySnippet))]
    [XmlInclude(typeof(LogActivitySnippet))]
    [XmlInclude(typeof(RunActivitySnippet))]
    [XmlInclude(typeof(GroupingActivitySnippet))]
    [XmlInclude(typeof(FtpActivitySnippet))]
    [XmlInclude(typeof(LoopConnectionsActivitySnippet))]
    [XmlInclude(typeof(PauseActivitySnippet))]
    public class Snippet
    {
        private string fileName;
        public Snippet(string fileName)
        {
            this.fileName = fileName;
        }

        // XmlSerializer needs a parameterless constructor; it starts with an empty file name.
        public Snippet()
            : this(string.Empty)
        {
        }

        public virtual Type ActivityType
        {
            get { return typeof(Activity); }
        }

        public virtual Activity Load()
        {
            return null;
        }

        public virtual void PopulateSnippet(Activity activity)
        {
        }

        public virtual void Save(Activity activity)
        {
        }

        // The empty setter makes this a read-write property, which XmlSerializer needs in order to
        // write it; a value read from XML is discarded and the getter always reports the runtime
        // type's full name.
        public string SnippetType
        {
            get { return this.GetType().FullName; }
            set { }
        }

        // Public and read-write, so the file name is also written into the XML along with the
        // snippet's values.
        public string FileName
        {
            get { return this.fileName; }
            set { this.fileName = value; }
        }
    }
}
