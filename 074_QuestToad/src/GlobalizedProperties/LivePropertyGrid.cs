using System;

namespace Quest.Toad.GlobalizedProperties
{
	public class LivePropertyGrid : System.Windows.Forms.PropertyGrid
	{
	}
}
