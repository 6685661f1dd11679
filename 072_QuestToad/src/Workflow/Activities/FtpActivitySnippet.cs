/*
 * Stores an FTP activity's settings as a snippet that can be written to an XML file and turned
 * back into a new activity. PopulateSnippet copies eight settings from an activity into the
 * snippet's properties. Save does that copy and then serializes the snippet, and Load builds a
 * fresh FtpActivity from the same properties.
 */
using System;
using System.ComponentModel;
using System.Workflow.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using System.Drawing.Design;

namespace Quest.Toad.Workflow.Activities
{
    #region Ftp Activity Snippet

    [ToolboxItem(typeof(SnippetToolboxItem))]
    public sealed class FtpActivitySnippet : Snippet
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to read snippets back.
        /// </summary>
        public FtpActivitySnippet()
        {
        }

        public FtpActivitySnippet(string fileName)
            : base(fileName)
        {

        }

        public override Type ActivityType
        {
            get { return typeof(FtpActivity); }
        }

        public override Activity Load()
        {
            // Each value is assigned straight from the snippet, so this list has to match the one
            // in PopulateSnippet and the properties below.
            return new FtpActivity
            {
                FtpConnection = FtpConnection,
                FtpXmlData = FtpXmlData,
                FtpOperationOptions  = FtpOperationOptions ,
                Condition = Condition,
                ConditionLocalDirectory = ConditionLocalDirectory,
                ConditionLocalWildcard = ConditionLocalWildcard,
                ConditionRemoteDirectory = ConditionRemoteDirectory,
                ConditionRemoteWildcard = ConditionRemoteWildcard
            };
        }

        public override void PopulateSnippet(Activity activity)
        {
            FtpActivity ftpActivity = activity as FtpActivity;

            // An activity of any other type is ignored and the snippet keeps its current values.
            if (ftpActivity != null)
            {
                FtpConnection = ftpActivity.FtpConnection;
                FtpXmlData = ftpActivity.FtpXmlData;
                FtpOperationOptions = ftpActivity.FtpOperationOptions;
                Condition = ftpActivity.Condition;
                ConditionLocalDirectory = ftpActivity.ConditionLocalDirectory;
                ConditionLocalWildcard = ftpActivity.ConditionLocalWildcard;
                ConditionRemoteDirectory = ftpActivity.ConditionRemoteDirectory;
                ConditionRemoteWildcard = ftpActivity.ConditionRemoteWildcard;
            }
        }

        public override void Save(Activity activity)
        {
            PopulateSnippet(activity);

            // Serializing by GetType() writes the public read-write properties of this snippet.
            XmlSerializer serializer = new XmlSerializer(GetType());

            // FileMode.Create overwrites a file that already exists at FileName.
            using (FileStream stream = new FileStream(FileName, FileMode.Create))
            {
                serializer.Serialize(stream, this);
            }
        }

        public string FtpConnection { get; set; }
        public string FtpXmlData { get; set; }
        public FtpOperationOptions FtpOperationOptions { get; set; }
        public FtpCondition Condition { get; set; }
        public string ConditionLocalDirectory { get; set; }
        public string ConditionLocalWildcard { get; set; }
        public string ConditionRemoteDirectory { get; set; }
        public string ConditionRemoteWildcard { get; set; }
    }
    #endregion
}
