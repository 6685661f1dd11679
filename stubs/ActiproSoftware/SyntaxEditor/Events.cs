// Stand-in for Actipro SyntaxEditor: event data, handlers and enumerations of the editor.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ActiproSoftware.SyntaxEditor
{
    public class DocumentModificationEventArgs : EventArgs
    {
        internal DocumentModificationEventArgs(Document document, DocumentModificationType type, int offset, int deletedLength, int insertedLength)
        {
            Document = document;
            Modification = new DocumentModification(type, offset, deletedLength, insertedLength);
        }

        public Document Document { get; private set; }
        public DocumentModification Modification { get; private set; }
        public bool Cancel { get; set; }
    }

    public class DocumentModification
    {
        internal DocumentModification(DocumentModificationType type, int offset, int deletedLength, int insertedLength)
        {
            Type = type;
            StartOffset = offset;
            DeletedLength = deletedLength;
            InsertedLength = insertedLength;
        }

        public DocumentModificationType Type { get; private set; }
        public int StartOffset { get; private set; }
        public int DeletedLength { get; private set; }
        public int InsertedLength { get; private set; }
        public int InsertionEndOffset { get { return StartOffset + InsertedLength; } }
    }

    public class SelectionEventArgs : EventArgs
    {
        internal SelectionEventArgs(Selection selection)
        {
            Selection = selection;
        }

        public Selection Selection { get; private set; }
    }

    public class EditorViewEventArgs : EventArgs
    {
        internal EditorViewEventArgs(EditorView view)
        {
            View = view;
        }

        public EditorView View { get; private set; }
    }

    public class EditorViewBracketHighlightingEventArgs : EditorViewEventArgs
    {
        internal EditorViewBracketHighlightingEventArgs(EditorView view) : base(view)
        {
        }
    }

    public class EditorViewMouseEventArgs : EditorViewEventArgs
    {
        internal EditorViewMouseEventArgs(EditorView view, MouseEventArgs e, HitTestResult hit) : base(view)
        {
            Button = e.Button;
            Clicks = e.Clicks;
            Location = e.Location;
            HitTestResult = hit;
        }

        public MouseButtons Button { get; private set; }
        public int Clicks { get; private set; }
        public Point Location { get; private set; }
        public HitTestResult HitTestResult { get; private set; }
        public string ToolTipText { get; set; }
        public bool Cancel { get; set; }
    }

    public class HitTestResult
    {
        internal HitTestResult(SyntaxEditorHitTestTarget target, EditorView view, int offset, DocumentLine line)
        {
            Target = target;
            View = view;
            Offset = offset;
            DocumentLine = line;
        }

        public SyntaxEditorHitTestTarget Target { get; private set; }
        public EditorView View { get; private set; }
        public int Offset { get; private set; }
        public DocumentLine DocumentLine { get; private set; }
        /// <summary>
        /// Gives the document line's index, so display lines and document lines count as one here.
        /// In the library, word wrap and collapsed outlining can make a display line index differ
        /// from the document line index.
        /// </summary>
        public int DisplayLineIndex { get { return DocumentLine.Index; } }
        public IToken Token { get { return View.SyntaxEditor.Document.Tokens.GetTokenAtOffset(Offset); } }
    }

    public class PasteDragDropEventArgs : EventArgs
    {
        internal PasteDragDropEventArgs(PasteDragDropSource source, IDataObject data, DragEventArgs drag, string text)
        {
            Source = source;
            DataObject = data;
            DragEventArgs = drag;
            Text = text;
        }

        public PasteDragDropSource Source { get; private set; }
        public IDataObject DataObject { get; private set; }
        public DragEventArgs DragEventArgs { get; private set; }
        /// <summary>The text to insert; handlers may change it.</summary>
        public string Text { get; set; }
    }

    public class Trigger
    {
        internal Trigger(string key)
        {
            Key = key;
        }

        public string Key { get; private set; }
    }

    public class TriggerEventArgs : EventArgs
    {
        internal TriggerEventArgs(Trigger trigger)
        {
            Trigger = trigger;
        }

        public Trigger Trigger { get; private set; }
    }

    public class UserMarginPaintEventArgs : EventArgs
    {
        internal UserMarginPaintEventArgs(Graphics graphics, Rectangle bounds, int documentLineIndex, string text)
        {
            Graphics = graphics;
            DisplayLineBounds = bounds;
            DocumentLineIndex = documentLineIndex;
            Text = text;
        }

        public Graphics Graphics { get; private set; }
        public Rectangle DisplayLineBounds { get; private set; }
        public int DocumentLineIndex { get; private set; }
        public string Text { get; set; }
    }

    public class CodeSnippetEventArgs : EventArgs
    {
        internal CodeSnippetEventArgs(CodeSnippet snippet, string codeText)
        {
            CodeSnippet = snippet;
            CodeText = codeText;
        }

        public CodeSnippet CodeSnippet { get; private set; }
        public string CodeText { get; set; }
        public bool Cancel { get; set; }
    }

    public class CodeSnippetFieldEventArgs : EventArgs
    {
        internal CodeSnippetFieldEventArgs(CodeSnippet snippet, string declarationId)
        {
            CodeSnippet = snippet;
            DeclarationID = declarationId;
        }

        public CodeSnippet CodeSnippet { get; private set; }
        public string DeclarationID { get; private set; }
    }

    public delegate void DocumentModificationEventHandler(object sender, DocumentModificationEventArgs e);
    public delegate void SelectionEventHandler(object sender, SelectionEventArgs e);
    public delegate void EditorViewEventHandler(object sender, EditorViewEventArgs e);
    public delegate void EditorViewBracketHighlightingEventHandler(object sender, EditorViewBracketHighlightingEventArgs e);
    public delegate void EditorViewMouseEventHandler(object sender, EditorViewMouseEventArgs e);
    public delegate void PasteDragDropEventHandler(object sender, PasteDragDropEventArgs e);
    public delegate void TriggerEventHandler(object sender, TriggerEventArgs e);
    public delegate void UserMarginPaintEventHandler(object sender, UserMarginPaintEventArgs e);
    public delegate void CodeSnippetEventHandler(object sender, CodeSnippetEventArgs e);
    public delegate void CodeSnippetFieldEventHandler(object sender, CodeSnippetFieldEventArgs e);

    public enum PasteDragDropSource
    {
        PasteComplete,
        DragDropTest,
        DragDropOperation
    }

    public enum DocumentModificationType
    {
        Normal,
        Typing,
        Undoable,
        Ignore,
        Insert,
        Formatting,
        DragDrop
    }

    public enum HighlightingStyleLineStyle
    {
        NotSet,
        None,
        Solid,
        Single,
        Thick
    }

    public enum IndentType
    {
        None,
        Block,
        Smart
    }

    /// <summary>
    /// In the order the editor's LineEndStyle setting counts them: its default, 2, is the
    /// Windows line end that generated scripts are written with.
    /// </summary>
    public enum LineTerminator
    {
        CarriageReturn,
        Newline,
        CarriageReturnNewline
    }

    public enum ScrollBarType
    {
        None,
        Horizontal,
        Vertical,
        Both
    }

    public enum LocationToPositionAlgorithm
    {
        Nearest,
        CharacterFloor,
        ClosestPosition,
        KeepVirtualSpace
    }

    public enum OutliningMode
    {
        None,
        Manual,
        Automatic
    }

    public enum SyntaxEditorHitTestTarget
    {
        None,
        TextArea,
        IndicatorMargin,
        LineNumberMargin,
        UserMargin,
        SelectionMargin,
        LineIndicatorArea
    }

    public enum SyntaxEditorSplitType
    {
        None,
        DualHorizontal,
        DualVertical,
        FourWay
    }

    public enum WordWrapType
    {
        None,
        Character,
        Token,
        Word
    }

    public enum CodeSnippetTypes
    {
        Expansion = 1,
        SurroundsWith = 2
    }

    public enum OutliningNodeAction
    {
        None,
        Start,
        End
    }

    public enum MacroRecordingState
    {
        Inactive,
        Stopped = Inactive,
        Recording,
        Paused
    }
}
