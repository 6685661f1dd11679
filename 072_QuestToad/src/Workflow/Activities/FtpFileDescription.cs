/*
 * Describes one FTP transfer entry by its operation, file name, and local and remote directories.
 * It is Serializable so it can be persisted with its options, and Equals compares all four strings
 * ordinally and case-sensitively.
 */
using System;

namespace Quest.Toad.Workflow.Activities
{
    [Serializable]
    public sealed class FtpFileDescription : IEquatable<FtpFileDescription>
    {
        public string Operation
        {
            get;
            set;
        }
        public string FileName
        {
            get;
            set;
        }

        public string LocalDirectory
        {
            get;
            set;
        }
        public string RemoteDirectory
        {
            get;
            set;
        }
        public bool Equals(FtpFileDescription other)
        {
            return this.Operation.Equals(other.Operation) && this.FileName.Equals(other.FileName)
                && this.LocalDirectory.Equals(other.LocalDirectory) && this.RemoteDirectory.Equals(other.RemoteDirectory);
        }
    }
}
