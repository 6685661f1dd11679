/*
 * Changes the letter case of the selection or, when nothing is selected, of the token at the
 * caret, then puts the caret back where it was.
 */
using ActiproSoftware.SyntaxEditor.Commands;
using System.Windows.Forms;

namespace Quest.Toad.Editor.Commands
{
    /// <summary>
    /// Command handler for change case commands.
    /// </summary>
    public sealed class ChangeCaseCommand : EditCommand
    {
        private CharacterCasing m_casting;

        public ChangeCaseCommand(CharacterCasing casting)
        {
            m_casting = casting;
        }

        #region Class Methods

        public override void Execute(EditCommandContext context)
        {
            // Stays -1 when the user had a selection, so the caret is restored only in the token
            // case.
            int originalOffset = -1;
            if (context.Selection.IsZeroLength)
            {
                originalOffset = context.SyntaxEditor.Caret.Offset;
                var token = context.View.GetCurrentToken();
                // With the caret at the start of whitespace or at document end, the word just
                // before the caret is the one meant.
                if ((token.IsWhitespace && originalOffset == token.StartOffset) || token.IsDocumentEnd)
                    token = context.View.GetPreviousToken();
                if (token != null && !token.IsWhitespace)
                    context.Selection.TextRange = token.TextRange;
            }

            if (!context.Selection.IsZeroLength)
            {
                context.View.ChangeCharacterCasing(m_casting);
                if (originalOffset >= 0)
                    context.SyntaxEditor.Caret.Offset = originalOffset;
            }
        }
        #endregion
    }
}
