using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using Quest.Toad.Db;
using Quest.Toad.Editor.Parsers;
using Quest.Toad.Parser;
using Quest.Toad.Util;
using Quest.Toad.SupportBundle;

namespace Quest.Toad.Editor
{
	/// <summary>
	/// The script map tool window of the editor: one entry per statement of the script, read
	/// again a moment after the text changes. Double-click selects the statement in the editor;
	/// its menu runs the statement (ExecuteSql) or formats it (FormatSelection).
	/// </summary>
	public class ScriptMapControl : Quest.Toad.Controls.BaseUserControl
	{
		private readonly ListBox statements = new ListBox();
		private readonly Timer refreshTimer = new Timer();
		private readonly ToolStripMenuItem formatItem;
		private EditorControl editorControl;
		private IConnection connection;
		private bool readOnly;

		public event Action<string> ExecuteSql;

		public event Action FormatSelection;

		public ScriptMapControl()
		{
			statements.Dock = DockStyle.Fill;
			statements.IntegralHeight = false;
			statements.DoubleClick += delegate { SelectStatement(); };
			ContextMenuStrip menu = new ContextMenuStrip();
			menu.Items.Add(Global.GetString(typeof(ScriptMapControl), "Execute"), null, delegate { Execute(); });
			formatItem = (ToolStripMenuItem)menu.Items.Add(Global.GetString(typeof(ScriptMapControl), "Format"), null, delegate { Format(); });
			statements.ContextMenuStrip = menu;
			Controls.Add(statements);
			refreshTimer.Interval = 1000;
			refreshTimer.Tick += delegate { refreshTimer.Stop(); RefreshMap(); };
		}

		public EditorControl EditorControl
		{
			get { return editorControl; }
			set
			{
				if (editorControl != null)
					editorControl.Editor.Document.TextChanged -= Document_TextChanged;
				editorControl = value;
				if (editorControl != null)
					editorControl.Editor.Document.TextChanged += Document_TextChanged;
				RefreshMap();
			}
		}

		public IConnection Connection
		{
			get { return connection; }
			set
			{
				connection = value;
				RefreshMap();
			}
		}

		/// <summary>
		/// True when the editor's text can't be changed: formatting is then not offered.
		/// </summary>
		public bool ReadOnly
		{
			get { return readOnly; }
			set
			{
				readOnly = value;
				formatItem.Enabled = !value;
			}
		}

		private void Document_TextChanged(object sender, DocumentModificationEventArgs e)
		{
			refreshTimer.Stop();
			refreshTimer.Start();
		}

		/// <summary>Reads the statements of the script again.</summary>
		public void RefreshMap()
		{
			statements.Items.Clear();
			if (editorControl == null || Global.InDesignMode)
				return;
			string text = editorControl.Editor.Document.GetText(LineTerminator.Newline);
			if (text.Trim().Length == 0)
				return;
			try
			{
				SqlParser parser = new SqlParser(connection, ParserShell.QP5DefaultLanguage.ToString(), editorControl.Encoding);
				parser.IncludeMessages = false;
				foreach (NavigatorNode node in parser.Chunk(text))
					statements.Items.Add(new Entry(node, text));
			}
			catch (Exception ex)
			{
				// Without a parser (its engine missing) the map stays empty.
				DebugLogging.Debug("ScriptMap", "Script map not read: {0}", ex.Message);
			}
		}

		private Entry SelectedEntry
		{
			get { return statements.SelectedItem as Entry; }
		}

		private void SelectStatement()
		{
			Entry entry = SelectedEntry;
			if (entry != null && editorControl != null)
			{
				editorControl.Editor.SelectedView.Selection.SelectRange(entry.Node.Offset, entry.Node.Length);
				editorControl.Editor.Focus();
			}
		}

		private void Execute()
		{
			Entry entry = SelectedEntry;
			if (entry != null && ExecuteSql != null)
				ExecuteSql(entry.Text);
		}

		private void Format()
		{
			Entry entry = SelectedEntry;
			if (entry != null && !readOnly && FormatSelection != null)
			{
				SelectStatement();
				FormatSelection();
			}
		}

		/// <summary>A statement of the map: its first line is shown.</summary>
		private sealed class Entry
		{
			public readonly NavigatorNode Node;
			public readonly string Text;

			public Entry(NavigatorNode node, string script)
			{
				Node = node;
				int offset = Math.Max(0, Math.Min(node.Offset, script.Length));
				Text = script.Substring(offset, Math.Max(0, Math.Min(node.Length, script.Length - offset)));
			}

			public override string ToString()
			{
				string first = Text.Trim();
				int newline = first.IndexOf('\n');
				return newline >= 0 ? first.Substring(0, newline).Trim() : first;
			}
		}
	}
}
