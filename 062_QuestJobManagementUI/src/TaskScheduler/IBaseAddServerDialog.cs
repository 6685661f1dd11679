using System.Windows.Forms;

namespace Quest.JobManagement.UI.TaskScheduler
{
	/// <summary>
	/// The dialog that asks for a computer whose scheduled tasks are shown, and the account to
	/// reach it with.
	/// </summary>
	public interface IBaseAddServerDialog
	{
		string ServerName { get; set; }
		bool IsReadOnlyServerName { get; set; }
		string Domain { get; set; }
		string Login { get; set; }
		string Password { get; set; }
		bool IsCurrentCredential { get; set; }
		bool IsSavePassword { get; set; }
		DialogResult DialogResult { get; }
		DialogResult ShowDialog();
		DialogResult ShowDialog(IWin32Window parentControl);
	}
}
