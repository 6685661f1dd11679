/*
 * Runs an FTP transfer step. Execute rebuilds the connection from the stored XML, connects, checks
 * the optional condition and, if it holds, calls Transfer. Transfer first uploads each listed
 * upload file into UploadDirectory, then runs the download or upload list of FtpOperationOptions.
 * Every path, directory and wildcard passes through Substitute, which fills in variables and turns
 * null or empty into an empty string. Any failure goes to HandleException, and the step still
 * closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Text.RegularExpressions;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Xml;

using Quest.Toad.ActionManagement;
using Quest.Toad.Automation;
using Quest.Toad.FTP;
using Quest.Toad.Util;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities
{
	/// <summary>
	/// Transfers files with an FTP server saved in the FTP window: the saved connection (its XML),
	/// an optional condition that must hold for the transfer to run, the files to upload to one
	/// remote directory and the download or upload operation the operation editor builds.
	/// </summary>
	[ActivityValidator(typeof(FtpActivityValidator))]
	[ToolboxBitmap(typeof(FtpActivity), "Ftp.FtpActivityImage.png")]
	[ToolboxCaption(typeof(FtpActivity), "FTP")]
	[InstanceNameBase("Ftp_")]
	[ToolBoxOrder(7)]
	[ToolboxItem(typeof(FileToolBoxItem))]
	[Designer(typeof(BaseActivityDesigner))]
	[Snippet(typeof(FtpActivitySnippet))]
	[Description("Upload or download files with FTP")]
	public sealed class FtpActivity : BaseActivity, IAttachment
	{
		/// <summary>
		/// Display name of the connection, used in log messages and as the item description.
		/// </summary>
		private string ftpConnection = string.Empty;
		/// <summary>
		/// Serialized connection that LoadSettings parses; it must hold a root element.
		/// </summary>
		private string ftpXmlData = string.Empty;
		private FtpOperationOptions ftpOperationOptions;
		/// <summary>
		/// None means the transfer always runs.
		/// </summary>
		private FtpCondition condition = FtpCondition.None;
		/// <summary>
		/// Shared by UploadFiles, UploadFilePaths and Items, which all expose this one list.
		/// </summary>
		private List<FileDescription> uploadFiles = new List<FileDescription>();
		private string uploadDirectory = string.Empty;

		protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
		{
			ToadWorkflowService service = executionContext.GetService<ToadWorkflowService>();
			try
			{
				if (Global.BatchMode)
				{
					ActionInvoker.AppendLogEntry("Automation." + executionContext.Activity.GetType().Name, null);
				}
				using (ToadFTPConnection connection = new ToadFTPConnection())
				{
					using (XmlNodeReader reader = LoadSettings())
					{
						connection.ReadXml(reader);
					}
					service.LogMessage(494, Global.GetString(GetType(), "Connecting to FTP server {0}", FtpConnection));
					connection.Connect();
					// The connection is closed even if the condition check or a transfer throws.
					try
					{
						if (ConditionHolds(connection))
						{
							Transfer(connection, service);
						}
						else
						{
							service.LogMessage(494, Global.GetString(GetType(), "FTP condition {0} is not met, nothing transferred", Condition));
						}
					}
					finally
					{
						connection.Close();
					}
				}
			}
			catch (Exception ex)
			{
				HandleException(ex, service);
			}
			return ActivityExecutionStatus.Closed;
		}

		private bool ConditionHolds(ToadFTPConnection connection)
		{
			switch (Condition)
			{
				// Local checks use the file system and remote ones use the FTP connection;
				// LocalFileExists needs the directory to exist and at least one file to match the
				// wildcard.
				case FtpCondition.LocalDirectoryExists:
					return Directory.Exists(Substitute(ConditionLocalDirectory));
				case FtpCondition.LocalFileExists:
					string local = Substitute(ConditionLocalDirectory);
					return Directory.Exists(local) && Directory.GetFiles(local, Substitute(ConditionLocalWildcard)).Length > 0;
				case FtpCondition.RemoteDirectoryExists:
					return connection.Exists(Substitute(ConditionRemoteDirectory));
				case FtpCondition.RemoteFileExists:
					// Only the file name part of each remote entry is matched, ignoring case; for
					// example, *.csv matches data.CSV.
					Regex mask = WildcardToRegex(Substitute(ConditionRemoteWildcard));
					foreach (string file in connection.GetFiles(Substitute(ConditionRemoteDirectory)))
					{
						if (mask.IsMatch(Path.GetFileName(file)))
							return true;
					}
					return false;
				// None and any other value let the transfer run.
				default:
					return true;
			}
		}

		private void Transfer(ToadFTPConnection connection, ToadWorkflowService service)
		{
			foreach (FileDescription file in UploadFiles)
			{
				// Each upload file keeps its own name under UploadDirectory; for example,
				// C:\out\a.txt with directory /in/ becomes /in/a.txt.
				string localPath = ToadFile.GenerateFullPath(Substitute(file.FileName));
				string remotePath = CombineRemote(Substitute(UploadDirectory), Path.GetFileName(localPath));
				service.LogMessage(494, Global.GetString(GetType(), "Uploading {0} to {1}", localPath, remotePath));
				connection.UploadFile(localPath, remotePath);
			}

			FtpOperationOptions options = FtpOperationOptions;
			// Without operation options, only the upload list runs.
			if (options == null)
			{
				return;
			}
			// Any Operation other than Download, compared without case, is treated as an upload.
			bool download = "Download".Equals(options.Operation, StringComparison.InvariantCultureIgnoreCase);
			foreach (FtpFileDescription file in options.FileList)
			{
				// A file's own directories, when set, win over the operation's shared ones.
				string localDir = Substitute(!string.IsNullOrEmpty(file.LocalDirectory) ? file.LocalDirectory : options.LocalDirectory);
				string remoteDir = Substitute(!string.IsNullOrEmpty(file.RemoteDirectory) ? file.RemoteDirectory : options.RemoteDirectory);
				string localPath = Path.Combine(localDir, file.FileName);
				string remotePath = CombineRemote(remoteDir, file.FileName);
				if (download)
				{
					service.LogMessage(494, Global.GetString(GetType(), "Downloading {0} to {1}", remotePath, localPath));
					connection.DownloadFile(localPath, remotePath);
					// With MoveFiles, the source is deleted after each transfer: the remote file
					// on download and the local file on upload.
					if (options.MoveFiles)
						connection.DeleteFile(remotePath);
				}
				else
				{
					service.LogMessage(494, Global.GetString(GetType(), "Uploading {0} to {1}", localPath, remotePath));
					connection.UploadFile(localPath, remotePath);
					if (options.MoveFiles)
						File.Delete(localPath);
				}
			}
		}

		/// <summary>
		/// Joins with exactly one slash by trimming trailing slashes from the directory; an empty
		/// directory gives the bare file name.
		/// </summary>
		private static string CombineRemote(string directory, string file)
		{
			if (string.IsNullOrEmpty(directory))
				return file;
			return directory.TrimEnd('/') + "/" + file;
		}

		private static Regex WildcardToRegex(string wildcard)
		{
			// Escape turns * and ? into \* and \?, which become .* and . respectively; the pattern
			// is anchored at both ends, and an empty wildcard matches everything. For example,
			// rep?rt*.txt becomes ^rep.rt.*\.txt$.
			return new Regex("^" + Regex.Escape(string.IsNullOrEmpty(wildcard) ? "*" : wildcard).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase);
		}

		private string Substitute(string value)
		{
			if (string.IsNullOrEmpty(value))
				return string.Empty;
			List<string> unsubstituted;
			// The list of unsubstituted variables is ignored, so no error is raised for them here.
			return BindVariableCheck.SubstituteVars(this, value, out unsubstituted);
		}

		/// <summary>
		/// The saved connection, to read into an FTP connection or the remote directory browser.
		/// </summary>
		public XmlNodeReader LoadSettings()
		{
			XmlDocument doc = new XmlDocument();
			// With no resolver, external DTDs and entities are not fetched while loading.
			doc.XmlResolver = null;
			doc.LoadXml(FtpXmlData);
			// The reader starts at the root element; Execute disposes it after ReadXml.
			return new XmlNodeReader(doc.DocumentElement);
		}

		public override Type SnippetType()
		{
			return typeof(FtpActivitySnippet);
		}

		protected override string GetItemDescription()
		{
			return FtpConnection;
		}

		[Description("Please specify the FTP connection"), DisplayName("FTP Connection"), Category("FTP"), PropertyOrder(1),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string FtpConnection
		{
			get { return ftpConnection; }
			// Null is stored as empty, so this getter never returns null.
			set { ftpConnection = value ?? string.Empty; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string FtpXmlData
		{
			get { return ftpXmlData; }
			set { ftpXmlData = value ?? string.Empty; }
		}

		[Description("Please specify the files to transfer"), DisplayName("FTP Operation"), Category("FTP"), PropertyOrder(2),
		Editor(typeof(FtpOperationEditor), typeof(UITypeEditor)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FtpOperationOptions FtpOperationOptions
		{
			get { return ftpOperationOptions; }
			set { ftpOperationOptions = value; }
		}

		[DisplayName("Condition"), Category("Condition"), PropertyOrder(3),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public FtpCondition Condition
		{
			get { return condition; }
			set { condition = value; }
		}

		/// <summary>
		/// These condition settings are hidden from the grid; which of them ConditionHolds reads
		/// depends on Condition.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string ConditionLocalDirectory { get; set; }

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string ConditionLocalWildcard { get; set; }

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string ConditionRemoteDirectory { get; set; }

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string ConditionRemoteWildcard { get; set; }

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<FileDescription> UploadFiles
		{
			get { return uploadFiles; }
			// Null becomes an empty list, so Transfer never iterates over null.
			set { uploadFiles = value ?? new List<FileDescription>(); }
		}

		/// <summary>
		/// The files to upload as the script file stores them.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public FileDescription[] UploadFilePaths
		{
			// The getter returns an array copy, and the setter builds a new list, so the array is
			// not shared with the step.
			get { return uploadFiles.ToArray(); }
			set { uploadFiles = new List<FileDescription>(value ?? new FileDescription[0]); }
		}

		[Description("Remote directory the files are uploaded to"), DisplayName("Remote Directory"), Category("FTP"), PropertyOrder(4),
		Editor(typeof(FtpRemoteDirectorySelectionEditor), typeof(UITypeEditor)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string UploadDirectory
		{
			get { return uploadDirectory; }
			set { uploadDirectory = value ?? string.Empty; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override List<FileDescription> Items
		{
			// Returns the upload list itself, not a copy.
			get { return uploadFiles; }
		}
	}
}
