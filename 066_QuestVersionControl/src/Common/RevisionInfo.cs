using System;
using System.Diagnostics;

namespace Quest.VersionControl.Common
{
    /// <summary>
    /// This is the structure used to give Revision Information
    /// </summary>
    [DebuggerDisplay("RevisionInfo: {Name} {Status}")]
    public class RevisionInfo : IRevisionInfo
    {
        /// <summary>
        /// Fields are hidden from the debugger so each value appears once, through its property and
        /// the DebuggerDisplay text.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool success;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string message;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string name;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string folder;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string revision;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool locked;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string locker;

        /// <summary>
        /// Stays DateTime.MinValue until assigned. No member of this class validates or sets it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime timestamp;

        /// <summary>
        /// Defaults to the StatusType value zero until assigned.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private StatusType statusType;

        #region IRevisionInfo Members

        /// <summary>
        /// This is the property used to Check whether the result is success or has message to be displayed.
        /// </summary>
        public bool Success
        {
            // DebuggerStepThrough is on the getters only, so stepping skips reads but still enters
            // setters.
            [DebuggerStepThrough]
            get { return this.success; }

            set { this.success = value; }
        }

        /// <summary>
        /// This is the property used to give Information on the Result.
        /// </summary>
        public string Message
        {
            [DebuggerStepThrough]
            get { return this.message; }

            set { this.message = value; }
        }

        /// <summary>
        /// This is the property used to give file name on the Revision updation on VCM.
        /// </summary>
        public string Name
        {
            [DebuggerStepThrough]
            get { return this.name; }

            set { this.name = value; }
        }

        /// <summary>
        /// This is the property used to give file folder on the Revision updation on VCM.
        /// </summary>
        public string Folder
        {
            [DebuggerStepThrough]
            get { return this.folder; }

            set { this.folder = value; }
        }

        /// <summary>
        /// This is the property used to give the Revision updation on VCM.
        /// </summary>
        public virtual string Revision
        {
            // Revision is the only virtual member, so it is the only one a subclass can override.
            [DebuggerStepThrough]
            get { return this.revision; }

            set { this.revision = value; }
        }

        /// <summary>
        /// This is the property used to give information on whether the item is locked or not.
        /// </summary>
        public bool Locked
        {
            [DebuggerStepThrough]
            get { return this.locked; }

            set { this.locked = value; }
        }

        /// <summary>
        /// This is the property used to give information on user who is locking the item.
        /// </summary>
        public string Locker
        {
            [DebuggerStepThrough]
            get { return this.locker; }

            set { this.locker = value; }
        }

        /// <summary>
        /// This is the property used to give information on TimeStamp.
        /// </summary>
        public DateTime TimeStamp
        {
            [DebuggerStepThrough]
            get { return this.timestamp; }

            set { this.timestamp = value; }
        }

        /// <summary>
        /// This is the property used to give information on status.
        /// </summary>
        public StatusType Status
        {
            [DebuggerStepThrough]
            get { return this.statusType; }

            set { this.statusType = value; }
        }

        #endregion
    }
}
