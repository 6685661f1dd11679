/*
 * Keeps the run history of one job: its name, ID and server plus a collection of runs. It computes
 * the mean run duration and builds appointments either as raw runs or merged into series.
 * GetAppointments in series mode sorts Executes in place, so every holder of that collection sees
 * it reordered.
 */
using System;

namespace Quest.JobManagement.PL.Jobs
{
	public class JMJobHistory : IJobHistory
	{

		#region Constructors

		public JMJobHistory(string sJobName, string sJobID, IServer isServer)
		{	
			// Each history starts with an empty collection of runs.
			m_Executes = new JMJobExecuteCol();
			m_isServer = isServer;		
			m_sJobID    = sJobID;
			m_sJobName = sJobName;
		}

		#endregion

		#region Private data members

		protected string m_sJobName;
		protected string m_sJobID;
		protected IServer m_isServer;
		protected IJobExecuteCol m_Executes;
        /// <summary>
        /// Zero doubles as the marker for "not computed yet" in AverageDuration.
        /// </summary>
        protected TimeSpan m_AverageDuration = new TimeSpan();
		#endregion

		#region IAppointment Members

		public string JobName
		{
			get{return m_sJobName;}
		}

		public string JobID
		{
			get{return m_sJobID;}
		}

		public IServer Server
		{
			get{return m_isServer;}
		}

		public IJobExecuteCol Executes
		{
			get{return m_Executes;}
		}

		/// <summary>
		/// With no runs the average is zero.
		/// </summary>
		private TimeSpan GetAverageDuration()
		{
			// Sums every run's duration, then divides the total by the run count through
			// TimeSpanDer.
			TimeSpan totalRunTime = TimeSpan.Zero;

			// Loop through the executions summing their run times
			foreach (IJobExecute ie in Executes)
			{
				totalRunTime += ie.Duration;
			}

			// Get the overall average run time of the job
			if (Executes.Count == 0)
			{
				return TimeSpan.Zero;
			}
			return (TimeSpan)(new TimeSpanDer(totalRunTime) / Executes.Count); 
		}

		public TimeSpan AverageDuration
		{
			get
			{
				// The cached value is reused only when it is non-zero. An empty history, or one
				// whose durations are all zero, is recomputed on every read, and runs added after
				// a non-zero result has been cached are not reflected.
				if (m_AverageDuration == new TimeSpan())
				{
					m_AverageDuration = GetAverageDuration();
				}

				return m_AverageDuration;
			}

		}

		public IJobExecuteCol GetAppointments(bool IsSeries, TimeSpan scale)
		{
			IJobExecuteCol ljec = new JMJobExecuteCol();
			// Outside series mode the shared Executes collection itself is returned, and the new
			// list created above is dropped.
			if (!IsSeries)
			{
				//отдаем все appointmanents
				ljec = Executes;
			}
			else
			{
				//надо объединить		
				if (Executes.Count > 0)
				{
					Executes.SortDate();
											
					IJobExecute jePrevious=null;
					foreach (IJobExecute je in Executes)
					{
						if (jePrevious != null)
						{
							DateTime dtInt = jePrevious.Start;
							// A run joins the current series when it starts on the same day of the
							// month, has the same Result, and starts no more than scale after the
							// series ends. Example: a series starts at 10:00 and lasts 5 minutes,
							// the next run starts at 10:08 and lasts 5 minutes, and scale is 5
							// minutes. The gap is 3 minutes, so the run is merged and the duration
							// becomes 13 minutes.
							if  ((dtInt.Day == je.Start.Day)  
								 && (jePrevious.Result == je.Result) 
								 && ((je.Start - jePrevious.Start - jePrevious.Duration) <= scale))
							{
								//изменяем время окончания
								jePrevious.Duration = je.Start - jePrevious.Start + je.Duration;
								jePrevious.IsSeries = true;
								continue;
							}
						}
						// Each series starts as a fresh JMJobExecute copy, so extending it leaves
						// the original runs in Executes unchanged.
						jePrevious = new JMJobExecute(
							je.Start, 
							je.Duration, 
							je.Result, 
							this,
							false); 				
						
						ljec.Add(jePrevious);

					}

				}

			}			
		
			return ljec;
		}

		#endregion
	}
}
