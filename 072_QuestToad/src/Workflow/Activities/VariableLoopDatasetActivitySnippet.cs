using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Workflow.ComponentModel;
using Quest.Toad.Workflow.Activities;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Snippet class containing load and save logic for bind variable dataset loop
    /// </summary>
    [ToolboxItem(typeof(SnippetToolboxItem))]
    public sealed class VariableLoopDatasetActivitySnippet : SnippetComposite
    {
        /// <summary>
        /// Starts empty so Load and PopulateSnippet can use it without a null check; the setter
        /// lets XML deserialization replace it.
        /// </summary>
        private System.Collections.Generic.List<VariableLoopDatasetBranchActivitySnippet> childSnippets = new List<VariableLoopDatasetBranchActivitySnippet>();
        
        /// <summary>
        /// blank constructor
        /// </summary>
        public VariableLoopDatasetActivitySnippet() { }
        
        /// <summary>
        /// Constructor, takes filename
        /// </summary>
        /// <param name="fileName">name of snippet file</param>
        public VariableLoopDatasetActivitySnippet(string fileName) : base(fileName) { }
        
        /// <summary>
        /// List of child snippets
        /// </summary>
        public List<VariableLoopDatasetBranchActivitySnippet> ChildSnippets
        {
            get { return this.childSnippets; }
            set { this.childSnippets = value; }
        }
        
        /// <summary>
        /// overrides ActivityType
        /// </summary>
        public override System.Type ActivityType
        {
            get { return typeof(VariableLoopDatasetActivity); }
        }
        
        /// <summary>
        /// overrides Load
        /// </summary>
        /// <returns></returns>
        public override Activity Load()
        {
            // Each saved branch snippet is rebuilt in saved order as a child of a new dataset
            // loop.
            VariableLoopDatasetActivity variableLoopDataset = new VariableLoopDatasetActivity();
            foreach (VariableLoopDatasetBranchActivitySnippet child in this.ChildSnippets)
            {
                variableLoopDataset.Activities.Add(child.Load());
            }
            return variableLoopDataset;
        }
        
        /// <summary>
        /// overrides PopulateSnippet
        /// </summary>
        /// <param name="activity">active activity</param>
        public override void PopulateSnippet(Activity activity)
        {
            // Any other activity type is ignored and leaves the list unchanged.
            VariableLoopDatasetActivity variableLoopDatasetActvity = activity as VariableLoopDatasetActivity;
            if (variableLoopDatasetActvity != null)
            {
                foreach (Activity branch in variableLoopDatasetActvity.Activities)
                {
                    // Only dataset-loop branches are kept; other children are not saved.
                    VariableLoopDatasetBranchActivity variableLoopDataset = branch as VariableLoopDatasetBranchActivity;
                    if (variableLoopDataset != null)
                    {
                        VariableLoopDatasetBranchActivitySnippet childSnippet = new VariableLoopDatasetBranchActivitySnippet();
                        childSnippet.PopulateSnippet(variableLoopDataset);
                        // Appends, so populating the same snippet twice duplicates the branches.
                        this.ChildSnippets.Add(childSnippet);
                    }
                }
            }
        }
        
        /// <summary>
        /// overrides Save
        /// </summary>
        /// <param name="activity">active activity</param>
        public override void Save(Activity activity)
        {
            this.PopulateSnippet(activity);
            System.Xml.Serialization.XmlSerializer s = new System.Xml.Serialization.XmlSerializer(this.GetType());
            // Create replaces the file if it exists, so an existing snippet file is
            // updated.
            using (FileStream fs = new FileStream(this.FileName, FileMode.Create))
            {
                s.Serialize(fs, this);
            }
        }
    }
}
