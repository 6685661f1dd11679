using System;
using System.Windows.Forms;

namespace Quest.Windows.UI.Wizard.WizardYukonStyle
{
	/// <summary>
	/// The progress part of the left panel: "Ready", or a running bar while a step's work runs.
	/// </summary>
	public class Progress : UserControl, IProgressbar
	{
		private readonly Label m_status = new Label { Dock = DockStyle.Top, Text = "Ready", Height = 20 };
		private readonly ProgressBar m_bar = new ProgressBar { Dock = DockStyle.Top, Style = ProgressBarStyle.Marquee, Visible = false, Height = 16 };

		public Progress()
		{
			Height = 40;
			Controls.Add(m_bar);
			Controls.Add(m_status);
		}

		public void Start()
		{
			m_status.Text = "Executing";
			m_bar.Visible = true;
		}

		public void Stop()
		{
			m_bar.Visible = false;
			m_status.Text = "Ready";
		}
	}
}
