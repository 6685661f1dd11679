using System;
using System.Windows.Forms;

namespace Quest.Toad.ModelerDrawing.DrawingControls
{
	/// <summary>
	/// Carries the object right-clicked on the diagram and the menu about to be shown for it; a
	/// listener may replace the menu, or set it to null to show none.
	/// </summary>
	public class ShowPopupEventArgs : EventArgs
	{
		public readonly object ObjectRequested;

		public ShowPopupEventArgs(object objectRequested)
		{
			ObjectRequested = objectRequested;
		}

		public ContextMenu PopupMenu { get; set; }
	}
}
