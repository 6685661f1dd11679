using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Workflow.ComponentModel;
using System.Xml.Serialization;

namespace Quest.Toad.Workflow.Activities.Database
{
    /// <summary>
    /// Activity contains multiple database connections for grouping. Use LoopConnectionsActivity class if you what to create new activity.
    /// </summary>
    [ToolboxItem(typeof(SnippetToolboxItem))]
    public sealed class LoopConnectionsActivitySnippet : SnippetComposite
    {
        /// <summary>
        /// Contains snippet's of child database connection activities
        /// </summary>
        public List<DatabaseConnectionActivitySnippet> ChildSnippets
        {
            get { return childSnippets; }
            set { childSnippets = value; }
        }
        List<DatabaseConnectionActivitySnippet> childSnippets = new List<DatabaseConnectionActivitySnippet>();

        /// <summary>
        /// Create a new instance of the LoopConnectionsActivitySnippet class.
        /// </summary>
        public LoopConnectionsActivitySnippet()
        {
        }
        /// <summary>
        /// Create a new instance of the LoopConnectionsActivitySnippet class by file name.
        /// </summary>
        public LoopConnectionsActivitySnippet(string fileName)
            : base(fileName)
        {
        }
        /// <summary>
        /// Gets the activity type
        /// </summary>
        public override Type ActivityType
        {
            get { return typeof(LoopConnectionsActivity); }
        }

        /// <summary>
        /// Loads snippet activity
        /// </summary>
        public override Activity Load()
        {
            // Each connection snippet loads its own branch in saved order.
            LoopConnectionsActivity activity = new LoopConnectionsActivity();
            foreach (DatabaseConnectionActivitySnippet snippet in ChildSnippets)
                activity.Activities.Add(snippet.Load());
            return activity;
        }
        /// <summary>
        /// Populates snippet with activity data for creating new snippet file
        /// </summary>
        public override void PopulateSnippet(Activity activity)
        {
            // Only loop branches are kept; each becomes a connection snippet, other children are
            // dropped.
            LoopConnectionsActivity groupActivity = activity as LoopConnectionsActivity;
            if (groupActivity != null)
            {
                LoopConnectionsBranchActivity compositeActivity;
                DatabaseConnectionActivitySnippet snippet;
                foreach (Activity act in groupActivity.Activities)
                {
                    compositeActivity = act as LoopConnectionsBranchActivity;
                    // Children are appended, so populating the same instance twice duplicates
                    // them.
                    if (compositeActivity != null)
                    {
                        snippet = new DatabaseConnectionActivitySnippet();
                        snippet.PopulateSnippet(compositeActivity);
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
            PopulateSnippet(activity);
            XmlSerializer xmlSer = new XmlSerializer(this.GetType());
            // Create replaces the file if it already exists.
            using (FileStream stream = new FileStream(this.FileName, FileMode.Create))
                xmlSer.Serialize(stream, this);
        }
    }
}
