using System;

namespace Quest.Toad.ModelerDrawing.Controls
{
	/// <summary>
	/// Carries the in-place editor about to open; a handler sets Cancel to keep it closed, or
	/// fills in the text to edit.
	/// </summary>
	public class InPlaceEditorCancelEventArgs : InPlaceEditorEventArgs
	{
		public InPlaceEditorCancelEventArgs(InPlaceEditor editor) : base(editor)
		{
		}

		public bool Cancel { get; set; }
	}
}
