using System;
using System.Globalization;

using Quest.Toad.Util;
using Quest.VersionControl.Common;

namespace Quest.Toad.VersionControl
{
	/// <summary>
	/// Entry of the version control log.
	/// </summary>
	internal sealed class LogEntry
	{
		/// <summary>
		/// TRL is formatted with one entry per Tab delimited line
		/// </summary>
		internal static short FieldCount     = 9;
		/// <summary>
		/// Both counts are nine, so old and current lines share the same layout.
		/// </summary>
		internal static short FieldCount_OLD = 9;
		/// <summary>
		/// Field order: path, folder, create CRC, alter CRC, user, comment, create revision, alter
		/// revision, UTC time stamp.
		/// </summary>
		private const string lineFormat = "{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}";

		private string user;
		private string comment;
		private string trlPath;
		private string trlFolder;
		private uint   crcCreate;
		private uint   crcAlter;
		private string createRevision;
		private string alterRevision;
		private DateTime timeStamp = default(DateTime);
		private bool overriddenTime = false;

		public LogEntry( string trlPath, string trlFolder, uint crcCreate, uint crcAlter, 
							  string user, string comment, string createRevision, string alterRevision )
		{
			this.trlPath  = trlPath;
			this.trlFolder = trlFolder;
			this.crcCreate = crcCreate;
			this.crcAlter  = crcAlter;
			this.user      = user;
			this.comment   = comment;
			this.createRevision = createRevision;
			this.alterRevision  = alterRevision;
		}

		public string User
		{
			get{ return user; }
			set{ user = value; }
		}

		public string Comment
		{
			get{ return comment; }
			set{ comment = value; }
		}

		public uint CrcBefore
		{
			get{ return crcAlter; }
			set{ crcAlter = value; }
		}

		public uint CrcAfter
		{
			get{ return crcCreate; }
			set{ crcCreate = value; }
		}

		public string TrlPath
		{
			get{ return trlPath; }
			set{ trlPath = value; }
		}

		public string TrlFolder
		{
			get{ return trlFolder; }
			set{ trlFolder = value; }
		}

		public string CreateRevision
		{
			// A missing or "0" alter revision falls back to the create revision; the setter writes
			// only the create revision.
			get{ return (String.IsNullOrEmpty(alterRevision) || (alterRevision == "0"))? createRevision: alterRevision; }
			set{ createRevision = value; }
		}

		public string AlterRevision
		{
			get{ return alterRevision; }
			set{ alterRevision = value; }
		}


		/// <summary>
		/// Gets or sets the time stamp for this entry
		/// </summary>
		public DateTime TimeStamp
		{
			get{ return timeStamp; }
			set
			{
				// Once set, the stamp is kept by ToString instead of being replaced with the
				// current time.
				overriddenTime = true;
				timeStamp = value;
			}
		}

	
		public override string ToString()
		{
            string format = LogEntry.lineFormat;

			// The comment slot is always written empty. Tabs or newlines in other fields would
			// break the line into the wrong number of fields.
			object[] values = new object[]
								  {
									  trlPath, trlFolder,
									  crcCreate, crcAlter,
									  user, string.Empty,
									  createRevision, alterRevision,
									  (timeStamp = (overriddenTime ? timeStamp : DateTime.Now)).ToUniversalTime().ToString("yyyy'-'MM'-'dd HH':'mm':'ss'Z'fff")
								  };
            return string.Format(format, values);
		}

		/// <summary>
		/// Given a StringBuilder holding VersionControlLog text, return the LogEntry starting at
		/// the given position.  There should never be an instance where the StringBuilder holds
		/// multiple entries.  The index 'i' will start at 0.  Indeed, it is the Position within
		/// the StringBuilder from which to start looking for a LogEntry.
		/// </summary>
		internal static LogEntry Parse( string logText, int i )
		{
		    int j;

			while (true)
			{
				j = logText.IndexOf("\n", i);
				if (j == -1)
				{
					j = logText.Length;
					break;
				}
				// This tests the current line, so the loop stops on the first line with a field
				// count of nine or more.
				if (logText.Substring(i, j - i).Split(new[] { '\t' }).Length >= LogEntry.FieldCount)
					break;
				i = j + 1;
			}
            
			// Substring length j-i takes the line up to the newline or the end of the text; Trim
			// removes a trailing carriage return.
			if (i != -1 && i < logText.Length && j > i)
				return Parse(logText.Substring(i, j-i).Trim());

			throw new VersionControlException(Global.GetString(typeof(LogEntry),"Substring indexes are invalid for parsing a version control log entry ({0},{1})", i, j));
		}


		/// <summary>
		/// The line must have exactly nine fields; extra tabs fail just like missing ones, and bad
		/// numbers or dates throw from Parse.
		/// </summary>
		internal static LogEntry Parse( string line )
		{
			string[] fields = line.Split(new char[]{'\t'});

			if (fields.Length == LogEntry.FieldCount)
			{
				LogEntry ent    = new LogEntry(fields[0], fields[1], uint.Parse(fields[2]), uint.Parse(fields[3]), fields[4], fields[5], fields[6], fields[7]);
				// The stamp is read back as UTC using the same pattern ToString writes, then shown
				// in local time.
				ent.timeStamp = DateTime.SpecifyKind(DateTime.ParseExact(fields[8], "yyyy'-'MM'-'dd HH':'mm':'ss'Z'fff", CultureInfo.CurrentCulture), DateTimeKind.Utc);
				ent.timeStamp = ent.timeStamp.ToLocalTime();
				return ent;
			}
			else
			{
				throw new VersionControlException(Global.GetString(typeof(LogEntry),"Version control log entry does not contain the correct number of fields ({0})", fields.Length));
			}
		}
	}
}
