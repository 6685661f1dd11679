/*
 * Shows the progress of a command on a DevExpress bar: index changes stored by the CommandProgress
 * base are converted to a 0 to 100 value and written into a bar edit item, and a bar button lets
 * the user abort. Init must run before a command to reset the bar and show both items, and Deinit
 * hides them and disables the button afterwards. Clicking the button disables it and then raises
 * Abort, so further clicks cannot raise Abort again while it stays disabled.
 */
using System;
using System.Windows.Forms;

using DevExpress.XtraEditors.Repository;
using DevExpress.XtraBars;

using Quest.Compare.General.SysInterfaces;
using Quest.Compare.General.SysInterfaces.Progress;
using Quest.Compare.General.Sys;

namespace Quest.Compare.Schema.MySQL.UI
{
	public class ProgressStatus : CommandProgress, IProgressStatus
	{
		/// <summary>
		/// The progress item's editor must be a RepositoryItemProgressBar, because Init reads its
		/// Minimum through ProgressRepository.
		/// </summary>
		public ProgressStatus(DevExpress.XtraBars.BarEditItem progress, DevExpress.XtraBars.BarButtonItem cancel)
		{			
			ProgressItem = progress;
			ProgressCancel = cancel;
		}
		#region Interlocale: IProgressStatus

		/// <summary>
		/// Each index setter lets the base class store the new interval or index first, then reads
		/// the current index back so the bar shows the stored value.
		/// </summary>
		public override void SetIndexInterval(Interval intervalIndex)
		{
			// Prepare code for inheritance
			base.SetIndexInterval(intervalIndex);
			ProgressItem.EditValue = IndexToPercents(GetCurrentIndex());					
		}

		public override void SetIndexInterval(int nBeginIndex, int nEndIndex)
		{					
			// Prepare code for inheritance
			base.SetIndexInterval(nBeginIndex, nEndIndex);
			ProgressItem.EditValue = IndexToPercents(GetCurrentIndex());					
		}

		public override void SetCurrentIndex(int nIndex)
		{
			// Prepare code for inheritance
			base.SetCurrentIndex (nIndex);
			ProgressItem.EditValue = IndexToPercents(GetCurrentIndex());			
		}

		public virtual event EventHandlerAdv Abort;

		public virtual void Init()
		{
			ProgressItem.EditValue = ProgressRepository.Minimum;
			ProgressItem.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInRuntime;
			ProgressCancel.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInRuntime;
		}

		public virtual void Deinit()
		{			
			ProgressItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			ProgressCancel.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			ProgressCancel.Enabled = false;
		}

		public virtual bool AbortEnable
		{
			get { return ProgressCancel.Enabled; }
			set { ProgressCancel.Enabled = value;}
		}

		public void RepaintProgress()
		{
		}

		public IProgressHelper ProgressImageHelper
		{
			get { return null; }
			set {}
		}

		/// <summary>
		/// Percent scale used by both conversions; the value written into ProgressItem runs from 0
		/// to this while the index lies within the interval.
		/// </summary>
		public const int MaxIndexValue = 100;

		public DevExpress.XtraBars.BarEditItem ProgressItem
		{
			get { return m_ProgressItem; }
			set
			{
				if(m_ProgressItem != value)
				{
					m_ProgressItem = value;
					m_ProgressItem.EditValueChanged += new EventHandler(Progress_EditValueChanged);
				}
			}
		}

		public DevExpress.XtraEditors.Repository.RepositoryItemProgressBar ProgressRepository
		{
			// The cast throws if the item's editor is not a progress bar repository item.
			get { return (RepositoryItemProgressBar)ProgressItem.Edit; }
		}

		public DevExpress.XtraBars.BarButtonItem ProgressCancel
		{
			get { return m_ProgressCancel; }
			set
			{
				if(m_ProgressCancel != value)
				{
					// The new button takes over the enabled state of the one it replaces; the
					// first button assigned starts disabled because there is none before it.
					bool bEnabled = (m_ProgressCancel == null) ? false : m_ProgressCancel.Enabled;
					m_ProgressCancel = value;
					if(m_ProgressCancel.Enabled != bEnabled)
					{
						m_ProgressCancel.Enabled = bEnabled;
					}
					m_ProgressCancel.ItemClick += new ItemClickEventHandler(ProgressCancel_ItemClick);
				}
			}
		}
		
		private void ProgressCancel_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			ProgressCancel.Enabled = false;
			RaiseAbort();
		}

		private void Progress_EditValueChanged(object sender, EventArgs e)
		{
		}

		#endregion

		private void RaiseAbort()
		{
			if(Abort != null)
				Abort(this, new Quest.Compare.General.SysInterfaces.EventArgsAdv());
		}

		#region Members interlocale
		private int IndexToPercents(int nIndex)
		{						
			// The index's place in the index interval, rounded to nearest by adding 0.5 before
			// truncation: 420 of 0 to 1000 gives 42.
			Interval interval = GetIndexInterval();
			// An empty interval gives 0 rather than dividing by zero.
			return interval.End == interval.Begin ? 0 : (int)(((double)(nIndex - interval.Begin)/(double)(interval.End - interval.Begin))*MaxIndexValue+0.5);
		}

		/// <summary>
		/// Inverse of IndexToPercents, also rounding to nearest: 42 percent of 0 to 1000 gives 0 +
		/// (10 * 42 + 0.5) truncated, which is 420.
		/// </summary>
		private int PercentsToIndex(int nPercents)
		{			
			Interval interval = GetIndexInterval();
			return interval.Begin + (int)(((double)(interval.End - interval.Begin)/(double)MaxIndexValue)*(double)(nPercents)+0.5);
		}

		DevExpress.XtraBars.BarEditItem m_ProgressItem = null;
		DevExpress.XtraBars.BarButtonItem m_ProgressCancel = null;
		#endregion

	}

}
