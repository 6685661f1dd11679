/*
 * Handles a command that shows the snippet favorites folder for the editor's current language. The
 * language key picks the folder. If the folder exists, its snippets open as an expansion popup;
 * otherwise an information dialog names the configured folder and the language.
 */
namespace Quest.Toad.Editor.Commands
{
	using System.Drawing;
	using System.Windows.Forms;
	using ActiproSoftware.SyntaxEditor;
	using ActiproSoftware.SyntaxEditor.Commands;
	using Quest.Toad.ConnectionManager;
	using Quest.Toad.Db;
	using Quest.Toad.Gui.Confirmations;
	using Quest.Toad.Util;
	#region InvokeSnippetQuickFolderCommand

	/// <summary>
	/// Shows the code snippets of the favorites folder for the current language.
	/// </summary>
	public sealed class InvokeSnippetQuickFolderCommand : EditCommand
	{
		/// <summary>
		/// Executes the command.
		/// </summary>
		/// <param name="context">An <see cref="EditCommandContext"/> for the current edit command.</param>
		public override void Execute(EditCommandContext context)
		{
			SyntaxEditor syntaxEditor = context.SyntaxEditor;

			var language = syntaxEditor.Document.Language;

			string key = ExpandTemplateCommand.GetLanguageKey(context);
			// Prepares the snippet folders for this key before the lookup below.
			ExpandTemplateCommand.InitializeCodeSnippetsFolder(key);

			CodeSnippetFolder csh = EditorLanguages.CodeSnippetQuickFolderForKey(key);

			if (csh != null)
			{
				ExpandTemplateCommand.ShowSnippetPopup(syntaxEditor, csh, CodeSnippetTypes.Expansion);
			}
			else
			{
				// The message uses the key from KeyForLanguge on the document language, not the
				// key used for the lookup.
				ShowNoQuickFolderConfirmation(EditorLanguages.KeyForLanguge(language));
			}
		}

		public static void ShowNoQuickFolderConfirmation(string key)
		{
			// Fills the message with the configured favorites folder name and the given language
			// key.
			ConfirmationForm.Show(SystemIcons.Information, Global.GetString(typeof(InvokeSnippetQuickFolderCommand), "Snippet Favorites folder '{0}' for language '{1}' not found", EditorSettings.Instance.SnippetsQuickFolder, key));
		}
	}
	#endregion
}
