using System;
using System.ComponentModel;
using DevExpress.XtraBars;
using Quest.Toad.ActionManagement;
using Quest.Toad.Controls;
using Quest.Toad.Util;

namespace Quest.Toad.Gui
{
	/// <summary>
	/// Base of the tool windows shown in the main window's dock panels; the panel shows the
	/// caption.
	/// </summary>
	public class ToolWinControl : BaseUserImageListControl
	{
		private string caption = string.Empty;

		[Localizable(true)]
		public virtual string Caption
		{
			get { return caption; }
			set { caption = value; }
		}

		/// <summary>
		/// The delegate of a tool window's action ("X.CreateDock"): the main window invokes it with
		/// the action when the action's dock panel is first shown, and puts the window it returns
		/// in the panel.
		/// </summary>
		public static ToolWinControl CreateDock(ActionEntry entry)
		{
			return (ToolWinControl)Activator.CreateInstance(entry.Invoker.ActionType);
		}

		/// <summary>
		/// A click on a tool window's menu or toolbar item shows the action's dock panel, making it
		/// when it isn't open.
		/// </summary>
		public static void CreateDock(object sender, ItemClickEventArgs e)
		{
			ActionEntry entry = UIActionEntry.GetUIActionEntry(e.Item).InvocationPoint.Action;
			Global.MainForm.GetToolWin(entry.Guid, true);
		}
	}
}
