/*
 * Carries a progress report: a description, a finished count out of a total, and the revision info
 * involved. All four are fixed by the constructor and exposed read-only.
 */
using System;
using Quest.VersionControl.Common;

namespace Quest.Toad.VersionControl
{
    sealed class StatusEventArgs : EventArgs
    {
        string description;
        int finished;
        int total;
        IRevisionInfo info;

        public string Description
        {
            get { return description; }
        }

        public int Finished
        {
            get { return finished; }
        }

        public int Total
        {
            get { return total; }
        }

        public IRevisionInfo RevisionInfo
        {
            get { return info; }
        }

        /// <summary>
        /// Values are stored as given, with no range check between finished and total.
        /// </summary>
        public StatusEventArgs(string description, int finished, int total, IRevisionInfo info)
            : base()
        {
            this.description = description;
            this.finished = finished;
            this.total = total;
            this.info = info;
        }
    }
}
