using System;
using Quest.Toad.Editor;

namespace Quest.Toad.Controls
{
    public class ScriptToEditorSendedEventArgs : EventArgs
    {
        public ScriptToEditorSendedEventArgs(EditorForm editor)
        {
            this.Editor = editor;
        }
        public EditorForm Editor { get; private set; }
    }
}
