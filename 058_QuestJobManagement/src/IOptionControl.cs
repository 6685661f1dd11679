/*
 * Options page contract: its control, Save, reset to defaults, and two display flags.
 */
namespace Quest.JobManagement
{
	using System.Windows.Forms;
	public interface IOptionControl
	{
		Control Ctrl {get; }
		void Save();
		void ResetToDefault();
		bool IsShowHistory {get; set;}
		bool IsOnDemand {get; set;}
	}
}
