/*
 * A small dialog that turns a piece of editor text into a code snippet file. The user enters a
 * title and a description. On OK the title is checked as a file name, then Save writes the snippet
 * as XML into the quick folder under the language's snippet folder and reloads that folder. The
 * dialog closes only when the save succeeds; otherwise a message is shown and it stays open.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using Quest.Toad.Editor;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Util;

namespace Quest.Toad.CodeSnippets
{
	/// <summary>
	/// Makes a code snippet of the given text: asks for its title and description and saves it
	/// into the Snippet Favorites folder (EditorSettings.SnippetsQuickFolder) of the language.
	/// </summary>
	public class QuickFolderForm : BaseDialogForm
	{
		private readonly string codeText;
		private readonly string languageKey;
		private readonly TextBox title = new TextBox();
		private readonly TextBox description = new TextBox();

		public QuickFolderForm(string codeText, string languageKey)
		{
			// A null text is stored as empty, so Save always has text to write.
			this.codeText = codeText ?? string.Empty;
			this.languageKey = languageKey;
			Text = Global.GetString(typeof(QuickFolderForm), "Create Code Snippet");
			TableLayoutPanel table = new TableLayoutPanel();
			table.Dock = DockStyle.Fill;
			table.ColumnCount = 2;
			table.Controls.Add(new Label { Text = Global.GetString(typeof(QuickFolderForm), "Title"), AutoSize = true });
			title.Dock = DockStyle.Fill;
			table.Controls.Add(title);
			table.Controls.Add(new Label { Text = Global.GetString(typeof(QuickFolderForm), "Description"), AutoSize = true });
			description.Dock = DockStyle.Fill;
			table.Controls.Add(description);
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Height = 36;
			Button cancel = new Button();
			cancel.Text = Global.GetString(typeof(QuickFolderForm), "Cancel");
			cancel.DialogResult = DialogResult.Cancel;
			Button ok = new Button();
			ok.Text = Global.GetString(typeof(QuickFolderForm), "OK");
			// OK carries no DialogResult of its own, so the form closes only when ok_Click sets
			// one.
			ok.Click += new EventHandler(ok_Click);
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);
			AcceptButton = ok;
			CancelButton = cancel;
			Controls.Add(table);
			Controls.Add(buttons);
			ClientSize = new System.Drawing.Size(400, 110);
		}

		private void ok_Click(object sender, EventArgs e)
		{
			string name = title.Text.Trim();
			// The trimmed title becomes the file name, so it must be non-empty and free of
			// characters the file system rejects; "a/b", for example, is refused.
			if (name.Length == 0 || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
			{
				ConfirmationForm.Show(Global.GetString(typeof(QuickFolderForm), "Enter a title that can be a file name."));
				return;
			}
			if (Save(name, description.Text) == null)
			{
				ConfirmationForm.Show(Global.GetString(typeof(QuickFolderForm), "Language '{0}' has no snippets folder.", languageKey));
				return;
			}
			// Setting DialogResult here closes the dialog as OK, and only after the file was
			// written.
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Saves the snippet into the favorites folder (made when missing) and returns its file,
		/// or null when the language has no snippets folder.
		/// </summary>
		public string Save(string name, string snippetDescription)
		{
			// Save itself does not check name; ok_Click does that before calling it. A null folder
			// means the language key has no snippet folder, and nothing is written then.
			CodeSnippetFolder folder = EditorLanguages.CodeSnippetFolderForKey(languageKey);
			if (folder == null)
			{
				return null;
			}
			string path = Path.Combine(folder.Path, EditorSettings.Instance.SnippetsQuickFolder);
			// CreateDirectory does nothing when the folder already exists.
			Directory.CreateDirectory(path);
			CodeSnippet snippet = new CodeSnippet(name, folder.Name, codeText);
			snippet.Description = snippetDescription;
			// For the title Loop, the file is Loop.snippet inside the quick folder.
			string file = Path.Combine(path, name + ".snippet");
			snippet.SourceFile = file;
			snippet.SaveToXml(file);
			// Reloads the snippet folders of this language after the file is written, so the new
			// snippet is among them.
			EditorLanguages.RefreshCodeSnippetFolders(folder.Name);
			return file;
		}
	}
}
