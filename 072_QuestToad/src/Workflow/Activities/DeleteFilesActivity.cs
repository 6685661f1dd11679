/*
 * Workflow activity that deletes a list of files when the workflow runs. Execute resolves each
 * entry into concrete paths: entries without a Description have variables substituted and
 * wildcards expanded, while entries with a Description are looked up as reports. The resulting
 * list holds no duplicates; entries whose file does not exist are logged and dropped, and the rest
 * are deleted one by one with a log line each. The Files and FilesToDelete properties expose the
 * same underlying list, one for the property editor and one for designer serialization.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel.Design;
using System.Workflow.ComponentModel.Serialization;
using System.Workflow.Runtime;
using Quest.Toad.ActionManagement;
using Quest.Toad.Automation;
using Quest.Toad.Workflow.UI;
using Quest.Toad.Util;

namespace Quest.Toad.Workflow.Activities
{
	#region Activity

	[InstanceNameBase("Delete_")]
	[ToolboxCaption(typeof(DeleteFilesActivity), "Delete File")]
	[ToolboxBitmap(typeof(DeleteFilesActivity), "DeleteFiles.DeleteFilesActivityImage.png")]
	[Description("Delete one or more files")]
	[ActivityValidator(typeof(DeleteFilesActivityValidator))]
	[Designer(typeof(DeleteFilesActivityDesigner))]
	[Snippet(typeof(DeleteFilesActivitySnippet))]
	[ToolboxItem(typeof(FileToolBoxItem))]
	[ToolBoxOrder(2)]
	public sealed class DeleteFilesActivity : BaseActivity
	{
		/// <summary>
		/// Shared backing list for both Files and FilesToDelete; its order is the order entries are
		/// resolved and deleted in.
		/// </summary>
		List<FileDescription> files = new List<FileDescription>();

		#region Overrides
		protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
		{
			if (Global.BatchMode)
				ActionInvoker.AppendLogEntry("Automation." + executionContext.Activity.GetType().Name, null);

			ToadWorkflowService dbg = executionContext.GetService<ToadWorkflowService>();

			// Relative names and wildcard patterns below resolve against the current directory, so
			// it is pointed at the running script's folder first.
			try
			{
				// Reset current directory to the script path
				if (!string.IsNullOrEmpty(ToadFile.CurrentScriptPath))
					Directory.SetCurrentDirectory(ToadFile.CurrentScriptPath);

				if (files.Count > 0)
				{
					string file;
					List<string> filesToDelete = new List<string>();
					foreach (FileDescription fdesc in files)
					{
						if (string.IsNullOrEmpty(fdesc.Description))
						{
							file = BindVariableCheck.SubstituteVarsAndCheck(this, fdesc.FileName);
							if (file.Contains("*") || file.Contains("?"))
							{
								string dirName = Path.GetDirectoryName(file);
								DirectoryInfo dirInfo = new DirectoryInfo(string.IsNullOrEmpty(dirName) ? Directory.GetCurrentDirectory() : dirName);
								foreach (FileInfo fi in dirInfo.GetFiles(Path.GetFileName(file)))
								{
									// Each match is stored in relative form and added only once,
									// even when several patterns match the same file.
									string normfile = ToadFile.GenerateRelativePath(fi.FullName);
									if (filesToDelete.IndexOf(normfile) == -1)
										filesToDelete.Add(normfile);
								}
							}
							else if (filesToDelete.IndexOf(file) == -1)
								filesToDelete.Add(file);
						}
						else
						{
							// Handle Reports
							file = Quest.Toad.Workflow.UI.ToadFile.FindReport(this, fdesc);
							if (filesToDelete.IndexOf(file) == -1)
								filesToDelete.Add(file);
						}
					}

					// Remove non-existant files
					foreach (string f in filesToDelete.ToArray())
					{
						if (!string.IsNullOrEmpty(f) && File.Exists(f))
							dbg.LogVerboseMessage(487, Global.GetString(typeof(DeleteFilesActivity), "Deleting file: {0}", f));
						// Prepend '/' to non-existing file so that it won't be deleted
						else
						{
							dbg.LogMessage(487, Global.GetString(typeof(DeleteFilesActivity), "File not found: {0}", f));
							// Entries are unique, so IndexOf finds exactly this one; the '/'
							// prefix marks it for the removal pass below.
							filesToDelete[filesToDelete.IndexOf(f)] = "/" + f;
						}
					}

					int n;
					// Remove items with prepended '/' to avoid deleting
					for (n = filesToDelete.Count - 1; n >= 0; n--)
					{
						if (filesToDelete[n].StartsWith("/"))
							// Remove item at current index 
							filesToDelete.Remove(filesToDelete[n]);
					}

					dbg.LogVerboseMessage(487, Global.GetString(typeof(DeleteFilesActivity), "{0} files to delete", filesToDelete.Count));
					foreach (string f in filesToDelete)
					{
						// An exception from File.Delete leaves the loop, so files later in the
						// list are not attempted; the catch passes it to HandleException.
						File.Delete(f);
						dbg.LogMessage(487, Global.GetString(typeof(DeleteFilesActivity), "Deleted {0}", f));
					}
				}
				else
					dbg.LogMessage(199, Global.GetString(typeof(DeleteFilesActivity), "No files to delete"));

			}
			catch (Exception exc)
			{
				HandleException(exc, dbg);
			}

			// Closed is returned after both the normal path and the exception path.
			return ActivityExecutionStatus.Closed;
		}
		#endregion

		#region Properties

		[Description("Please specify files to delete.")]
		[Editor(typeof(AttachmentEditor), typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(true)]
		public List<FileDescription> Files
		{
			get { return files; }
			set { files = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public FileDescription[] FilesToDelete
		{
			// Returns a snapshot array; the setter clears and refills the same list instance
			// instead of replacing it, so Files keeps referring to it.
			get { return files.ToArray(); }
			set
			{
				files.Clear();
				files.AddRange(value);
			}
		}
		#endregion
	}

	#endregion
}
