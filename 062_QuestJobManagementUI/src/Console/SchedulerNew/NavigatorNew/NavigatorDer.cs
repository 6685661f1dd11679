/*
 * Turns clicks on the inherited navigator control into command runs. The five-command constructor
 * stores one command for each direction plus refresh and subscribes to the base Click event, and
 * the handler picks the command by the clicked button type.
 */
using System;
using System.Windows.Forms;

namespace Quest.JobManagement.UI.Console.SchedulerNew.NavigatorNew
{
	public partial class NavigatorDer: Navigator
	{
		Command m_cmdLeft, m_cmdRight, m_cmdUp, m_cmdDown, m_cmdRefresh;
		
		/// <summary>
		/// constructor
		/// </summary>
	    public NavigatorDer()
	    {
			InitializeComponent();			
		}
		/// <summary>
		/// Chains to the parameterless constructor first, so InitializeComponent runs before the
		/// handler is attached; a control built without commands runs none on click.
		/// </summary>
		public NavigatorDer(Command cmdLeft, Command cmdRight, Command cmdUp, Command cmdDown, Command cmdRefresh) : this()
		{
			m_cmdLeft = cmdLeft;
			m_cmdRight = cmdRight;
			m_cmdUp = cmdUp;
			m_cmdDown = cmdDown;
			m_cmdRefresh = cmdRefresh;

			this.Click +=new ClickHandler(NavigatorDer_Click);
		}

		/// <summary>
		/// executes the command
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void NavigatorDer_Click(object sender, ClickArgs args)
		{
			// A button type with no case here is ignored.
			switch(args.ButtonType)
			{
				case Buttons.Top:
					m_cmdUp.Execute();
					break;
				case Buttons.Right:
					m_cmdRight.Execute();
					break;
				case Buttons.Bottom:
					m_cmdDown.Execute();
					break;
				case Buttons.Left:
					m_cmdLeft.Execute();
					break;
				case Buttons.Refresh:
					m_cmdRefresh.Execute();
					break;
			}
		}
	}
}
