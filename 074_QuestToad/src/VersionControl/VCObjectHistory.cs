/*
 * History entry for one version control revision of an object, backed by an IRevisionInfo. The
 * create and alter scripts are loaded lazily: the repository manager writes the revision to a
 * file, which is read and cached. Once the object's location is found, a failed fetch caches an
 * empty string, so it is not tried again. CRC is computed from the create script. Setting Comment
 * sends the new text to the repository manager.
 */
using System;
using System.IO;

using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.ChangeHistory;
using Quest.Toad.Notification;

using Quest.VersionControl.Common;

namespace Quest.Toad.VersionControl
{
	internal sealed class VCObjectHistory : IDatabaseObjectHistory
	{
		private IRevisionInfo info;

		private String create;
		private String alter;
		private UInt32 crc;

		private VCObject obj;

		/// <summary>
		/// True for the latest revision, whose source is fetched into the local path instead of a
		/// temp file.
		/// </summary>
		private Boolean mostResent;

		/// <param name="mostRecent">Is this the last version?</param>
		public VCObjectHistory(VCObject obj, Boolean mostRecent, IRevisionInfo info, String create, String alter)
		{
			this.obj = obj;
			this.info = info;
			mostResent = mostRecent;
		}

		#region IDatabaseObjectHistory Members

		public DateTime Timestamp
		{
			get { return info.TimeStamp; }
		}

		public byte[] Image
		{
			get { return null; }
		}

		public String CreateScript
		{
			get
			{
				if (create == null)
				{
					// If we deleted the object, we couldn't get the source.
					if (info == null || info.Status != StatusType.Deleted)
					{
						String remotePath;
						String localPath;

						RepositoryManager manager = RepositoryManager.GetManager(obj.Trl, true);

						if (manager != null &&
							manager.GetTrlLocation(obj.Trl, out remotePath, out localPath, false))
						{
							// only if most resend use the local path because the history info it contains the source
							// for the most resent revision alone
							String tempPath = mostResent ? localPath : Path.GetTempFileName();
							// For the latest revision the fetched file is the local copy and is
							// kept; other revisions use a temp file that the finally block
							// deletes.
							try
							{
								IRevisionInfo resultInfo = manager.GetRevision(remotePath, localPath, tempPath, info);

								if (resultInfo.Success)
								{
									// The file is read only on success; a failed result leaves
									// create null, and the finally block turns that into an empty
									// string.
									create = File.ReadAllText(tempPath);
								}
							}
							catch (VersionControlException ex)
							{
								// A version control error is reported, not rethrown, and leaves an
								// empty script.
								NotificationManager.Exception(this, ex);
							}
							finally
							{
								if (tempPath != localPath)
								{
									try
									{
										// The read-only flag is cleared first because File.Delete
										// cannot remove a read-only file.
										new FileInfo(tempPath).IsReadOnly = false;
										File.Delete(tempPath);
									}
									catch (IOException) { }
								}
								// The empty string marks the fetch as done, so later reads skip it
								// even after an error.
								if (create == null)
									create = String.Empty;
							}
						}
					}
				}

				return create;
			}
		}

		public String AlterScript
		{
			get
			{
				if (alter == null)
				{
					// If we deleted the object, we couldn't get the source.
					if (info == null || info.Status != StatusType.Deleted)
					{
						String remotePath;
						String localPath;

						RepositoryManager manager = RepositoryManager.GetManager(obj.Trl, true);

						// Differs from CreateScript in passing true to GetTrlLocation and in
						// always using a temp file, which is always deleted.
						if (manager != null &&
							manager.GetTrlLocation(obj.Trl, out remotePath, out localPath, true))
						{
							String tempPath = Path.GetTempFileName();
							try
							{
								IRevisionInfo resultInfo = manager.GetRevision(remotePath, localPath, tempPath, info);

								if (resultInfo.Success)
								{
									alter = File.ReadAllText(tempPath);
								}
							}
							catch (VersionControlException ex)
							{
								NotificationManager.Exception(this, ex);
							}
							finally
							{
								try
								{
									new FileInfo(tempPath).IsReadOnly = false;
									File.Delete(tempPath);
								}
								catch (IOException) { }

								if (alter == null)
									alter = String.Empty;
							}
						}
					}
				}

				return alter;
			}
		}

		public UInt32 CRC
		{
			get
			{
				// Zero also means "not computed", so a script whose CRC is 0 is hashed again on
				// each read.
				if (crc == 0)
					crc = CRC32.GetCRC32(CreateScript);
				return crc;
			}
		}

		public String Comment
		{
			get
			{
				return info.Message;
			}
			set
			{
				// With no manager for the object's TRL, the new text is dropped without notice.
				RepositoryManager manager = RepositoryManager.GetManager(obj.Trl, true);
				if (manager != null)
					manager.ChangeComment(obj.Trl, info, value);
			}
		}


		public String Username
		{
			// The user name is the revision's Locker value.
			get { return info.Locker; }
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
			get
			{
				// Returns null when no revision info was given.
				if (info == null)
					return null;
				return info.Revision;
			}
		}

		#endregion
	}
}
