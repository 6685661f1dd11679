using System;

namespace Quest.Toad.ModelerDrawing.DrawingControls
{
	/// <summary>
	/// Carries the object whose properties are asked for; a listener that shows them itself sets
	/// Handled, otherwise the diagram shows its own editor.
	/// </summary>
	public class ShowPropertiesEventArgs : EventArgs
	{
		public readonly object ObjectRequested;

		public ShowPropertiesEventArgs(object objectRequested)
		{
			ObjectRequested = objectRequested;
		}

		public bool Handled { get; set; }
	}
}
