/*
 * Defines two classes of static read-only string keys for menu items, one set per menu. Code
 * compares or passes these strings wherever an item key is needed.
 */
namespace Quest.JobManagement
{
	/// <summary>
	/// Several values, such as New, Start, Stop and Separ1, also appear in KeyCalenItem, so a key
	/// string alone does not tell which menu an item came from.
	/// </summary>
	public class KeyLvMenu
	{
		public static readonly string New = "New";
		public static readonly string Copy = "Copy";
		public static readonly string Move = "Move";
		public static readonly string Edit = "Edit";
		public static readonly string Delete = "Delete";
		public static readonly string Separ1 = "Separ1";
		public static readonly string Enable = "Enable";
		public static readonly string Disable = "Disable";
		public static readonly string Separ2 = "Separ2";
		public static readonly string Start = "Start";
		public static readonly string Stop = "Stop";
		public static readonly string Separ3 = "Separ3";
		public static readonly string ExpandAll = "ExpandAll";
		public static readonly string CollapseAll = "CollapseAll";
		public static readonly string Rename = "Rename";
	
	}
	public class KeyCalenItem
	{
		public static readonly string New = "New";
		public static readonly string EditSched = "EditSched";
		public static readonly string DeleteSched = "DeleteSched";
		public static readonly string EditJob = "EditJob";
		public static readonly string DeleteJob = "DeleteJob";
		public static readonly string Separ1 = "Separ1";
		public static readonly string Start = "Start";
		public static readonly string Stop = "Stop";
		public static readonly string Separ2 = "Separ2";
		public static readonly string ToToday = "ToToday";
		public static readonly string Separ3 = "Separ3";
		/// <summary>
		/// Unlike every other key here, ZoomIn and ZoomOut have values starting with a lowercase z.
		/// Code matching by string must use the value, not the field name.
		/// </summary>
		public static readonly string ZoomIn = "zoomIn";
		public static readonly string ZoomOut = "zoomOut";
		public static readonly string ZoomToFullDay = "ZoomToFullDay";
		public static readonly string Separ4 = "Separ4";
		public static readonly string PageUp = "PageUp";
		public static readonly string PageDown = "PageDown";

	}
}
