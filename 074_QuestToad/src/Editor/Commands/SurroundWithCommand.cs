namespace Quest.Toad.Editor.Commands
{
	using ActiproSoftware.SyntaxEditor;
	using ActiproSoftware.SyntaxEditor.Commands;

	/// <summary>
	/// An <see cref="EditCommand"/> that implements the Surrounds With code snippets editor command.
	/// </summary>
	public sealed class SurroundWithCommand : EditCommand
	{
		/// <summary>
		/// Executes the command.
		/// </summary>
		/// <param name="context">The context of the execution.</param>
		public override void Execute(EditCommandContext context)
		{
            ShowSurroundsWithSnippetPopup(context);
		}

		/// <summary>
		/// Shows the Surrounds With snippet list for the editor's current language; does nothing
		/// beyond a notice when no snippet folder can be set up.
		/// </summary>
		public void ShowSurroundsWithSnippetPopup(EditCommandContext context)
		{
			ActiproSoftware.SyntaxEditor.SyntaxEditor syntaxEditor = context.SyntaxEditor;
			SyntaxLanguage language = syntaxEditor.Document.Language;

            string languagekey = ExpandTemplateCommand.GetLanguageKey(context);
			// Make sure code snippets folder exists
			CodeSnippetFolder folder = ExpandTemplateCommand.InitializeCodeSnippetsFolder(languagekey);
			// A null folder means no snippets exist for this language, so the user is told instead
			// of being shown an empty popup.
			if (folder == null)
			{
				ExpandTemplateCommand.showNoSnippetsConfirmation(EditorLanguages.KeyForLanguge(language));
				return;
			}

            // Only snippets of the SurroundsWith type are offered, so the chosen snippet wraps the
            // current selection.
            ExpandTemplateCommand.ShowSnippetPopup(syntaxEditor, folder, CodeSnippetTypes.SurroundsWith);
		}
	}
}
