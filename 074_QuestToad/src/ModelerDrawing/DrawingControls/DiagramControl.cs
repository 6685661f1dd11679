using System;

namespace Quest.Toad.ModelerDrawing.DrawingControls
{
	public class DiagramControl : Quest.Toad.Controls.BaseUserControl
	{
	}
}
