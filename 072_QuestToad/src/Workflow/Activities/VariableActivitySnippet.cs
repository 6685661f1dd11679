/*
 * Stores a variable activity's variable list as a template and turns it back into a new activity;
 * Save first copies the list from the activity, then writes this object as XML to FileName.
 */
namespace Quest.Toad.Workflow.Activities
{
    using System;
    using System.Collections.Generic;

    using System.Xml.Serialization;
    using System.IO;
    using System.Workflow.ComponentModel;
    using System.ComponentModel;

    /// <summary>
    /// Snippet for variable activities.
    /// </summary>
    [ToolboxItem(typeof(SnippetToolboxItem))]
    public sealed class VariableActivitySnippet : Snippet
    {
        /// <summary>
        /// The parameterless constructor is what XmlSerializer uses when reading a template back.
        /// </summary>
        public VariableActivitySnippet() : base() {}
        public VariableActivitySnippet(string fileName): base(fileName) {}

        public override Type ActivityType
        {
            get { return typeof(Activities.VariableActivity); }
        }

        public override Activity Load()
        {
            return new Activities.VariableActivity() {Variables = this.Variables};
        }

        /// <summary>
        /// Activities of any other type are ignored and leave Variables as it was.
        /// </summary>
        public override void PopulateSnippet(Activity activity)
        {
            VariableActivity actImt = activity as VariableActivity;

            if (actImt != null)
                this.Variables = actImt.Variables;
        }

        public override void Save(Activity activity)
        {
            this.PopulateSnippet(activity);

            XmlSerializer serializer = new XmlSerializer(typeof(VariableActivitySnippet));
            // FileMode.Create replaces an existing file of the same name or creates a new one.
            using (FileStream stream = new FileStream(this.FileName, FileMode.Create))
            {
                serializer.Serialize(stream, this);
            }
        }

        public List<VariableDescription> Variables { get; set; }
    }
}
