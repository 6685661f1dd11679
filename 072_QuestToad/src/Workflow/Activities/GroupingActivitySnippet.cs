using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Workflow.ComponentModel;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Activity snippet which contains multiple activities for grouping. Use GroupingActivity class if you what to create new grouping activity.
    /// </summary>
    [ToolboxItem(typeof(SnippetToolboxItem))]
    public sealed class GroupingActivitySnippet : SnippetComposite
    {
        /// <summary>
        /// Contains snippet's of child activities
        /// </summary>
        public List<Snippet> ChildSnippets
        {
            get { return childSnippets; }
            set { childSnippets = value; }
        }
        List<Snippet> childSnippets = new List<Snippet>();

        /// <summary>
        /// Create a new instance of the GroupingActivitySnippet class.
        /// </summary>
        public GroupingActivitySnippet()
        {
        }
        /// <summary>
        /// Create a new instance of the GroupingActivitySnippet class by file name.
        /// </summary>
        public GroupingActivitySnippet(string fileName)
            : base(fileName)
        {
        }
        /// <summary>
        /// Gets the activity type
        /// </summary>
        public override Type ActivityType
        {
            get { return typeof(GroupingActivity); }
        }

        /// <summary>
        /// Loads snippet activity
        /// </summary>
        public override Activity Load()
        {
            // Children are rebuilt in the saved order, each through its own snippet's Load, so
            // nested groups load recursively.
            GroupingActivity activity = new GroupingActivity();
            foreach (Snippet snippet in ChildSnippets)
                activity.Activities.Add(snippet.Load());
            return activity;
        }
        /// <summary>
        /// Populates snippet with activity data for creating new snippet file
        /// </summary>
        public override void PopulateSnippet(Activity activity)
        {
            GroupingActivity groupActivity = activity as GroupingActivity;
            if (groupActivity != null)
            {
                Object[] attributes;
                Type attribType;
                Snippet snippet;
                foreach (Activity act in groupActivity.Activities)
                {
                    // Only children whose type carries a SnippetAttribute are kept; any other
                    // child activity is silently dropped from the snippet.
                    attributes = act.GetType().GetCustomAttributes(typeof(SnippetAttribute), false);
                    if (attributes.Length > 0)
                    {
                        attribType = (attributes[0] as SnippetAttribute).SnippetType;
                        // The snippet type named by the attribute must have a public parameterless
                        // constructor, or CreateInstance throws here.
                        snippet = (Snippet)Activator.CreateInstance(attribType, null);
                        snippet.PopulateSnippet(act);
                        // Children are appended, not replaced, so populating the same instance
                        // twice duplicates them.
                        ChildSnippets.Add(snippet);
                    }
                }
            }
        }
        /// <summary>
        /// Saves activity as a snippet
        /// </summary>
        public override void Save(Activity activity)
        {
            // The snippet is filled from the activity before serializing, so the file reflects the
            // activity at save time.
            PopulateSnippet(activity);
            XmlSerializer xmlSer = new XmlSerializer(this.GetType());
            // Create replaces the file if it already exists.
            using (FileStream stream = new FileStream(this.FileName, FileMode.Create))
                xmlSer.Serialize(stream, this);
        }
    }
}
