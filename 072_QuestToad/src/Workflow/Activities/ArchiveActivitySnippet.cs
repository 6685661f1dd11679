/*
 * Keeps the settings of an archive activity as plain public properties so they can be written to
 * and read from an XML file with XmlSerializer and turned back into an activity. PopulateSnippet
 * copies the values out of an ArchiveActivity, Save calls it and then serializes the snippet to
 * FileName, and Load builds a fresh ArchiveActivity from whatever the snippet holds.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Workflow.ComponentModel;

namespace Quest.Toad.Workflow.Activities
{
    [ToolboxItem(typeof(SnippetToolboxItem))]
    public sealed class ArchiveActivitySnippet : Snippet
    {
        public ArchiveActivitySnippet()
            : base()
        { }
        public ArchiveActivitySnippet(string fileName)
            : base(fileName)
        { }

        public override Type ActivityType
        {
            get
            {
                return typeof(ArchiveActivity);
            }
        }

        /// <summary>
        /// Backing store for ArchiveFiles; the property exposes it only as arrays, so callers never
        /// get this list itself.
        /// </summary>
        private List<FileDescription> files = new List<FileDescription>();

        public override Activity Load()
        {
            // ArchiveFiles hands the new activity a fresh array from the list, so growing or
            // shrinking the snippet's list later does not change that activity's array.
            return new ArchiveActivity
            {
                ArchiveName = ArchiveName,
                Overwrite = Overwrite,
                Encryption = Encryption,
                Password = Password,
                HidePassword = HidePassword,
                ArchiveThisDirectory = ArchiveThisDirectory,
                Suffix = Suffix,
                ArchiveFiles = ArchiveFiles
            };
        }

        public override void PopulateSnippet(Activity activity)
        {
            ArchiveActivity activityAsArchiveActivity = activity as ArchiveActivity;
            // Any other activity type, or null, leaves every property as it was, and Save still
            // writes those old values.
            if (activityAsArchiveActivity != null)
            {
                ArchiveName = activityAsArchiveActivity.ArchiveName;
                Overwrite = activityAsArchiveActivity.Overwrite;
                Encryption = activityAsArchiveActivity.Encryption;
                Password = activityAsArchiveActivity.Password;
                HidePassword = activityAsArchiveActivity.HidePassword;
                ArchiveThisDirectory = activityAsArchiveActivity.ArchiveThisDirectory;
                Suffix = activityAsArchiveActivity.Suffix;
                // Assigning the getter's result here is fine even for the snippet's own files,
                // because the getter builds a new array before the setter clears the list.
                ArchiveFiles = activityAsArchiveActivity.ArchiveFiles;
            }
        }

        public override void Save(Activity activity)
        {
            // Populate myself from the activity
            this.PopulateSnippet(activity);

            // Now save myself
            XmlSerializer serializer = new XmlSerializer(this.GetType());
            // FileMode.Create replaces an existing file, so each save writes the whole snippet
            // again, Password included.
            using (FileStream stream = new FileStream(this.FileName, FileMode.Create))
            {
                serializer.Serialize(stream, this);
            }
        }

        #region Properties
        public string ArchiveName
        {
            get;
            set;
        }
        public bool Overwrite
        {
            get;
            set;
        }
        public Automation.ZipType Encryption
        {
            get;
            set;
        }
        public string Password
        {
            get;
            set;
        }
        public bool HidePassword
        {
            get;
            set;
        }
        public string ArchiveThisDirectory
        {
            get;
            set;
        }
        public string Suffix
        {
            get;
            set;
        }
        public FileDescription[] ArchiveFiles
        {
            get { return files.ToArray(); }
            // The whole list is replaced, not merged: setting two files after three leaves two.
            set
            {
                files.Clear();
                files.AddRange(value);
            }
        }

        #endregion
    }
}
