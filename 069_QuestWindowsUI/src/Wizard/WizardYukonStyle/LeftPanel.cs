using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Quest.Windows.UI.Wizard.WizardYukonStyle
{
	/// <summary>
	/// The left panel of a Yukon-style wizard: its first item is the tree of the steps ("Select a
	/// page"); the wizard adds the others. ArrangePanels lays the items out one under another, each
	/// under its caption, the steps taking the room the others leave.
	/// </summary>
	public class LeftPanel : Panel, ILeftPanel
	{
		private readonly List<IPanelItem> m_items = new List<IPanelItem>();

		public LeftPanel()
		{
			IPanelItem steps = new PanelItem();
			steps.Caption = "Select a page";
			steps.PanelControl = new TreeView { BorderStyle = BorderStyle.None, ShowLines = false, ShowRootLines = false, HideSelection = false, FullRowSelect = true };
			m_items.Add(steps);
		}

		public List<IPanelItem> Items
		{
			get { return m_items; }
		}

		public void ArrangePanels()
		{
			SuspendLayout();
			Controls.Clear();
			// Docked controls stack from the back of the z-order, so the items are added last first.
			for (int i = m_items.Count - 1; i >= 0; i--)
			{
				Control control = m_items[i].PanelControl;
				control.Dock = i == 0 ? DockStyle.Fill : DockStyle.Top;
				Controls.Add(control);
				Controls.Add(new Label { Text = m_items[i].Caption, Dock = DockStyle.Top, Height = 20, Font = new Font(Font, FontStyle.Bold), BackColor = SystemColors.Control });
			}
			ResumeLayout();
		}
	}
}
