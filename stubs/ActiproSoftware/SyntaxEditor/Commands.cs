// Stand-in for Actipro SyntaxEditor: edit commands, run on a view with RaiseEditCommand.
using System;

namespace ActiproSoftware.SyntaxEditor.Commands
{
    public class EditCommandContext
    {
        internal EditCommandContext(EditorView view)
        {
            View = view;
        }

        public EditCommandContext(Selection selection, bool inMacro) : this(selection.View)
        {
        }

        public EditorView View { get; private set; }
        public SyntaxEditor SyntaxEditor { get { return View.SyntaxEditor; } }
        public Selection Selection { get { return View.Selection; } }
    }

    public abstract class EditCommand
    {
        public abstract void Execute(EditCommandContext context);

        internal static int Line(EditCommandContext c, int offset, int delta)
        {
            Document d = c.SyntaxEditor.Document;
            DocumentPosition p = d.OffsetToPosition(offset);
            return d.PositionToOffset(new DocumentPosition(Math.Max(0, Math.Min(d.Lines.Count - 1, p.Line + delta)), p.Character));
        }

        internal static int NextWord(Document d, int offset)
        {
            int i = d.Tokens.IndexOf(offset);
            while (i < d.Tokens.Count - 1 && (d.Tokens[i].EndOffset <= offset || d.Tokens[i + 1].IsWhitespace)) if (d.Tokens[++i].StartOffset > offset && !d.Tokens[i].IsWhitespace) break;
            return Math.Max(offset, d.Tokens[i].StartOffset > offset ? d.Tokens[i].StartOffset : d.Tokens[i].EndOffset);
        }

        internal static int PreviousWord(Document d, int offset)
        {
            int i = d.Tokens.IndexOf(Math.Max(0, offset - 1));
            while (i > 0 && d.Tokens[i].IsWhitespace) i--;
            return Math.Min(offset, d.Tokens[i].StartOffset);
        }

        internal static int MatchingBracket(Document d, int offset)
        {
            string t = d.Text, open = "([{", close = ")]}";
            int at = offset < t.Length && (open + close).IndexOf(t[offset]) >= 0 ? offset : offset - 1;
            if (at < 0 || at >= t.Length) return offset;
            int k = open.IndexOf(t[at]), dir = k >= 0 ? 1 : -1;
            if (k < 0) k = close.IndexOf(t[at]);
            if (k < 0) return offset;
            for (int i = at, depth = 0; i >= 0 && i < t.Length; i += dir)
            {
                if (t[i] == open[k]) depth += dir;
                else if (t[i] == close[k]) depth -= dir;
                if (depth == 0) return i;
            }
            return offset;
        }

        internal static void MoveTo(EditCommandContext c, Func<int, Document, int> where, bool select)
        {
            Selection s = c.Selection;
            Document d = c.SyntaxEditor.Document;
            int anchor = s.StartOffset == c.SyntaxEditor.Caret.Offset ? s.EndOffset : s.StartOffset;
            int to = Math.Max(0, Math.Min(d.Length, where(c.SyntaxEditor.Caret.Offset, d)));
            if (select) s.SelectRange(anchor, to - anchor); else s.SelectRange(to, 0);
            c.View.ScrollToCaret();
        }
    }

    public class MoveLeftCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            MoveTo(c, (o, d) => o - 1, false);
        }
    }

    public class SelectLeftCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            MoveTo(c, (o, d) => o - 1, true);
        }
    }

    public class MoveRightCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            MoveTo(c, (o, d) => o + 1, false);
        }
    }

    public class SelectRightCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            MoveTo(c, (o, d) => o + 1, true);
        }
    }

    public class MoveUpCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            MoveTo(c, (o, d) => Line(c, o, -1), false);
        }
    }

    public class SelectUpCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            MoveTo(c, (o, d) => Line(c, o, -1), true);
        }
    }

    public class MoveDownCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            MoveTo(c, (o, d) => Line(c, o, 1), false);
        }
    }

    public class SelectDownCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            MoveTo(c, (o, d) => Line(c, o, 1), true);
        }
    }

    public class MovePageUpCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            MoveTo(c, (o, d) => Line(c, o, -c.View.VisibleDisplayLineCount), false);
        }
    }

    public class SelectPageUpCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            MoveTo(c, (o, d) => Line(c, o, -c.View.VisibleDisplayLineCount), true);
        }
    }

    public class MovePageDownCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            MoveTo(c, (o, d) => Line(c, o, c.View.VisibleDisplayLineCount), false);
        }
    }

    public class SelectPageDownCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            MoveTo(c, (o, d) => Line(c, o, c.View.VisibleDisplayLineCount), true);
        }
    }

    public class MoveToLineStartCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            MoveTo(c, (o, d) => d.Lines[d.Lines.IndexOf(o)].StartOffset, false);
        }
    }

    public class SelectToLineStartCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            MoveTo(c, (o, d) => d.Lines[d.Lines.IndexOf(o)].StartOffset, true);
        }
    }

    public class MoveToLineEndCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            MoveTo(c, (o, d) => d.Lines[d.Lines.IndexOf(o)].EndOffset, false);
        }
    }

    public class SelectToLineEndCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            MoveTo(c, (o, d) => d.Lines[d.Lines.IndexOf(o)].EndOffset, true);
        }
    }

    public class MoveToDocumentStartCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            MoveTo(c, (o, d) => 0, false);
        }
    }

    public class SelectToDocumentStartCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            MoveTo(c, (o, d) => 0, true);
        }
    }

    public class MoveToDocumentEndCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            MoveTo(c, (o, d) => d.Length, false);
        }
    }

    public class SelectToDocumentEndCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            MoveTo(c, (o, d) => d.Length, true);
        }
    }

    public class MoveToNextWordCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            MoveTo(c, (o, d) => NextWord(d, o), false);
        }
    }

    public class SelectToNextWordCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            MoveTo(c, (o, d) => NextWord(d, o), true);
        }
    }

    public class MoveToPreviousWordCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            MoveTo(c, (o, d) => PreviousWord(d, o), false);
        }
    }

    public class SelectToPreviousWordCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            MoveTo(c, (o, d) => PreviousWord(d, o), true);
        }
    }

    public class MoveToVisibleTopCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            MoveTo(c, (o, d) => d.Lines[c.View.FirstVisibleDisplayLineIndex].StartOffset, false);
        }
    }

    public class SelectToVisibleTopCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            MoveTo(c, (o, d) => d.Lines[c.View.FirstVisibleDisplayLineIndex].StartOffset, true);
        }
    }

    public class MoveToVisibleBottomCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            MoveTo(c, (o, d) => d.Lines[Math.Min(d.Lines.Count - 1, c.View.FirstVisibleDisplayLineIndex + c.View.VisibleDisplayLineCount - 1)].StartOffset, false);
        }
    }

    public class SelectToVisibleBottomCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            MoveTo(c, (o, d) => d.Lines[Math.Min(d.Lines.Count - 1, c.View.FirstVisibleDisplayLineIndex + c.View.VisibleDisplayLineCount - 1)].StartOffset, true);
        }
    }

    public class MoveToMatchingBracketCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            MoveTo(c, (o, d) => MatchingBracket(d, o), false);
        }
    }

    public class SelectToMatchingBracketCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            MoveTo(c, (o, d) => MatchingBracket(d, o), true);
        }
    }

    public class SelectAllCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            c.Selection.SelectAll();
        }
    }

    public class SelectWordCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            c.Selection.SelectWord();
        }
    }

    public class CopyToClipboardCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            c.View.CopyToClipboard();
        }
    }

    public class CutToClipboardCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            c.View.CutToClipboard();
        }
    }

    public class PasteFromClipboardCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            c.View.PasteFromClipboard();
        }
    }

    public class UndoCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            c.SyntaxEditor.Document.Undo();
        }
    }

    public class RedoCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            c.SyntaxEditor.Document.Redo();
        }
    }

    public class BackspaceCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            if (c.Selection.Length == 0) c.Selection.SelectRange(c.Selection.StartOffset - 1, 1);
            c.View.ReplaceSelectedText(DocumentModificationType.Typing, "");
        }
    }

    public class DeleteCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            if (c.Selection.Length == 0) c.Selection.SelectRange(c.Selection.StartOffset, 1);
            c.View.ReplaceSelectedText(DocumentModificationType.Typing, "");
        }
    }

    public class BackspaceToPreviousWordCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            int to = PreviousWord(c.SyntaxEditor.Document, c.Selection.StartOffset);
            c.Selection.SelectRange(to, c.Selection.StartOffset - to);
            c.View.ReplaceSelectedText(DocumentModificationType.Typing, "");
        }
    }

    public class DeleteToNextWordCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            int to = NextWord(c.SyntaxEditor.Document, c.Selection.StartOffset);
            c.Selection.SelectRange(c.Selection.StartOffset, to - c.Selection.StartOffset);
            c.View.ReplaceSelectedText(DocumentModificationType.Typing, "");
        }
    }

    public class DeleteHorizontalWhitespaceCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            Document d = c.SyntaxEditor.Document;
            int a = c.Caret(), b = a;
            while (a > 0 && (d.Text[a - 1] == ' ' || d.Text[a - 1] == '\t')) a--;
            while (b < d.Length && (d.Text[b] == ' ' || d.Text[b] == '\t')) b++;
            d.DeleteText(DocumentModificationType.Typing, a, b - a);
        }
    }

    public class InsertLineBreakCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            c.View.ReplaceSelectedText(DocumentModificationType.Typing, Environment.NewLine);
        }
    }

    public class OpenLineAboveCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            Document d = c.SyntaxEditor.Document;
            int start = d.Lines[d.Lines.IndexOf(c.Caret())].StartOffset;
            d.InsertText(DocumentModificationType.Typing, start, Environment.NewLine);
            c.Selection.SelectRange(start, 0);
        }
    }

    public class IndentCommand : EditCommand
    {
        public IndentCommand()
        {
        }

        /// <summary>
        /// In this stub the allLines argument is ignored, so both constructors build the same
        /// command. Execute always inserts a tab through CommentLines, even when the document's
        /// AutoConvertTabsToSpaces is set. The library's indent command honours both.
        /// </summary>
        public IndentCommand(bool allLines)
        {
        }

        public override void Execute(EditCommandContext c)
        {
            c.View.CommentLines("\t");
        }
    }

    public class OutdentCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            Document d = c.SyntaxEditor.Document;
            int line = d.Lines.IndexOf(c.Caret());
            string t = d.Lines[line].Text;
            int n = t.StartsWith("\t") ? 1 : Math.Min(4, t.Length - t.TrimStart(' ').Length);
            d.DeleteText(DocumentModificationType.Typing, d.Lines[line].StartOffset, n);
        }
    }

    public class CollapseAllRegionsCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            c.SyntaxEditor.Document.Outlining.RootNode.CollapseDescendants();
        }
    }

    public class ExpandAllRegionsCommand : EditCommand
    {
        public override void Execute(EditCommandContext c)
        {
            c.SyntaxEditor.Document.Outlining.RootNode.ExpandDescendants();
        }
    }

    public class PushPositionIndicatorCommand : EditCommand
    {
        /// <summary>Positions pushed, for the caller's pop command.</summary>
        public static readonly System.Collections.Generic.Stack<int> PositionStack = new System.Collections.Generic.Stack<int>();

        public override void Execute(EditCommandContext c)
        {
            PositionStack.Push(c.Caret());
        }
    }

    internal static class EditCommandContextExtensions
    {
        public static int Caret(this EditCommandContext c)
        {
            return c.SyntaxEditor.Caret.Offset;
        }
    }
}
