using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Workflow.ComponentModel;
using Quest.Toad.Workflow.Activities;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Snippet class containing load and save logic for bind variable while snippets
    /// </summary>
    [ToolboxItem(typeof(SnippetToolboxItem))]
    public sealed class VariableWhileActivitySnippet : SnippetComposite
    {
        /// <summary>
        /// Starts empty so Load and PopulateSnippet can use it without a null check; the setter
        /// lets XML deserialization replace it.
        /// </summary>
        private List<VariableWhileBranchActivitySnippet> childSnippets = new List<VariableWhileBranchActivitySnippet>();

        /// <summary>
        /// blank constructor
        /// </summary>
        public VariableWhileActivitySnippet() { }

        /// <summary>
        /// Constructor, takes filename
        /// </summary>
        /// <param name="fileName">name of snippet file</param>
        public VariableWhileActivitySnippet(string fileName) : base(fileName) { }

        /// <summary>
        /// List of child snippets
        /// </summary>
        public List<VariableWhileBranchActivitySnippet> ChildSnippets
        {
            get { return this.childSnippets; }
            set { this.childSnippets = value; }
        }

        /// <summary>
        /// overrides ActivityType
        /// </summary>
        public override System.Type ActivityType
        {
            get { return typeof(VariableWhileActivity); }
        }

        /// <summary>
        /// overrides Load
        /// </summary>
        /// <returns></returns>
        public override Activity Load()
        {
            // Each saved branch snippet becomes one child activity, added in the order it was
            // saved.
            VariableWhileActivity composite = new VariableWhileActivity();
            
            foreach (VariableWhileBranchActivitySnippet child in this.ChildSnippets)
            {
                composite.Activities.Add(child.Load());
            }
            return composite;
        }

        /// <summary>
        /// overrides PopulateSnippet
        /// </summary>
        /// <param name="activity">active activity</param>
        public override void PopulateSnippet(Activity activity)
        {
            // Anything other than a VariableWhileActivity is ignored and leaves the list
            // unchanged.
            VariableWhileActivity variableWhileActivity = activity as VariableWhileActivity;
            if (variableWhileActivity != null)
            {
                foreach (Activity branch in variableWhileActivity.Activities)
                {
                    // Only while branches are captured; any other child activity is dropped from
                    // the snippet.
                    VariableWhileBranchActivity variableWhileBranch = branch as VariableWhileBranchActivity;
                    if (variableWhileBranch != null)
                    {
                        VariableWhileBranchActivitySnippet childSnippet = new VariableWhileBranchActivitySnippet();
                        childSnippet.PopulateSnippet(variableWhileBranch);
                        // Children are appended, so calling this twice on one snippet duplicates
                        // the branches.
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
            // FileMode.Create replaces the file if it already exists, so an existing snippet is
            // updated.
            using (FileStream fs = new FileStream(this.FileName, FileMode.Create))
            {
                s.Serialize(fs, this);
            }
        }
    }
}
