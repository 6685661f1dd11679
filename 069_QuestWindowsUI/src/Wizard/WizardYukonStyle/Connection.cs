using System;
using System.Windows.Forms;

namespace Quest.Windows.UI.Wizard.WizardYukonStyle
{
	/// <summary>
	/// The connection part of the left panel: a link to the connection's properties.
	/// </summary>
	public class Connection : UserControl, IConnectionProperties
	{
		private readonly LinkLabel m_link = new LinkLabel { Dock = DockStyle.Top, Text = "View connection properties", Height = 20 };

		public event EventHandler LinkClicked;

		public Connection()
		{
			Height = 24;
			Controls.Add(m_link);
			m_link.LinkClicked += delegate
			{
				if (LinkClicked != null)
					LinkClicked(this, EventArgs.Empty);
			};
		}
	}
}
