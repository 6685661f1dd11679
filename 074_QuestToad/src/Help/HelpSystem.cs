/*
 * Opens the application's help, either in an internal help browser or through the HTML Help
 * interop wrapper, chosen by Global.Settings.InternalHelp. Requests for a topic, the contents or
 * the index build their paths from HelpPath, which is resolved lazily to a Help folder under the
 * application-data directory if that folder exists, and otherwise under the application directory.
 * Each overload that takes an external flag sets InternalHelp for one call and restores it in a
 * finally block. Context help walks from a control up through its parents to find a topic and help
 * file. A private routine rewrites ms-its placeholders in a help page so they point at the real
 * help folder, first copying the Help folder to the application-data directory when the
 * application directory cannot be written.
 */
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;

using Quest.Toad.Controls;
using Quest.Toad.Gui;
using Quest.Toad.Shortcuts;
using Quest.Toad.Util;
using Quest.Toad.Grid;
using Quest.Toad.Settings;

namespace Quest.Toad.Help
{
	public sealed class HelpSystem
	{
		private static string helpFile = "Toad.chm";
		private static string helpContents = "HelpContents.htm";
		private static string helpIndex = "HelpIndex.htm";
		private static string helpPath = null;

		public static Quest.Toad.Shortcuts.Shortcut HelpShortcut
		{
			// Reads the shortcut from the main form each time, so Global.MainForm must exist when
			// this is called.
			get {return Global.MainForm.HelpShortcut;}
		}

		public static void ShowContents()
		{
			// Internal mode loads the contents page into the help browser; otherwise the table of
			// contents of the compiled help file is opened.
			if (Global.Settings.InternalHelp)
			{
				Global.HelpBrowser.FileName = Path.Combine(HelpPath, helpContents);
			}
			else
			{
				HH1Interop.HtmlHelp_DisplayTOC(0, Path.Combine(HelpPath, helpFile));
			}
		}

		public static void ShowContents(bool external)
		{
			bool save = Global.Settings.InternalHelp;
			// The external flag is inverted into InternalHelp for one call, and the finally block
			// restores the previous value even if showing the contents throws.
			Global.Settings.InternalHelp = !external;
			try
			{
				ShowContents();
			}
			finally
			{
				Global.Settings.InternalHelp = save;
			}
		}

		public static void ShowIndex()
		{
			if (Global.Settings.InternalHelp)
			{
				Global.HelpBrowser.FileName = Path.Combine(HelpPath, helpIndex);
			}
			else
			{
				HH1Interop.HtmlHelp_DisplayIndex(0, Path.Combine(HelpPath, helpFile), null);
			}
		}

		public static void SearchHelp(string search)
		{
			HH1Interop.HH_AKLINK link = new HH1Interop.HH_AKLINK();
			link.pszKeywords = search;
			
			// When the keyword lookup returns 0, the index is opened positioned at the search text
			// instead.
			int stat = HH1Interop.HtmlHelp_KeywordLookup(0, Path.Combine(HelpPath, helpFile), ref link);
			if (stat == 0)
			{
				HH1Interop.HtmlHelp_DisplayIndex(0, Path.Combine(HelpPath, helpFile), search);
			}
		}

		public static void ShowIndex(bool external)
		{
			bool save = Global.Settings.InternalHelp;
			Global.Settings.InternalHelp = !external;
			try
			{
				ShowIndex();
			}
			finally
			{
				Global.Settings.InternalHelp = save;
			}
		}

		public static void ShowTopic(string topic)
		{
			ShowTopic(topic, helpFile);
		}

		public static void ShowTopic(string topic, bool external)
		{
			bool save = Global.Settings.InternalHelp;
			Global.Settings.InternalHelp = !external;
			try
			{
				ShowTopic(topic, helpFile);
			}
			finally
			{
				Global.Settings.InternalHelp = save;
			}
		}

		public static void ShowTopic(string topic, string helpFile)
		{
			// A null or empty topic falls back to the contents page.
			if ((topic != null) && (topic.Length > 0))
			{
				if (Global.Settings.InternalHelp)
				{
					Global.HelpBrowser.FileName = TopicPath(topic, helpFile);
				}
				else
				{
					try
					{
						// A numeric topic such as "98" is treated as a help context id; a
						// non-numeric, negative or too-large value makes uint.Parse throw, and the
						// catch opens the topic as an ms-its path inside the help file instead.
						uint context = uint.Parse(topic);
						HH1Interop.HtmlHelp_HelpContext(0, Path.Combine(HelpPath, helpFile), context);
					}
					catch
					{
						HH1Interop.HtmlHelp_DisplayTopic(0, TopicPath(topic, helpFile));
					}
				}
			}
			else
			{
				ShowContents();
			}
		}

		public static void ShowTopic(string topic, string helpFile, bool external)
		{
			bool save = Global.Settings.InternalHelp;
			Global.Settings.InternalHelp = !external;
			try
			{
				ShowTopic(topic, helpFile);
			}
			finally
			{
				Global.Settings.InternalHelp = save;
			}
		}

		public static string HelpPath
		{
			get
			{
				// The path is resolved only once; later calls return the cached value until the
				// setter replaces it.
				if (HelpSystem.helpPath == null)
				{
					helpPath = string.Format("{0}{1}", Global.ApplicationDataDirectory, "\\Help\\");
					if (!Directory.Exists(helpPath))
					{
						HelpSystem.helpPath = string.Format("{0}{1}", Global.ApplicationDirectory, "\\Help\\");
					}
				}

				return HelpSystem.helpPath;
			}

			set { HelpSystem.helpPath = value; }
		}

		public static string TopicPath(string topic)
		{
			return TopicPath(topic, helpFile);
		}

		public static string TopicPath(string topic, string helpFile)
		{
			// For example, topic "a.htm" with HelpPath "C:\App\Help\" and file "Toad.chm" gives
			// "ms-its:C:\App\Help\Toad.chm::/a.htm".
			return string.Format("ms-its:{0}::/{1}", Path.Combine(HelpPath, helpFile), topic);
		}

		public static Control ActiveControl
		{
			get	{return Global.GetActiveControl(BaseForm.ToadActiveForm);}
		}

		public static void ShowContextHelp()
		{
			string topic = "";
			string	help = "";
			Control	cntrl = ActiveControl;
			if (cntrl != null)
			{
				// Climbs from the active control through its parents until a non-empty topic is
				// found or the top is reached. A control whose InvokeContextHelp returns true has
				// handled help itself, so nothing more is shown.
				do
				{
					IHelpContext ihelp = cntrl as IHelpContext;
					if (ihelp != null)
					{
						if (ihelp.InvokeContextHelp())
						{
							return;
						}
						topic = ihelp.HelpContext();
						help = ihelp.HelpFile();
					}
					cntrl = cntrl.Parent;
				}
				while ((topic.Length <= 0) && (cntrl != null));
			}

			// A help file found along the way is used with the topic; otherwise the default file
			// is used, and an empty topic ends in the contents page.
			if (help.Length > 0)
			{
				HelpSystem.ShowTopic(topic, help);
			}
			else
			{
				HelpSystem.ShowTopic(topic);
			}
		}

		public static void ShowContextHelp(Control toolwindow)
		{
			string topic = "";
			string help = "";
			Control cntrl = toolwindow;
			if (cntrl != null)
			{
				do
				{
					IHelpContext ihelp = cntrl as IHelpContext;
					if (ihelp != null)
					{
						if (ihelp.InvokeContextHelp())
						{
							return;
						}
						topic = ihelp.HelpContext();
						help = ihelp.HelpFile();
					}
					else
					{
						// Unlike the overload above, a BaseUserControl also supplies a topic and
						// help file when it does not implement IHelpContext.
						BaseUserControl buc = cntrl as BaseUserControl;
						if (buc != null)
						{
							topic = buc.HelpContext();
							help = buc.HelpFile();
						}
					}
					cntrl = cntrl.Parent;
				}
				while ((topic.Length <= 0) && (cntrl != null));
			}

			if (help.Length > 0)
			{
				HelpSystem.ShowTopic(topic, help);
			}
			else
			{
				HelpSystem.ShowTopic(topic);
			}
		}

		public static void ShowContextHelp(bool external)
		{
			bool save = Global.Settings.InternalHelp;
			// Only forces external help; when external is false the current setting is left as it
			// is.
			if (external)
			{
				Global.Settings.InternalHelp = false;
			}
			try
			{
				ShowContextHelp();
			}
			finally
			{
				Global.Settings.InternalHelp = save;
			}
		}

		private static void UpdateLocalWebHelpLinks(string fileName)
		{
			string txt = FileToString(Path.Combine(HelpPath, fileName));
			string test0 = "ms-its:{0}\\";
			string test1 = "ms-its:{0}/";

			if (txt != null)
			{
				// Rewrites only when the page contains an unresolved "ms-its:{0}" placeholder, in
				// either slash form.
				if ((txt.IndexOf(test0) >= 0)  || (txt.IndexOf(test1) >= 0))
				{
					
					//Do FDCC directory checks first
					FDCC_DirectoryCheck(fileName);

					string outputhtm = Path.Combine(HelpPath, fileName);
					string outputhtmreplce = HelpPath;

					// The trailing backslash is dropped because the placeholder already has one;
					// for example, "C:\App\Help\" becomes "C:\App\Help", so "ms-its:{0}\" becomes
					// "ms-its:C:\App\Help\". Both placeholder forms are written with a backslash.
					if (outputhtmreplce.EndsWith("\\") == true)
					{
						outputhtmreplce = outputhtmreplce.Remove(outputhtmreplce.Length - 1);
					}
					string rewrittenHtml = txt.Replace(test0, string.Format(test0, outputhtmreplce));
					rewrittenHtml = rewrittenHtml.Replace(test1, string.Format(test0, outputhtmreplce));

					StringToFile(rewrittenHtml, outputhtm);
				}
			}
		}

		/// <summary>
		/// Checks for the proper read/write rights in the FDCC compliant directory.
		/// </summary>
		/// <param name="fileName"></param>
		private static void FDCC_DirectoryCheck(string fileName)
		{
			// FDCC complaint directories has to be used for these files for sure
			if (fileName == "helpnavlinks.htm")
			{
				// Try to create a file in application directory to detect if the 
				// application directory is read-only protected - FDCC enhancement
				try
				{
					// Probes write access by deleting any old test.txt, creating a new one and
					// deleting it again; any exception means the application directory is treated
					// as not writable.
					if (File.Exists(System.IO.Path.Combine(Global.ApplicationDirectory, "test.txt")))
					{
						File.Delete(System.IO.Path.Combine(Global.ApplicationDirectory, "test.txt"));
					}

					using (FileStream fs = File.Create(System.IO.Path.Combine(Global.ApplicationDirectory, "test.txt"), 1024))
					{
						byte[] de = new UTF8Encoding(true).GetBytes("Just create a file to test privileges.");
						fs.Write(de, 0, de.Length);
					}

					if (File.Exists(System.IO.Path.Combine(Global.ApplicationDirectory, "test.txt")))
					{
						File.Delete(System.IO.Path.Combine(Global.ApplicationDirectory, "test.txt"));
					}
				}
				catch
				{
					// copy the content of html directory to FDCC comoliant directory if the application directory doesnt have write access
					DirectoryCopy(System.IO.Path.Combine(Global.ApplicationDirectory, "Help"), System.IO.Path.Combine(Global.ApplicationDataDirectory, "Help"), true);
					// From here on, help is read from and rewritten in the copied folder.
					HelpSystem.HelpPath = System.IO.Path.Combine(Global.ApplicationDataDirectory, "Help");
				}
			}
		}

		/// <summary>
		/// Copy the content from one directory to another
		/// </summary>
		/// <param name="sourceDirName"></param>
		/// <param name="destDirName"></param>
		/// <param name="copySubDirs"></param>
		private static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
		{
			DirectoryInfo dir = new DirectoryInfo(sourceDirName);
			DirectoryInfo[] dirs = dir.GetDirectories();
			if (!dir.Exists)
			{
				throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + sourceDirName);
			}
			if (!Directory.Exists(destDirName))
			{
				Directory.CreateDirectory(destDirName);
			}
			
			// Get the files in the directory and copy them to the new location.
			FileInfo[] files = dir.GetFiles();
			foreach (FileInfo file in files)
			{
				string temppath = System.IO.Path.Combine(destDirName, file.Name);
				// Files are copied with overwrite off, and subdirectories are copied by recursion.
				file.CopyTo(temppath, false);
			}
			// If copying subdirectories, copy them and their contents to new location. 
			if (copySubDirs)
			{
				foreach (DirectoryInfo subdir in dirs)
				{
					string temppath = System.IO.Path.Combine(destDirName, subdir.Name);
					DirectoryCopy(subdir.FullName, temppath, copySubDirs);
				}
			}
		}


		private static string FileToString(string fileName)
		{
			string file = null;
			// Returns null when the file does not exist, and callers skip it in that case.
			if (File.Exists(fileName))
			{
				using (StreamReader sr = new StreamReader(fileName))
				{
					file = sr.ReadToEnd();
				}
			}
			return file;
		}

		private static bool StringToFile(string data, string fileName)
		{
			bool retVal = true;
			StreamWriter sw = new StreamWriter(fileName, false);
			try
			{
				sw.Write(data);
			}
			catch
			{
				// A failed write is reported as false instead of throwing; the writer is closed in
				// both cases.
				retVal = false;
			}
			finally
			{
				sw.Close();
			}
			return retVal;
		}

		public static void Init()
		{
		}
		private HelpSystem()
		{
		}
	}
}
