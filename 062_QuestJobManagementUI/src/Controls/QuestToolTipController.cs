using System.ComponentModel;
using DevExpress.Utils;

namespace Quest.JobManagement.UI.Controls
{
	/// <summary>
	/// The tooltip controller of the job grid and the calendar.
	/// </summary>
	public class QuestToolTipController : ToolTipController
	{
		public QuestToolTipController(IContainer container) : base(container)
		{
		}
	}
}
