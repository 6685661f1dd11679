/*
 * Maps clicks on the inherited zoom control to two commands; the two-command constructor stores
 * them and subscribes to the base Click event.
 */
using System;
using System.Windows.Forms;

namespace Quest.JobManagement.UI.Console.SchedulerNew.NavigatorNew
{
	public partial class ZoomerDer : Zoomer
	{
		Command m_cmdMinus, m_cmdPlus;

		/// <summary>
		/// constructor
		/// </summary>
		public ZoomerDer()
		{
			InitializeComponent();
		}
		public ZoomerDer(Command cmdMinus, Command cmdPlus): this()
		{
			m_cmdMinus = cmdMinus;
			m_cmdPlus = cmdPlus;
			this.Click +=new ClickHandler(ZoomerDer_Click);
		}

		/// <summary>
		/// executes the commands
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void ZoomerDer_Click(object sender, ClickArgs args)
		{
			// Any button other than Plus runs the minus command; with Zoomer's two-value Buttons
			// enum, that can only be Minus.
			if(args.ButtonType == Buttons.Plus)
				m_cmdPlus.Execute();
			else
				m_cmdMinus.Execute();
		}
	}
}
