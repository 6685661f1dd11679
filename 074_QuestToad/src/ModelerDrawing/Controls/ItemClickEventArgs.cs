/*
 * Event data that carries no values beyond those of EventArgs.
 */
using System;

namespace Quest.Toad.ModelerDrawing.Controls
{
	public class ItemClickEventArgs : EventArgs
	{
	}
}
