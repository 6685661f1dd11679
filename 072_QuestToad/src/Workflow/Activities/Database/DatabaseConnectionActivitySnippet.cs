/*
 * Saves a DatabaseConnectionActivity and the activities nested in it to one XML file, and rebuilds
 * them from that XML. Save serializes this snippet, then has each child's own snippet type write
 * the same file in turn, copying every result into a root "CompositeActivity" element. The
 * combined markup is kept in CompositeXml and written back to FileName. Load creates the activity
 * with the stored Connection, and LoadCompositActivities turns each child element of the stored
 * markup back into a snippet and then into an activity.
 */
using System;
using System.IO;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel.Design;
using System.Workflow.ComponentModel.Serialization;
using System.Workflow.Runtime;
using System.Workflow.Activities;
using System.Xml;
using System.Xml.Schema;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace Quest.Toad.Workflow.Activities.Database
{
    [ToolboxItem(typeof(SnippetToolboxItem))]
    public sealed class DatabaseConnectionActivitySnippet : Snippet
    {
        /// <summary>
        /// Written only by Save, which copies it from the activity, and read by Load.
        /// </summary>
        private ConnectionDescription connectionDescription = null;

        public DatabaseConnectionActivitySnippet()
        {
        }

        public DatabaseConnectionActivitySnippet(string fileName) : base(fileName) { }

        public String CompositeXml { get; set; }

        public ConnectionDescription Connection
        {
            get { return connectionDescription; }
            set { connectionDescription = value; }
        }

        /// <summary>
        /// Each element under the root names its type in the text of its first child node. An
        /// element whose type cannot be resolved is skipped, as is the element for this snippet
        /// class itself. Every other element is deserialized as its own snippet type and loaded,
        /// and the activities are added in document order.
        /// </summary>
        private void LoadCompositActivities(DatabaseConnectionActivity activity)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, external references in the stored markup are not fetched.
            doc.XmlResolver = null;
            doc.Load(new StringReader(CompositeXml));
            foreach(XmlNode child in doc.FirstChild.ChildNodes)
            {
                Type actType = null;
                XmlNode container = child.FirstChild;
                if (container != null)
                {
                    actType = Type.GetType(container.InnerText);
                }

                if (actType != null && actType.Name != "DatabaseConnectionActivitySnippet")
                {
                    XmlSerializer serializer = new XmlSerializer(actType);
                    System.Xml.XmlReader reader = System.Xml.XmlReader.Create(new StringReader(child.OuterXml));
                    Snippet snippet = (Snippet)serializer.Deserialize(reader);
                    System.Workflow.ComponentModel.Activity a = snippet.Load();
                    activity.Activities.Add(a);
                }
            }
        }

        public override Type ActivityType
        {
            get { return typeof(DatabaseConnectionActivity); }
        }

        /// <summary>
        /// Children are rebuilt only when CompositeXml holds markup; otherwise the activity comes
        /// back with just its Connection.
        /// </summary>
        public override System.Workflow.ComponentModel.Activity Load()
        {
            DatabaseConnectionActivity retval = new DatabaseConnectionActivity();
            retval.Connection = Connection;
            if (!String.IsNullOrEmpty(CompositeXml))
            {
                LoadCompositActivities(retval);
            }
            return retval;
        }

        /// <summary>
        /// Left empty because Save copies Connection itself.
        /// </summary>
        public override void PopulateSnippet(System.Workflow.ComponentModel.Activity activity)
        {
        }

        /// <summary>
        /// Does nothing unless the activity is a DatabaseConnectionActivity.
        /// </summary>
        public override void Save(System.Workflow.ComponentModel.Activity activity)
        {
            DatabaseConnectionActivity databaseConnectionActivity = activity as DatabaseConnectionActivity;
            if (databaseConnectionActivity != null)
            {
                XmlDocument doc = new XmlDocument();
                XmlElement root = doc.CreateElement("CompositeActivity");
                doc.AppendChild(root);

                // The file is deleted first because FileMode.CreateNew throws if the file already
                // exists.
                if (File.Exists(FileName))
                {
                    File.Delete(FileName);
                }
                Connection = databaseConnectionActivity.Connection;
                // The snippet is serialized before CompositeXml is replaced further down, so its
                // own element carries the value from the previous save.
                XmlSerializer serializer = new XmlSerializer(GetType());
                using (FileStream writer = new FileStream(FileName, FileMode.CreateNew))
                {
                    serializer.Serialize(writer, this);
                }
                // append snippet node
                using (XmlTextReader textReader = new XmlTextReader(FileName))
                {
                    // MoveToContent skips any declaration, so ReadNode returns the snippet's root
                    // element to be copied into doc.
                    textReader.MoveToContent();
                    XmlNode node = doc.ReadNode(textReader);
                    doc.DocumentElement.AppendChild(node);
                    textReader.Close();
                }
                // append children nodes
                if (databaseConnectionActivity.Activities.Count > 0)
                {
                    foreach (System.Workflow.ComponentModel.Activity child in databaseConnectionActivity.Activities)
                    {
                        // Only BaseActivity children with a snippet type are written; any other
                        // child is left out.
                        if (child is BaseActivity)
                        {
                            try
                            {
                                BaseActivity act = child as BaseActivity;
                                Type snippetType = act.SnippetType();
                                if (snippetType != null)
                                {
                                    // The child snippet writes to this same FileName and
                                    // overwrites it, so the file must be read back before the next
                                    // child saves.
                                    Snippet snippet = (Snippet)Activator.CreateInstance(snippetType, FileName);
                                    snippet.Save(act);
                                    XmlTextReader textReader = new XmlTextReader(FileName);
                                    textReader.MoveToContent();
                                    XmlNode node = doc.ReadNode(textReader);
                                    doc.DocumentElement.AppendChild(node);
                                    textReader.Close();
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }

                // The final write below replaces whatever the last child left in the file with the
                // combined document.
                CompositeXml = doc.OuterXml;

                doc.Save(FileName);
            }
        }
    }
}
