/*
 * Wraps one TRL and the version control status captured for it as a commit item. Selection is on
 * by default, and the type, name and status text are derived from the TRL and that status.
 */
using System;
using Quest.Toad.Trl;

namespace Quest.Toad.VersionControl
{
    internal class TrlItemInfo : Quest.VersionControl.Common.ICommitItemInfo
    {
        private readonly ITrl _trl;
        /// <summary>
        /// Fixed at construction, so Status does not follow later changes to the file's state.
        /// </summary>
        private readonly VersionControlStatus _status;
        private bool _selected = true;

        public TrlItemInfo(ITrl trl, VersionControlStatus status)
        {
            if (trl == null) throw new ArgumentNullException("trl");

            _trl = trl;
            _status = status;
        }

        public bool Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                _selected = value;
            }
        }

        string Quest.VersionControl.Common.ICommitItemInfo.Type
        {
            get
            {
                return _trl.Parser.Type;
            }
        }

        string Quest.VersionControl.Common.ICommitItemInfo.Name
        {
            get
            {
                // Uses the display name with its schema or database prefix.
                return _trl.VCGetDisplayName();
            }
        }

        string Quest.VersionControl.Common.ICommitItemInfo.Status
        {
            get
            {
                return _status.ToString();
            }
        }

        public ITrl GetTrl()
        {
            return _trl;
        }

        public VersionControlStatus GetStatus()
        {
            return _status;
        }
    }
}
