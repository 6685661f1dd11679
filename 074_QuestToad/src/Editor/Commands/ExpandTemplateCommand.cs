/*
 * Expands code snippets in the text editor. Execute picks a snippet folder for the editor's
 * language, switching to a separate key for Local Storage connections. It then either expands the
 * snippet whose shortcut matches the word before the caret or opens a snippet chooser. The static
 * helpers are shared: GetLanguageKey and InitializeCodeSnippetsFolder resolve the folder,
 * ShowSnippetPopup opens the chooser, and InsertSnippet and InsertTemplate insert a named snippet
 * or raw text directly.
 */
using System;
using System.IO;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Commands;
using Quest.Toad.CodeSnippets;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Util;

namespace Quest.Toad.Editor.Commands
{
	public sealed class ExpandTemplateCommand : EditCommand
	{
        public override void Execute(EditCommandContext context)
		{
			SyntaxEditor editor = context.SyntaxEditor;
            SyntaxLanguage language = editor.Document.Language;

            // The key is resolved before the Local Storage check, which replaces it whatever the
            // language is.
            string key = GetLanguageKey(context);
            
            // If the current database connection is a Local Storage connection,
            // use the snippets for Local Storage
            if (Global.CurrentConnection != null && Global.CurrentConnection.Provider.Type == "Local Storage")
            {
                key = "SQL (LocalStorage)";
            }

            CodeSnippetFolder folder = InitializeCodeSnippetsFolder(key);

            if (folder == null)
            {
                // The message names the language key rather than the Local Storage key, even when
                // the replacement was applied.
                showNoSnippetsConfirmation(EditorLanguages.KeyForLanguge(language));
                return;
            }

            int wordOffset = 0;
            int wordLength = 0;
            string preWordText = "";

            // When the selection ends at offset 0 there is no preceding character, so the word
            // stays empty and the chooser is shown.
            if (editor.SelectedView.Selection.EndOffset > 0)
            {
                // Takes the word containing the character just before the selection end. For
                // example, with text 'sel' and the selection ending at offset 3, the word starts
                // at 0, which gives wordLength 3 and preWordText 'sel'.
                wordOffset = editor.Document.GetWordTextRange(editor.SelectedView.Selection.EndOffset - 1).StartOffset;
                wordLength = editor.SelectedView.Selection.EndOffset - wordOffset;
                preWordText = editor.Document.GetSubstring(wordOffset, wordLength);
            }

            CodeSnippet snippet = null;

            if (preWordText.Length > 0)
            {
                snippet = folder.FindCodeSnippetWithShortcut(preWordText, false);
            }

            if (snippet != null)
            {
                // Passing the word's offset and length lets the expansion take the place of the
                // typed shortcut.
                editor.IntelliPrompt.CodeSnippets.Activate(snippet, wordOffset, wordLength);
            }
            else
            {
                // With no matching shortcut, the chooser lists expansion snippets instead.
                ShowSnippetPopup(editor, folder, CodeSnippetTypes.Expansion);
            }
		}

        internal static string GetLanguageKey(EditCommandContext context)
        {
            SyntaxEditor editor = context.SyntaxEditor;
            SyntaxLanguage language = editor.Document.Language;

            string key = null;
            key = EditorLanguages.KeyForLanguge(language);
            // When the language has no key, the key is derived from the editor form's connection
            // and file name; it can still be null if no form is found.
            if (key == null)
            {
                EditorForm form = EditorForm.GetEditorForm(editor);
                if (form != null)
                    key = EditorLanguages.KeyForPath(form.Connection, form.FileName);
            }
            return key;
        }

        internal static void ShowSnippetPopup(SyntaxEditor editor, CodeSnippetFolder folder, CodeSnippetTypes codeSnippetTypes)
        {
            try
            {
                // Any open member list is closed before the snippet popup is shown.
                if (editor.IntelliPrompt.MemberList.Visible)
                    editor.IntelliPrompt.MemberList.Abort();

                CodeSnippetFolderCollection folderCollection = new CodeSnippetFolderCollection();
                folderCollection.Add(folder);

                // The chooser offers the language folder plus a folder built from the shared
                // snippets directory setting, named after the last segment of that path.
                CodeSnippetFolder shareSnippetFolder = new CodeSnippetFolder(Path.GetFileName(Global.Settings.SnippetsShareDirectory), Global.Settings.SnippetsShareDirectory);
                if (shareSnippetFolder != null)
                    folderCollection.Add(shareSnippetFolder);

                // Show the snippets popup
                editor.IntelliPrompt.CodeSnippets.ShowInsertSnippetPopup(editor.Caret.Offset,
                                        Global.GetString(typeof (ExpandTemplateCommand), "Insert Snippet:"),
                                        folderCollection,
                                        codeSnippetTypes);
            }
            catch (NullReferenceException)
            {
                // This is a bug in Proton version 9.0.x.  In the current version of Proton at the time
                // the fix is applied, the problem does not occur.  
            }
        }

        internal static CodeSnippetFolder InitializeCodeSnippetsFolder(string key)
        {
            // Load any code snippets that go along with this 
            // editor (if the code snippets have not yet been loaded).
            SnippetsManagerControl.InitializeCodeSnippets();
            // Returns null when no folder exists for the key, and the callers treat that as no
            // snippets being available.
            return EditorLanguages.CodeSnippetFolderForKey(key);
        }

        internal static void showNoSnippetsConfirmation(string key)
        {
            ConfirmationForm.Show(System.Drawing.SystemIcons.Information, Global.GetString(typeof(ExpandTemplateCommand), "There are no Snippets available for language '{0}'", key));
        }


        public static void InsertSnippet(SyntaxEditor editor, string shortcut)
        {
            SyntaxLanguage language = editor.Document.Language;
            // Unlike Execute, only the language key is used here, with no fallback to the editor
            // form's file path.
            string key = EditorLanguages.KeyForLanguge(language);
            if (Global.CurrentConnection != null && Global.CurrentConnection.Provider.Type == "Local Storage")
                key = "SQL (LocalStorage)";
            
            CodeSnippetFolder folder = InitializeCodeSnippetsFolder(key);

            if (folder != null)
            {
                CodeSnippet snippet = folder.FindCodeSnippetWithShortcut(shortcut, false);
                if (snippet != null)
                {
                    // Unlike Execute, no word offset or length is passed, because no typed text is
                    // matched here.
                    editor.IntelliPrompt.CodeSnippets.Activate(snippet);
                }
                else
                {
                    ConfirmationForm.Show(System.Drawing.SystemIcons.Information, 
                        Global.GetString(typeof (ExpandTemplateCommand), "Snippet shortcut '{0}' not found", shortcut));
                }
            }
            else
            {
                ExpandTemplateCommand.showNoSnippetsConfirmation(EditorLanguages.KeyForLanguge(language));
            }
        }

        public static void InsertTemplate(SyntaxEditor editor, string template)
        {
            // A null or empty template does nothing.
            if (template != null && template.Length > 0)
            {
                // Windows line endings are reduced to bare line feeds before the text replaces the
                // current selection.
                template = template.Replace("\r\n", "\n");
                editor.SelectedView.ReplaceSelectedText(
                            ActiproSoftware.SyntaxEditor.DocumentModificationType.Insert,
                            template);
            }
        }
    }
}
