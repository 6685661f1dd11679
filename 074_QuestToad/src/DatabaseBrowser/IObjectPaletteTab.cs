using System;

namespace Quest.Toad.DatabaseBrowser
{
	public interface IObjectPaletteTab
	{
	}
}
