/*
 * A DevExpress BarStaticItem subclass that adds no members.
 */
using System;

namespace Quest.Toad.Gui
{
	public class BarMessageItem : DevExpress.XtraBars.BarStaticItem
	{
	}
}
