/*
 * Saves a log activity's icon and message as an XML snippet file and recreates a LogActivity from
 * them, following the same populate, save and load pattern as the FTP snippet.
 */
using System;
using System.ComponentModel;
using System.Workflow.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using System.Drawing.Design;

namespace Quest.Toad.Workflow.Activities
{
    #region Log Activity Snippet

    [ToolboxItem(typeof(SnippetToolboxItem))]
    public sealed class LogActivitySnippet : Snippet
    {
        public LogActivitySnippet()
        {
        }

        public LogActivitySnippet(string fileName)
            : base(fileName)
        {

        }

        public override Type ActivityType
        {
            get { return typeof(LogActivity); }
        }

        public override Activity Load()
        {
            return new LogActivity
            {
                Icon = Icon,
                Message = Message
            };
        }

        public override void PopulateSnippet(Activity activity)
        {
            LogActivity logActivity = activity as LogActivity;

            // Any other activity type leaves Icon and Message unchanged.
            if (logActivity != null)
            {
                Icon = logActivity.Icon;
                Message = logActivity.Message;
            }
        }

        public override void Save(Activity activity)
        {
            // The activity's values are copied in first, so the file holds the activity's state,
            // not the snippet's earlier values.
            PopulateSnippet(activity);

            XmlSerializer serializer = new XmlSerializer(GetType());

            // An existing file at FileName is replaced.
            using (FileStream stream = new FileStream(FileName, FileMode.Create))
            {
                serializer.Serialize(stream, this);
            }
        }

        public string Message { get; set; }
        public int Icon { get; set; }
    }
    #endregion
}
