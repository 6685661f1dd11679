/*
 * Forwards progress text and position to an optional ICommandProgress. After each change through a
 * property setter, it asks the root manager to raise its executing notification. Init and DoStep
 * split the remaining index range into equal steps. With no ICommandProgress attached, getters
 * return null, 0 or 100 and setters have no effect.
 */
namespace Quest.Compare.Schema.Common.Pl
{
	using System;
	using Quest.Compare.General.SysInterfaces;

	/// <summary>
	/// PLProgress.
	/// </summary>
	public class PLProgress
	{
		//============================================
		private PlInterfaces.ICNSRootManager m_iRootManager;
		private ICommandProgress m_iProgress;
		//============================================
		private double m_dProgress;
		/// <summary>
		/// Position and step width are kept as doubles so fractional widths add up; only the
		/// rounded position is passed on.
		/// </summary>
		private double m_dDelta;
		/// <summary>
		/// Set to the remaining index range by Init; it stays 100 until then.
		/// </summary>
		private int m_nAll = 100;
		//============================================
		
		public PLProgress(PlInterfaces.ICNSRootManager iRootManager)
		{
			if(iRootManager == null)
			{
				throw new System.ApplicationException("Wrong parameters in DBProgress constructor.");
			}

			m_iRootManager = iRootManager;
		}

		public ICommandProgress Progress
		{
			get
			{
				return m_iProgress;
			}
			set
			{
				m_iProgress = value;
			}
		}
		

		public string Caption
		{
			get
			{
				if(m_iProgress != null)
				{
					return m_iProgress.GetCaption();
				}
				return null;
			}

			set
			{
				if(m_iProgress != null)
				{
					m_iProgress.SetCaption(value);
				}
				Refresh();
			}
		}


		public string Description
		{
			get
			{
				if(m_iProgress != null)
				{
					return m_iProgress.GetDescription();
				}
				return null;
			}

			set
			{
				if(m_iProgress != null)
				{
					m_iProgress.SetDescription(value);
				}
				Refresh();
			}
		}


		public string Message
		{
			get
			{
				if(m_iProgress != null)
				{
					return m_iProgress.GetMessage();
				}
				return null;
			}
			set
			{
				if(m_iProgress != null)
				{
					m_iProgress.SetMessage(value);
				}
				Refresh();
			}
		}


		public int Index
		{
			get
			{
				if(m_iProgress != null)
				{
					return m_iProgress.GetCurrentIndex();
				}
				return 0;
			}
			set
			{
				if(m_iProgress != null)
				{
					m_iProgress.SetCurrentIndex(value);
				}
				Refresh();
			}
		}


		public int Step
		{
			get
			{
				if(m_iProgress != null)
				{
					return m_iProgress.GetCurrentStep();
				}
				return 0;
			}
			set
			{
				if(m_iProgress != null)
				{
					m_iProgress.SetCurrentStep(value);
				}
				Refresh();
			}
		}


		/// <summary>
		/// Width of the whole index interval, or 100 when no progress is attached.
		/// </summary>
		public int IndexInterval_Begin_End
		{
			get
			{
				if(m_iProgress != null)
				{
					Interval interval = m_iProgress.GetIndexInterval();

					return interval.End - interval.Begin;
				}
				return 100;
			}
		}


		public int IndexInterval_Current_End
		{
			get
			{
				if(m_iProgress != null)
				{
					Interval interval = m_iProgress.GetIndexInterval();

					return interval.End - interval.Current;
				}
				return 100;
			}
		}
		

		/// <summary>
		/// Example: Current 20, End 80 and 4 steps give a width of 60 and a delta of 15, so four
		/// DoStep calls reach 35, 50, 65 and 80. A step count of zero or less, or any error, leaves
		/// the previous settings.
		/// </summary>
		public void Init(int StepsCount)
		{
			try
			{
				if(m_iProgress != null && StepsCount > 0)
				{
					m_dProgress = m_iProgress.GetIndexInterval().Current;
					m_nAll = m_iProgress.GetIndexInterval().End -  m_iProgress.GetIndexInterval().Current;
					m_dDelta = (double)m_nAll/(double)StepsCount;
				}
			}
			catch
			{
			}
		}
		

		public void DoStep()
		{
			try
			{
				if(m_iProgress != null )
				{
					m_dProgress += m_dDelta;
					// Convert.ToInt32 rounds to the nearest integer, halves to even. The index
					// only moves forward, and only when the rounded value passes the current one.
					// Without Init the delta is 0 and the index does not move.
					int n = System.Convert.ToInt32(m_dProgress);
					if(n > m_iProgress.GetIndexInterval().Current)
						Index = n;
				}
			}
			catch
			{
			}
		}
		
		/// <summary>
		/// Any exception from the notification is swallowed.
		/// </summary>
		public void Refresh()
		{
			try
			{
				if(m_iRootManager != null && m_iProgress != null)
				{

					m_iRootManager.RaiseExecuting();

				}
			}
			catch
			{
			}
		}


		/// <summary>
		/// Unlike the property setters, this does not call Refresh.
		/// </summary>
		public void SetIndexInterval(int nBeginIndex, int nEndIndex)
		{
			if(m_iProgress != null)
			{
				m_iProgress.SetIndexInterval(nBeginIndex, nEndIndex);
			}
		}

	}
}
