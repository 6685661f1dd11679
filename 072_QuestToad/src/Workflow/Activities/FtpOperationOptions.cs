/*
 * Holds the settings for one FTP operation: its operation string, an optional file mask, date
 * filtering, the move-on-download choice, the local and remote directories, and the list of files
 * to transfer. The file list is exposed twice, as the live list through FileList and as an array
 * copy through FilesToTransfer, whose setter refills that same list. The class is Serializable so
 * it can be persisted together with its FtpFileDescription entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Quest.Toad.Workflow.Activities
{
	/// <summary>
	/// FTP operation options
	/// </summary>
    [Serializable]
	public sealed class FtpOperationOptions
	{
		// List of files to transfer
        private List<FtpFileDescription> fileList = new List<FtpFileDescription>();

		/// <summary>
		/// Constructor
		/// </summary>
		public FtpOperationOptions()
		{
            // Files starts as an empty ArrayList, separate from the generic fileList initialised
            // in the field.
            this.Files = new ArrayList();
		}

		/// <summary>
		/// String describing operation
		/// </summary>
		public string Operation 
        { 
            get; 
            set; 
        }

		/// <summary>
		/// Whether or not we should use the file mask
		/// </summary>
		public bool UseFileMask 
        { 
            get; 
            set; 
        }

		/// <summary>
		/// Whether or not we should move files on download
		/// </summary>
		public bool MoveFiles 
        { 
            get; 
            set; 
        }

		/// <summary>
		/// Wildcard to use when finding file names
		/// </summary>
		public string FileMask 
        { 
            get;
            set; 
        }

		/// <summary>
		/// Date options for file lookups
		/// </summary>
		public DateOptions DateOption 
        { 
            get;
            set; 
        }

		/// <summary>
		/// Date dependent.  Only transfer files newer than this date.
		/// </summary>
		public DateTime FromDate 
        { 
            get; 
            set; 
        }

		/// <summary>
		/// Date dependent.  Only transfer files older than this date.
		/// </summary>
		public DateTime ToDate 
        { 
            get; 
            set; 
        }

		/// <summary>
		/// Directory to save result
		/// </summary>
		public string LocalDirectory 
        { 
            get;
            set; 
        }

		/// <summary>
		/// Remote directory from which to transfer the files
		/// </summary>
		public string RemoteDirectory 
        { 
            get; 
            set; 
        }

		/// <summary>
		/// List of files to transfers
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<FtpFileDescription> FileList
        {
            get
            {
                return this.fileList;
            }
            set
            {
                // Replaces the list reference itself; FilesToTransfer then reads and refills
                // whichever list was set here.
                this.fileList = value;
            }
        }
        /// <summary>
        /// FileList is hidden from designer serialization, so the entries reach the designer
        /// through this array property, which is visible by default.
        /// </summary>
        public FtpFileDescription [] FilesToTransfer
        {
            get
            {
                // Returns a new array copy, so changing the returned array does not change the
                // list.
                return this.fileList.ToArray();
            }
            set
            {
                // Clears and refills the existing list rather than replacing it, so anyone holding
                // the FileList reference sees the new entries.
                this.fileList.Clear();
                this.fileList.AddRange(value);
            }
        }
		public ArrayList Files { get; set; }
		#region Methods

		/// <summary>
		/// String representation
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Returns the type name, for example "FtpOperationOptions", instead of describing the
			// option values.
			return this.GetType().Name;
		}

		#endregion
	}
}
