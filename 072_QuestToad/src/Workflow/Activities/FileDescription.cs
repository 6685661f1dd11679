/*
 * Holds a file path plus a free-form description, and splits that description into an activity
 * name and a report output at the first ": ". Assigning FileName looks the path up on disk and
 * caches its byte length, which Size then formats as a Bytes or KBytes string. ToString, Equals
 * and GetHashCode are built on these derived properties, not on the raw fields. FileDescriptionXml
 * adds an XML string and a clone that carries over only the file name and that XML.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Drawing.Design;
using System.IO;
using Quest.Toad.Util;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Represents a file description
    /// </summary>
    [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.AllFlags)]
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = @"FullTrust")]
    [Serializable()]
    public class FileDescription
    {
        /// <summary>
        /// Cached byte length. It changes only when FileName is set to a path that exists, so it
        /// can still hold the length of an earlier file.
        /// </summary>
        private long size = 0;
        private string description = string.Empty;
        private string name = string.Empty;
        /// <summary>
        /// The next two fields are filled only by the Description setter and are exposed read-only
        /// as ActivityName and ReportOutput.
        /// </summary>
        private string activityName = string.Empty;
        private string reportOuptut = string.Empty;

        /// <summary>
        /// Default constructor
        /// </summary>
        public FileDescription() { }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fileName"></param>
        public FileDescription(string fileName) : this() { this.name = fileName; }

        /// <summary>
        /// ToString implementation
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // When a description is set, the text after its ": " is shown. Otherwise the bare file
            // name without directories is shown, e.g. "C:\out\a.txt" gives "a.txt".
            if (!string.IsNullOrEmpty(description)) { return ReportOutput; }
            if (!string.IsNullOrEmpty(name)) { return Path.GetFileName(name); }
            return string.Empty;
        }
        /// <summary>
        /// Free form description for the file
        /// </summary>
        public string Description
        {
            get { return description; }
            set
            {
                description = value;
                // Both derived parts are cleared first, so setting an empty or null description
                // leaves ActivityName and ReportOutput empty.
                activityName = reportOuptut = string.Empty;
                if (!string.IsNullOrEmpty(description))
                {
                    // For example, "Export: report.csv" gives ActivityName "Export" and
                    // ReportOutput "report.csv". "A: B: C" gives "A" and "B", and the rest is
                    // dropped. Text without ": " becomes the whole ActivityName.
                    string[] parts = description.Split(new string[] { ": " }, StringSplitOptions.None);
                    this.activityName = parts[0].Trim();
                    if (parts.Length > 1)
                    {
                        this.reportOuptut = parts[1].Trim();
                    }
                }
            }
        }
        /// <summary>
        /// File Name
        /// </summary>
        [Browsable(true)]
        [Editor(typeof(SelectFileEditor), typeof(UITypeEditor))]
        [DisplayName("File Name")]
        public string FileName
        {
            get { return name; }
            set
            {
                name = value;
                // A missing path still sets the name but does not reset the cached size.
                if (File.Exists(value))
                {
                    FileInfo info = new FileInfo(value);
                    size = info.Length;
                }
            }
        }
        /// <summary>
        /// File size for the file represented by the file name
        /// </summary>
        public string Size
        {
            get
            {
                string value = "0 Bytes";
                // The cutoff is 1024. For example, 1023 goes out as "{0} Bytes" with 1023, and
                // 2048 goes out as "{0} KBytes" with 2.0 (2048 / 1024d). Both are passed to
                // Global.GetString.
                if (size >= 1024)
                {
                    value = Global.GetString(typeof(FileDescription), "{0} KBytes", (double)(size / 1024d));
                }
                else
                {
                    value = Global.GetString(typeof(FileDescription), "{0} Bytes", size);
                }
                return value;
            }
        }

        /// <summary>
        /// The print name for the activity
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ActivityName
        {
            get { return this.activityName; }
        }
        /// <summary>
        /// Report output
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ReportOutput
        {
            get { return this.reportOuptut; }
        }
        /// <summary>
        /// GetHashCode implementation
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Starts from int.MaxValue and XORs in the file name hash and the lower-cased Size
            // text.
            int retValue = int.MaxValue;
            retValue ^= this.FileName.GetHashCode();
            if (this.Size != null)
            {
                retValue ^= this.Size.ToLowerInvariant().GetHashCode();
            }
            return retValue;
        }
        /// <summary>
        /// The parent equals override
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Two instances are equal only when Description, FileName and Size text all match by
            // ordinal string comparison. An object of any other type is never equal.
            FileDescription that = obj as FileDescription;
            return (that != null &&
                this.Description.Equals(that.Description) &&
                this.FileName.Equals(that.FileName) &&
                this.Size.Equals(that.Size));
        }
    }

    [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.AllFlags)]
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = @"FullTrust")]
    [Serializable()]
    public sealed class FileDescriptionXml : FileDescription, ICloneable
    {
        /// <summary>
        /// Free-form XML text attached to the file description, empty until set.
        /// </summary>
        private string xml = string.Empty;

        public string Xml
        {
            get { return this.xml; }
            set { this.xml = value; }
        }

        public object Clone()
        {
            // The file name goes through the FileName setter, so the clone reads the size from
            // disk again. Description is not carried over.
            return new FileDescriptionXml() { FileName = this.FileName, Xml = this.Xml };
        }
    }

}
