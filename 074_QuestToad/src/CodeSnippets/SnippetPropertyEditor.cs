/*
 * Shows a dialog whose four text boxes are filled from a CodeSnippet when it is built. Cancel just
 * closes it. OK, which is also the Enter key, runs Apply and then closes. Apply copies the boxes
 * back into the snippet and rebuilds its keyword list from the comma-separated text. It then
 * writes the snippet to its source file if it has one and calls the refresh callback. The snippet
 * is edited in place, so the caller's object changes even when no file is written.
 */
using System;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using Quest.Toad.Gui;
using Quest.Toad.Util;

namespace Quest.Toad.CodeSnippets
{
	/// <summary>
	/// Edits a snippet's title, shortcut, description and keywords; OK saves the snippet file and
	/// tells the snippets window.
	/// </summary>
	public class SnippetPropertyEditor : BaseDialogForm
	{
		private readonly CodeSnippet snippet;
		private readonly RefreshSnippetDelegate refresh;
		private readonly TextBox title = new TextBox();
		private readonly TextBox shortcut = new TextBox();
		private readonly TextBox description = new TextBox();
		private readonly TextBox keywords = new TextBox();

		public SnippetPropertyEditor(CodeSnippet snippet, RefreshSnippetDelegate refresh)
		{
			this.snippet = snippet;
			this.refresh = refresh;
			Text = Global.GetString(typeof(SnippetPropertyEditor), "Snippet Properties");
			TableLayoutPanel table = new TableLayoutPanel();
			table.Dock = DockStyle.Fill;
			table.ColumnCount = 2;
			AddRow(table, "Title", title, snippet.Title);
			AddRow(table, "Shortcut", shortcut, snippet.Shortcut);
			AddRow(table, "Description", description, snippet.Description);
			// Keywords are shown joined by comma and space, e.g. [a, b] becomes "a, b". Apply
			// splits on commas and trims, so an unedited list makes the round trip unchanged.
			AddRow(table, "Keywords", keywords, string.Join(", ", snippet.Keywords.ToArray()));
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Height = 36;
			Button cancel = new Button();
			cancel.Text = Global.GetString(typeof(SnippetPropertyEditor), "Cancel");
			cancel.Click += delegate { Close(); };
			Button ok = new Button();
			ok.Text = Global.GetString(typeof(SnippetPropertyEditor), "OK");
			ok.Click += delegate { Apply(); Close(); };
			// The panel flows right to left, so cancel, added first, sits at the right edge and OK
			// sits to its left.
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);
			AcceptButton = ok;
			CancelButton = cancel;
			Controls.Add(table);
			Controls.Add(buttons);
			ClientSize = new System.Drawing.Size(420, 180);
		}

		/// <summary>
		/// Adds the translated label and then the box as the next two cells. With two columns, each
		/// call fills exactly one row.
		/// </summary>
		private void AddRow(TableLayoutPanel table, string label, TextBox box, string value)
		{
			table.Controls.Add(new Label { Text = Global.GetString(typeof(SnippetPropertyEditor), label), AutoSize = true });
			box.Text = value;
			box.Dock = DockStyle.Fill;
			table.Controls.Add(box);
		}

		private void Apply()
		{
			snippet.Title = title.Text;
			snippet.Shortcut = shortcut.Text;
			snippet.Description = description.Text;
			// Clearing first makes removed keywords drop out. Empty entries, as from "a,,b" or a
			// trailing comma, are skipped. A blank entry such as " " survives, and after Trim it
			// is added as an empty keyword.
			snippet.Keywords.Clear();
			foreach (string keyword in keywords.Text.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				snippet.Keywords.Add(keyword.Trim());
			}
			// A snippet without a source file is changed only in memory, but the refresh callback
			// still runs.
			if (!string.IsNullOrEmpty(snippet.SourceFile))
			{
				snippet.SaveToXml(snippet.SourceFile);
			}
			if (refresh != null)
			{
				refresh(snippet);
			}
		}
	}
}
