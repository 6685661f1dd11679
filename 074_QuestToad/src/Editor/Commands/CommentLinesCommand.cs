using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Commands;

namespace Quest.Toad.Editor.Commands
{
    public sealed class CommentLinesCommand : EditCommand
    {
        public override void Execute(EditCommandContext context)
        {
            // Put the appropriate comment characters at the beginning of each selected line
            string commentText = EditorLanguages.CommentTextForLanguage(context.SyntaxEditor.Document.Language);
            // Languages with no line comment text leave the document untouched.
            if (commentText == null)
                return;

            // Offsets are read before CommentLines changes the text, so an empty selection can be
            // moved past the inserted comment characters.
            int selStart = context.View.Selection.StartOffset;
            int selEnd = context.View.Selection.EndOffset;

            context.View.CommentLines(commentText);

            // if nothing is selected, then move the cursor after the comment text
            if (selEnd - selStart == 0)
            {
                // Both ends shift by the comment length so the caret stays in the same place in
                // the text, e.g. "--" moves offset 10 to 12.
                context.View.Selection.StartOffset = selStart + commentText.Length;
                context.View.Selection.EndOffset = selEnd + commentText.Length;
            }
        }
    }
}
