using System;
using System.ComponentModel;
using System.Workflow.ComponentModel;
using System.IO;
using System.Workflow.ComponentModel.Compiler;
using Quest.Toad.Automation;
using Quest.Toad.Workflow;
using System.Xml.Serialization;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// RunActivity Snippet creates the snippet or activity developed by user and save the details
    /// </summary>
    [ToolboxItem(typeof(SnippetToolboxItem))]
    public sealed class RunActivitySnippet : Snippet
    {
        #region constructor
        /// <summary>
        ///Default constructor 
        /// </summary>
        public RunActivitySnippet()
            : base()
        {
        }

        /// <summary>
        /// Initialise the snippet with the filename.
        /// </summary>
        /// <param name="fileName"></param>
        public RunActivitySnippet(string fileName) : base(fileName)
        {
        }
        #endregion

        #region Snippet Class Overrides
        /// <summary>
        /// Returns activity type
        /// </summary>
        public override Type ActivityType
        {
            // Tells the snippet framework which activity this template creates and restores.
            get { return typeof(RunActivity); }
        }

        /// <summary>
        /// Return loaded snippet - activity
        /// </summary>
        /// <returns></returns>
        public override Activity  Load()
        {
            // Copies the same six settings that PopulateSnippet stores. A setting added to one
            // method must be added to the other.
            return new RunActivity()
            {
                Program = this.Program,
                Arguments = this.Arguments,
                RunDir = this.RunDir,
                Verb = this.Verb,
                Wait = this.Wait,
                WaitMin = this.WaitMin
            };
        }
        /// <summary>
        /// Populate the Activity -run activity from the snippet
        /// </summary>
        /// <param name="activity"></param>
        public override void PopulateSnippet(Activity activity)
        {
            RunActivity run = activity as RunActivity;
            // Any activity that is not a RunActivity is ignored, and the snippet keeps its
            // previous values.
            if (run != null)
            {
                this.Program = run.Program;
                this.Arguments = run.Arguments;
                this.RunDir = run.RunDir;
                this.Wait = run.Wait;
                this.Verb = run.Verb;
                this.WaitMin = run.WaitMin;
            }
        }

        /// <summary>
        /// Save the Activity(snippet) used in Run Activity - component
        /// </summary>
        /// <param name="activity"></param>
        public override void Save(Activity activity)
        {
            PopulateSnippet(activity);
            // Serializes the runtime type, so the file holds this snippet's public read/write
            // properties.
            XmlSerializer xs = new XmlSerializer(this.GetType());
            // FileMode.Create overwrites an existing snippet file with the same name.
            using (FileStream file = new FileStream(this.FileName, FileMode.Create))
            {
                xs.Serialize(file,this);
            }
        }
        #endregion // Snippet Class Overrides


        #region Snippet properties
        /// <summary>
        /// Public get/set is required: XmlSerializer writes only public read/write properties.
        /// </summary>
        public string Program { get; set; }
        public string Arguments { get; set; }
        public string RunDir { get; set; }
        public bool Wait { get; set; }
        public string Verb { get; set; }
        public int WaitMin { get; set; }
        #endregion // Snippet properties
    }
}
