/*
 * Pairs one revision's details from version control with the item it belongs to and exposes its
 * timestamp, author, message and revision id. The item's create script is fetched through the
 * repository manager only on first read and then cached. Setting Comment goes to the repository
 * manager rather than changing anything stored here.
 */
using System;
using Quest.Toad.Trl;
using Quest.VersionControl.Common;

namespace Quest.Toad.VersionControl
{
	[System.Diagnostics.DebuggerDisplay("RevisionRecord {Revision} {Timestamp} {Author} {Comment}")]
	public sealed class RevisionRecord
	{
        private readonly IRevisionInfo _info;
        private string _createScript;
        private readonly ITrl _trl;

        public RevisionRecord(ITrl trl, IRevisionInfo info)
		{
			if (trl == null)
				throw new ArgumentNullException("trl");
            _trl = trl;
			_info = info;
		}
		public DateTime Timestamp
		{
			get
			{
				return _info.TimeStamp;
			}
		}
		public string CreateScript
		{
			get
			{
				// The fetch runs at most once after a non-null result: a revision with status New
				// is never fetched and yields null, and a missing manager caches an empty string,
				// so no later read tries again.
				if (_createScript == null && _info != null && _info.Status != StatusType.New)
				{
					RepositoryManager manager = _trl.VCGetManager();
					_createScript = (manager != null) ? manager.GetObjectScript(Trl, _info.Revision) : string.Empty;
				}
				return _createScript;
			}
		}
		public string Comment
		{
			get
			{
				return _info.Message;
			}
			set
			{
				RepositoryManager manager = RepositoryManager.GetManager(_trl, true);
				if (manager != null)
				{
                    manager.ChangeComment(_trl, _info, value);
				}
			}
		}
		public string Author
		{
			get
			{
				return _info.Locker;
			}
		}
		public ITrl Trl
		{
			get
			{
                return _trl;
			}
		}
		public string Revision
		{
			get
			{
				if (_info == null)
					return null;
				return _info.Revision;
			}
		}
	}
}
