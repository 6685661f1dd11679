using System;
using System.IO;
using System.Text;
using ActiproSoftware.SyntaxEditor;
using Quest.Toad.Editor.Indicators;
using Quest.Toad.Gui;
using Quest.Toad.Notification;
using Quest.Toad.Util;

namespace Quest.Toad.Editor
{
	/// <summary>
	/// Find (and replace) in the files of a folder: each match is written to the output window
	/// under the chosen category as "file (line,column,length)", which FindReplaceFilesForm opens
	/// when clicked. Files can be opened in editors, their matches marked with bookmarks or
	/// indicators, and replacements are made in the open editor (or written to the file).
	/// </summary>
	public sealed class FindReplaceFiles
	{
		private readonly OutputEventArgs.OutputCategory category;
		private readonly bool append;

		public FindReplaceFiles(string category, bool append)
		{
			this.category = new OutputEventArgs.OutputCategory(category);
			this.append = append;
		}

		/// <summary>Lists the matches; returns how many there are.</summary>
		public int FindAll(FindReplaceOptions options, string folder, string filePattern, SearchOption searchOption, MarkType markType, bool openFiles)
		{
			return Run(options, folder, filePattern, searchOption, markType, openFiles, false);
		}

		/// <summary>Replaces every match and lists where; returns how many there were.</summary>
		public int ReplaceAll(FindReplaceOptions options, string folder, string filePattern, SearchOption searchOption, MarkType markType, bool openFiles)
		{
			return Run(options, folder, filePattern, searchOption, markType, openFiles, true);
		}

		private int Run(FindReplaceOptions options, string folder, string filePattern, SearchOption searchOption, MarkType markType, bool openFiles, bool replace)
		{
			// The matches are listed in the output window, shown for them; without append, it starts empty.
			ScriptResults.OutputControl output = Global.MainForm.GetToolWin(typeof(ScriptResults.OutputControl), true) as ScriptResults.OutputControl;
			if (output != null && !append)
				output.Clear();
			int total = 0;
			string pattern = string.IsNullOrEmpty(filePattern) ? "*.*" : filePattern;
			foreach (string part in pattern.Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				foreach (string file in Directory.GetFiles(folder, part.Trim(), searchOption))
				{
					total += SearchFile(options, file, markType, openFiles, replace);
				}
			}
			NotificationManager.SendOutput(this, category, Global.GetString(typeof(FindReplaceFiles), "{0} matches of '{1}' found.", total, options.FindText));
			return total;
		}

		private int SearchFile(FindReplaceOptions options, string file, MarkType markType, bool openFiles, bool replace)
		{
			Document document = new Document();
			document.Text = File.ReadAllText(file, Encoding.Default);
			FindReplaceResultSet results = document.FindReplace.MarkAll(options, typeof(ToadEditorSpanIndicator));
			if (results.Count == 0)
				return 0;

			foreach (FindReplaceResult result in results)
			{
				DocumentPosition position = document.OffsetToPosition(result.StartOffset);
				string text = document.Lines[position.Line].Text.Trim();
				string link = string.Format("{0} ({1},{2},{3})", file, position.Line, position.Character, result.Length);
				NotificationManager.SendOutput(this, -1, category, text, link, FindReplaceFilesForm.OutputHandler, null);
			}

			if (openFiles || markType != MarkType.None)
			{
				EditorForm editor = ForceFile(file) as EditorForm;
				if (editor != null)
				{
					if (replace)
						editor.Editor.Document.FindReplace.ReplaceAll(options);
					Mark(editor.Editor.Document, options, markType);
				}
			}
			else if (replace)
			{
				document.FindReplace.ReplaceAll(options);
				File.WriteAllText(file, document.Text, Encoding.Default);
			}
			return results.Count;
		}

		private static void Mark(Document document, FindReplaceOptions options, MarkType markType)
		{
			if (markType == MarkType.Indicator)
			{
				document.FindReplace.MarkAll(options, typeof(ToadEditorSpanIndicator));
			}
			else if (markType == MarkType.Bookmark)
			{
				foreach (FindReplaceResult result in document.FindReplace.MarkAll(options, typeof(ToadEditorSpanIndicator)))
				{
					int line = document.OffsetToPosition(result.StartOffset).Line;
					if (!document.Lines[line].LineIndicators.Contains(BookmarkLineIndicator.DefaultName))
						document.LineIndicators.Add(new BookmarkLineIndicator(), line);
				}
				document.SpanIndicatorLayers["FindMarkAll"].Clear();
			}
		}

		/// <summary>
		/// The document showing the file: an open one, else the file is opened in a new editor.
		/// </summary>
		public static DocumentForm ForceFile(string fileName)
		{
			string fullName = Path.GetFullPath(fileName);
			foreach (DocumentForm document in Global.MainForm.Documents)
			{
				if (!string.IsNullOrEmpty(document.FileName) && string.Equals(Path.GetFullPath(document.FileName), fullName, StringComparison.OrdinalIgnoreCase))
					return document;
			}
			Global.MainForm.OpenFile(fullName);
			foreach (DocumentForm document in Global.MainForm.Documents)
			{
				if (!string.IsNullOrEmpty(document.FileName) && string.Equals(Path.GetFullPath(document.FileName), fullName, StringComparison.OrdinalIgnoreCase))
					return document;
			}
			return null;
		}
	}
}
