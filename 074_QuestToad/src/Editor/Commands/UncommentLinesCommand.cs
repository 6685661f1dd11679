/*
 * Removes line comments using the comment text of the document's language, and does nothing when
 * the language has no comment text. When the selection was only a caret past the start of its line
 * and that line got shorter, the caret moves left.
 */
using System;
using ActiproSoftware.SyntaxEditor.Commands;

namespace Quest.Toad.Editor.Commands
{
	public sealed class UncommentLinesCommand : EditCommand
	{
    public override void Execute(EditCommandContext context)
    {
      var commentText = EditorLanguages.CommentTextForLanguage(context.SyntaxEditor.Document.Language);
      
      if (commentText == null)
        return;

      var startOffset = context.View.Selection.StartOffset;
      var endOffset = context.View.Selection.EndOffset;
      int line;
      int character;
      int length;

      var documentPosition = context.Selection.StartDocumentPosition;
      line = (documentPosition).Line;
      character =  context.View.Selection.StartDocumentPosition.Character;
      length = context.View.DisplayLines[line].Length;
      context.View.UncommentLines(commentText);
      // The shift is the comment text length, capped by the caret column. Example: with "--" and
      // the caret at column 5 it moves back 2; at column 1 it moves back 1.
      if (character > 0 && (endOffset - startOffset) ==0 && context.View.DisplayLines[line].Length<length)
      {
        context.View.Selection.StartOffset = startOffset - Math.Min(commentText.Length, character) ;
        context.View.Selection.EndOffset =   endOffset -   Math.Min(commentText.Length, character);
      }
      
    }
	}
}
