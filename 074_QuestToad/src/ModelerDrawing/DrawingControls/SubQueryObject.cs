using System;

namespace Quest.Toad.ModelerDrawing.DrawingControls
{
	public class SubQueryObject
	{
	}
}
