using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Quest.Windows.UI.Wizard.WizardYukonStyle
{
	/// <summary>
	/// The left panel of a Yukon-style wizard: its first item is the tree of the steps ("Select a
	/// page"); the wizard adds the others. ArrangePanels lays the items out, each under its caption:
	/// the steps at the top, taking the room the others leave under them.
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
			// Docked controls are laid out from the last added: the steps' caption at the top, the
			// other items at the bottom (the last one lowest), the steps in the room between.
			Control steps = m_items[0].PanelControl;
			steps.Dock = DockStyle.Fill;
			Controls.Add(steps);
			for (int i = 1; i < m_items.Count; i++)
			{
				Controls.Add(Caption(m_items[i], DockStyle.Bottom));
				m_items[i].PanelControl.Dock = DockStyle.Bottom;
				Controls.Add(m_items[i].PanelControl);
			}
			Controls.Add(Caption(m_items[0], DockStyle.Top));
			ResumeLayout();
		}

		private Label Caption(IPanelItem item, DockStyle dock)
		{
			return new Label { Text = item.Caption, Dock = dock, Height = 20, Font = new Font(Font, FontStyle.Bold), BackColor = SystemColors.Control };
		}
	}
}
