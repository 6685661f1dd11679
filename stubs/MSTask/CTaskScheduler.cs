// Stand-in for the Windows Task Scheduler 1.0 service (mstask): the scheduler (ITaskScheduler) of
// the local computer. Work items live in a folder (MSTASK_FOLDER, else %WINDIR%\Tasks, else
// ~/.local/share/Tasks); while the folder holds any, the user's crontab starts this program every
// minute for it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;

namespace MSTask
{
	public class CTaskScheduler
	{
		private string m_target = "";
		public readonly string Folder;

		public CTaskScheduler()
		{
			string folder = Environment.GetEnvironmentVariable("MSTASK_FOLDER");
			if (string.IsNullOrEmpty(folder))
			{
				string windir = Environment.GetEnvironmentVariable("WINDIR");
				folder = string.IsNullOrEmpty(windir)
					? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Tasks")
					: Path.Combine(windir, "Tasks");
			}
			Directory.CreateDirectory(folder);
			Folder = folder;
		}

		/// <summary>Only the local computer has a scheduler here; any other name is not found (ERROR_BAD_NETPATH).</summary>
		public string TargetComputer
		{
			get { return m_target.Length > 0 ? m_target : "\\\\" + Environment.MachineName; }
			set
			{
				string name = (value ?? "").TrimStart('\\');
				if (!IsLocal(name))
					throw new IOException("The network path was not found: " + value, unchecked((int)0x80070035));
				m_target = value ?? "";
			}
		}

		public static bool IsLocal(string name)
		{
			name = (name ?? "").TrimStart('\\');
			return name.Length == 0 || name == "." || string.Equals(name, "localhost", StringComparison.OrdinalIgnoreCase)
				|| string.Equals(name, Environment.MachineName, StringComparison.OrdinalIgnoreCase)
				|| string.Equals(name, Dns.GetHostName(), StringComparison.OrdinalIgnoreCase) || name == "127.0.0.1";
		}

		public string[] Enum()
		{
			List<string> names = new List<string>();
			foreach (string file in Directory.GetFiles(Folder, "*.job"))
				names.Add(Path.GetFileName(file));
			names.Sort(StringComparer.OrdinalIgnoreCase);
			return names.ToArray();
		}

		private static string Strip(string name)
		{
			return name.EndsWith(".job", StringComparison.OrdinalIgnoreCase) ? name.Substring(0, name.Length - 4) : name;
		}

		public WorkItem Activate(string name)
		{
			if (!File.Exists(Path.Combine(Folder, Strip(name) + ".job")))
				throw new FileNotFoundException("The task does not exist: " + name);
			return WorkItem.Load(Folder, Strip(name));
		}

		/// <summary>A new work item, not yet saved; an existing name is refused (ERROR_FILE_EXISTS).</summary>
		public WorkItem NewWorkItem(string name)
		{
			if (File.Exists(Path.Combine(Folder, Strip(name) + ".job")))
				throw new IOException("The task already exists: " + name, unchecked((int)0x80070050));
			WorkItem item = new WorkItem();
			item.Folder = Folder;
			item.Name = Strip(name);
			return item;
		}

		public void Delete(string name)
		{
			if (!File.Exists(Path.Combine(Folder, Strip(name) + ".job")))
				throw new FileNotFoundException("The task does not exist: " + name);
			File.Delete(Path.Combine(Folder, Strip(name) + ".job"));
			// Deleting the item also removes its .exit file and refreshes this program's crontab
			// line, dropping it once no .job files remain; Task Scheduler's own Delete only
			// removes the work item.
			File.Delete(Path.Combine(Folder, Strip(name) + ".exit"));
			SyncCron(Folder);
		}

		/// <summary>Keeps one crontab line for the folder while it holds work items.</summary>
		public static void SyncCron(string folder)
		{
			string mark = "# mstask " + folder;
			string line = "* * * * * MONO_IOMAP=all mono '" + typeof(CTaskScheduler).Assembly.Location + "' '" + folder + "' " + mark;
			string current = RunCrontab("-l", null) ?? "";
			List<string> lines = new List<string>();
			foreach (string l in current.Split('\n'))
				if (l.Length > 0 && !l.EndsWith(mark))
					lines.Add(l);
			if (Directory.GetFiles(folder, "*.job").Length > 0)
				lines.Add(line);
			string wanted = lines.Count > 0 ? string.Join("\n", lines.ToArray()) + "\n" : "";
			if (wanted != current)
				RunCrontab("-", wanted);
		}

		private static string RunCrontab(string args, string input)
		{
			ProcessStartInfo psi = new ProcessStartInfo("crontab", args);
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			psi.RedirectStandardError = true;
			psi.RedirectStandardInput = input != null;
			using (Process p = Process.Start(psi))
			{
				if (input != null)
				{
					p.StandardInput.Write(input);
					p.StandardInput.Close();
				}
				string output = p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				return p.ExitCode == 0 ? output : null;
			}
		}
	}
}
