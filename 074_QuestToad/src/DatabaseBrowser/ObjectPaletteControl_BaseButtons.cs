/*
 * Empty class that the palette control's partial file imports under the alias Base.
 */
using System;

namespace Quest.Toad.DatabaseBrowser
{
	public class ObjectPaletteControl_BaseButtons
	{
	}
}
