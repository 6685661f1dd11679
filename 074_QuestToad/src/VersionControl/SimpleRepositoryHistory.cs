/*
 * History entry for one repository revision. It returns the values given at construction and has
 * no image or scripts. Only the comment is loaded lazily: on the first read it gets the object's
 * history from the repository manager and takes the message of the revision with the matching
 * revision string.
 */
using System;

using Quest.Toad.ChangeHistory;

using Quest.VersionControl.Common;

namespace Quest.Toad.VersionControl
{
	internal sealed class SimpleRepositoryHistory : IDatabaseObjectHistory
	{
		private DateTime timeStamp;
		private UInt32 crcAfter;
		/// <summary>
		/// Cached message. It stays null until a match is found, so a failed lookup is tried again
		/// on the next read.
		/// </summary>
		private volatile String comment;
		private String username;

		private VCObject obj;

		private String revision;

		public SimpleRepositoryHistory(VCObject obj, String username, String comment, UInt32 crcAfter, String revision, DateTime timeStamp)
		{
			this.obj = obj;
			this.username = username;
			this.comment = comment;
			this.revision = revision;
			this.timeStamp = timeStamp;
			this.crcAfter = crcAfter;
		}

		#region IDatabaseObjectHistory Members

		public DateTime Timestamp
		{
			get { return timeStamp; }
		}

		public byte[] Image
		{
			get { return null; }
		}

		public String CreateScript
		{
			get { return null; }
		}

		public String AlterScript
		{
			get { return null; }
		}

		public UInt32 CRC
		{
			get { return crcAfter; }
		}

		public String Comment
		{
			get
			{
				if (comment == null)
				{
					RepositoryManager manager = RepositoryManager.GetManager(obj.Trl, true);
					String remotePath, localPath;
					if (manager != null && manager.GetTrlLocation(obj.Trl, out remotePath, out localPath, false))
					{
						IRevisionInfo[] infos = manager.GetHistory(remotePath, localPath, -1);
						// The scan stops at the first revision whose string matches. With no
						// match, comment stays null and null is returned.
						foreach (IRevisionInfo info in infos)
						{
							if (info.Revision == revision)
							{
								comment = info.Message;
								break;
							}
						}
					}
				}
				return comment;
			}
			// The setter ignores the value, so the comment cannot be changed through this entry.
			set { }
		}

		public String Username
		{
			get { return username; }
		}

		public IDatabaseObject Object
		{
			get { return obj; }
		}

		public bool VersionControlUpdated
		{
			get { return true; }
		}

		public String Revision
		{
			get { return revision; }
		}

		#endregion
	}
}
