/*
 * Holds two lazily created progress displays, one in a dialog and one in the status bar, plus a
 * Progress reference that the caller sets to whichever one is active. Prepare initialises the
 * chosen kind. Reset disposes the dialog. Finish hides whichever display Progress currently refers
 * to.
 */
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.General.SysInterfaces.Progress;
using Quest.Compare.General.UI.Progress;
namespace Quest.Compare.General.UI.ProgressWithCancel
{
	public class ProgressFactoryWCancel
	{
		private IProgressStatus m_Progress;
		private ProgressStatusWCancel m_ProgressInStatus;
		private ProgressWCancel m_ProgressInDialog;
		public IProgressStatus Progress
		{
			get
			{
				// Nothing here assigns Progress except Reset, so Finish acts only after the caller
				// has set it.
				return this.m_Progress;
			}
			set
			{
				if (this.m_Progress != value)
				{
					this.m_Progress = value;
				}
			}
		}
		public ProgressStatusWCancel ProgressInStatus
		{
			get
			{
				// Created on first access, so the getter never returns null.
				if (this.m_ProgressInStatus == null)
				{
					this.m_ProgressInStatus = new ProgressStatusWCancel();
				}
				return this.m_ProgressInStatus;
			}
			set
			{
				if (this.m_ProgressInStatus != value)
				{
					this.m_ProgressInStatus = value;
				}
			}
		}
		public ProgressWCancel ProgressInDialog
		{
			get
			{
				if (this.m_ProgressInDialog == null)
				{
					this.m_ProgressInDialog = new ProgressWCancel();
				}
				return this.m_ProgressInDialog;
			}
			set
			{
				if (this.m_ProgressInDialog != value)
				{
					this.m_ProgressInDialog = value;
				}
			}
		}
		public void Prepare(ProgressTypes dialog)
		{
			switch (dialog)
			{
			case ProgressTypes.Dialog:
				this.ProgressInDialog.Init();
				break;
			case ProgressTypes.Status:
				this.ProgressInStatus.Init();
				break;
			}
		}
		public void Reset(ProgressTypes dialog)
		{
			switch (dialog)
			{
			case ProgressTypes.Dialog:
				// Disposing and then clearing the field makes the next getter call build a new
				// dialog. The assignment below therefore stores that fresh, uninitialised instance
				// in Progress, not null.
				this.ProgressInDialog.Dispose();
				this.ProgressInDialog = null;
				this.Progress = this.ProgressInDialog;
				break;
			case ProgressTypes.Status:
				// The status-bar display is kept as is, and Reset does nothing for it.
				break;
			default:
				return;
			}
		}
		public void Finish()
		{
			// Decided by the runtime type of Progress. If Progress is null or of another type,
			// Finish does nothing.
			if (this.Progress is ProgressWCancel)
			{
				this.ProgressInDialog.Deinit();
				return;
			}
			if (this.Progress is ProgressStatusWCancel)
			{
				this.ProgressInStatus.Deinit();
			}
		}
	}
}
