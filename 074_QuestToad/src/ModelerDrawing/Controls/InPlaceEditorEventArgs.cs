using System;

namespace Quest.Toad.ModelerDrawing.Controls
{
	/// <summary>
	/// Carries the in-place editor whose text is being applied or dropped.
	/// </summary>
	public class InPlaceEditorEventArgs : EventArgs
	{
		private readonly InPlaceEditor m_editor;

		public InPlaceEditorEventArgs(InPlaceEditor editor)
		{
			m_editor = editor;
		}

		public InPlaceEditor Editor
		{
			get { return m_editor; }
		}
	}
}
