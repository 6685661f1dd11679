/*
 * Forwards four bitmaps from Quest.VersionControl.Properties.Resources as public static
 * properties, so code can reach them through the Controls namespace; each read returns whatever
 * that class returns.
 */
namespace Quest.VersionControl.Controls
{
	using System.Drawing;

	public static class Resources
	{
		public static Bitmap CheckInDialog { get { return Quest.VersionControl.Properties.Resources.CheckInDialog; } }
		public static Bitmap CheckInDialogTrans { get { return Quest.VersionControl.Properties.Resources.CheckInDialogTrans; } }
		public static Bitmap CheckOutDialog { get { return Quest.VersionControl.Properties.Resources.CheckOutDialog; } }
		public static Bitmap CheckOutDialogTrans { get { return Quest.VersionControl.Properties.Resources.CheckOutDialogTrans; } }
	}


}
