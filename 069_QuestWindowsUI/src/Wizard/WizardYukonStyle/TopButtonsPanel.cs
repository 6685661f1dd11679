using System;
using System.Drawing;
using System.Windows.Forms;

namespace Quest.Windows.UI.Wizard.WizardYukonStyle
{
	/// <summary>
	/// The tool bar over a Yukon-style wizard's steps: Refresh, Schedule, Script (its menu sends the
	/// script to the SQL editor, a file or the clipboard) and Help. The pictures are blank
	/// placeholders: 0-3 the buttons, 4-6 the script menu's items.
	/// </summary>
	public class TopButtonsPanel : UserControl
	{
		public ImageList imageList = new ImageList();
		public ContextMenu contextMenu = new ContextMenu();
		public ToolBar toolBar = new ToolBar();
		public ToolBarButton btnRefresh = new ToolBarButton("Refresh");
		public ToolBarButton btnSchedule = new ToolBarButton("Schedule");
		public ToolBarButton btnScript = new ToolBarButton("Script");
		public ToolBarButton btnHelp = new ToolBarButton("Help");

		public TopButtonsPanel()
		{
			for (int i = 0; i < 7; i++)
				imageList.Images.Add(new Bitmap(16, 16));
			btnRefresh.ImageIndex = 0;
			btnSchedule.ImageIndex = 1;
			btnScript.ImageIndex = 2;
			btnScript.Style = ToolBarButtonStyle.DropDownButton;
			btnScript.DropDownMenu = contextMenu;
			btnHelp.ImageIndex = 3;
			toolBar.ImageList = imageList;
			toolBar.Appearance = ToolBarAppearance.Flat;
			toolBar.TextAlign = ToolBarTextAlign.Right;
			toolBar.Divider = false;
			toolBar.Dock = DockStyle.Fill;
			toolBar.Buttons.AddRange(new ToolBarButton[] { btnRefresh, btnSchedule, btnScript, btnHelp });
			Controls.Add(toolBar);
		}
	}
}
