/*
 * Stores a Delete Files activity as a snippet holding the list of files to delete. Load builds a
 * new activity from the list. PopulateSnippet copies an activity's files back into the list. Save
 * calls PopulateSnippet and then XML-serializes the snippet object to its FileName.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Workflow.ComponentModel;
using System.IO;
using Quest.Toad.Util;

namespace Quest.Toad.Workflow.Activities
{
    [ToolboxItem(typeof(SnippetToolboxItem))]
    public sealed class DeleteFilesActivitySnippet : Snippet
    {
        /// <summary>
        /// Starts as an empty list, so Load on a new snippet yields an activity with no files.
        /// </summary>
        private List<FileDescription> files = new List<FileDescription>();

        public List<FileDescription> FilesToDelete
        {
            get { return files; }
            set { files = value; }
        }

		public DeleteFilesActivitySnippet() { }

		public DeleteFilesActivitySnippet(string fileName)
			:base(fileName)
		{
		}

        public override Type ActivityType {
            get { return typeof(DeleteFilesActivity); }
        }

        public override Activity Load()
        {
            DeleteFilesActivity act = new DeleteFilesActivity()
            {
                FilesToDelete = FilesToDelete.ToArray(),
            };
            return act;
        }

        public override void PopulateSnippet(Activity activity)
        {
            DeleteFilesActivity act = activity as DeleteFilesActivity;
            // An activity of another type leaves the list as it was, and Save still writes it.
            if (act != null)
            {
                // Clearing first prevents files from being listed twice when the same snippet is
                // populated again.
                FilesToDelete.Clear();
                FilesToDelete.AddRange(act.FilesToDelete);
            }
        }

        public override void Save(Activity activity)
        {
            // Get the data from the activity to store prior to saving.
            PopulateSnippet(activity);
            // Now save it.
            XmlSerializer xmls = new XmlSerializer(this.GetType());
            // Create truncates an existing file, so a shorter XML than the existing file leaves no
            // old bytes after the end.
            using (FileStream fs = new FileStream(this.FileName, FileMode.Create))
            {
                // The serializer is built for the runtime type, so the whole snippet object is
                // written.
                xmls.Serialize(fs, this);
            }
        }
    }
}
