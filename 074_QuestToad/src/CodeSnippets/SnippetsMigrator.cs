using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Quest.Toad.Util;

namespace Quest.Toad.CodeSnippets
{
	/// <summary>
	/// Copies a snippets folder tree into another folder in the background, reporting each folder
	/// created and file copied (as a MigrationItem) and telling when it is done. Files already in
	/// the target are kept.
	/// </summary>
	public class SnippetsMigrator : IDisposable
	{
		private readonly string source;
		private readonly string target;
		private readonly BackgroundWorker worker = new BackgroundWorker();

		public event ProgressChangedEventHandler ProgressChanged;
		public event EventHandler Done;

		public SnippetsMigrator(string source, string target)
		{
			this.source = source;
			this.target = target;
			worker.WorkerReportsProgress = true;
			worker.DoWork += delegate { Copy(); };
			worker.ProgressChanged += delegate(object sender, ProgressChangedEventArgs e)
			{
				ProgressChangedEventHandler handler = ProgressChanged;
				if (handler != null)
				{
					handler(this, e);
				}
			};
			worker.RunWorkerCompleted += delegate
			{
				EventHandler handler = Done;
				if (handler != null)
				{
					handler(this, EventArgs.Empty);
				}
			};
		}

		public bool IsAlive
		{
			get { return worker.IsBusy; }
		}

		public void Start()
		{
			worker.RunWorkerAsync();
		}

		/// <summary>Whether a file already in the target is replaced.</summary>
		protected virtual bool Overwrite
		{
			get { return false; }
		}

		/// <summary>What a progress report carries for one folder or file.</summary>
		protected virtual object CreateItem(string sourcePath, string targetPath, bool isFile)
		{
			return new Migration.MigrationItem(sourcePath, targetPath, isFile);
		}

		private void Copy()
		{
			if (!Directory.Exists(source))
			{
				return;
			}
			List<string> dirs = new List<string>(Directory.GetDirectories(source, "*", SearchOption.AllDirectories));
			dirs.Insert(0, source);
			List<string> files = new List<string>(Directory.GetFiles(source, "*", SearchOption.AllDirectories));
			int total = Math.Max(1, dirs.Count + files.Count);
			int done = 0;
			foreach (string dir in dirs)
			{
				string targetDir = Path.Combine(target, dir.Substring(source.Length).TrimStart(Path.DirectorySeparatorChar, '\\'));
				if (!Directory.Exists(targetDir))
				{
					Directory.CreateDirectory(targetDir);
				}
				worker.ReportProgress(++done * 100 / total, CreateItem(dir, targetDir, false));
			}
			foreach (string file in files)
			{
				string targetFile = Path.Combine(target, file.Substring(source.Length).TrimStart(Path.DirectorySeparatorChar, '\\'));
				if (Overwrite || !File.Exists(targetFile))
				{
					File.Copy(file, targetFile, true);
				}
				worker.ReportProgress(++done * 100 / total, CreateItem(file, targetFile, true));
			}
		}

		public void Dispose()
		{
			worker.Dispose();
		}
	}
}
