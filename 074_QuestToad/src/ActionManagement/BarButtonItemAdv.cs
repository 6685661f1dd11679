using DevExpress.XtraBars;

namespace Quest.Toad.ActionManagement
{
	/// <summary>
	/// A bar button whose shortcut text can be set apart from its shortcut (shown in menus).
	/// </summary>
	public class BarButtonItemAdv : BarButtonItem
	{
		private string shortcutKeyDisplayString;

		public string ShortcutKeyDisplayString
		{
			get { return shortcutKeyDisplayString; }
			set { shortcutKeyDisplayString = value; }
		}
	}
}
