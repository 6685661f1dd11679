using System;

namespace Quest.Toad.VirtualViews
{
	public class VirtualViewItem
	{
	}
}
