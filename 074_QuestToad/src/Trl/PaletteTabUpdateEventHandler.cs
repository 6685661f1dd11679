using System;

namespace Quest.Toad.Trl
{
	public delegate void PaletteTabUpdateEventHandler(object sender, PaletteTabUpdateEventArgs e);
}
