/*
 * Shows progress in a DevExpress bar as a progress-bar item with a cancel button. Each index
 * update first lets the CommandProgress base store the value, then converts the current index
 * within the base's index interval into a 0–100 percentage for the bar. Clicking cancel disables
 * the button and raises Abort. Init shows both items and Deinit hides them, so callers bracket
 * work between the two.
 */
using System;
using System.Runtime.CompilerServices;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Quest.Compare.General.Sys;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.General.SysInterfaces.Progress;
using Quest.Compare.General.UI.Progress;
namespace Quest.Compare.General.UI.ProgressWithCancel
{
	public class ProgressStatusWCancel : CommandProgress, IProgressStatus, ICommandProgress, ISynchronizedObj
	{
		private BarEditItem m_ProgressItem;
		private BarButtonItem m_ProgressCancel;
		private EventHandlerAdv AbortHandlerAdv;
		/// <summary>
		/// The top of the percentage scale that IndexToPercents maps the interval onto.
		/// </summary>
		public const int MaxIndexValue = 100;
		/// <summary>
		/// Both items are assigned through their setters, which subscribe to their events; the
		/// parameterless constructor makes its own progress bar item and cancel button.
		/// </summary>
		public ProgressStatusWCancel(BarEditItem progress, BarButtonItem cancel)
		{
			ProgressItem = progress;
			ProgressCancel = cancel;
		}
		public ProgressStatusWCancel() : this(new BarEditItem() { Edit = new RepositoryItemProgressBar() }, new BarButtonItem())
		{
		}
		public override void SetIndexInterval(Interval intervalIndex)
		{
			// The base must be updated first, because IndexToPercents reads the interval and the
			// current index back from it.
			base.SetIndexInterval(intervalIndex);
			ProgressItem.EditValue = IndexToPercents(base.GetCurrentIndex());
		}
		public override void SetIndexInterval(int nBeginIndex, int nEndIndex)
		{
			base.SetIndexInterval(nBeginIndex, nEndIndex);
			ProgressItem.EditValue = IndexToPercents(base.GetCurrentIndex());
		}
		public override void SetCurrentIndex(int nIndex)
		{
			base.SetCurrentIndex(nIndex);
			ProgressItem.EditValue = IndexToPercents(base.GetCurrentIndex());
		}
		public virtual event EventHandlerAdv Abort
		{
			// Synchronized locks the instance, so concurrent subscribes and unsubscribes do not
			// lose handlers.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.AbortHandlerAdv = (EventHandlerAdv)Delegate.Combine(this.AbortHandlerAdv, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.AbortHandlerAdv = (EventHandlerAdv)Delegate.Remove(this.AbortHandlerAdv, value);
			}
		}
		public virtual void Init()
		{
			// The bar restarts at the repository's Minimum. OnlyInRuntime shows the items while
			// the application runs but not in the designer.
			ProgressItem.EditValue = ProgressRepository.Minimum;
			ProgressItem.Visibility = BarItemVisibility.OnlyInRuntime;
			ProgressCancel.Visibility = BarItemVisibility.OnlyInRuntime;
		}
		public virtual void Deinit()
		{
			ProgressItem.Visibility = BarItemVisibility.Never;
			ProgressCancel.Visibility = BarItemVisibility.Never;
			// Deinit leaves the button disabled, so a later run needs AbortEnable set to true
			// before cancel can be clicked.
			ProgressCancel.Enabled = false;
		}
		public virtual bool AbortEnable
		{
			get
			{
				return ProgressCancel.Enabled;
			}
			set
			{
				ProgressCancel.Enabled = value;
			}
		}
		public void RepaintProgress()
		{
		}
		public IProgressHelper ProgressImageHelper
		{
			get
			{
				return null;
			}
			set
			{
			}
		}
		public BarEditItem ProgressItem
		{
			get
			{
				return this.m_ProgressItem;
			}
			set
			{
				if (this.m_ProgressItem != value)
				{
					this.m_ProgressItem = value;
					this.m_ProgressItem.EditValueChanged += new EventHandler(this.m_ProgressItem_EditValueChanged);
				}
			}
		}
		public RepositoryItemProgressBar ProgressRepository
		{
			get
			{
				return (RepositoryItemProgressBar)this.ProgressItem.Edit;
			}
		}
		public BarButtonItem ProgressCancel
		{
			get
			{
				return this.m_ProgressCancel;
			}
			set
			{
				if (this.m_ProgressCancel != value)
				{
					// A replacement button takes on the previous button's enabled state. With no
					// previous button, as in the constructor, the new one is forced to disabled.
					bool enabled = this.m_ProgressCancel != null && this.m_ProgressCancel.Enabled;
					this.m_ProgressCancel = value;
					if (this.m_ProgressCancel.Enabled != enabled)
					{
						this.m_ProgressCancel.Enabled = enabled;
					}
					this.m_ProgressCancel.ItemClick += new ItemClickEventHandler(this.m_ProgressCancel_ItemClick);
				}
			}
		}
		private void m_ProgressCancel_ItemClick(object sender, ItemClickEventArgs e)
		{
			// Disabling the button first keeps further clicks from raising Abort again until
			// something re-enables it.
			ProgressCancel.Enabled = false;
			this.RaiseAbort();
		}
		private void m_ProgressItem_EditValueChanged(object sender, EventArgs e)
		{
		}
		private void RaiseAbort()
		{
			// With no subscribers, a click only disables the button.
			if (this.AbortHandlerAdv != null)
			{
				this.AbortHandlerAdv(this, new EventArgsAdv());
			}
		}
		private int IndexToPercents(int nIndex)
		{
			// The index's place in the index interval, rounded: 420 of 0 to 1000 gives 42.
			Interval interval = base.GetIndexInterval();
			// An empty interval returns 0 instead of dividing by zero. An index outside the
			// interval gives a value below 0 or above 100, for example 1100 of 0 to 1000 gives
			// 110.
			return interval.End == interval.Begin ? 0 : (int)((double)(nIndex - interval.Begin) / (interval.End - interval.Begin) * MaxIndexValue + 0.5);
		}
		private int PercentsToIndex(int nPercents)
		{
			// The inverse: 75 percents of 0 to 1000 gives 750.
			Interval interval = base.GetIndexInterval();
			return interval.Begin + (int)(0.01 * (interval.End - interval.Begin) * nPercents + 0.5);
		}
	}
}
