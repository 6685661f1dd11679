using System;

namespace Quest.Toad.ModelerDrawing.DrawingControls
{
	public class ElementBaseControl : Quest.Toad.Controls.BaseUserControl
	{
	}
}
