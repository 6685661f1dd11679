using System;

namespace Quest.Toad.Gui
{
	public class BarButtonItemAdv : DevExpress.XtraBars.BarButtonItem
	{
	}
}
